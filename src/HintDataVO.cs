using UnityEngine;

/// <summary>
/// A timed arrow hint: shown over obj once its screen state has lasted enableTime.
/// </summary>
public class HintDataVO
{
    public enum STATE { None, WaitingForActivation, Active }
    public enum TYPE { Regular, Overlay }

    public STATE state = STATE.None;
    public string screenState;
    public float timeCounter;
    public float enableTime;
    public GameObject obj;
    public TYPE type = TYPE.Regular;
    public float xOffset;
    public float yOffset;
    public float angle;
}
