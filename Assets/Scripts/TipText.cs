/*
 * Fades out tutorial tips stored in parallel lists, where index i pairs a type string with its
 * label and arrow. A tip starts fading once its condition holds, usually the player using that
 * control after three seconds. It keeps fading because a label alpha below 1 also calls hide.
 * After victory or defeat every tip fades, and an empty list disables the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipText : MonoBehaviour {
	public List<string> types;
	public List<UISprite> arrows;
	public List<UILabel> labels;
	float timeSinceLevelLoad;
	bool levelEnded = false;

	// Update is called once per frame
	void Update () {
		if(GameManager.Instance.stateManager.GetCurrentState() == GameManager.Instance.gameStates.victory || GameManager.Instance.stateManager.GetCurrentState() == GameManager.Instance.gameStates.defeat)
		{
			if(!levelEnded)
			{
				levelEnded = true;	
			}
		}
		
		timeSinceLevelLoad += Time.deltaTime;
		if(types.Count > 0){
			for (int i = 0; i < types.Count; i++) {
				if(!levelEnded){
					switch(types[i]){
						case "accelerator":
							if(timeSinceLevelLoad >= 3 && GameManager.Instance.accelerating || labels[i].alpha < 1){
								hide(i);
							}
						break;
						case "break":
							if(timeSinceLevelLoad >= 3 && GameManager.Instance.breaking || labels[i].alpha < 1){
								hide(i);
							}
						break;
						case "camera":
							if(timeSinceLevelLoad >= 3 && GameManager.Instance.GetCurrentCameraIndex() != 0 || timeSinceLevelLoad > 5 || labels[i].alpha < 1){
								hide(i);
							}
						break;
						case "steering":
							if(timeSinceLevelLoad >= 3 && GameManager.Instance.steer != 0 || labels[i].alpha < 1){
								hide(i);
							}
						break;
						case "gearbox":
							if(timeSinceLevelLoad >= 3 && GameManager.Instance.currentGear == 1 || timeSinceLevelLoad > 7 || labels[i].alpha < 1){
								hide(i);
							}
						break;
						case "timed":
							if(timeSinceLevelLoad >= 6 || labels[i].alpha < 1){
								hide(i);
							}
						break;
					}
				}
				else
				{
					hide(i);
				}
			}
		}else{
			enabled = false;
		}
	}
	
	void hide(int id){
		UILabel label = labels[id];
		UISprite arrow = arrows[id];
		// Each call lowers alpha by 0.01 plus the frame time: at 60 fps that is about 0.027 per
		// frame, so a tip fades out in roughly 38 frames.
		label.alpha = arrow.alpha -= .01f + Time.deltaTime;
		if(labels[id].alpha <= 0){
			// Removing an entry shifts later tips down one slot, so the loop skips the next tip
			// until the following frame.
			types.RemoveAt(id);
			labels.RemoveAt(id);
			arrows.RemoveAt(id);
		}
	}
}
