/*
 * Sits on the bird and turns its contacts into events based on the other object's tag. Floor and
 * elevator contacts come from physics collisions, while electricity and spikes come from triggers.
 * Elevator enter and exit pass the elevator object itself, which the level base uses to parent the
 * bird to it and later detach it.
 */
using UnityEngine;

public class BirdScript : MonoBehaviour
{
	#region Unity functions
	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "bird_game_floor")
		{
            EventManagerScript.Instance.TriggerEvent("event_birdGameFloorCollision", null);
        }
        else if (coll.gameObject.tag == "bird_game_elevator")
        {
            EventManagerScript.Instance.TriggerEvent("event_birdGameElevatorEnter", coll.gameObject);
        }
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "bird_game_elevator")
        {
            EventManagerScript.Instance.TriggerEvent("event_birdGameElevatorExit", coll.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "bird_game_electricity")
        {
            // The payload is ignored by the level base; the event name alone selects the death.
            EventManagerScript.Instance.TriggerEvent("event_birdGameElectricityCollision", true);
        }
        else if (other.gameObject.tag == "bird_game_spikes")
        {
            EventManagerScript.Instance.TriggerEvent("event_birdGameSpikesCollision", true);
        }
    }
    #endregion
}
