// Stand-in for the Unity engine (UnityEngine): objects, components and the Transform hierarchy.
// Only the members the scripts call, with Unity's names and meanings; no renderer, no physics simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object equals null, as in Unity.
		static bool Same(Object a, Object b)
		{
			if ((object)a == null)
				return (object)b == null || b.destroyed;
			if ((object)b == null)
				return a.destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) => Same(a, b);
		public static bool operator !=(Object a, Object b) => !Same(a, b);
		public override bool Equals(object other) => (other == null || other is Object) && Same(this, (Object)other);
		public override int GetHashCode() => base.GetHashCode();

		internal Object Copy() => (Object)MemberwiseClone();

		public static T FindObjectOfType<T>() where T : Object
		{
			return Host.Active().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = Host.Copy(original as GameObject ?? ((Component)(Object)original).gameObject, null, map);
			foreach (Object copy in map.Values)
				if (copy is Component component && !(copy is Transform))
					Host.Remap(component, map);
			foreach (GameObject g in Host.Subtree(root).Where(g => g.activeInHierarchy))
				Host.Activate(g, true);
			return (T)map[original];
		}

		public static void Destroy(Object obj, float t = 0)
		{
			if (obj != null)
				Host.destroys.Add((obj, Time.time + t));
		}

		/// <summary>
		/// Marks the root of the target's hierarchy as kept; Unity instead ignores, with a warning,
		/// a target that is not on a root object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.owner = this;
			this.components.Add(transform);
			Host.scene.Add(this);
			foreach (Type type in components.Where(t => t != typeof(RectTransform)))
				AddComponent(type);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.owner = this;
			components.Add(component);
			if (activeInHierarchy)
				Host.Wake(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public void SetActive(bool value)
		{
			List<GameObject> subtree = Host.Subtree(this);
			bool[] before = subtree.Select(g => g.activeInHierarchy).ToArray();
			activeSelf = value;
			for (int i = 0; i < subtree.Count; i++)
				if (before[i] != subtree[i].activeInHierarchy)
					Host.Activate(subtree[i], !before[i]);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Host.Subtree(this, true).SelectMany(g => g.components.OfType<T>()).ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public bool CompareTag(string tag) => this.tag == tag;

		/// <summary>
		/// Only an exact name match is found here; Unity also reads a name containing '/' as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Host.Active().FirstOrDefault(g => g.name == name);
		/// <summary>
		/// Any tag string is accepted here, and an unknown one gives null; Unity throws for a tag
		/// that is not defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Host.Active().FirstOrDefault(g => g.tag == tag);
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
		public bool CompareTag(string tag) => owner.CompareTag(tag);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add((this, methodName, Time.time + time));
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentTransform; set => SetParent(value); }
		public Transform root => parentTransform == null ? this : parentTransform.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		// Keeps the world position and rotation, as Unity's default does.
		public void SetParent(Transform newParent)
		{
			// localScale is left unchanged here, whereas Unity's SetParent also adjusts it to keep
			// the world scale.
			Vector3 oldPosition = position;
			Quaternion oldRotation = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			position = oldPosition;
			rotation = oldRotation;
		}

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(localRotation) * ((parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPosition);
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}
}
