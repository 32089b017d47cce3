using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Avatar;
using Avatar = Microsoft.Xna.Framework.Avatar.AvatarDescription;

namespace AvatarWorkOut
{
    /// <summary>
    /// This class represents a Pause Menu. 
    /// It is displayed when you press the start button or the escape key on your controller or keyboard repsectively.
    /// </summary>
    public class PauseMenu : GameScreen
    {
        private bool bragIssueWithoutLiveAccount = false;
        SpriteBatch spriteBatch;

        Sprite MenuBlock;
        Sprite MenuBlockBackground;

        KeyboardState newKeyBoardState;
        KeyboardState previousKeyboardState;

        ContentManager content;
        PlayerIndex activeController;
        GamePadState player1GamePadState;
        GamePadState player1PreviousGamePadState;

        bool timeToMoveOn = false;
        int entryTime = 0;
        
        int elapsedSeconds;

        MessageBoxScreen confirmAbortMessageBox = new MessageBoxScreen(" ");
        MessageBoxScreen confirmSaveAndQuitMessageBox = new MessageBoxScreen(" ");
        

        /// <summary>
        /// Number of whole seconds that must pass (strictly more than this) before input is
        /// accepted.
        /// </summary>
        int holdMe = 1;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseMenu()          //Constructor
        {
           

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Responds to user input, 
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            

            if (timeToMoveOn)
            {
                // Loop over and take input from any connected gamepads

                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                {

                    // While a stick is pushed, this pad becomes the one Update reads, and its
                    // other buttons are ignored this frame.
                    if (GamePad.GetState(i).IsButtonDown(Buttons.LeftThumbstickDown) || GamePad.GetState(i).IsButtonDown(Buttons.LeftThumbstickUp))
                    {
                        activeController = i;
                        continue;
                    }
                   
                    

                    // Handle the button down event for X
                    if (GamePad.GetState(i).Buttons.X == ButtonState.Pressed)
                    {
                        AudioManager.PauseAnyMusicThatMayBeOn();
                        AudioManager.PlaySound("Error");

                        confirmSaveAndQuitMessageBox.message = "Quit current training session ?";
                        // Handlers are removed before being added so repeated X presses never
                        // attach them twice to the reused box.
                        confirmSaveAndQuitMessageBox.Accepted -= new EventHandler<EventArgs>(MissionControlConfirmQuitMessageBoxAccepted);
                        confirmSaveAndQuitMessageBox.Accepted += new EventHandler<EventArgs>(MissionControlConfirmQuitMessageBoxAccepted);
                        confirmSaveAndQuitMessageBox.Cancelled -= new EventHandler<EventArgs>(MissionControlConfirmQuitMessageBoxCancelled);
                        confirmSaveAndQuitMessageBox.Cancelled += new EventHandler<EventArgs>(MissionControlConfirmQuitMessageBoxCancelled);
                        ScreenManager.AddScreen(confirmSaveAndQuitMessageBox);
                       
                        return;
                    }

                    // Handle the button down event for Back
                    if (GamePad.GetState(i).Buttons.Back == ButtonState.Pressed)
                    {
                        ScreenManager.AddScreen(new OtherTitles());
                        return;
                    }

                    if (GamePad.GetState(i).Buttons.Y == ButtonState.Pressed)
                    {
                        // Indexing by PlayerIndex yields null when nobody is signed in on that
                        // pad, which the else branch handles.
                        SignedInGamer gm = SignedInGamer.SignedInGamers[i];

                        if (gm != null)
                        {
                            if (gm.IsSignedInToLive)
                            {

                                Guide.ShowComposeMessage(i, "Hey try this game 'Avatar Workout', it's pretty cool. You can find it in the Indie games section on the Games Marketplace, listed under the Family genre. I am sure you will have fun playing this one.", null);
                            }
                            else
                            {
                                // Set so the next B press closes the popup instead of leaving the
                                // pause menu.
                                bragIssueWithoutLiveAccount = true;


                                this.ScreenManager.PopUpInformation("Oops! Only a signed in live profile can brag.");

                            }

                        }
                        else
                        {
                            bragIssueWithoutLiveAccount = true;

                            this.ScreenManager.PopUpInformation("Oops! Only a signed in live profile can brag.");

                        }

                    
                        // Any Y press ends input handling for this frame, whether or not the
                        // message was composed.
                        return;
                    }


                    //B button takes that player back into the game
                    if (input.IsNewButtonPress(Buttons.B, i))
                    {
                        // B first dismisses a brag popup if one is up; only a second B exits the
                        // menu.
                        if (bragIssueWithoutLiveAccount)
                        {
                            bragIssueWithoutLiveAccount = false;
                            ScreenManager.ClosePopUp();
                        }
                        else
                        {
                            ExitScreen();
                        }
                        
                        return;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Set up and creates all the var and objects required in the game.
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            Viewport viewPort = ScreenManager.GraphicsDevice.Viewport;

            MenuBlock = new Sprite();
            MenuBlock.Scale = 1;
            MenuBlock.LoadContent(content, "PauseMenu");
            // Integer division centres the texture, rounding half-pixel offsets down.
            MenuBlock.Position = new Vector2((viewPort.Width - MenuBlock.mSpriteTexture.Width) / 2, (viewPort.Height - MenuBlock.mSpriteTexture.Height) / 2);

            MenuBlockBackground = new Sprite();
            MenuBlockBackground.Scale = 1;
            MenuBlockBackground.LoadContent(content, "WireMesh");
            MenuBlockBackground.Position = new Vector2((viewPort.Width - MenuBlockBackground.mSpriteTexture.Width) / 2, (viewPort.Height - MenuBlockBackground.mSpriteTexture.Height) / 2);

            spriteBatch = ScreenManager.SpriteBatch;
        }

        /// <summary>
        /// Unloads all the content for this game screen.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }


        /// <summary>
        ///  Main Methods that handles/updates all the game logic and related operations. 
        ///  This Method is called by the XNA framework at a periodic rate and optimized to provide a flicker free 60 fps frame rate.
        ///  This method also call update methods for each component involved in the game logic.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Gradually fade in, when the Pause Menu appears. The fade is out of the full screen not any particular layer
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Dims whatever is behind the menu to at most two thirds black as the menu transitions
            // in.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            if (this.IsActive)
            {
                // Capture the input states from the game pad and keyboard.
                newKeyBoardState = Keyboard.GetState();
                player1GamePadState = GamePad.GetState(activeController);
                #region Start A. I. Time entry logic block
                // Since the action guy does not have any precreated wait time this logic provides the 
                // A time to learn stuff methodology
                if (entryTime.Equals(0))
                    entryTime = (int)gameTime.TotalGameTime.TotalSeconds;
                elapsedSeconds = (int)gameTime.TotalGameTime.TotalSeconds;
                int compSecs = elapsedSeconds - entryTime;
                // With holdMe 1 and whole seconds, input opens after the elapsed count passes 1,
                // about one to two seconds.
                if (compSecs > holdMe)
                {
                    timeToMoveOn = true;
                }
                #endregion
                // Save the current states for benchmarking with the next set of states captured in the next update call
                previousKeyboardState = newKeyBoardState;
                player1PreviousGamePadState = player1GamePadState;
            }
        }


        /// <summary>
        ///  Main method that walks through the visible elements of a screen and renders each element based on
        ///  what is visible and where the z-order is set to. 
        ///  Each component/class draws itself.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteFont font = ScreenManager.Font;
            spriteBatch.Begin();
            //Draw the base attributes that have a transparent background
            MenuBlockBackground.Draw(spriteBatch);
            //Draw the main menu over it
            MenuBlock.Draw(spriteBatch);
            
            spriteBatch.End();
            // If the game is transitioning on or off, fade it out to black/
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        /// <summary>
        /// Event handler for when the user selects ok on the "Abort" message box.
        /// This will load the workout screen.
        /// </summary>
        void ConfirmAbortMessageBoxAccepted(object sender, EventArgs e)
        {
            AudioManager.PauseAnyMusicThatMayBeOn();
            LoadingScreen.Load(ScreenManager, false, new Workout());
        }
        void ConfirmAbortMessageBoxCancelled(object sender, EventArgs e)
        {
            ScreenManager.RemoveScreen(confirmAbortMessageBox);
        }


        void MissionControlConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
            AudioManager.PauseAnyMusicThatMayBeOn();
            LoadingScreen.Load(ScreenManager, false, new MainMenu());
        }
        void MissionControlConfirmQuitMessageBoxCancelled(object sender, EventArgs e)
        {
            ScreenManager.RemoveScreen(confirmSaveAndQuitMessageBox);
        }
    }
}
