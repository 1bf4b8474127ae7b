// Stand-in for UnityEngine.Rigidbody2D, RigidbodyType2D, RigidbodyConstraints2D and ForceMode2D (plain .NET
// replacement; Unity is not on this machine). The body's position is its transform's; the physics step
// (Physics2DStep.cs) moves it by its velocity.
using System;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

	public sealed partial class Rigidbody2D : Component
	{
		Vector2 velocityValue;
		float angularVelocityValue;
		RigidbodyType2D bodyTypeValue = RigidbodyType2D.Dynamic;
		internal Vector2 force;
		internal float torque;
		internal bool sleeping;
		internal bool hasMovePosition, hasMoveRotation;
		internal Vector2 movePosition;
		internal float moveRotation;
		internal Vector2 stepVelocity; // the velocity before this step's contacts (for relativeVelocity)

		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float gravityScale { get; set; } = 1f;
		public bool simulated { get; set; } = true;
		public bool useFullKinematicContacts { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }

		public Vector2 velocity
		{
			get { return velocityValue; }
			set { if (bodyTypeValue != RigidbodyType2D.Static) { velocityValue = value; sleeping = false; } }
		}

		/// <summary>Degrees per second about z.</summary>
		public float angularVelocity
		{
			get { return angularVelocityValue; }
			set { if (bodyTypeValue != RigidbodyType2D.Static) { angularVelocityValue = value; sleeping = false; } }
		}

		public RigidbodyType2D bodyType
		{
			get { return bodyTypeValue; }
			set
			{
				bodyTypeValue = value;
				if (value == RigidbodyType2D.Static) { velocityValue = Vector2.zero; angularVelocityValue = 0; }
				force = Vector2.zero; torque = 0;
			}
		}

		public bool isKinematic
		{
			get { return bodyTypeValue == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
			set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
		}

		public Vector2 position
		{
			get { return transform.position; }
			set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
		}

		/// <summary>Degrees about z.</summary>
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
		}

		/// <summary>
		/// The transform's position, not the mass-weighted centre of the attached colliders that
		/// Unity gives; AddForceAtPosition measures its lever arm from the same point.
		/// </summary>
		public Vector2 worldCenterOfMass { get { return position; } }

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (bodyTypeValue != RigidbodyType2D.Dynamic) return;
			if (mode == ForceMode2D.Impulse) velocityValue += force / MassOrOne();
			else this.force += force;
			sleeping = false;
		}

		public void AddRelativeForce(Vector2 relativeForce) { AddRelativeForce(relativeForce, ForceMode2D.Force); }
		public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode) { AddForce(transform.TransformDirection(relativeForce), mode); }

		/// <summary>The force at its point; the turn it gives is added as torque.</summary>
		public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForceAtPosition(force, position, ForceMode2D.Force); }

		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
		{
			AddForce(force, mode);
			Vector2 r = position - this.position;
			AddTorque(r.x * force.y - r.y * force.x, mode);
		}

		public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }

		public void AddTorque(float torque, ForceMode2D mode)
		{
			if (bodyTypeValue != RigidbodyType2D.Dynamic) return;
			// Torque impulses divide by the mass, taken as the rotational inertia, where Unity
			// divides by the body's inertia; radians become degrees, so a torque impulse of 2 on
			// mass 1 adds about 114.6 degrees per second.
			if (mode == ForceMode2D.Impulse) angularVelocityValue += torque / MassOrOne() * Mathf.Rad2Deg;
			else this.torque += torque;
			sleeping = false;
		}

		float MassOrOne() { return mass > 0 ? mass : 1f; }

		/// <summary>Moves the body there in the next physics step.</summary>
		public void MovePosition(Vector2 position) { movePosition = position; hasMovePosition = true; }

		/// <summary>Turns the body to that angle (degrees) in the next physics step.</summary>
		public void MoveRotation(float angle) { moveRotation = angle; hasMoveRotation = true; }

		public void MoveRotation(Quaternion angle) { MoveRotation(angle.eulerAngles.z); }

		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
		public bool IsAwake() { return !sleeping; }

		public bool IsTouching(Collider2D collider) { return Engine.Touching2D(this, collider); }

		/// <summary>Gravity, forces and drag for one step (dynamic bodies).</summary>
		internal void Integrate(float dt)
		{
			if (bodyTypeValue == RigidbodyType2D.Dynamic && !sleeping)
			{
				float m = MassOrOne();
				velocityValue += (Physics2D.gravity * gravityScale + force / m) * dt;
				if (drag > 0) velocityValue *= 1f / (1f + dt * drag);
				// As in AddTorque, continuous torque divides by the mass here, not by Unity's
				// inertia.
				angularVelocityValue += torque / m * Mathf.Rad2Deg * dt;
				if (angularDrag > 0) angularVelocityValue *= 1f / (1f + dt * angularDrag);
			}
			force = Vector2.zero;
			torque = 0;
			if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocityValue.x = 0;
			if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocityValue.y = 0;
			if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocityValue = 0;
		}

		internal void ZeroVelocityAxis(int axis, float pushSign)
		{
			if (axis == 0 && velocityValue.x * pushSign < 0) velocityValue.x = 0;
			if (axis == 1 && velocityValue.y * pushSign < 0) velocityValue.y = 0;
		}
	}
}
