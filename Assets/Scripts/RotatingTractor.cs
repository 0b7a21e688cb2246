/*
 * Spins a display model about the world up axis and textures its chassis to match the vehicle
 * color chosen in GameManager. Start applies the texture once, and UpdateChasisColor is public so
 * it can be called again after the color changes.
 */
using UnityEngine;

public class RotatingTractor : MonoBehaviour {
	public Renderer chasisRenderer; 
	private float ROT_SPEED = 1.0f; 

	public Texture materialSet_1;
	public Texture materialSet_2;
	public Texture materialSet_3;


	// Use this for initialization
	void Start () {
		UpdateChasisColor();
	}
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround(Vector3.up, Time.deltaTime * ROT_SPEED);
	}



	public void UpdateChasisColor(){
		int colorIndex = GameManager.Instance.GetVehicleCurrentColor();

		// Material slots 0 and 2 get the same texture, and any other slot is left alone.
		Material chasisMat1 = chasisRenderer.materials[0];
		Material chasisMat2 = chasisRenderer.materials[2];

		// Color indices other than 0, 1 or 2 leave the current textures in place.
		if(colorIndex == 0){
			chasisMat1.mainTexture = materialSet_1;
			chasisMat2.mainTexture = materialSet_1;
		} else if(colorIndex == 1){
			chasisMat1.mainTexture = materialSet_2;
			chasisMat2.mainTexture = materialSet_2;
		} else if(colorIndex == 2){
			chasisMat1.mainTexture = materialSet_3;
			chasisMat2.mainTexture = materialSet_3;
		}


	}
}
