/// <summary>
/// Describes one named input binding that combines keyboard keys, joypad buttons and a joypad axis,
/// and stores the smoothed axis value that InputManager drives each frame. The held and pressed
/// queries read Unity's input directly. They treat a joypad axis pushed past a small threshold in
/// the positiveAxis direction as one more button. The stored amount changes only through the Axis
/// methods. GetKeyDown keeps a latch so that a push of the joypad axis reports a press only once.
/// </summary>
[System.Serializable]
public class InputProperty
{
    public string name = "New Input";
    //The following 'strings' are used to take user keyboard and joypad input:
    public string positive = string.Empty;
    public string negative = string.Empty;
    public string joyPositive = string.Empty;
    public string joyNegative = string.Empty;
    public string joyAxis = string.Empty;//A joypad axis, e.g. 'Horizontal' for the horizontal axis on an Xbox 360 controller.
    public bool isAxis;//Is this an axis? I.e. Could it be useful to have a "half-way up" value?
    public int positiveAxis = 1;//Determines if the input axis moves in a positive (1) or negative (-1) direction for all other input keys
    public float axisSpeed = 1f;
    /// <summary>
    /// Current axis value. The ramp methods keep it within -1..1, while AxisSet stores a joystick
    /// reading as given.
    /// </summary>
    private float amount;
    public float joyAxisDead = 0.01f;
    /// <summary>
    /// Latch for GetKeyDown: true while the joypad axis stays past the press threshold.
    /// </summary>
    private bool joyButtonDown;

    public InputProperty()
    {
        name = "New Input";
    }

    public float GetAxis()
    {
        return amount;
    }

    public float GetJoyAxis()
    {
        float inputAxis = 0;
        if (joyAxis != string.Empty)
        {

            inputAxis = UnityEngine.Input.GetAxis(joyAxis);
        }

        // Dead zone: with the default 0.01, a reading of 0.005 becomes 0, while 0.02 passes
        // unchanged.
        if ((UnityEngine.Mathf.Abs(inputAxis) <= joyAxisDead))
        {
            inputAxis = 0;
        }
        return inputAxis;
    }

    public bool GetKey()
    {
        int keys = 0;
        if (positive != string.Empty && UnityEngine.Input.GetKey(positive))
        {
            keys++;
        }
        if (joyPositive != string.Empty && UnityEngine.Input.GetButton(joyPositive))
        {
            keys++;
        }
        // The axis counts as a held button once it is pushed beyond twice the dead zone, clamped
        // to ±0.5. The default 0.01 gives 0.02, while 0.4 gives 0.8, which is capped at 0.5. A
        // positiveAxis of 0 turns this off, and the negative key and button are not counted here.
        if (!(positiveAxis == 0) && joyAxis != string.Empty)
        {
            float axInp = UnityEngine.Input.GetAxis(joyAxis);
            if ((positiveAxis > 0) && (axInp > UnityEngine.Mathf.Clamp((joyAxisDead * 2f), -0.5f, 0.5f)))
            {
                keys++;
            }
            else if ((positiveAxis < 0) && (axInp < UnityEngine.Mathf.Clamp(-(joyAxisDead * 2f), -0.5f, 0.5f)))
            {
                keys++;
            }
        }
        return keys > 0;
    }

    public bool GetKeyDown()
    {
        int keys = 0;
        if (positive != string.Empty)
        {
            if (UnityEngine.Input.GetKeyDown(positive))
            {
                keys++;
            }
        }
        if (joyPositive != string.Empty)
        {
            if (UnityEngine.Input.GetButtonDown(joyPositive))
            {
                keys++;
            }
        }

        float AxInp = 0;
        if (joyAxis != string.Empty)
        {
            AxInp = UnityEngine.Input.GetAxis(joyAxis);
        }

        // The latch is released once the axis falls back inside the threshold, so the next push
        // can fire again. A reading exactly at the threshold neither releases nor fires.
        if (joyButtonDown)
        {
            if ((positiveAxis > 0) && (AxInp < UnityEngine.Mathf.Clamp((joyAxisDead * 2), -0.5f, 0.5f)))
            {
                joyButtonDown = false;
            }
            else if ((positiveAxis < 0) && (AxInp > UnityEngine.Mathf.Clamp(-(joyAxisDead * 2), -0.5f, 0.5f)))
            {
                joyButtonDown = false;
            }
        }

        if (!(joyButtonDown))
        {
            if (!(positiveAxis == 0) && joyAxis != string.Empty)
            {
                if ((positiveAxis > 0) && (AxInp > UnityEngine.Mathf.Clamp((joyAxisDead * 2), -0.5f, 0.5f)))
                {
                    joyButtonDown = true;
                    keys++;
                }
                else if ((positiveAxis < 0) && (AxInp < UnityEngine.Mathf.Clamp(-(joyAxisDead * 2), -0.5f, 0.5f)))
                {
                    keys++;
                    joyButtonDown = true;
                }
            }
        }

        return keys > 0;
    }

    public void AxisSet(float axAmount)
    {
        amount = axAmount;
    }

    public void AxisIncrease()
    {
        if (isAxis)
        {
            // With axisSpeed 1 and a 0.02 s frame, each call adds 0.02, so going from 0 to 1 takes
            // 50 frames; non-axis bindings ignore this.
            amount = amount + (axisSpeed * UnityEngine.Time.deltaTime);
            amount = UnityEngine.Mathf.Clamp(amount, -1, 1);
        }
    }

    public void AxisDecrease()
    {
        if (isAxis)
        {
            amount = amount - (axisSpeed * UnityEngine.Time.deltaTime);
            amount = UnityEngine.Mathf.Clamp(amount, -1, 1);
        }
    }

    public void AxisZero()
    {
        if ((isAxis) && (amount != 0))
        {
            // MoveTowards steps toward 0 without overshooting: 0.01 with a step of 0.02 lands
            // exactly on 0.
            amount = UnityEngine.Mathf.MoveTowards(amount, 0, (axisSpeed * UnityEngine.Time.deltaTime));
        }
    }
}
