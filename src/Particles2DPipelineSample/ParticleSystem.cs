using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParticleSettings;

namespace Particles2DPipelineSample
{
    /// <summary>
    /// Draws and moves particles taken from a fixed pool; the settings file names the texture,
    /// the blend and how the particles start, move and age.
    /// </summary>
    public class ParticleSystem : DrawableGameComponent
    {
        /// <summary>
        /// Raised with the tag and position of a tagged particle that dies, while iEventRise is true.
        /// </summary>
        public event iEventParticle evLostEvent;
        public bool iEventRise = false;

        string settingsName;
        ParticleSystemSettings settings;
        Texture2D texture;
        Vector2 origin;
        BlendState blendState;
        SpriteBatch spriteBatch;

        Queue<Particle> freeParticles = new Queue<Particle>();
        List<Particle> activeParticles = new List<Particle>();

        public ParticleSystem(Game game, string settingsName)
            : base(game)
        {
            this.settingsName = settingsName;
        }

        public int ActiveCount
        {
            get { return activeParticles.Count; }
        }

        protected override void LoadContent()
        {
            string path = Path.Combine(Game.Content.RootDirectory, settingsName + ".xml");
            using (Stream stream = TitleContainer.OpenStream(path))
            {
                settings = (ParticleSystemSettings)new XmlSerializer(typeof(ParticleSystemSettings)).Deserialize(stream);
            }

            texture = Game.Content.Load<Texture2D>(settings.TextureName);
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
            blendState = settings.Blend == "Additive" ? BlendState.Additive : BlendState.AlphaBlend;
            spriteBatch = new SpriteBatch(GraphicsDevice);

            freeParticles.Clear();
            activeParticles.Clear();
            for (int i = 0; i < settings.MaxParticles; i++)
            {
                freeParticles.Enqueue(new Particle());
            }
        }

        /// <summary>
        /// Adds count times the settings' number of particles at where: velocity plus a random
        /// burst, both times speed; size times the settings' scale; colors run first to last
        /// over the particle's life.
        /// </summary>
        public void AddParticles(string tag, Vector2 where, Vector2 velocity, float scale, int count, float speed, Color[] colors)
        {
            int num = count * Particle.Random.Next(settings.MinNumParticles, settings.MaxNumParticles + 1);
            for (int i = 0; i < num && freeParticles.Count > 0; i++)
            {
                float angle = Particle.RandomBetween(0, MathHelper.TwoPi);
                Vector2 burst = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle))
                    * Particle.RandomBetween(settings.MinInitialSpeed, settings.MaxInitialSpeed);

                Particle p = freeParticles.Dequeue();
                p.Initialize(where,
                    (velocity * settings.VelocitySensitivity + burst) * speed,
                    new Vector2(0, settings.Gravity),
                    Particle.RandomBetween(settings.MinLifetime, settings.MaxLifetime),
                    scale * Particle.RandomBetween(settings.MinScale, settings.MaxScale),
                    Particle.RandomBetween(settings.MinRotationSpeed, settings.MaxRotationSpeed),
                    colors);
                p.tag = tag;
                activeParticles.Add(p);
            }
        }

        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Backwards, so a dead particle is taken out without skipping the next one.
            for (int i = activeParticles.Count - 1; i >= 0; i--)
            {
                Particle p = activeParticles[i];
                p.Update(dt);
                if (p.Active) continue;

                activeParticles.RemoveAt(i);
                freeParticles.Enqueue(p);
                if (iEventRise && !string.IsNullOrEmpty(p.tag) && evLostEvent != null)
                {
                    evLostEvent(p.tag, p.Position);
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, blendState);
            foreach (Particle p in activeParticles)
            {
                spriteBatch.Draw(texture, p.Position, null, ColorAt(p), p.Rotation, origin, p.Scale, SpriteEffects.None, 0);
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// The particle's colour at its age, between the two colours it lies between.
        /// </summary>
        static Color ColorAt(Particle p)
        {
            Color[] cols = p.ColOutBeforAfter;
            float pos = MathHelper.Clamp(p.TimeSinceStart / p.Lifetime, 0, 1) * (cols.Length - 1);
            int i = Math.Min((int)pos, cols.Length - 2);
            if (i < 0) return cols[0];
            return Color.Lerp(cols[i], cols[i + 1], pos - i);
        }
    }
}
