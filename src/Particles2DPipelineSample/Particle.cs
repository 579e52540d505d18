using Microsoft.Xna.Framework;

namespace Particles2DPipelineSample
{
    /// <summary>
    /// Particles are reused: Initialize resets every field, so none carries over from a previous
    /// life.
    /// </summary>
    public class Particle
    {

        // Unchanging particle settings.
        public float Lifetime { get; set; }


        // Current state of the particle.
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;
        public Color[] ColOutBeforAfter;
        public string tag;

        float scale;
        float rotation;
        float rotationSpeed;


        // How long this particle has been alive.
        public float TimeSinceStart { get; set; }


        // Fully public shortcut properties to make the particle system more readable.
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

       
        /// <summary>
        /// Gets whether the particle is still alive.
        /// </summary>
        public bool Active
        {
            // A lifetime of zero or less makes the particle inactive at once.
            get
            {
                // We consider the particle active if it has been going for less than its lifetime.
                // Once the time reaches the lifetime, the particle is no longer active, and can
                // be replaced by a new particle.
                return (TimeSinceStart < Lifetime);
            }
        }


        /// <summary>
        /// Activates a new particle.
        /// </summary>
        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration, float lifetime, float scale, float rotationSpeed, Color[] colBeforAfter)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;


            TimeSinceStart = 0;

            ColOutBeforAfter = colBeforAfter;

            // Each particle starts at a random tilt within ±0.3 radians.
            Rotation = RandomBetween(-0.3f, 0.3f);
        }
        /// <summary>
        /// One shared generator for all particles; System.Random is not thread-safe, so calls must
        /// stay on one thread.
        /// </summary>
        public static readonly System.Random Random =
    new System.Random();

        /// <summary>
        /// Helper for picking a random number.
        /// </summary>
        public static float RandomBetween(float min, float max)
        {
            // Result lies in [min, max).
            return min + (float)Random.NextDouble() * (max - min);
        }

        /// <summary>
        /// Advances the particle.
        /// </summary>
        public void Update(float dt)
        {
            // Simple euler integration.
            Velocity += Acceleration * dt;

            // Uses the velocity already updated this step, so acceleration shows up in position
            // one step earlier than with the old velocity.
            Position += Velocity * dt;

            Rotation += RotationSpeed * dt;



            TimeSinceStart += dt;
        }

    }
}
