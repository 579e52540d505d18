#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Particles2DPipelineSample
{
    /// <summary>
    /// Paces the emission of particles for a particle system
    /// as its position moves over time.
    /// </summary>
    public class ParticleEmitter
    {
        #region Fields

        ParticleSystem particleSystem;
        float timeBetweenParticles;
        Vector2 position;
        float timeLeftOver;

        event EventHandler evLost;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the emitter's world space position.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
        }

        #endregion

        #region Initialization


        /// <summary>
        /// Constructs a new particle emitter.
        /// </summary>
        public ParticleEmitter(ParticleSystem particleSystem,
            float particlesPerSecond, Vector2 initialPosition)
        {
            this.particleSystem = particleSystem;

            particleSystem.evLostEvent +=new iEventParticle(particleSystem_evLostEvent);

            particleSystem.iEventRise = false;

            // For example, 20 particles per second gives 0.05 seconds between them. A rate of 0
            // makes the float division produce infinity, and then the loop never runs.
            timeBetweenParticles = 1.0f / particlesPerSecond;

            position = initialPosition;
        }

        private void particleSystem_evLostEvent(string tag, Vector2 pos)
        {
            if (tag == "f")
            {
            }
        }
        #endregion

        #region Update

        /// <summary>
        /// Updates the system's emitter.
        /// </summary>
        public void Update(GameTime gameTime, Vector2 newPosition)
        {
            if (gameTime == null)
                throw new ArgumentNullException("gameTime");

            // Work out how much time has passed since the previous update.
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A zero elapsed time is skipped so that neither the velocity nor blendValue divides
            // by zero.
            if (elapsedTime > 0)
            {
                // Work out the emitter velocity.
                Vector2 velocity = (newPosition - position) / elapsedTime;

                // The time left over from earlier calls carries forward, so the spacing stays even
                // across frames of any length.
                float timeToSpend = timeLeftOver + elapsedTime;
                // Starting at minus the leftover measures each particle's time offset from the
                // start of this frame. For example, with a 0.05 spacing, a leftover of 0.03 and an
                // elapsed time of 0.1, the loop runs twice with blend values 0.2 and 0.7 and
                // leaves 0.03 over.
                float spawnTime = -timeLeftOver;

                while (timeToSpend > timeBetweenParticles)
                {
                    spawnTime += timeBetweenParticles;
                    timeToSpend -= timeBetweenParticles;

                    // Work out the optimal position for this particle. This will produce
                    // evenly spaced particles regardless of the object speed, particle
                    // creation frequency, or game update rate.
                    float blendValue = spawnTime / elapsedTime;

                    // A blendValue of 0 is the old position and 1 is the new position.
                    Vector2 pos = Vector2.Lerp(position, newPosition, blendValue);

                    particleSystem.AddParticles("", pos, velocity, 1, 1, 1, new Color[] { Color.White });
                }

                // The remainder is never more than timeBetweenParticles.
                timeLeftOver = timeToSpend;
            }

            position = newPosition;
        }

        #endregion
    }
}
