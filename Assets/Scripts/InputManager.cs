/// <summary>
/// Holds a table of named input bindings and answers queries by name: whether a binding is held,
/// whether it was pressed this frame, and its smoothed axis value. Start points controls at the
/// Inspector array, and each Update walks that array. It feeds held keys, buttons and joystick
/// readings into every binding that is an axis or has a joystick axis, so GetAxis returns the value
/// computed in the latest Update. Lookups scan linearly and use the first binding with a matching
/// name. An unknown name is logged as an error and yields false or 0.
/// </summary>
public class InputManager : UnityEngine.MonoBehaviour
{
    public InputProperty[] defaultControls;
    private InputProperty[] controls;

    private void Start()
    {
        // This assigns the same array, not a copy, so the bindings updated here are the
        // Inspector's own objects; queries rely on this having run.
        controls = defaultControls;
    }

    private void Update()
    {
        HandleAxes();
    }

    public bool GetKey(string name)
    {
        int index = -1;
        for (int x = 0; x < controls.Length; x++)
        {
            if (controls[x].name == name)
            {
                index = x;
                break;
            }
        }
        if (index < 0)
        {
            UnityEngine.Debug.LogError("Key does not exist: " + name);
            return false;
        }
        else
        {
            return controls[index].GetKey();
        }
    }

    public bool GetKeyDown(string name)
    {
        int index = -1;
        for (int x = 0; x < controls.Length; x++)
        {
            if (controls[x].name == name)
            {
                index = x;
                break;
            }
        }
        if (index < 0)
        {
            UnityEngine.Debug.LogError("Key does not exist: " + name);
            return false;
        }
        else
        {
            return controls[index].GetKeyDown();
        }
    }

    public float GetAxis(string name)
    {
        int index = -1;
        for (int x = 0; x < controls.Length; x++)
        {
            if (controls[x].name == name)
            {
                index = x;
                break;
            }
        }
        if (index < 0)
        {
            UnityEngine.Debug.LogError("Axis does not exist: " + name);
            return 0;  
        }
        else
        {
            return controls[index].GetAxis();
        }
    }

    void HandleAxes()
    {
        for (int x = 0; x < controls.Length; x++)
        {
            // Only bindings that can carry an analog value are stepped; plain buttons are read
            // directly in GetKey and GetKeyDown.
            if (controls[x].isAxis || controls[x].joyAxis != string.Empty)
            {
                controls[x] = HandleAxis(controls[x]);
            }
        }
    }

    InputProperty HandleAxis(InputProperty input)
    {
        // Net direction: each held positive source adds one and each held negative source
        // subtracts one. Holding the positive key and the joypad negative button together gives 0,
        // so the axis eases back to rest.
        int keys = 0;
        if (input.positive != string.Empty && UnityEngine.Input.GetKey(input.positive))
        {
            keys++;
        }
        if (input.negative != string.Empty && UnityEngine.Input.GetKey(input.negative))
        {
            keys--;
        }

        if (input.joyPositive != string.Empty && UnityEngine.Input.GetButton(input.joyPositive))
        {
            keys++;
        }
        if (input.joyNegative != string.Empty && UnityEngine.Input.GetButton(input.joyNegative))
        {
            keys--;
        }

        if (keys == 0)
        {
            input.AxisZero();
        }
        else if (keys < 0)
        {
            input.AxisDecrease();
        }
        else if (keys > 0)
        {
            input.AxisIncrease();
        }

        // A joystick reading outside the dead zone replaces the key-driven value outright for this
        // frame. Inside the dead zone GetJoyAxis returns 0, and the key-driven value stands.
        if (input.joyAxis != string.Empty)
        {
            float joyInput = input.GetJoyAxis();
            if (joyInput != 0)
            {
                input.AxisSet(joyInput);
            }
        }

        // The same instance is returned after being changed in place, so assigning it back into
        // controls keeps the reference unchanged.
        return input;
    }
}
