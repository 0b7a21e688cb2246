// Stand-in for Unity's devices: cameras, renderers, particles and audio that draw and sound nothing
// (a started sound is written as a line), GUI labels written as lines, time and input fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// The enabled camera of an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject obj in Engine.objects)
				{
					Camera camera = obj.GetComponent<Camera>();
					if (camera != null && camera.enabled && obj.tag == "MainCamera" && obj.activeInHierarchy)
					{
						return camera;
					}
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Texture mainTexture;

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

		public Color GetColor(string propertyName) { return colors[propertyName]; }
	}

	public class Renderer : Component
	{
		public Material[] materials = { new Material() };

		public Material material { get { return materials[0]; } }
	}

	public class ParticleSystem : Component
	{
	}

	// A blank placeholder: a clip has a name and no samples.
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (clip != null)
			{
				isPlaying = true;
				PlayOneShot(clip);
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
			System.Console.WriteLine("sound: " + clip.name);
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public static class GUI
	{
		public static void Label(Rect position, string text)
		{
			System.Console.WriteLine(text);
		}
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }

		public static void OpenURL(string url)
		{
			System.Console.WriteLine("open: " + url);
		}
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			System.Console.Error.WriteLine(message);
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	// The host sets the keys and the input settings' buttons that are held, and the axes' readings. A
	// button's name is no key's: GetKey throws for it.
	public static class Input
	{
		private static HashSet<string> buttons = new HashSet<string>();
		private static HashSet<string> held = new HashSet<string>();
		private static HashSet<string> heldBefore = new HashSet<string>();
		private static HashSet<string> down = new HashSet<string>();
		private static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition;

		public static void SetKey(string name, bool isHeld)
		{
			if (isHeld)
			{
				held.Add(name);
			}
			else
			{
				held.Remove(name);
			}
		}

		public static void SetButton(string buttonName, bool isHeld)
		{
			buttons.Add(buttonName);
			SetKey(buttonName, isHeld);
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static bool GetKey(string name)
		{
			if (buttons.Contains(name))
			{
				throw new System.ArgumentException("Input Key named: " + name + " is unknown");
			}
			return held.Contains(name);
		}

		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return GetKeyDown(buttonName); }

		public static float GetAxis(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		internal static void NextFrame()
		{
			down = new HashSet<string>(held);
			down.ExceptWith(heldBefore);
			heldBefore = new HashSet<string>(held);
		}

		internal static void Clear()
		{
			buttons.Clear();
			held.Clear();
			heldBefore.Clear();
			down.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
