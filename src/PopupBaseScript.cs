using UnityEngine;

/// <summary>
/// Base of the popups: when the popup was shown, for its timing analytics.
/// </summary>
public class PopupBaseScript : MonoBehaviour
{
    protected float mPopupStartTime;
}
