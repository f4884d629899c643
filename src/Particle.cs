/*
 * Holds the state of a single particle: position, velocity and acceleration, a lifetime clock,
 * scale and rotation. Initialize resets every value, so one object can be used again for a new
 * particle, and Update moves it forward by a time step. Active stays true while TimeSinceStart is
 * less than Lifetime.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RPS_SuperXtremeHDRemix
{
    public class Particle
    {
        #region Fields

        /// <summary>
        /// Public fields so callers can change these vectors in place.
        /// </summary>
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;

        private float lifetime;
        private float timeSinceStart;

        private float scale;

        private float rotation;
        private float rotationSpeed;
        #endregion

        #region Properties

        public float Lifetime
        {
            get { return lifetime; }
            set { lifetime = value; }
        }

        public float TimeSinceStart
        {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public float RotationSpeed
        {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }

        public bool Active
        {
            // A lifetime of zero or less makes the particle inactive straight after Initialize.
            get { return TimeSinceStart < Lifetime; }
        }
        #endregion

        #region Methods

        public void Initialize(Vector2 position,Vector2 velocity,Vector2 acceleration,float lifetime,float scale,float rotationSpeed)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;

            TimeSinceStart = 0.0f;
            // The starting angle is random between 0 and 2π, so new particles do not all face the
            // same way.
            Rotation = RPS_SuperXtremeHDRemixGame.RandomBetween(0.0f, MathHelper.TwoPi);
        }

        public void Update(float dt)
        {
            // Velocity is updated before position, so the new velocity is used for this step; with
            // acceleration (0, 100) from rest and dt of 0.1, velocity becomes (0, 10) and position
            // moves by 1.
            Velocity += Acceleration * dt;
            Position += Velocity * dt;
            Rotation += RotationSpeed * dt;

            // The age grows by dt on each call, so Active turns false after enough updates add up
            // to Lifetime.
            TimeSinceStart += dt;
        }

        #endregion
    }
}
