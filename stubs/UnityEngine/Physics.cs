// Stand-in for Unity's physics classes: nothing is simulated. Bodies hold the velocities that forces
// change, wheels hold the rpm and grounding that the host sets, and rays are tested against collider boxes.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;

		/// <summary>
		/// Velocity changes at once, even on a kinematic body, while Unity's AddForce does nothing
		/// to a kinematic body and applies forces in its physics step. Force mode scales by
		/// Time.deltaTime, not the fixed step.
		/// </summary>
		Vector3 Change(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force:
					return force * Time.deltaTime / mass;
				case ForceMode.Acceleration:
					return force * Time.deltaTime;
				case ForceMode.Impulse:
					return force / mass;
				default:
					return force;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity += Change(force, mode);
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			// Torque is divided by mass here, while Unity divides it by the body's inertia tensor.
			angularVelocity += Change(torque, mode);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.TransformPoint(centerOfMass), force), mode);
		}
	}

	// A box of size about its object's position, scaled and turned with it.
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = Vector3.one;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float stiffness;
	}

	public struct WheelHit
	{
		public Vector3 point;
	}

	public class WheelCollider : Collider
	{
		public float rpm;
		public bool isGrounded;
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public WheelFrictionCurve forwardFriction;
		public WheelFrictionCurve sidewaysFriction;

		/// <summary>
		/// Grounding is just the isGrounded field that the host sets, with the point one radius
		/// below the wheel, while Unity finds wheel contact through its suspension.
		/// </summary>
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			hit.point = transform.position - transform.up * radius;
			return isGrounded;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		private Collider collider;

		public ContactPoint[] contacts;

		public Collision(Collider collider, params Vector3[] points)
		{
			this.collider = collider;
			contacts = new ContactPoint[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				contacts[i].point = points[i];
			}
		}

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.rigidbody; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Transform transform;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(origin, direction, out hitInfo, maxDistance, -1);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Cast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
		}

		// The nearest box that the ray enters; a box holding the ray's start is passed over.
		static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			direction = Vector3.Normalize(direction);
			foreach (GameObject obj in Engine.objects)
			{
				if (!obj.activeInHierarchy || ((layerMask >> obj.layer) & 1) == 0)
				{
					continue;
				}
				foreach (Component component in obj.components)
				{
					Collider box = component as Collider;
					if (box == null || box is WheelCollider || !box.enabled)
					{
						continue;
					}
					Vector3 o = obj.transform.InverseTransformPoint(origin);
					Vector3 d = obj.transform.InverseTransformPoint(origin + direction) - o;
					float[] start = { o.x, o.y, o.z };
					float[] step = { d.x, d.y, d.z };
					float[] half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
					float enter = 0;
					float exit = maxDistance;
					int face = -1;
					for (int i = 0; i < 3; i++)
					{
						if (step[i] == 0)
						{
							if (Mathf.Abs(start[i]) > half[i])
							{
								exit = -1;
							}
							continue;
						}
						float a = (-half[i] - start[i]) / step[i];
						float b = (half[i] - start[i]) / step[i];
						if (a > b)
						{
							float swap = a;
							a = b;
							b = swap;
						}
						if (a > enter)
						{
							enter = a;
							face = i;
						}
						if (b < exit)
						{
							exit = b;
						}
					}
					if (face < 0 || enter > exit || (found && enter >= hitInfo.distance))
					{
						continue;
					}
					float[] normal = new float[3];
					normal[face] = -Mathf.Sign(step[face]);
					found = true;
					hitInfo.point = origin + direction * enter;
					hitInfo.normal = Vector3.Normalize(obj.transform.TransformDirection(new Vector3(normal[0], normal[1], normal[2])));
					hitInfo.distance = enter;
					hitInfo.transform = obj.transform;
				}
			}
			return found;
		}
	}
}
