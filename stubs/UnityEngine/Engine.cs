// Stand-in for the Unity engine (UnityEngine): PlayerPrefs in memory, Application, Debug, Physics raycasts
// against BoxColliders, the plain data components and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static bool HasKey(string key) => ints.ContainsKey(key);
		public static void DeleteAll() => ints.Clear();
		/// <summary>
		/// Save does nothing here and values live only in memory for the run, whereas Unity's
		/// PlayerPrefs writes them to disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Application
	{
		// The scenes in the build, by index: the menu is level 0.
		static readonly string[] levels = { "Menu", "Game" };
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; } = levels[0];

		public static void LoadLevel(int index) => LoadLevel(levels[index]);

		// Destroys every object that DontDestroyOnLoad did not keep; whoever runs the scene builds the new one.
		public static void LoadLevel(string name)
		{
			// The switch happens at once, inside the call, whereas Unity finishes a level load in
			// the following frame.
			foreach (GameObject g in Host.scene.Where(g => g.transform.parent == null && !g.kept).ToList())
				Host.DestroyNow(g);
			loadedLevel = Array.IndexOf(levels, name);
			loadedLevelName = name;
			Debug.Log("Application.LoadLevel: " + name);
		}

		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
		public static void Quit() => Debug.Log("Application.Quit");
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message, Object context = null) => Console.Error.WriteLine(message + (context == null ? "" : " (" + context.name + ")"));
		/// <summary>
		/// Break only logs here; in the Unity editor it pauses play.
		/// </summary>
		public static void Break() => Log("Debug.Break");
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, maxDistance);
			hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Length > 0;
		}

		// Each enabled BoxCollider is a box in world space; one that holds the ray's start is skipped.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			direction = direction.normalized;
			var hits = new List<RaycastHit>();
			// Only enabled BoxColliders on active objects are tested, whereas Unity's raycasts hit
			// colliders of every shape.
			foreach (BoxCollider box in Host.Active().SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => b.enabled))
			{
				Vector3 start = box.transform.InverseTransformPoint(origin) - box.center;
				Vector3 step = box.transform.InverseTransformPoint(origin + direction) - box.center - start;
				float near = 0, far = maxDistance;
				bool inside = true;
				for (int axis = 0; axis < 3; axis++)
				{
					float half = box.size[axis] / 2, s = start[axis], d = step[axis];
					inside &= Math.Abs(s) <= half;
					if (Math.Abs(d) < 1e-6f)
					{
						if (Math.Abs(s) > half)
							far = -1;
						continue;
					}
					near = Math.Max(near, Math.Min((-half - s) / d, (half - s) / d));
					far = Math.Min(far, Math.Max((-half - s) / d, (half - s) / d));
				}
				if (!inside && near <= far)
					hits.Add(new RaycastHit { distance = near, point = origin + direction * near, collider = box });
			}
			return hits.ToArray();
		}
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class WheelCollider : Collider
	{
		public float steerAngle;
		public float motorTorque;
		public float brakeTorque;

		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			pos = transform.position;
			quat = transform.rotation;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) => bools[name] = value;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Play only sets the flag here. No sound plays, and isPlaying never turns off, unlike
		/// Unity, where it ends with a non-looping clip.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }
	public class AudioListener : Behaviour { }
	public class Camera : Behaviour { }

	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
