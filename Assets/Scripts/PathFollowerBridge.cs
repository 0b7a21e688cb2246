/// <summary>
/// Holds a speed and an auto-move flag, on at start, toggled by StopFollow and StartFollow.
/// </summary>
public class PathFollowerBridge : UnityEngine.MonoBehaviour {

public float speed;
private bool autoMove = true;

public void StopFollow(){
	autoMove = false;
}

public void StartFollow(){
	autoMove = true;
}

public bool AutoMove() {
	return autoMove;
}

}
