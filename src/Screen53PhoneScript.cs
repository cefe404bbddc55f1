/*
 * Slides a popup panel in from 1000 units below, slides it back out when the close button is
 * pressed, then destroys the popup and calls the delegate given to SetPhoneClose.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Screen53PhoneScript : MonoBehaviour {

	private Screen53Manager.PhoneClosedDelegate mPhoneCloseDelegate;

	public RectTransform mGameContainer;

	void Start () {
		mGameContainer.anchoredPosition = new Vector2 (0.0f, -1000.0f);
		PopupIn ();

	}

	private void PopupIn() {
		mGameContainer.transform.DOLocalMoveY (0.0f, 0.3f).SetEase (Ease.OutBack);
	}

	private void PopOut() {
		mGameContainer.transform.DOLocalMoveY (-1000.0f, 0.3f).SetEase (Ease.InBack)
			.OnComplete (OnPopupOutFinished);
	}

	/// <summary>
	/// SetPhoneClose must have been called first, or invoking a null delegate throws.
	/// </summary>
	void OnPopupOutFinished() {
		GameObject.Destroy (gameObject);
		mPhoneCloseDelegate.Invoke ();
	}

	public void SetPhoneClose(Screen53Manager.PhoneClosedDelegate phoneCloseDelegate) {
		mPhoneCloseDelegate = phoneCloseDelegate;
	}

	public void OnUICloseButtonPressed() {
		PopOut ();
	}

}
