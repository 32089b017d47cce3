using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Avatar;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

using CustomAvatarAnimation;

namespace AvatarWorkOut
{
    /// <summary>
    /// Keeps the stack of screens, updates and draws them, and holds what the screens share: the
    /// enrolled pads, the session settings and the avatar animation tables.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region Fields

        /// <summary>
        /// The game, typed so that screens and particle systems reach its SpriteBatch.
        /// </summary>
        public new ValetParkingIncGame Game;

        public GraphicsDeviceManager graphics;

        /// <summary>
        /// The pads of trainee 1 and trainee 2, as PlayerIndex numbers; -1 is an empty slot.
        /// </summary>
        public int[] ActiveControllers = { -1, -1 };
        public bool AIPlayerEnrolledAsTrainee2;
        public int MaxLevels;
        public bool UserStartedGameInTrialMode;
        public EmploymentDetails AttendantEmploymentRecord = new EmploymentDetails();

        // The eleven recorded moves, loaded by the intro: one player per move for each participant.
        public CustomAvatarAnimationPlayer[] CustomAnimations_ControllingPlayer = new CustomAvatarAnimationPlayer[11];
        public CustomAvatarAnimationPlayer[] CustomAnimations_SubordinatePlayer = new CustomAvatarAnimationPlayer[11];
        public CustomAvatarAnimationPlayer[] CustomAnimationsTrainer = new CustomAvatarAnimationPlayer[11];

        // The four idle stands and the three quick preset moves, filled by the workout.
        public AvatarAnimation[] IdleAnimations_ControllingPlayer = new AvatarAnimation[4];
        public AvatarAnimation[] IdleAnimations_SubordinatePlayer = new AvatarAnimation[4];
        public AvatarAnimation[] IdleAnimationsTrainer = new AvatarAnimation[4];
        public AvatarAnimation[] PresetAnimations_ControllingPlayer = new AvatarAnimation[3];
        public AvatarAnimation[] PresetAnimations_SubordinatePlayer = new AvatarAnimation[3];
        public AvatarAnimation[] PresetAnimationsTrainer = new AvatarAnimation[3];

        /// <summary>
        /// The one information popup, shown by PopUpInformation and removed by ClosePopUp.
        /// </summary>
        public MessageBoxScreen informationMessageBox = new MessageBoxScreen(" ");

        private List<GameScreen> screens = new List<GameScreen>();
        private List<GameScreen> screensToUpdate = new List<GameScreen>();
        private InputState input = new InputState();

        private SpriteBatch spriteBatch;
        private SpriteFont font;
        private Texture2D blankTexture;
        private ContentManager content;
        private bool isInitialized;

        #endregion

        #region Properties

        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        public SpriteFont Font
        {
            get { return font; }
        }

        #endregion

        #region Initialization

        public ScreenManager(ValetParkingIncGame game)
            : base(game)
        {
            // Remembered so the menu can swap in the full-version art once the game is bought.
            UserStartedGameInTrialMode = Guide.IsTrialMode;
        }

        public override void Initialize()
        {
            base.Initialize();
            isInitialized = true;
        }

        /// <summary>
        /// Loads the shared content, then the content of screens added before the graphics device
        /// existed (the game constructor adds the intro).
        /// </summary>
        protected override void LoadContent()
        {
            content = new ContentManager(Game.Services, "Content");
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = content.Load<SpriteFont>("Arial");
            blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            blankTexture.SetData(new[] { Color.White });

            foreach (GameScreen screen in screens)
                screen.LoadContent();
        }

        protected override void UnloadContent()
        {
            content.Unload();
            foreach (GameScreen screen in screens)
                screen.UnloadContent();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates every screen, top first. Only the top screen that is on handles input, and a
        /// screen that is not a popup covers the screens beneath it.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            input.Update();

            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);
                        otherScreenHasFocus = true;
                    }

                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens.ToArray())
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;
                screen.Draw(gameTime);
            }
        }

        #endregion

        #region Public Methods

        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        public void AddScreen(GameScreen screen)
        {
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // Before the device exists the screen loads later, with the manager's own content.
            if (isInitialized)
                screen.LoadContent();

            screens.Add(screen);
        }

        /// <summary>
        /// Removes a screen at once, without a transition; removing one that is not shown does nothing.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            if (!screens.Remove(screen))
                return;
            screensToUpdate.Remove(screen);

            if (isInitialized)
                screen.UnloadContent();
        }

        /// <summary>
        /// Draws a black rectangle over the whole screen, alpha 0 (clear) to 255 (black).
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();
            spriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height),
                             new Color(0, 0, 0, alpha));
            spriteBatch.End();
        }

        /// <summary>
        /// Shows a message in the information popup over the current screens.
        /// </summary>
        public void PopUpInformation(string message)
        {
            informationMessageBox.message = message;
            if (!screens.Contains(informationMessageBox))
                AddScreen(informationMessageBox);
        }

        public void ClosePopUp()
        {
            RemoveScreen(informationMessageBox);
        }

        #endregion
    }
}
