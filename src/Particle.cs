using Microsoft.Xna.Framework;

namespace AvatarWorkOut
{
    /// <summary>
    /// One particle of a ParticleSystem: where it is, how it moves and spins, and how long it has
    /// lived.
    /// </summary>
    public class Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;

        public float Lifetime;
        public float TimeSinceStart;

        public float Scale;
        public float Rotation;
        public float RotationSpeed;

        /// <summary>
        /// A particle is live until its lifetime has passed.
        /// </summary>
        public bool Active
        {
            get { return TimeSinceStart < Lifetime; }
        }

        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration,
            float lifetime, float scale, float rotationSpeed)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;

            TimeSinceStart = 0.0f;
            Rotation = HelperClass.RandomBetween(0, MathHelper.TwoPi);
        }

        public void Update(float dt)
        {
            Velocity += Acceleration * dt;
            Position += Velocity * dt;

            Rotation += RotationSpeed * dt;

            TimeSinceStart += dt;
        }
    }
}
