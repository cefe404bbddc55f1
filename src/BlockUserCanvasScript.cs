/*
 * Shows a message on a blocking canvas. SetMessage may run before Start, in which case the text is
 * stored and applied when Start finds the text object; after that it is updated immediately. Start
 * also reports the screen by its object name.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockUserCanvasScript : MonoBehaviour {
    #region Fields
    private Text mMessageText;
    private string mMessageToShow;
    #endregion

    #region Unity functions
    private void Start()
    {
        mMessageText = GameObject.Find("BlockMessageText").GetComponent<Text>();
        mMessageText.text = mMessageToShow;
        AnalyticsUtils.Instance.SendScreenEvent(gameObject.name);
    }
    #endregion

    #region Public functions
    public void SetMessage(string message)
    {
        mMessageToShow = message;
        if (mMessageText != null)
        {
            mMessageText.text = mMessageToShow;
        }
    }
    #endregion
}
