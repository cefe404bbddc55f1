/*
 * A one-shot end switch. The first time the bird enters its trigger, it plays its animation and
 * raises the on/off event, which the level base treats as a win. Its flag is never cleared in this
 * class, so later entries are ignored.
 */
using UnityEngine;

public class BirdOnOffSwitch : MonoBehaviour {

    private Animator mAnimator;

    private int switchId;

    private bool mSwitchOn;

    void Start () {
        mAnimator = GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "bird_game_bird" && !mSwitchOn)
        {
            mSwitchOn = true;
            mAnimator.Play("BirdGameOnOffSwitchAnimation");
            EventManagerScript.Instance.TriggerEvent("event_birdGameOnOffButtonCollision", switchId);
        }
    }
}
