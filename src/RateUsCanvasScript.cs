/*
 * Runs a three-step rating prompt from a Resources prefab. The entry point is
 * ShowRateUsDialogIfNeeded, which instantiates the prefab only while the saved doNotShowAgain flag
 * is false. Start localizes every label and hides steps 2 and 3 and the whole canvas, then reveals
 * it one second later. Step 1 offers Yes, which leads to step 3 (rate, ask later, never again), or
 * No, which leads to step 2 (contact us, no thanks). Every exit goes through ClosePopup, and one
 * second later DestroyMe clears the open flag, destroys the canvas and broadcasts a close event.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Facebook.MiniJSON;
using Firebase.Database;

public class RateUsCanvasScript : PopupBaseScript 
{
	/// <summary>
	/// The three step panels are switched by the button handlers, so only one is visible at a time.
	/// </summary>
	private GameObject	mStep1;
	private GameObject	mStep2;
	private GameObject	mStep3;

	// Use this for initialization
	void Start () 
	{
		GeneralUtilsScript.ReplaceLocalizedText("Step1Text", LangScript.getString("RATE_US__STEP1_TEXT"));
		GeneralUtilsScript.ReplaceLocalizedText("YesButtonText", LangScript.getString("RATE_US__YES_BUTTON_TEXT"));
		GeneralUtilsScript.ReplaceLocalizedText("NoButtonText", LangScript.getString("RATE_US__NO_BUTTON_TEXT"));
		GeneralUtilsScript.ReplaceLocalizedText("Step2Text", LangScript.getString("RATE_US__STEP2_TEXT"));
		GeneralUtilsScript.ReplaceLocalizedText("ContactUsButtonText", LangScript.getString("RATE_US__CONTACT_US_BUTTON_TEXT"));
		GeneralUtilsScript.ReplaceLocalizedText("NoThanksButtonText", LangScript.getString("RATE_US__NO_THANKS_BUTTON_TEXT"));
		GeneralUtilsScript.ReplaceLocalizedText("Step3aText", LangScript.getString("RATE_US__STEP3A_TEXT"));
		GeneralUtilsScript.ReplaceLocalizedText("Step3bText", LangScript.getString("RATE_US__STEP3B_TEXT"));
		GeneralUtilsScript.ReplaceLocalizedText("RateUsButtonText", LangScript.getString("RATE_US__RATE_US_BUTTON_TEXT"));
		GeneralUtilsScript.ReplaceLocalizedText("AskMeLaterButtonText", LangScript.getString("RATE_US__ASK_LATER_BUTTON_TEXT"));
		GeneralUtilsScript.ReplaceLocalizedText("NeverAgainButtonText", LangScript.getString("RATE_US__NEVER_AGAIN_BUTTON_TEXT"));

		// GameObject.Find only returns active objects, so these lookups must come before the
		// canvas is deactivated a few lines below.
		mStep1 = GameObject.Find("Step1Image");
		mStep2 = GameObject.Find("Step2Image");
		mStep3 = GameObject.Find("Step3Image");

		mStep2.SetActive(false);
		mStep3.SetActive(false);
		this.gameObject.SetActive(false);
		this.Invoke("ShowMe", 1.0f);

		Singleton<AnalyticsUtils>.Instance.SendScreenEvent(gameObject.name);
		mPopupStartTime = Time.time;

		Singleton<GameManager>.Instance.popupsManager.RateUsPopupOpen = true;
	}

	private void ShowMe()
	{
		this.gameObject.SetActive(true);
		this.GetComponent<Animator>().Play("RateUsCanvasPopinAnimation");

		Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_popin);
	}

	private void ClosePopup()
	{
		// Step 3 has its own pop-out animation; steps 1 and 2 share the other one.
		if(mStep3.activeInHierarchy) {
			this.GetComponent<Animator>().Play("RateUsCanvasPopOut2Animation");
		}
		else {
			this.GetComponent<Animator>().Play("RateUsCanvasPopOutAnimation");
		}

		Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_popout);
		this.Invoke("DestroyMe", 1.0f);

		Singleton<AnalyticsUtils>.Instance.SendScreenTiming(gameObject.name, (long) (Time.time - mPopupStartTime));
	}

	private void DestroyMe()
	{
		// The open flag stays true for the whole one-second pop-out and is cleared only here.
		Singleton<GameManager>.Instance.popupsManager.RateUsPopupOpen = false;
		Destroy(this.gameObject);

		//	sending event that popup was closed
		Singleton<EventManagerScript>.Instance.TriggerEvent("event__wfruclose", null);
	}

	/// <summary>
	/// Returns whether the prompt was created. The No, Rate Us and Never Ask Again handlers set the
	/// flag, but Ask Me Later does not, so a later call shows the prompt again.
	/// </summary>
	public static bool ShowRateUsDialogIfNeeded() 
	{
		bool res;

		res = !Singleton<GameManager>.Instance.playerData.rateUs.doNotShowAgain;

		if(res) {
			Debug.Log("Showing rate us box");

			Instantiate(Resources.Load("RateUsCanvas", typeof(GameObject)));
		}
		else {
			Debug.Log("Not showing rate us box");
		}

		return res;
	}


#region UI Callbacks

	public void OnYesButtonPressed()
	{
		Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_button_click);
		Singleton<AnalyticsUtils>.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__YES);

		mStep1.SetActive(false);
		// Yes skips step 2 and leaves the suppression flag untouched.
		mStep3.SetActive(true);
	}

	public void OnNoButtonPressed()
	{
		Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_button_click);

		// The flag is saved as soon as No is pressed, so both step-2 exits (Contact Us and No
		// Thanks) leave future prompts suppressed.
		Singleton<GameManager>.Instance.playerData.rateUs.doNotShowAgain = true;
		Singleton<GameManager>.Instance.SaveData();

		mStep1.SetActive(false);
		mStep2.SetActive(true);

		Singleton<AnalyticsUtils>.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__NO);
	}

	public void OnContactUsButtonPressed()
	{
		Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_button_click);
		Singleton<AnalyticsUtils>.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__CONTACT_US);

		this.SendEmailToSupport();

		ClosePopup();
	}

	public void OnNoThanksButtonPressed()
	{
		Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_button_click);
		ClosePopup();
	}

	public void OnRateUsButtonPressed()
	{
		Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_button_click);
		Singleton<AnalyticsUtils>.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__RATE_US);

		// ClosePopup only schedules destruction one second ahead, so saving and opening the store
		// URL below still run within this call.
		ClosePopup();

		Singleton<GameManager>.Instance.playerData.rateUs.doNotShowAgain = true;
		Singleton<GameManager>.Instance.SaveData();

		string rateUsUrl;

		rateUsUrl = AppConfigurationScript.RATE_US_ANDROID_URL;

		Application.OpenURL(rateUsUrl);
	}

	public void OnAskMeLaterButtonPressed()
	{
		Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_button_click);
		Singleton<AnalyticsUtils>.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__ASK_LATER);

		ClosePopup();
	}

	public void OnNeverAskAgainButtonPressed()
	{
		Singleton<AnalyticsUtils>.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__NEVER_AGAIN);

		Singleton<GameManager>.Instance.playerData.rateUs.doNotShowAgain = true;
		Singleton<GameManager>.Instance.SaveData();

		ClosePopup();
	}

	/// <summary>
	/// Builds a mailto URL that addresses the support mailbox and pre-fills a body with device and
	/// build details, one field per line. The subject and body are escaped separately so that
	/// characters such as '&amp;' or '?' in them cannot break the query string.
	/// </summary>
	private void SendEmailToSupport()
	{
		string 			subject;
		string 			content;
		string			osType;
		string			language;
		string			platform;
		string 			phoneModel;
		string 			deviceName;
		string 			os;
		string 			deviceType;

		subject 	= "TheOfficeQuest game feedback";
		content 	= "";
		osType 		= Application.version;
		language 	= Application.systemLanguage.ToString();
		platform 	= Application.platform.ToString();
		phoneModel 	= SystemInfo.deviceModel;
		deviceName 	= SystemInfo.deviceName;
		os 			= SystemInfo.operatingSystem;

		deviceType 	= SystemInfo.deviceType.ToString();

		string 			toAddress 					= AppConfigurationScript.SUPPOT_EMAIL;

		subject = MyEscapeURL(subject);

		content = "";
		content += "os: " 			+ os + System.Environment.NewLine;
		content += "Version: " 		+ Application.version + System.Environment.NewLine;
		content += "User: " 		+ UnityEngine.SystemInfo.deviceUniqueIdentifier + System.Environment.NewLine;
		content += "FiBID: " 		+ Singleton<FirebaseUtils>.Instance.GetFBId() + System.Environment.NewLine;
		content += "language: " 	+ language + System.Environment.NewLine;
		content += "platform: " 	+ platform + System.Environment.NewLine;
		content += "deviceModel: " 	+ phoneModel + System.Environment.NewLine;
		content += "deviceName: " 	+ deviceName + System.Environment.NewLine;
		content += "deviceType: " 	+ deviceType + System.Environment.NewLine;

		content = MyEscapeURL(content);

		Application.OpenURL("mailto:" + toAddress + "?subject=" + subject + "&body=" + content);
	}

	private string MyEscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+", "%20");
	}


#endregion
}
