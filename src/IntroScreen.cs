/*
 * Shows a full-size logo on a black background for a short count of updates, then loads eleven
 * custom avatar animations from this screen's own content manager and hands control to the main
 * menu. LoadContent must run before Update and Draw, because it creates both the content manager
 * that Update loads from and the sprite that Draw renders. Each animation asset fills the same
 * slot in three ScreenManager arrays, with one new CustomAvatarAnimationPlayer per array, so the
 * controlling player, the subordinate player and the trainer each get their own player object for
 * a given move. Input is checked for null and otherwise ignored.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;


using CustomAvatarAnimation;

namespace AvatarWorkOut
{
    /// <summary>
    /// The first screen. Shows the intro logo, then loads the avatar
    /// animations and opens the main menu.
    /// </summary>
    public class IntroScreen : GameScreen
    {

        #region Fields

        /// <summary>
        /// Counts the active updates spent showing the logo, from 0 up to 30. Once it holds 30,
        /// each active update takes the loading branch instead of incrementing it.
        /// </summary>
        private int CCDisplayCounter = 0;
        private SpriteBatch spriteBatch;
        private Sprite Intro;



        /// <summary>
        /// A content manager for this screen alone, rooted at "Content" and separate from the
        /// game's own Content, so UnloadContent releases only what this screen loaded.
        /// </summary>
        ContentManager content;

        bool loadActions = false;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public IntroScreen()
        {
            // Both transitions take 0.2 seconds, and Draw fades toward black while they run.
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        /// <summary>
        /// Checks the input; the intro screen does not respond to it.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // A null InputState is rejected with ArgumentNullException even though nothing is read
            // from it.
            if (input == null)
                throw new ArgumentNullException("input");

        }

        public override void LoadContent()
        {

            // The content manager is created only on the first load, so a repeated LoadContent
            // reuses it rather than making another.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");


            //The intro sprite
            spriteBatch = ScreenManager.SpriteBatch;
            Intro = new Sprite();
            // Scale is set before LoadContent because Sprite.LoadContent computes Size from the
            // current Scale. Left at Sprite's default of 0.5, Size would be half the texture's
            // dimensions and Draw would render the logo at half size.
            Intro.Scale = 1.0f;
            Intro.LoadContent(content, "ZalleLio");

            // The logo's top-left corner sits at the screen origin, and with a zero Origin and a
            // scale of 1 it covers the texture's own pixel size from there.
            Intro.Position = new Vector2(0f, 0f);

        }

        #endregion

        #region Background Elements Loading


        #endregion

        #region HandleInput



        #region Update and Draw

        public override void UnloadContent()
        {
            // Releases what this screen's content manager loaded, which includes the logo texture
            // and the animation data read in Update.
            content.Unload();
        }

        /// <summary>
        /// Updates the intro screen.
        /// </summary>
        public override void Update(GameTime gameTime,
                                            bool otherScreenHasFocus,
                                            bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The counter advances only while the screen is active, so inactive time does not
            // count toward the 30 updates. At the default 60 updates per second, 30 updates take
            // about half a second.
            if (IsActive)
            {
                if (CCDisplayCounter < 30)
                {
                    CCDisplayCounter++;
                }
                else
                {
                    // import Control Animation
                    CustomAvatarAnimationData data;
                    // Each block loads one animation asset and builds three players from its Name,
                    // Length, Keyframes and ExpressionKeyframes. The slot index runs from 0 for
                    // Throw to 10 for SwingClub and is the same in all three arrays, so a given
                    // index names the same move for every role.
                    data = content.Load<CustomAvatarAnimationData>("Throw");

                    ScreenManager.CustomAnimations_ControllingPlayer[ 0] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimations_SubordinatePlayer[ 0] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimationsTrainer[ 0] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    data = content.Load<CustomAvatarAnimationData>("Kick");

                    ScreenManager.CustomAnimations_ControllingPlayer[ 1] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimations_SubordinatePlayer[ 1] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimationsTrainer[ 1] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    data = content.Load<CustomAvatarAnimationData>("Jump");

                    ScreenManager.CustomAnimations_ControllingPlayer[ 2] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimations_SubordinatePlayer[ 2] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimationsTrainer[ 2] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    data = content.Load<CustomAvatarAnimationData>("Punch");

                    ScreenManager.CustomAnimations_ControllingPlayer[ 3] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimations_SubordinatePlayer[ 3] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimationsTrainer[ 3] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    data = content.Load<CustomAvatarAnimationData>("Push");

                    ScreenManager.CustomAnimations_ControllingPlayer[ 4] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimations_SubordinatePlayer[ 4] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimationsTrainer[ 4] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    data = content.Load<CustomAvatarAnimationData>("Pull");

                    ScreenManager.CustomAnimations_ControllingPlayer[ 5] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimations_SubordinatePlayer[ 5] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimationsTrainer[ 5] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    data = content.Load<CustomAvatarAnimationData>("Pickup");

                    ScreenManager.CustomAnimations_ControllingPlayer[ 6] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimations_SubordinatePlayer[ 6] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimationsTrainer[ 6] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    data = content.Load<CustomAvatarAnimationData>("Walk");

                    ScreenManager.CustomAnimations_ControllingPlayer[ 7] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimations_SubordinatePlayer[ 7] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimationsTrainer[ 7] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    data = content.Load<CustomAvatarAnimationData>("Run");

                    ScreenManager.CustomAnimations_ControllingPlayer[ 8] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimations_SubordinatePlayer[ 8] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimationsTrainer[ 8] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    data = content.Load<CustomAvatarAnimationData>("StrafeLeft");

                    ScreenManager.CustomAnimations_ControllingPlayer[9] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimations_SubordinatePlayer[9] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimationsTrainer[9] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    data = content.Load<CustomAvatarAnimationData>("SwingClub");

                    ScreenManager.CustomAnimations_ControllingPlayer[10] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimations_SubordinatePlayer[10] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);

                    ScreenManager.CustomAnimationsTrainer[10] = new CustomAvatarAnimationPlayer(
    data.Name, data.Length, data.Keyframes, data.ExpressionKeyframes);


                    // Once slots 0 to 10 are all filled, the main menu is opened through
                    // LoadingScreen.Load, so the animations are in place before MainMenu runs.
                    LoadingScreen.Load(ScreenManager, false, new MainMenu());

                }

            }
        }

        /// <summary>
        /// Draws the intro screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

            // The frame is cleared to black first, so any area outside the logo texture stays
            // black.
            ScreenManager.GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();
            Intro.Draw(spriteBatch);
            spriteBatch.End();

            // While TransitionPosition is above zero, the frame is faded by 255 minus
            // TransitionAlpha. An alpha of 255 gives no fade, and an alpha of 0 gives full black.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);

        }


        #endregion
        #endregion
    }
}
