using UnityEngine;

/// <summary>
/// A binocular hint on a hotspot; as it is, the arrow (arrowTypeId 0-3: right, up, left, down).
/// HintCircleScript is the circle.
/// </summary>
public class BHintsBase : MonoBehaviour
{
    public virtual void ShowHintCircle(float delay, int arrowTypeId)
    {
        transform.localEulerAngles = new Vector3(0, 0, 90 * arrowTypeId);
    }

    public virtual void HideAndDestroyHint(bool immediately)
    {
        Destroy(gameObject);
    }
}
