/*
 * Ends the level once the attached CarCrasher has stayed crashed for 2.5 seconds. It stops
 * acceleration, freezes the VEHICLE body, advances the level and pushes the victory state.
 */
using UnityEngine;

public class CrashGoal : MonoBehaviour
{
    private CarCrasher crasher = null;

    private float goalDelay = 0.0f;
    private bool goal = false;

    void Start()
    {
        crasher = GetComponent<CarCrasher>();
    }

    void Update()
    {
        if (!crasher.crashed)
        {
            // The deadline keeps moving while not crashed, so the 2.5 s count starts at the moment
            // of the crash.
            goalDelay = Time.time + 2.5f;
        }
        else if (goalDelay < Time.time && !goal)
        {
            // Set first so that victory is pushed only once.
            goal = true;
            GameManager.Instance.accelerating = false;

            GameObject obj = GameObject.FindGameObjectWithTag("VEHICLE");

            obj.rigidbody.constraints = RigidbodyConstraints.FreezeAll;

            GameManager.Instance.IncrementLevel();
            GameManager.Instance.stateManager.PushState(GameManager.Instance.gameStates.victory);
        }
    }
}
