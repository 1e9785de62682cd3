// Stand-in for Unity's physics: nothing is simulated. A Rigidbody keeps its velocities and settings,
// forces change velocity by force*dt (a mass of 1), and the host delivers collisions itself.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		Vector3 _angularVelocity;

		public Vector3 velocity { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public float maxAngularVelocity { get; set; } = 7;
		public Vector3 inertiaTensor { get; set; } = Vector3.one;

		public Vector3 angularVelocity
		{
			get { return _angularVelocity; }
			set { _angularVelocity = value.magnitude > maxAngularVelocity ? value.normalized * maxAngularVelocity : value; }
		}

		public void AddForce(Vector3 force)
		{
			velocity = velocity + force * Time.deltaTime;
		}

		public void AddTorque(Vector3 torque)
		{
			Vector3 i = inertiaTensor;
			angularVelocity = angularVelocity + new Vector3(torque.x / i.x, torque.y / i.y, torque.z / i.z) * Time.deltaTime;
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public PhysicMaterial sharedMaterial { get; set; }
	}

	/// <summary>Filled in by the host and sent with OnCollisionEnter/Stay/Exit.</summary>
	public class Collision
	{
		public GameObject gameObject { get; set; }
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public Vector3 relativeVelocity { get; set; }
	}

	public struct ContactPoint
	{
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	public struct RaycastHit
	{
		public Vector3 normal { get; set; }
	}

	public static class Physics
	{
		/// <summary>There is no collision geometry, so nothing is ever hit.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial()
		{
		}

		public PhysicMaterial(string name)
		{
			this.name = name;
		}
	}
}
