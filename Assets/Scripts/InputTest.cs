/// <summary>
/// Shows on screen, each GUI pass, the axis value of the binding named "A" from this GameObject's
/// InputManager.
/// </summary>
public class InputTest : UnityEngine.MonoBehaviour
{
    InputManager input;

    void Start()
    {
        input = GetComponent<InputManager>();
    }

    void OnGUI()
    {
        UnityEngine.GUI.Label(new UnityEngine.Rect(20f, 20f, 200f, 30f), input.GetAxis("A").ToString());
    }
}
