// Stand-in for the Unity player's frame loop, for the host: it keeps the scene, calls the
// behaviours' messages, steps the coroutines and the physics.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)> ();
		private const float Gravity = 9.81f;

		/// <summary>Runs one frame of the given length.</summary>
		public static void RunFrame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Enable ();
			// One list for Start and Update: what these add waits for the next frame's OnEnable.
			MonoBehaviour[] behaviours = Find<MonoBehaviour> ();
			foreach (MonoBehaviour behaviour in behaviours)
				if (!behaviour.started) {
					behaviour.started = true;
					Send (behaviour, "Start");
				}
			var steps = coroutines.ToArray ();
			foreach (MonoBehaviour behaviour in behaviours)
				Send (behaviour, "Update");
			foreach (var step in steps)
				if (step.owner.gameObject.destroyed || !step.routine.MoveNext ())
					coroutines.Remove (step);
			foreach (Rigidbody body in Find<Rigidbody> ()) {
				if (body.isKinematic)
					continue;
				Vector3 acceleration = body.force * (1 / body.mass) + (body.useGravity ? Vector3.down * Gravity : Vector3.zero);
				body.velocity = (body.velocity + acceleration * deltaTime) * System.Math.Max (0, 1 - body.drag * deltaTime);
				body.transform.position += body.velocity * deltaTime;
				body.force = Vector3.zero;
			}
			Input.Clear ();
		}

		/// <summary>Sends OnEnable to the behaviours added since, all of them before any Start, so the whole hierarchy exists first.</summary>
		internal static void Enable ()
		{
			foreach (MonoBehaviour behaviour in Find<MonoBehaviour> ())
				if (!behaviour.enabled) {
					behaviour.enabled = true;
					Send (behaviour, "OnEnable");
				}
		}

		/// <summary>Calls the named method where the behaviour or a base class declares one; an object destroyed meanwhile gets none.</summary>
		internal static void Send (MonoBehaviour behaviour, string methodName, object value = null)
		{
			const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (System.Type type = behaviour.GetType (); type != null && !behaviour.gameObject.destroyed; type = type.BaseType) {
				MethodInfo method = type.GetMethod (methodName, Flags);
				if (method != null) {
					method.Invoke (behaviour, method.GetParameters ().Length == 1 ? new[] { value } : null);
					return;
				}
			}
		}

		/// <summary>The scene's objects, or their components, of that type; prefabs are left out.</summary>
		internal static T[] Find<T> () where T : Object
		{
			var found = new List<T> ();
			foreach (GameObject obj in objects.ToArray ()) {
				if (!obj.inScene)
					continue;
				if (obj is T)
					found.Add (obj as T);
				foreach (Component component in obj.components)
					if (component is T)
						found.Add (component as T);
			}
			return found.ToArray ();
		}

		internal static void Destroy (GameObject obj)
		{
			if (obj.destroyed)
				return;
			foreach (Transform child in obj.transform.children.ToArray ())
				Destroy (child.gameObject);
			foreach (string message in new[] { "OnDisable", "OnDestroy" })
				foreach (Component component in obj.components)
					if (component is MonoBehaviour && ((MonoBehaviour)component).enabled)
						Send ((MonoBehaviour)component, message);
			obj.destroyed = true;
			obj.transform.Attach (null);
			objects.Remove (obj);
		}

		/// <summary>Destroys every scene object and drops the prefabs, for a level load.</summary>
		internal static void Clear ()
		{
			foreach (GameObject obj in objects.ToArray ())
				if (obj.transform.parent == null)
					Destroy (obj);
			coroutines.Clear ();
		}
	}
}
