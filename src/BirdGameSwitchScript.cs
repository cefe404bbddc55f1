/*
 * A switch that the bird trips by entering its trigger. It flips a child stick sprite from +35 to
 * -35 degrees, plays a sound and raises the switch event with its switchId. A tripped switch stays
 * on until Reset, which only works once Start has found the stick.
 */
using UnityEngine;

public class BirdGameSwitchScript : MonoBehaviour
{
	#region Constants
	private const float SWITCH_ANGLE = 35f;
    #endregion

    #region Fields
    public int switchId;

    private bool mSwitchIsOn;
    private GameObject mStick;
    private bool mStartFunctionFinished;
    #endregion

    #region Unity functions
    private void Start()
    {
        // The stick is the child sprite named BirdSwitchSwitch; if several children match, the
        // last one found is kept.
        SpriteRenderer[] sr = gameObject.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sr.Length; i++)
        {
            if (sr[i].name == "BirdSwitchSwitch")
            {
                mStick = sr[i].gameObject;
            }
        }
        mStartFunctionFinished = true;
    }

    public void Reset()
    {
        if (mStartFunctionFinished) {
            mSwitchIsOn = false;
            mStick.transform.localEulerAngles = new Vector3(0, 0, SWITCH_ANGLE);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "bird_game_bird" && !mSwitchIsOn)
        {
            mSwitchIsOn = true;
            // The event goes out before the stick turns, so level handlers run with the switch
            // already marked on.
            EventManagerScript.Instance.TriggerEvent("event_birdGameSwitchCollision", switchId);

            SwitchPress();
        }
    }
    #endregion

    #region Private functions
    private void SwitchPress()
    {
        AudioManager.Instance.PlaySound(AudioManager.Sound_birdgame_switch);
        mStick.transform.localEulerAngles = new Vector3(0, 0, -SWITCH_ANGLE);
    }
    #endregion
}
