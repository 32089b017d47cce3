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
    // Class that check the gamer and provides information on keys about paying for the rest of the game
    public class PurchaseScreen : GameScreen
    {
        bool isThereAPurchaseIssue = false;
        SpriteBatch spriteBatch;

        Sprite MenuBlock;
       
        KeyboardState newKeyBoardState;
        KeyboardState previousKeyboardState;

        ContentManager content;
        PlayerIndex activeController;
        GamePadState player1GamePadState;
        GamePadState player1PreviousGamePadState;

        bool timeToMoveOn = false;
        int entryTime = 0;
        int elapsedSeconds;

        

        int holdMe = 1;
        public PurchaseScreen()
        {
            // Marked as a popup so the screens beneath keep drawing behind the upsell.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        public override void HandleInput(InputState input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            
                // Loop over and take X or B input from any connected gamepads
            
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                {
                    // No button is handled until Update has set timeToMoveOn, so held presses from
                    // the previous screen are not acted on.
                    if (timeToMoveOn)
                    {
                        // Handle the button down event for X
                        if (GamePad.GetState(i).Buttons.X == ButtonState.Pressed)
                        {
                            handlePurchase(i);
                            return;
                        }

                        //B button takes that player back into the game
                        if (input.IsNewButtonPress(Buttons.B, i))
                        {
                            // As in the pause menu, B first clears a purchase popup and only then
                            // returns to the main menu.
                            if (isThereAPurchaseIssue)
                            {
                                isThereAPurchaseIssue = false;
                                ScreenManager.ClosePopUp();
                            }
                            else
                            {
                                AudioManager.PauseAnyMusicThatMayBeOn();
                                LoadingScreen.Load(ScreenManager, false, new MainMenu());
                            }
                            return;
                        }
                    }
                }
        }

        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            Viewport viewPort = ScreenManager.GraphicsDevice.Viewport;

            MenuBlock = new Sprite();
            MenuBlock.Scale = 1;
            MenuBlock.LoadContent(content, "Upsell");
            MenuBlock.Position = new Vector2((viewPort.Width - MenuBlock.mSpriteTexture.Width) / 2, (viewPort.Height - MenuBlock.mSpriteTexture.Height) / 2);
            

            spriteBatch = ScreenManager.SpriteBatch;
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Gradually fade in, when the Pause Menu appears. The fade is out of the full screen not any particular layer
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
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
                if (compSecs > holdMe)
                {
                    timeToMoveOn = true;

                }

                // Once the game is no longer in trial mode, the upsell closes itself on the next
                // active update.
                if (!Guide.IsTrialMode)
                {
                    ExitScreen();
                }

                #endregion
                // Save the current states for benchmarking with the next set of states captured in the next update call
                previousKeyboardState = newKeyBoardState;
                player1PreviousGamePadState = player1GamePadState;
            }
        }

        private void handlePurchase(PlayerIndex index)
        {
            // Purchases are only offered in trial mode; otherwise X does nothing.
            if (Guide.IsTrialMode)
            {
                SignedInGamer gm = SignedInGamer.SignedInGamers[index];

                if (gm != null)
                {
                    if (gm.IsSignedInToLive)
                    {
                        // The gamer must be signed in to Live and have the purchase privilege
                        // before the marketplace is shown.
                        if (gm.Privileges.AllowPurchaseContent)
                        {
                            isThereAPurchaseIssue = false;
                            ScreenManager.ClosePopUp();
                            Guide.ShowMarketplace(index);

                        }
                        else
                        {
                            isThereAPurchaseIssue = true;


                        }


                    }
                    else
                    {
                        isThereAPurchaseIssue = true;


                    }

                }
                else
                {

                    // Sign-in is offered only when no profile is signed in and the Guide is not
                    // already open; otherwise the pressing pad has no profile while others exist,
                    // which is reported as an issue.
                    if (SignedInGamer.SignedInGamers.Count == 0
                           && !Guide.IsVisible)
                    {
                        Guide.ShowSignIn(1, true); // only one player may sign in, and live is required for this purchase
                    }
                    else
                    {
                        isThereAPurchaseIssue = true;


                    }

                }
                // One message covers every failure case, shown after the flag is settled.
                if (isThereAPurchaseIssue)
                {
                    this.ScreenManager.PopUpInformation("Account with purchase privileges required!");
                }

            }
        }
        public override void Draw(GameTime gameTime)
        {

            spriteBatch.Begin();
            MenuBlock.Draw(spriteBatch);
            spriteBatch.End();
            // If the game is transitioning on or off, fade it out to black/
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }
    }
}
