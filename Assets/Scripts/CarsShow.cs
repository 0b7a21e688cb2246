/*
 * Each frame, compares the cars crashed so far with the number the next goal area requires, shows
 * the counter in a color that reflects this, and hides the arrow once the requirement is met.
 */
using UnityEngine;

public class CarsShow : MonoBehaviour {
	public Color noColor;
	public Color yesColor;
	public UILabel label;
	public UISprite arrow;
	
	GoalArea goalCtrl;
	int lastCheckpoint = -1;

	void Update () {
		// After the last goal there is no next one, and the last goal's count stays shown.
		if(lastCheckpoint != GameManager.Instance.currentGoals + 1 && GameManager.Instance.goalAreas.Count > GameManager.Instance.currentGoals + 1){
			// Caching the index means the GoalArea lookup and the show/hide setup run only when
			// the goal index changes, not every frame.
			lastCheckpoint = GameManager.Instance.currentGoals + 1;
			Transform goalArea =  GameManager.Instance.goalAreas[GameManager.Instance.currentGoals+1];
			goalCtrl = goalArea.gameObject.GetComponent<GoalArea>();
			if(goalCtrl.carCrashesRequired > 0){
				label.enabled = true;
				GetComponent<UISprite>().enabled = true;
				if(arrow != null && goalCtrl.carCrashesRequired > GameManager.Instance.carsCrashed){
					arrow.alpha = 1;
				}
			}else{
				label.enabled = false;
				if(arrow != null && arrow.alpha > 0) arrow.alpha = 0;
				GetComponent<UISprite>().enabled = false;
			}	
		}
		
		if(label.enabled){
			// For example, 2 crashed of 3 required shows "2/3" in noColor; at 3 of 3 the label
			// switches to yesColor and the arrow is hidden.
			if(goalCtrl.carCrashesRequired > GameManager.Instance.carsCrashed){
				label.color = noColor;
			}else{
				label.color = yesColor;
				if(arrow != null && arrow.alpha > 0) arrow.alpha = 0;
			}
		}
		
		label.text = GameManager.Instance.carsCrashed +"/"+ goalCtrl.carCrashesRequired;
	}
}
