/*
 * Sets the tuning values that the ParticleSystem base class reads for car-exhaust smoke: the smoke
 * texture, speed, acceleration, lifetime, scale, particle count and spin ranges, plus alpha
 * blending and a draw order. Only InitializeConstants is overridden, so construction and particle
 * handling stay in the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;



namespace AvatarWorkOut
{
    public class SmokeParticleSystemForCarExhaust : ParticleSystem
    {
        /// <summary>
        /// howManyEffects goes straight to the base constructor.
        /// </summary>
        public SmokeParticleSystemForCarExhaust(ValetParkingIncGame game, int howManyEffects)
            : base(game, howManyEffects) { }

        protected override void InitializeConstants()
        {
            textureFilename = "smoke";

            minInitialSpeed = 1;
            maxInitialSpeed = 3;

            minAcceleration = -10;
            maxAcceleration = -20;

            minLifetime = 0.5f;
            maxLifetime = 1.0f;

            minScale = 0.05f;
            maxScale = 0.1f;

            minNumParticles = 3;
            maxNumParticles = 5;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            // Set the blend state
            BlendState = BlendState.AlphaBlend;
            DrawOrder = 100;
        }
    }
}
