/*
 * Forms an ordered chain of checkpoints registered with GameManager. Start appends this transform
 * to goalAreas, takes its list position as its index and activates nextGoal, so the order in which
 * goals become active sets their order. A goal counts only when currentGoals equals index - 1 and
 * the score and crash counts reach its thresholds. Under those conditions Update shows the marker,
 * and OnTriggerEnter advances currentGoals, saves a checkpoint when the goal is upright and
 * disables the trigger. Entering the last goal ends the level with victory.
 */
using UnityEngine;

public class GoalArea : MonoBehaviour
{
    public GoalArea nextGoal;
    public GameObject marker;

    public int scoreRequired = 0;
    public int carCrashesRequired = 0;

    private int index;
	private bool ended;

    void Start()
    {
        // The count before adding, so the first goal registered gets 0 and is next while
        // currentGoals is -1.
        index = GameManager.Instance.goalAreas.Count;
        GameManager.Instance.goalAreas.Add(this.transform);
        this.transform.name = "GOAL " + index;

        // Activating the next goal lets its Start run afterwards, registering it with the
        // following index.
        if (nextGoal != null) nextGoal.gameObject.SetActive(true);
    }

    void Update()
    {
        // Only the next goal in order shows its marker, and it is never hidden here; entering the
        // goal hides it.
        if (marker != null && GameManager.Instance.currentGoals == index - 1 && GameManager.Instance.score >= scoreRequired && GameManager.Instance.carsCrashed >= carCrashesRequired)
        {
            if (!marker.activeSelf)
            {
                marker.SetActive(true);
            }
        }

    }

    void OnDrawGizmos()
    {
        if (Application.isEditor)
        {
            if (nextGoal != null && nextGoal.gameObject.activeSelf)
            {
                Vector3 vector = Vector3.Normalize(nextGoal.transform.position - transform.position);
                float magnitude = Vector3.Distance(transform.position, nextGoal.transform.position);

                // Draws c segments shaded from red to green; i / (c - 1) runs 0 to 1 over i =
                // 0..9.
                int c = 10;

                for (int i = 0; i < c; i++)
                {
                    Debug.DrawRay(transform.position + vector * (magnitude / c) * i, vector * (magnitude / c), Color.Lerp(Color.red, Color.green, i / (c - 1f)));
                }

            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "VEHICLE")
        {
            if (GameManager.Instance.currentGoals == index - 1 && GameManager.Instance.score >= scoreRequired && GameManager.Instance.carsCrashed >= carCrashesRequired)
            {
                GameManager.Instance.currentGoals++;

                // Saves the respawn point only when the goal's up is within 60° of world up.
                if (Vector3.Dot(transform.up, Vector3.up) >= 0.5f)
                {
                    PlayerVehicle playerVehicle = other.gameObject.GetComponent<PlayerVehicle>();
                    playerVehicle.CheckpointSave(transform.position, transform.rotation);
                }

                if (audio != null) audio.Play();
                if (marker != null) marker.SetActive(false);
                // Disabling the trigger stops a second entry from counting again.
                collider.enabled = false;
            }

            // Checked after the increment, so entering the last goal completes the level at once,
            // e.g. with 4 goals, index 3 and currentGoals 3; ended stops a repeat.
            if (!ended && index == GameManager.Instance.goalAreas.Count - 1 && GameManager.Instance.currentGoals == GameManager.Instance.goalAreas.Count - 1)
            {
                GameManager.Instance.accelerating = false;

                GameObject obj = GameObject.FindGameObjectWithTag("VEHICLE");

                obj.rigidbody.constraints = RigidbodyConstraints.FreezeAll;

                GameManager.Instance.IncrementLevel();
                GameManager.Instance.stateManager.PushState(GameManager.Instance.gameStates.victory);
				ended = true;
            }

        }
    }
}
