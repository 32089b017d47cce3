using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarWorkOut
{
    /// <summary>
    /// A pool of 2D particles drawn with one texture. Subclasses set the constants of their effect;
    /// AddParticles starts one effect at a point.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        #region Fields

        private ValetParkingIncGame game;

        /// <summary>
        /// How many effects can be on screen at once; the pool holds that many of the largest
        /// effect.
        /// </summary>
        private int howManyEffects;

        private Texture2D texture;
        private Vector2 origin;

        private Particle[] particles;
        private Queue<Particle> freeParticles;

        #endregion

        #region Constants to be set by subclasses

        protected string textureFilename;

        protected float minInitialSpeed;
        protected float maxInitialSpeed;

        protected float minAcceleration;
        protected float maxAcceleration;

        protected float minLifetime;
        protected float maxLifetime;

        protected float minScale;
        protected float maxScale;

        protected int minNumParticles;
        protected int maxNumParticles;

        protected float minRotationSpeed;
        protected float maxRotationSpeed;

        protected BlendState BlendState = BlendState.AlphaBlend;

        #endregion

        #region Initialization

        protected ParticleSystem(ValetParkingIncGame game, int howManyEffects)
            : base(game)
        {
            this.game = game;
            this.howManyEffects = howManyEffects;
        }

        public override void Initialize()
        {
            InitializeConstants();

            particles = new Particle[howManyEffects * maxNumParticles];
            freeParticles = new Queue<Particle>(particles.Length);
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
                freeParticles.Enqueue(particles[i]);
            }

            base.Initialize();
        }

        /// <summary>
        /// Sets the texture name and the ranges the particles are drawn from.
        /// </summary>
        protected abstract void InitializeConstants();

        protected override void LoadContent()
        {
            texture = Game.Content.Load<Texture2D>(textureFilename);
            origin = new Vector2(texture.Width / 2, texture.Height / 2);

            base.LoadContent();
        }

        #endregion

        #region Adding particles

        /// <summary>
        /// Starts one effect at the given point. Particles still busy with earlier effects are not
        /// taken, so an effect may come out smaller while the pool is full.
        /// </summary>
        public void AddParticles(Vector2 where)
        {
            int numParticles = HelperClass.Random.Next(minNumParticles, maxNumParticles);

            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                InitializeParticle(freeParticles.Dequeue(), where);
            }
        }

        private void InitializeParticle(Particle particle, Vector2 where)
        {
            // A random direction, then a speed and acceleration along it.
            float angle = HelperClass.RandomBetween(0, MathHelper.TwoPi);
            Vector2 direction = new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle));

            float velocity = HelperClass.RandomBetween(minInitialSpeed, maxInitialSpeed);
            float acceleration = HelperClass.RandomBetween(minAcceleration, maxAcceleration);
            float lifetime = HelperClass.RandomBetween(minLifetime, maxLifetime);
            float scale = HelperClass.RandomBetween(minScale, maxScale);
            float rotationSpeed = HelperClass.RandomBetween(minRotationSpeed, maxRotationSpeed);

            particle.Initialize(where, velocity * direction, acceleration * direction,
                                lifetime, scale, rotationSpeed);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Moves and ages the live particles and returns the expired ones to the pool.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            foreach (Particle particle in particles)
            {
                if (particle.Active)
                {
                    particle.Update(dt);
                    if (!particle.Active)
                        freeParticles.Enqueue(particle);
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the live particles; each fades in and out and grows a little over its life.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = game.SpriteBatch;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState);

            foreach (Particle particle in particles)
            {
                if (!particle.Active)
                    continue;

                // 0 when the particle starts, 1 when it expires.
                float normalizedLifetime = particle.TimeSinceStart / particle.Lifetime;

                // Rises from transparent to opaque at mid-life and back again.
                float alpha = 4 * normalizedLifetime * (1 - normalizedLifetime);
                Color color = Color.White * alpha;

                float scale = particle.Scale * (.75f + .25f * normalizedLifetime);

                spriteBatch.Draw(texture, particle.Position, null, color,
                    particle.Rotation, origin, scale, SpriteEffects.None, 0.0f);
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion
    }
}
