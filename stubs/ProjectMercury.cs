// Working replacement for the Project Mercury particle-effect library (namespaces ProjectMercury,
// .Emitters, .Modifiers, .Renderers), which no registry serves. A ParticleEffect is a content type
// (built from XML) holding emitters; Trigger releases a burst of particles at a point, Update moves,
// ages and retires them, and SpriteBatchRenderer draws the live ones with their emitter's texture,
// colour, scale and rotation.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;

namespace ProjectMercury
{
    public class ParticleEffect
    {
        public List<Emitter> Emitters { get; set; } = new List<Emitter>();

        /// <summary>Loads each emitter's texture.</summary>
        public void LoadContent(ContentManager content)
        {
            foreach (Emitter emitter in Emitters)
                emitter.Texture = content.Load<Texture2D>(emitter.TextureAssetName);
        }

        /// <summary>Readies each emitter's particle pool.</summary>
        public void Initialise()
        {
            foreach (Emitter emitter in Emitters)
                emitter.Initialise();
        }

        public void Trigger(Vector2 position)
        {
            foreach (Emitter emitter in Emitters)
                emitter.Trigger(position);
        }

        public void Update(float elapsedSeconds)
        {
            foreach (Emitter emitter in Emitters)
                emitter.Update(elapsedSeconds);
        }
    }

    internal class Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public float Rotation;
        public float Age;
    }
}

namespace ProjectMercury.Emitters
{
    /// <summary>Releases particles of one texture and look; its settings come from the effect's content.</summary>
    public class Emitter
    {
        private static readonly Random random = new Random();
        private Particle[] particles;

        public string TextureAssetName { get; set; }
        /// <summary>Most particles alive at once.</summary>
        public int Budget { get; set; }
        /// <summary>Particles released by one trigger.</summary>
        public int ReleaseQuantity { get; set; }
        public float MinimumReleaseSpeed { get; set; }
        public float MaximumReleaseSpeed { get; set; }
        /// <summary>Seconds a particle lives.</summary>
        public float Term { get; set; }
        public Color ReleaseColour { get; set; }
        public float ReleaseScale { get; set; }
        public float ReleaseRotation { get; set; }
        public AgeFade AgeFade { get; set; } = new AgeFade();

        [ContentSerializerIgnore]
        public Texture2D Texture { get; set; }

        [ContentSerializerIgnore]
        public int ActiveParticlesCount { get; private set; }

        public void Initialise()
        {
            particles = new Particle[Budget];
            for (int i = 0; i < particles.Length; i++)
                particles[i] = new Particle();
            ActiveParticlesCount = 0;
        }

        public void Trigger(Vector2 position)
        {
            for (int i = 0; i < ReleaseQuantity && ActiveParticlesCount < particles.Length; i++)
            {
                Particle particle = particles[ActiveParticlesCount++];
                float direction = (float)(random.NextDouble() * MathHelper.TwoPi);
                float speed = MinimumReleaseSpeed + (float)random.NextDouble() * (MaximumReleaseSpeed - MinimumReleaseSpeed);
                particle.Position = position;
                particle.Velocity = new Vector2((float)Math.Cos(direction), (float)Math.Sin(direction)) * speed;
                particle.Rotation = ReleaseRotation;
                particle.Age = 0f;
            }
        }

        /// <summary>Moves and ages the live particles; an expired one swaps places with the last live one.</summary>
        public void Update(float elapsedSeconds)
        {
            int i = 0;
            while (i < ActiveParticlesCount)
            {
                Particle particle = particles[i];
                particle.Age += elapsedSeconds / Term;
                if (particle.Age >= 1f)
                {
                    particles[i] = particles[ActiveParticlesCount - 1];
                    particles[ActiveParticlesCount - 1] = particle;
                    ActiveParticlesCount--;
                    continue;
                }
                particle.Position += particle.Velocity * elapsedSeconds;
                i++;
            }
        }

        internal IEnumerable<Particle> ActiveParticles()
        {
            for (int i = 0; i < ActiveParticlesCount; i++)
                yield return particles[i];
        }
    }
}

namespace ProjectMercury.Modifiers
{
    /// <summary>Fades a particle's colour from its initial opacity to its final one over its life.</summary>
    public class AgeFade
    {
        public float InitialOpacity { get; set; } = 1f;
        public float UltimateOpacity { get; set; } = 0f;

        public Color Apply(Color colour, float age)
        {
            return colour * MathHelper.Lerp(InitialOpacity, UltimateOpacity, age);
        }
    }
}

namespace ProjectMercury.Renderers
{
    public abstract class Renderer
    {
        public IGraphicsDeviceService GraphicsDeviceService { get; set; }

        public abstract void LoadContent(ContentManager content);

        public abstract void RenderEffect(ParticleEffect effect);
    }

    public class SpriteBatchRenderer : Renderer
    {
        private SpriteBatch spriteBatch;

        public override void LoadContent(ContentManager content)
        {
            spriteBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        public override void RenderEffect(ParticleEffect effect)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            foreach (Emitter emitter in effect.Emitters)
            {
                Vector2 origin = new Vector2(emitter.Texture.Width / 2f, emitter.Texture.Height / 2f);
                foreach (Particle particle in emitter.ActiveParticles())
                {
                    spriteBatch.Draw(emitter.Texture, particle.Position, null,
                        emitter.AgeFade.Apply(emitter.ReleaseColour, particle.Age), particle.Rotation, origin,
                        emitter.ReleaseScale, SpriteEffects.None, 0f);
                }
            }
            spriteBatch.End();
        }
    }
}
