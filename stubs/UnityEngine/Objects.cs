// Stand-in for the Unity engine's scene objects: GameObject, its components and the transform
// hierarchy. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>Clones a GameObject with its children and components into the scene.</summary>
		public static Object Instantiate (Object original) { return ((GameObject)original).Clone (); }

		/// <summary>
		/// Destroying a component throws InvalidCastException in this stub, unlike Unity, which
		/// removes just that component; and the object leaves the scene at once, where Unity waits
		/// until the frame's end.
		/// </summary>
		public static void Destroy (Object obj) { Engine.Destroy ((GameObject)obj); }

		public static T[] FindObjectsOfType<T> () where T : Object { return Engine.Find<T> (); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		/// <summary>A prefab is kept out of the scene: nothing finds it and it gets no calls.</summary>
		public bool isPrefab;
		internal List<Component> components = new List<Component> ();
		internal bool destroyed;

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			Engine.objects.Add (this);
			AddComponent (typeof(Transform));
			foreach (Type type in components)
				AddComponent (type);
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		internal bool inScene {
			get {
				Transform root = transform;
				while (root.parent != null)
					root = root.parent;
				return !destroyed && !root.gameObject.isPrefab;
			}
		}

		public Component AddComponent (Type type)
		{
			var component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public T GetComponent<T> () where T : class
		{
			foreach (Component component in components)
				if (component is T)
					return component as T;
			return null;
		}

		/// <summary>Calls the method of that name on each behaviour, with the argument where it takes one.</summary>
		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component component in components.ToArray ())
				if (component is MonoBehaviour)
					Engine.Send ((MonoBehaviour)component, methodName, value);
		}

		public static GameObject Find (string name)
		{
			foreach (GameObject obj in Engine.Find<GameObject> ())
				if (obj.name == name)
					return obj;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag)
		{
			GameObject[] found = FindGameObjectsWithTag (tag);
			return found.Length > 0 ? found [0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Array.FindAll (Engine.Find<GameObject> (), obj => obj.tag == tag);
		}

		internal GameObject Clone ()
		{
			var copy = (GameObject)MemberwiseClone ();
			copy.isPrefab = false;
			copy.components = new List<Component> ();
			Engine.objects.Add (copy);
			foreach (Component component in components)
				copy.components.Add (component.CopyTo (copy));
			foreach (Transform child in transform.children)
				child.gameObject.Clone ().transform.Attach (copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }

		internal virtual Component CopyTo (GameObject owner)
		{
			var copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 position {
			// Only the parent's position is added, unlike Unity, which also applies the parent's
			// rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				Attach (value);
				position = world;
			}
		}

		internal void Attach (Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add (this);
		}

		public Transform Find (string name) { return children.Find (child => child.gameObject.name == name); }

		public Transform GetChild (int index) { return children [index]; }

		public void Translate (float x, float y, float z) { localPosition += new Vector3 (x, y, z); }

		public void Rotate (Vector3 eulers) { rotation = rotation * Quaternion.Euler (eulers.x, eulers.y, eulers.z); }

		internal override Component CopyTo (GameObject owner)
		{
			var copy = (Transform)base.CopyTo (owner);
			copy.parentTransform = null;
			copy.children = new List<Transform> ();
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool enabled, started;

		/// <summary>Runs to the first yield now, then a step each frame after Update.</summary>
		public void StartCoroutine (IEnumerator routine)
		{
			// Every yielded value resumes the routine one frame later, unlike Unity, where a
			// yielded WaitForSeconds delays it for that time.
			if (routine.MoveNext ())
				Engine.coroutines.Add ((this, routine));
		}

		public void StopCoroutine (IEnumerator routine)
		{
			Engine.coroutines.RemoveAll (step => step.routine == routine);
		}
	}
}
