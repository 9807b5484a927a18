// Stand-in for the Unity engine, not Unity: the object model the game's scripts run on, with no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return this == other as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Only a GameObject is cloned here; Unity also accepts a component and returns the
		/// matching component of the copy.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object { return (T)(Object)Host.Clone(original as GameObject); }
		/// <summary>
		/// Destruction is immediate here, while Unity destroys the object after the current Update
		/// loop.
		/// </summary>
		public static void Destroy(Object obj) { Host.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			Component component = target as Component;
			(component != null ? component.gameObject : (GameObject)target).keep = true;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep;

		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			all.Add(this);
			// Every object gets a RectTransform here; in Unity a plain GameObject gets a
			// Transform.
			transform = new RectTransform();
			Attach(transform);
			Host.wakeLock++;
			foreach (Type type in components)
				AddComponent(type);
			Host.wakeLock--;
			Host.Wake();
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			Host.Wake();
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			Attach(component);
			Host.Wake();
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>()
		{
			// Inactive children are searched too, unlike Unity's default, which skips inactive
			// objects.
			return components.OfType<T>().Concat(transform.children.Select(c => c.gameObject.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) { Host.StartCoroutine(this, routine); }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } }
		// Positions add up along the parents; rotation and scale play no part without rendering.
		public Vector3 position { get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; } }
		public Vector3 InverseTransformPoint(Vector3 point) { return point - position; }

		// Keeps the world position, as Unity's SetParent does by default.
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			localPosition = newParent == null ? world : newParent.InverseTransformPoint(world);
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 offsetMin, offsetMax;
		public Vector2 sizeDelta = new Vector2(100, 100);

		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal)
				sizeDelta.x = size;
			else
				sizeDelta.y = size;
		}
	}
}
