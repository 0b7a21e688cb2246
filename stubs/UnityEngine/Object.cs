// Stand-in for Unity's scene classes (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform):
// the objects live in memory, and Engine sends them their messages.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// As in Unity, a destroyed object compares equal to null.
		static bool IsNull(Object obj) { return ReferenceEquals(obj, null) || obj.destroyed; }

		public static implicit operator bool(Object obj) { return !IsNull(obj); }

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return base.Equals(other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		internal virtual void Remove()
		{
			destroyed = true;
		}

		public static void Destroy(Object obj)
		{
			if (obj != null)
			{
				obj.Remove();
			}
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.DestroyAt(obj, Time.time + t);
		}

		public static Object Instantiate(Object original)
		{
			Transform source = ((GameObject)original).transform;
			return Instantiate(original, source.position, source.rotation);
		}

		// Copies the object with its components and children; references inside the copied tree point
		// at the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = ((GameObject)original).Copy(null, copies);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object made in copies.Values)
			{
				for (System.Type type = made.GetType(); made is MonoBehaviour && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = field.GetValue(made) as Object;
						if (!ReferenceEquals(value, null) && copies.ContainsKey(value))
						{
							field.SetValue(made, copies[value]);
						}
					}
				}
			}
			if (copy.activeInHierarchy)
			{
				copy.Wake();
			}
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Component
		{
			foreach (GameObject obj in Engine.objects)
			{
				T found = obj.GetComponent<T>();
				if (found != null && obj.activeInHierarchy)
				{
					return found;
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		private bool active = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject { get { return this; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if (activeInHierarchy)
			{
				Wake();
			}
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transform)
			{
				child.gameObject.SetActiveRecursively(state);
			}
			SetActive(state);
		}

		// Awake for each component not yet woken, here and in the active children.
		internal void Wake()
		{
			foreach (Component component in components.ToArray())
			{
				component.Wake();
			}
			foreach (Transform child in transform)
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.Wake();
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			T component = System.Activator.CreateInstance<T>();
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy)
			{
				component.Wake();
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				T found = component as T;
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T found = activeInHierarchy ? GetComponent<T>() : null;
			foreach (Transform child in transform)
			{
				if (ReferenceEquals(found, null))
				{
					found = child.gameObject.GetComponentInChildren<T>();
				}
			}
			return found;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour && !component.destroyed)
				{
					Engine.Call(component, methodName, value);
				}
			}
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject obj in Engine.objects)
			{
				if (obj.tag == tag && obj.activeInHierarchy)
				{
					return obj;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject Find(string name)
		{
			foreach (GameObject obj in Engine.objects)
			{
				if (obj.name == name && obj.activeInHierarchy)
				{
					return obj;
				}
			}
			return null;
		}

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.layer = layer;
			copy.active = active;
			copies[this] = copy;
			copies[transform] = copy.transform;
			copy.transform.Attach(parent);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in components)
			{
				if (!(component is Transform))
				{
					Component made = component.CopyTo(copy);
					copy.components.Add(made);
					copies[component] = made;
				}
			}
			foreach (Transform child in transform)
			{
				child.gameObject.Copy(copy.transform, copies);
			}
			return copy;
		}

		internal override void Remove()
		{
			base.Remove();
			Engine.objects.Remove(this);
			transform.Attach(null);
			foreach (Component component in components)
			{
				component.destroyed = true;
			}
			foreach (Transform child in transform)
			{
				child.gameObject.Remove();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal virtual void Wake()
		{
		}

		internal virtual Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}

		internal override void Remove()
		{
			base.Remove();
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		private List<Routine> routines = new List<Routine>();

		internal override void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.Call(this, "Awake", null);
			}
		}

		internal override Component CopyTo(GameObject owner)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
			copy.awoken = false;
			copy.started = false;
			copy.routines = new List<Routine>();
			return copy;
		}

		// Runs to the first yield now; the rest runs after Update in later frames.
		public void StartCoroutine(IEnumerator routine)
		{
			Routine added = new Routine();
			added.body = routine;
			if (added.Step())
			{
				routines.Add(added);
			}
		}

		internal void StepRoutines()
		{
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.frame <= Engine.frameCount && routine.time <= Time.time && !routine.Step())
				{
					routines.Remove(routine);
				}
			}
		}

		class Routine
		{
			internal IEnumerator body;
			internal int frame;
			internal float time;

			internal bool Step()
			{
				try
				{
					if (!body.MoveNext())
					{
						return false;
					}
				}
				catch (System.Exception e)
				{
					System.Console.Error.WriteLine(e);
					return false;
				}
				WaitForSeconds wait = body.Current as WaitForSeconds;
				frame = Engine.frameCount + 1;
				time = wait == null ? 0 : Time.time + wait.seconds;
				return true;
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		private List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Attach(value);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		internal void Attach(Transform value)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null)
			{
				value.children.Add(this);
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = localRotation * Vector3.Scale(localScale, point) + localPosition;
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			local = Quaternion.Inverse(localRotation) * (local - localPosition);
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				localRotation = localRotation * Quaternion.Euler(eulerAngles);
			}
			else
			{
				rotation = Quaternion.Euler(eulerAngles) * rotation;
			}
		}

		// Unity 4's form: about the world axis through the object's own position, angle in radians.
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}

		public void LookAt(Transform target) { LookAt(target.position); }
	}
}
