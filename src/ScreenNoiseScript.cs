/*
 * Cycles its object's scale through four mirror combinations, one step every 0.2 seconds, for as
 * long as the coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class ScreenNoiseScript : MonoBehaviour 
{

    void Start()
    {
        StartCoroutine(ShowNoise());
    }

    IEnumerator ShowNoise()
    {
        int step = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            step++;
            // The counter wraps from 3 back to 0 before the switch, so the first change applied is
            // the horizontal flip of step 1.
            if (step == 4)
            {
                step = 0;
            }

            switch (step)
            {
                case 0:
                    transform.localScale = new Vector2(1f, 1f);
                    break;
                case 1:
                    transform.localScale = new Vector2(-1f, 1f); ;
                    break;
                case 2:
                    transform.localScale = new Vector2(1f, -1f); ;
                    break;
                case 3:
                    transform.localScale = new Vector2(-1f, -1f); ;
                    break;
            }
        }
    }
}
