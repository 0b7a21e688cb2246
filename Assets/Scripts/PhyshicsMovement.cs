using UnityEngine;

public class PhyshicsMovement : MonoBehaviour
{
    private const float MAX_STEER_ANG = 200.0f;
    private const float STEER_ADJUSTMENT_FACTOR = 0.05f;
    private const float DEFAULT_BRAKE_TORQUE = 10.0f;

    Rigidbody myRigidBody;
    


    // Public accesible variables in Unity inspector
    public float speed = 50000.0f;
    public float steeringSpeed = 0.00001f;

    void Start()
    {
        myRigidBody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (GameManager.Instance.accelerating)
        {
            // the frame's share of the push, along the car's heading, so the thrust doesn't grow with the frame rate
            myRigidBody.AddForce(speed * Time.deltaTime * transform.forward, ForceMode.Impulse);
        }

        if (rigidbody.velocity.magnitude > 1)
        {
            float sign = Mathf.Sign(GameManager.Instance.steer);
            float rot = Mathf.Abs(GameManager.Instance.steer);
            float steer = (-1 * sign * Mathf.Clamp(rot, 0, MAX_STEER_ANG) * steeringSpeed * rigidbody.velocity.magnitude);
            transform.RotateAround(Vector3.up, steer);
        }
    }

    public void PressBrake()
    {
        myRigidBody.velocity = Vector3.zero;
    }
}
