// Stand-in for the Unity engine's physics and sound components. There is no collision detection:
// the host reports contacts, as the physics engine would.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1;
		public float drag;
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		internal Vector3 force;

		public void AddForce (Vector3 force) { this.force += force; }

		/// <summary>No rotation is simulated, so this is AddForce.</summary>
		public void AddForceAtPosition (Vector3 force, Vector3 position) { AddForce (force); }

		/// <summary>True where another scene object's sphere lies within reach of this one's.</summary>
		public bool SweepTest (Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit ();
			SphereCollider own = GetComponent<SphereCollider> ();
			foreach (SphereCollider other in Object.FindObjectsOfType<SphereCollider> ()) {
				float reach = own.radius * own.transform.localScale.x + other.radius * other.transform.localScale.x + distance;
				Vector3 gap = other.transform.position - transform.position;
				if (other != own && gap.x * gap.x + gap.y * gap.y + gap.z * gap.z <= reach * reach)
					return true;
			}
			return false;
		}
	}

	public class Collider : Component
	{
		public Rigidbody attachedRigidbody { get { return rigidbody; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Collision
	{
		public Collision (Collider collider) { this.collider = collider; }

		public Collider collider { get; private set; }
		public Transform transform { get { return collider.transform; } }
	}

	public class AudioSource : Component
	{
		/// <summary>The speaker's stand-in: a line in the log.</summary>
		public void Play () { Debug.Log ("play " + gameObject.name); }
	}
}
