/*
 * Points an arrow at the next goal area in GameManager's list and tints it by distance. Each frame
 * it picks the goal at currentGoals + 1 and fetches its GoalArea component again only when that
 * index changes. It shows the arrow only once that goal's score and crash requirements are met,
 * where zero or less means no requirement. It then turns the arrow toward the goal within the
 * arrow's own horizontal plane. Start captures the arrow's up direction relative to this object,
 * so the look rotation's up follows this transform.
 */
using UnityEngine;

public class CameraArrow : MonoBehaviour {
	public Transform arrow;
	public Renderer colorElement;
	public Gradient arrowGradient;

    private GoalArea goalCtrl;
    private Vector3 arrowUp;
    private int lastCheckpoint = -1;

    void Start()
    {
        // Stored in local space so that TransformDirection each frame gives the arrow's starting
        // up direction in this object's current orientation.
        arrowUp = transform.InverseTransformDirection(arrow.up);
    }

	void Update () {
        // With no goal after the current one (e.g. 3 goals and currentGoals 2 gives 3 > 3, false),
        // the arrow is left in whatever state it last had.
        if (arrow && GameManager.Instance.goalAreas.Count > GameManager.Instance.currentGoals + 1)
        {
            Transform goalArea = GameManager.Instance.goalAreas[GameManager.Instance.currentGoals + 1];

            // lastCheckpoint starts at -1, so the first frame always fetches the component.
            if (lastCheckpoint != GameManager.Instance.currentGoals + 1)
            {
                lastCheckpoint = GameManager.Instance.currentGoals + 1;
                goalCtrl = goalArea.GetComponent<GoalArea>();
            }

            if (goalCtrl)
            {
                if ((goalCtrl.scoreRequired <= 0 || GameManager.Instance.score >= goalCtrl.scoreRequired) && (goalCtrl.carCrashesRequired <= 0 || GameManager.Instance.carsCrashed >= goalCtrl.carCrashesRequired))
                {
                    arrow.gameObject.SetActive(true);

                    // Flattening the goal into the arrow's local XZ plane keeps the arrow turning
                    // only about its own up axis.
                    Vector3 p = arrow.InverseTransformPoint(goalArea.position);
                    p.y = 0;
                    p = arrow.TransformPoint(p);

                    Quaternion r = Quaternion.LookRotation(p - arrow.position, transform.TransformDirection(arrowUp));

                    float dist = Vector3.Distance(transform.position, goalArea.position) - 1;
                    // f = 50 / (dist - 1) clamped to 0..1, e.g. 101 units away gives 0.5, and
                    // anything from 1 to 51 units away gives 1.
                    float f = Mathf.Clamp01(50 / dist);

                    colorElement.material.SetColor("_TintColor", arrowGradient.Evaluate(f));

                    // The factor deltaTime * 20 covers about a third of the remaining angle per
                    // frame at 60 fps, so the arrow eases toward the target rather than snapping.
                    arrow.rotation = Quaternion.Slerp(arrow.rotation, r, Time.deltaTime * 20);
                }
                else
                {
                    arrow.gameObject.SetActive(false);
                }
            }
        }

	}
}
