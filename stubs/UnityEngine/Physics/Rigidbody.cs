// Stand-in for UnityEngine.Rigidbody, RigidbodyConstraints and ForceMode (plain .NET replacement; Unity is not
// on this machine). The body's position is its transform's; the physics step (PhysicsStep3D.cs) moves a
// non-kinematic body by its velocity, with Physics.gravity when useGravity.
using System;

namespace UnityEngine
{
	/// <summary>Force and Acceleration act over the next step; Impulse and VelocityChange change the velocity at once. Force and Impulse divide by the mass.</summary>
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

	public partial class Rigidbody : Component
	{
		Vector3 velocityValue;
		Vector3 angularVelocityValue;
		internal Vector3 acceleration; // Force / mass and Acceleration added since the last step
		internal Vector3 angularAcceleration;
		internal bool sleeping;
		internal bool hasMovePosition, hasMoveRotation;
		internal Vector3 movePosition;
		internal Quaternion moveRotation;
		internal Vector3 stepVelocity; // the velocity before this step's contacts (for relativeVelocity)

		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public float maxAngularVelocity { get; set; } = 7f;

		public Vector3 velocity { get { return velocityValue; } set { velocityValue = value; sleeping = false; } }

		/// <summary>Radians per second.</summary>
		public Vector3 angularVelocity { get { return angularVelocityValue; } set { angularVelocityValue = value; sleeping = false; } }

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 worldCenterOfMass { get { return transform.position; } }

		float MassOrOne() { return mass > 0 ? mass : 1f; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: acceleration += force / MassOrOne(); break;
				case ForceMode.Acceleration: acceleration += force; break;
				case ForceMode.Impulse: velocityValue += force / MassOrOne(); break;
				case ForceMode.VelocityChange: velocityValue += force; break;
			}
			sleeping = false;
		}

		public void AddRelativeForce(Vector3 force) { AddRelativeForce(force, ForceMode.Force); }
		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddRelativeForce(float x, float y, float z, ForceMode mode) { AddRelativeForce(new Vector3(x, y, z), mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }

		/// <summary>The force at its point; the turn it gives is added as torque.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }

		/// <summary>The inertia is taken as the mass.</summary>
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: angularAcceleration += torque / MassOrOne(); break;
				case ForceMode.Acceleration: angularAcceleration += torque; break;
				case ForceMode.Impulse: angularVelocityValue += torque / MassOrOne(); break;
				case ForceMode.VelocityChange: angularVelocityValue += torque; break;
			}
			sleeping = false;
		}

		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.TransformDirection(torque), ForceMode.Force); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }

		/// <summary>Moves the body there in the next physics step.</summary>
		public void MovePosition(Vector3 position) { movePosition = position; hasMovePosition = true; }

		/// <summary>Turns the body so in the next physics step.</summary>
		public void MoveRotation(Quaternion rot) { moveRotation = rot; hasMoveRotation = true; }

		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }

		/// <summary>Gravity, forces and drag for one step (non-kinematic bodies).</summary>
		internal void Integrate(float dt)
		{
			if (!sleeping)
			{
				velocityValue += ((useGravity ? Physics.gravity : Vector3.zero) + acceleration) * dt;
				if (drag > 0) velocityValue *= 1f / (1f + dt * drag);
				angularVelocityValue += angularAcceleration * dt;
				if (angularDrag > 0) angularVelocityValue *= 1f / (1f + dt * angularDrag);
				if (angularVelocityValue.magnitude > maxAngularVelocity) angularVelocityValue = angularVelocityValue.normalized * maxAngularVelocity;
			}
			acceleration = Vector3.zero;
			angularAcceleration = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (((int)constraints & (2 << i)) != 0) velocityValue[i] = 0;
				if (((int)constraints & (16 << i)) != 0) angularVelocityValue[i] = 0;
			}
		}

		internal bool Frozen(int axis) { return ((int)constraints & (2 << axis)) != 0; }

		internal void ZeroVelocityAxis(int axis, float pushSign)
		{
			if (velocityValue[axis] * pushSign < 0) velocityValue[axis] = 0;
		}
	}
}
