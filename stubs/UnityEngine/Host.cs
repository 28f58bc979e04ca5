// Stand-in for the Unity engine's player loop, scene and inspector: the stand-in's own calls that do the
// engine's part (run frames, send trigger contacts, set serialized fields, keep prefabs out of the scene).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float Step = 0.02f;
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
		internal static List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static IEnumerable<GameObject> Active() => scene.Where(g => g.activeInHierarchy).ToList();

		internal static List<GameObject> Subtree(GameObject root, bool activeOnly = false)
		{
			var list = new List<GameObject> { root };
			foreach (Transform child in root.transform.children)
				if (!activeOnly || child.gameObject.activeSelf)
					list.AddRange(Subtree(child.gameObject, activeOnly));
			return list;
		}

		static bool Live(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

		static void Send(Component target, string method, params object[] args)
		{
			MethodInfo info = target.GetType().GetMethod(method, Members);
			if (info != null && info.GetParameters().Length == args.Length)
				info.Invoke(target, args);
		}

		internal static void Wake(Component component)
		{
			if (!(component is Behaviour b))
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (Live(b))
				Send(b, "OnEnable");
		}

		internal static void Activate(GameObject g, bool on)
		{
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
				if (on)
					Wake(b);
				else if (b.enabled)
					Send(b, "OnDisable");
		}

		internal static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			Transform from = original.transform;
			var copy = new GameObject(original.name + (parent == null ? "(Clone)" : ""), from is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			Transform to = copy.transform;
			to.parent = parent;
			to.localPosition = parent == null ? from.position : from.localPosition;
			to.localRotation = parent == null ? from.rotation : from.localRotation;
			to.localScale = from.localScale;
			if (from is RectTransform rect)
			{
				((RectTransform)to).anchoredPosition = rect.anchoredPosition;
				((RectTransform)to).sizeDelta = rect.sizeDelta;
			}
			copy.tag = original.tag;
			copy.activeSelf = original.activeSelf;
			map[original] = copy;
			map[from] = to;
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				var clone = (Component)component.Copy();
				clone.owner = copy;
				if (clone is Behaviour b)
					b.awoken = b.started = false;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (Transform child in from.children.ToList())
				Copy(child.gameObject, to, map);
			return copy;
		}

		// References inside a copied hierarchy point at the copies, as Unity's Instantiate does.
		internal static void Remap(Component component, Dictionary<Object, Object> map)
		{
			for (Type type = component.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(Members | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(component);
					if (value is Object obj && map.TryGetValue(obj, out Object copy))
						field.SetValue(component, copy);
					else if (value is Array array && typeof(Object).IsAssignableFrom(field.FieldType.GetElementType()))
					{
						var copies = Array.CreateInstance(field.FieldType.GetElementType(), array.Length);
						for (int i = 0; i < array.Length; i++)
							copies.SetValue(array.GetValue(i) is Object item && map.TryGetValue(item, out Object c) ? c : array.GetValue(i), i);
						field.SetValue(component, copies);
					}
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject g)
			{
				if (g.activeInHierarchy)
					g.SetActive(false);
				g.transform.parent?.children.Remove(g.transform);
				foreach (GameObject part in Subtree(g))
				{
					part.destroyed = true;
					part.components.ForEach(c => c.destroyed = true);
					scene.Remove(part);
				}
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		/// <summary>Runs one frame per count: the clock moves on by Step, due Invokes and Destroys run, then FixedUpdate and Update.</summary>
		public static void Frame(int count = 1)
		{
			for (; count > 0; count--)
			{
				Time.unscaledDeltaTime = Step;
				// fixedDeltaTime is scaled by timeScale here, whereas Unity leaves fixedDeltaTime
				// as set when timeScale changes.
				Time.deltaTime = Time.fixedDeltaTime = Step * Time.timeScale;
				Time.time += Time.deltaTime;
				foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
				{
					invokes.Remove(call);
					if (call.target != null)
						Send(call.target, call.method);
				}
				foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
				{
					destroys.Remove(due);
					if (due.obj != null)
						DestroyNow(due.obj);
				}
				List<Behaviour> behaviours = Active().SelectMany(g => g.components.OfType<Behaviour>()).Where(Live).ToList();
				foreach (Behaviour b in behaviours.Where(b => Live(b) && !b.started))
				{
					b.started = true;
					Send(b, "Start");
				}
				foreach (string method in new[] { "FixedUpdate", "Update" })
					foreach (Behaviour b in behaviours.Where(Live))
						Send(b, method);
			}
		}

		/// <summary>Sends OnTriggerEnter (or OnTriggerExit) to the behaviours of target, as the engine does on a contact.</summary>
		public static void Trigger(GameObject target, Collider other, bool enter = true)
		{
			// Only the target's behaviours receive the message, whereas Unity sends OnTriggerEnter
			// and OnTriggerExit to the objects on both sides of the contact.
			foreach (Behaviour b in target.components.OfType<Behaviour>().Where(Live).ToList())
				Send(b, enter ? "OnTriggerEnter" : "OnTriggerExit", other);
		}

		/// <summary>Sets a serialized field, as the inspector does.</summary>
		public static void Set(Object target, string field, object value)
		{
			FieldInfo info = null;
			for (Type type = target.GetType(); info == null; type = type.BaseType)
				info = type.GetField(field, Members | BindingFlags.DeclaredOnly);
			info.SetValue(target, value);
		}

		/// <summary>Takes a root object out of the scene, so that it is an asset that Instantiate copies.</summary>
		public static GameObject Prefab(GameObject g)
		{
			scene.RemoveAll(Subtree(g).Contains);
			return g;
		}

		/// <summary>Empties the scene, the queues and PlayerPrefs, and resets the clock and the level to 0.</summary>
		public static void Clear()
		{
			scene.ForEach(g => g.kept = false);
			Application.LoadLevel(0);
			destroys.Clear();
			invokes.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = 0;
			Time.timeScale = 1;
		}
	}
}
