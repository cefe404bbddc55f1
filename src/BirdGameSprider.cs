/*
 * Moves a spider sideways at 3 units per second in Update and turns it around whenever it hits an
 * object tagged as a wall. Touching the bird raises the spider event once. Reset puts the spider
 * back at its start point facing left and allows the event again, but only after Start has run.
 */
using UnityEngine;

public class BirdGameSprider : MonoBehaviour {
    #region Constants
    private const float SPRIDE_SPEED = 3f;
    #endregion

    #region Fields
    private bool mStartFunctionFinished;
    private bool isEnabled;
    private bool mMoveDirectionLeft = true;
    #endregion

    #region Unity functions
    private void Start()
    {
        mStartFunctionFinished = true;
    }

    void Update()
    {
        if (mMoveDirectionLeft)
        {
            gameObject.transform.Translate(Vector2.left * Time.deltaTime * SPRIDE_SPEED);
        }
        else
        {
            gameObject.transform.Translate(Vector2.right * Time.deltaTime * SPRIDE_SPEED);
        }
    }

    #endregion

    #region Public functions
    public void Reset()
    {
        // Before Start has run, Reset is ignored entirely.
        if (mStartFunctionFinished) {
            gameObject.transform.localPosition = new Vector2(2f, 0.47f);
            mMoveDirectionLeft = true;
            gameObject.transform.localScale = new Vector2(1, 1);
            isEnabled = false;
        }
    }
    #endregion

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "bird_game_wall")
        {
            mMoveDirectionLeft = !mMoveDirectionLeft;

            gameObject.transform.localScale = new Vector2(mMoveDirectionLeft ? 1 : -1, 1);
            // Turning also shifts the spider 5.56 units in its new direction. For example, a
            // spider at x = 1 moving left that hits a wall ends up at x = 6.56, moving right.
            gameObject.transform.localPosition = new Vector2(mMoveDirectionLeft ? gameObject.transform.localPosition.x - 5.56f : gameObject.transform.localPosition.x + 5.56f, gameObject.transform.localPosition.y);
        }
        else if (coll.gameObject.tag == "bird_game_bird")
        {
            // isEnabled stops the event from firing again until Reset clears it.
            if (!isEnabled)
            {
                isEnabled = true;
                EventManagerScript.Instance.TriggerEvent("event_birdGameSpiderCollision", null);
            }
        }
    }
}
