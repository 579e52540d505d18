namespace ParticleSettings
{
    /// <summary>
    /// What one particle system draws and how its particles move; read from Content/NAME.xml.
    /// Speeds are in pixels a second, times in seconds.
    /// </summary>
    public class ParticleSystemSettings
    {
        public string TextureName = "fireworks/particle";

        /// <summary>
        /// Size of the particle pool; particles beyond it are not added.
        /// </summary>
        public int MaxParticles = 100;

        /// <summary>
        /// Particles for each one asked of AddParticles.
        /// </summary>
        public int MinNumParticles = 1;
        public int MaxNumParticles = 1;

        /// <summary>
        /// Speed in a random direction, and how much of the given velocity is kept.
        /// </summary>
        public float MinInitialSpeed = 0;
        public float MaxInitialSpeed = 0;
        public float VelocitySensitivity = 1;

        public float Gravity = 0;

        public float MinLifetime = 1;
        public float MaxLifetime = 1;

        /// <summary>
        /// Factor on the size given to AddParticles.
        /// </summary>
        public float MinScale = 1;
        public float MaxScale = 1;

        public float MinRotationSpeed = 0;
        public float MaxRotationSpeed = 0;

        /// <summary>
        /// "Additive" or "AlphaBlend".
        /// </summary>
        public string Blend = "AlphaBlend";
    }
}
