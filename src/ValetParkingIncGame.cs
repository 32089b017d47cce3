/*
 * Sets up the game and its first screen. The constructor configures a 1280 by 720 multisampled
 * back buffer with a 24-bit depth and 8-bit stencil format and no vertical sync. It also registers
 * the gamer services component and the ScreenManager as components, loads audio and queues the
 * IntroScreen. Each Draw clears to black before the components draw.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;

using CustomAvatarAnimation;


namespace AvatarWorkOut
{
    public class ValetParkingIncGame : Microsoft.Xna.Framework.Game
    {
        private ScreenManager screenManager;

        private SpriteBatch spriteBatch;

        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }


        public ValetParkingIncGame()
        {
            Content.RootDirectory = "Content";


            screenManager = new ScreenManager(this);
            screenManager.Game = this;

            screenManager.graphics = new GraphicsDeviceManager(this);
            screenManager.graphics.PreferredBackBufferWidth = 1280;
            screenManager.graphics.PreferredBackBufferHeight = 720;
            screenManager.graphics.PreferMultiSampling = true;
            // With vertical sync off, frames are not held to the display's refresh.
            screenManager.graphics.SynchronizeWithVerticalRetrace = false;
            screenManager.graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(PrepareDeviceSettings);
            screenManager.graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;

            Components.Add(new GamerServicesComponent(this));
            Components.Add(screenManager);

            AudioManager.LoadContent();

            // loads initial screen
            screenManager.AddScreen(new IntroScreen());

        }


        private void PrepareDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            // PlatformContents leaves it to the platform whether the back buffer's contents are
            // kept or discarded when render targets change.
            e.GraphicsDeviceInformation.PresentationParameters.RenderTargetUsage = RenderTargetUsage.PlatformContents;
            // With multisampling preferred the desktop framework asks the GL driver for 32 samples,
            // which drivers refuse, and then no device is made; 4 samples are widely served.
            e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount =
                Math.Min(e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount, 4);
        }


        /// <summary>
        /// Draw the screen.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            screenManager.graphics.GraphicsDevice.Clear(Color.Black);
            // The clear comes before base.Draw, which draws the registered drawable components on
            // top of it.
            base.Draw(gameTime);
        }




        /// <summary>
        /// The SpriteBatch needs the graphics device, which the GraphicsDeviceManager has created
        /// by the time LoadContent runs, so it cannot be built in the constructor.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(screenManager.graphics.GraphicsDevice);
        }

    }
}
