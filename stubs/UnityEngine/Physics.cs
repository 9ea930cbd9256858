// A plain stand-in for the Unity engine, not the engine: bodies, joints, colliders and a ground plane at y = 0.
namespace UnityEngine
{
	public enum ForceMode { Force }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity, angularVelocity;

		public void AddForce(Vector3 force, ForceMode mode) => velocity += force * (Time.deltaTime / mass);
		public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force, ForceMode.Force);
		public void AddRelativeTorque(Vector3 torque) => angularVelocity += transform.rotation * torque * (Time.deltaTime / mass);
	}

	public class HingeJoint : Component
	{
		public Rigidbody connectedBody;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}

	public class SphereCollider : Collider { }

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Only the ground is there to hit, from on or above it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			if (direction.y >= 0 || origin.y < 0) return false;
			hitInfo.point = origin + direction * (origin.y / -direction.y);
			hitInfo.distance = (hitInfo.point - origin).Numerics.Length();
			return true;
		}
	}
}
