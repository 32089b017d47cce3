using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarWorkOut
{
    /// <summary>
    /// A short puff of smoke that spreads out and fades off, shown at a trainee's score panel when
    /// the meter fills.
    /// </summary>
    public class ExplosionSmokeParticleSystemForFadeOff : ParticleSystem
    {
        private string smokeTexture;

        public ExplosionSmokeParticleSystemForFadeOff(ValetParkingIncGame game, int howManyEffects, string textureFilename)
            : base(game, howManyEffects)
        {
            smokeTexture = textureFilename;
        }

        protected override void InitializeConstants()
        {
            textureFilename = smokeTexture;

            // The puff spreads fast and slows down as it fades.
            minInitialSpeed = 20;
            maxInitialSpeed = 200;

            minAcceleration = -10;
            maxAcceleration = -50;

            minLifetime = 0.5f;
            maxLifetime = 1.5f;

            minScale = 0.3f;
            maxScale = 1.0f;

            minNumParticles = 10;
            maxNumParticles = 20;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            BlendState = BlendState.AlphaBlend;
            DrawOrder = 100;
        }
    }
}
