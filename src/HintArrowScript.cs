using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arrow of a timed hint.
/// </summary>
public class HintArrowScript : MonoBehaviour
{
    public void ShowHint(float delay, HintDataVO.TYPE type)
    {
        GetComponent<Image>().enabled = true;
    }

    public void HideHint()
    {
        GetComponent<Image>().enabled = false;
    }
}
