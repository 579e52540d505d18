/*
 * Tests the particle systems that mgr holds after Start: fireballs that die burst into fireworks
 * and smoke, the tag on a fireball decides which firework system gets the burst, and an emitter
 * feeds a system while following its path. Each check counts active particles before and after a
 * long update.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Particles2DPipelineSample;
using Xunit;

namespace selnero.Tests
{
    public class FireworksTests : Play
    {
        public FireworksTests()
        {
            Start();
        }

        /// <summary>
        /// ParticleSystem.Update reads only ElapsedGameTime, so each call with Later ages every
        /// particle by five seconds in one step.
        /// </summary>
        static readonly GameTime Later = new GameTime(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(5));

        int Fireworks()
        {
            // Summed over every firework system, so a count does not depend on which one the burst
            // went to.
            return mgr.PsFireWorks.Sum(ps => ps.ActiveCount);
        }

        [Fact]
        public void FireballsThatDieBurstIntoFireworksWithSmoke()
        {
            mgr.SetFireworks(3, 99, 1.2f, 0, 100);
            Assert.Equal(3, mgr.PSFireBall.ActiveCount);
            Assert.Equal(0, Fireworks());

            // Only the fireball system is updated, so the fireworks and smoke that appear come
            // from its evLostEvent, which is raised as tagged particles die.
            mgr.PSFireBall.Update(Later);
            Assert.Equal(0, mgr.PSFireBall.ActiveCount);
            Assert.True(Fireworks() > 0);
            Assert.True(mgr.PSFireSmoke.ActiveCount > 0);

            foreach (var ps in mgr.PsFireWorks) ps.Update(Later);
            Assert.Equal(0, Fireworks());
        }

        [Fact]
        public void TheTagPicksTheTypeAndOnlyRisingTaggedParticlesBurst()
        {
            mgr.SetFireworks(4, 0, 1.2f, 0, 100);
            mgr.PSFireBall.Update(Later);
            Assert.True(mgr.PsFireWorks[0].ActiveCount > 0);
            // The sum equals the first system's count, so the whole burst went to that one system.
            Assert.Equal(mgr.PsFireWorks[0].ActiveCount, Fireworks());

            Color[] cols = { Color.White };
            // An empty tag never raises evLostEvent.
            mgr.PSFireBall.AddParticles("", Vector2.Zero, Vector2.Zero, 1, 1, 1, cols);
            // With iEventRise false even a tagged particle dies silently, so the firework count
            // stays at before.
            mgr.PSFireBall.iEventRise = false;
            mgr.PSFireBall.AddParticles("f-0", Vector2.Zero, Vector2.Zero, 1, 1, 1, cols);
            int before = Fireworks();
            mgr.PSFireBall.Update(Later);
            Assert.Equal(0, mgr.PSFireBall.ActiveCount);
            Assert.Equal(before, Fireworks());
        }

        [Fact]
        public void AnEmitterHandsItsParticlesToTheSystemAndFollowsItsPath()
        {
            ParticleEmitter emitter = new ParticleEmitter(mgr.PSFireSmoke, 20, Vector2.Zero);
            int before = mgr.PSFireSmoke.ActiveCount;
            // Elapsed 0.1 s; the position passed in is where the emitter ends up.
            emitter.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1)), new Vector2(100, 0));
            Assert.True(mgr.PSFireSmoke.ActiveCount > before);
            Assert.Equal(new Vector2(100, 0), emitter.Position);
        }
    }
}
