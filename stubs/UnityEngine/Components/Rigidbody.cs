// Stand-in for Unity's Rigidbody and ForceMode: forces and torques change the velocities, and a
// non-kinematic body falls under gravity and moves its transform each frame (no collisions).
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Gravity is fixed here; Unity takes it from Physics.gravity, which scripts may change.
        /// </summary>
        private static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        // Force and torque (ForceMode.Force / Acceleration) act over the next step.
        private Vector3 pendingAcceleration;
        private Vector3 pendingAngularAcceleration;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            Apply(ref velocity, ref pendingAcceleration, force, mode);
        }

        public void AddForce(float x, float y, float z)
        {
            AddForce(new Vector3(x, y, z), ForceMode.Force);
        }

        public void AddRelativeForce(float x, float y, float z)
        {
            AddForce(transform.TransformDirection(new Vector3(x, y, z)), ForceMode.Force);
        }

        public void AddTorque(float x, float y, float z)
        {
            Apply(ref angularVelocity, ref pendingAngularAcceleration, new Vector3(x, y, z), ForceMode.Force);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            Apply(ref angularVelocity, ref pendingAngularAcceleration, transform.TransformDirection(torque), mode);
        }

        public void AddRelativeTorque(float x, float y, float z)
        {
            AddRelativeTorque(new Vector3(x, y, z), ForceMode.Force);
        }

        /// <summary>
        /// Torque is divided by mass just as force is; Unity instead turns torque into angular
        /// acceleration through the body's inertia tensor.
        /// </summary>
        private void Apply(ref Vector3 rate, ref Vector3 pending, Vector3 amount, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Impulse:
                    rate += amount / m;
                    break;
                case ForceMode.VelocityChange:
                    rate += amount;
                    break;
                case ForceMode.Acceleration:
                    pending += amount;
                    break;
                default:
                    pending += amount / m;
                    break;
            }
        }

        internal override void EngineUpdate()
        {
            float dt = Time.deltaTime;
            if (isKinematic)
            {
                pendingAcceleration = pendingAngularAcceleration = Vector3.zero;
                return;
            }
            velocity += (pendingAcceleration + (useGravity ? gravity : Vector3.zero)) * dt;
            // Unity also damps angular velocity by angularDrag and clamps it to
            // maxAngularVelocity; neither happens here.
            angularVelocity += pendingAngularAcceleration * dt;
            pendingAcceleration = pendingAngularAcceleration = Vector3.zero;
            transform.position += velocity * dt;
            float speed = angularVelocity.magnitude;
            if (speed > 1e-6f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * transform.rotation;
            }
        }
    }
}
