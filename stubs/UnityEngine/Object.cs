// A plain stand-in for the Unity engine, not the engine: objects, components and their hierarchy.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.destroyed && !(o is Component c && c.gameObject.destroyed);

		// Copies a GameObject with its children and components into the scene, and wakes the copy at once.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = ((GameObject)original).Copy();
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.roots.Add(copy);
			Host.Awake(copy);
			return copy;
		}

		/// <summary>
		/// The object leaves the scene at once here, while Unity destroys it only after the current
		/// frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			var g = (GameObject)obj;
			Host.roots.Remove(g);
			foreach (var child in Host.Tree(g)) child.destroyed = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public HingeJoint hingeJoint => GetComponent<HingeJoint>();
		public bool CompareTag(string tag) => gameObject.tag == tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual Component CopyTo(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override Component CopyTo(GameObject owner)
		{
			var copy = (MonoBehaviour)base.CopyTo(owner);
			copy.started = false;
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// A tag that no object carries gives an empty array here; Unity throws for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Scene().Where(g => g.tag == tag).ToArray();

		internal GameObject Copy()
		{
			var copy = (GameObject)MemberwiseClone();
			copy.components = components.Select(c => c.CopyTo(copy)).ToList();
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.children = new List<Transform>();
			foreach (var child in transform.children) child.gameObject.Copy().transform.parent = copy.transform;
			return copy;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get => parentTransform;
			set { parentTransform = value; value?.children.Add(this); }
		}

		public Vector3 position
		{
			get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent is null ? value : parent.rotation.Inverse() * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent is null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent is null ? value : parent.rotation.Inverse() * value;
		}

		public Vector3 up => rotation * Vector3.up;

		public Transform FindChild(string path) =>
			path.Split('/').Aggregate(this, (t, name) => t?.children.FirstOrDefault(c => c.gameObject.name == name));

		public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles);

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}
}
