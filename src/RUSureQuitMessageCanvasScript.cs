/*
 * Shows a localized quit-confirmation popup from a Resources prefab. It starts hidden and appears
 * half a second later with an animation and a sound, and it raises a flag on the popups manager
 * while open. Yes, No and the Escape key all go through ClosePopup, which clears that flag, plays
 * the hide animation and reports how long the popup was visible. Half a second later DestroyMe
 * broadcasts whether quitting was chosen and then removes the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RUSureQuitMessageCanvasScript : PopupBaseScript 
{
	/// <summary>
	/// Set only by the Yes and No handlers, so closing with Escape broadcasts the default false.
	/// </summary>
	private bool	mQuitAfterClose;
			
	// Use this for initialization
	void Start () 
	{
		GeneralUtilsScript.ReplaceLocalizedText("RUSureText", LangScript.getString("RUSURE_MESSAGE__RUSURE"));
		GeneralUtilsScript.ReplaceLocalizedText("NoButtonText", LangScript.getString("RUSURE_MESSAGE__NO"));
		GeneralUtilsScript.ReplaceLocalizedText("YesButtonText", LangScript.getString("RUSURE_MESSAGE__YES"));

		// The canvas stays hidden until the delayed ShowMe activates it again.
		this.gameObject.SetActive(false);

		Singleton<AnalyticsUtils>.Instance.SendScreenEvent(gameObject.name);
		// Read in ClosePopup to report how long the popup stayed open.
		mPopupStartTime = Time.time;

		Singleton<GameManager>.Instance.popupsManager.RUSureExitPopupOpen = true;

		this.Invoke("ShowMe", 0.5f);
	}

	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ClosePopup();
		}
	}

	public static void ShowPopup()
	{
		Instantiate(Resources.Load("RUSureQuitMessageCanvas", typeof(GameObject)));
	}


	private void ShowMe()
	{
		this.gameObject.SetActive(true);
		this.GetComponent<Animator>().Play("RUSureQuitMessageShowAnimation");

		Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_popin);
	}

	private void ClosePopup()
	{
        Singleton<GameManager>.Instance.popupsManager.RUSureExitPopupOpen = false;
        this.GetComponent<Animator>().Play("RUSureQuitMessageHideAnimation");
		Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_popout);

		this.Invoke("DestroyMe", 0.5f);
		// The cast truncates to whole seconds, so a popup open for 3.8 s is reported as 3.
		Singleton<AnalyticsUtils>.Instance.SendScreenTiming(gameObject.name, (long)(Time.time - mPopupStartTime));
    }

	private void DestroyMe()
	{
        // The event is raised before the Destroy call, so listeners receive the choice while the
        // popup object still exists.
        Singleton<EventManagerScript>.Instance.TriggerEvent("event__quitAfterClose", mQuitAfterClose);

        Destroy(this.gameObject);
	}

#region UI Callbacks
	public void OnUIYesButtonPressed()
	{
		Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_button_click);
		Singleton<AnalyticsUtils>.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__YES);

		mQuitAfterClose = true;

		ClosePopup();
	}

	public void OnUINoButtonPressed()
	{
		Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_button_click);
		Singleton<AnalyticsUtils>.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__NO);
		mQuitAfterClose = false;

		ClosePopup();
	}

#endregion
}
