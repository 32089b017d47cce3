/*
 * Runs the title menu, where up to two pads enroll as trainees, a level count is picked and a
 * workout starts. HandleInput polls all four gamepads directly. A or X enrolls a signed-in profile
 * as trainee 1 or 2, B withdraws one, Y starts a purchase, and Start launches Workout with an AI
 * as trainee 2 when fewer than two humans are enrolled. A pad with no profile opens the sign-in
 * guide and leaves a pending enrollment, which Update completes once the profile appears.
 * LoadContent runs first, clearing both controller slots and loading every sprite the other
 * methods draw.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace AvatarWorkOut {
    /// <summary>
    /// Enrollment lives in this screen's fields and in ScreenManager.ActiveControllers. Slot 0
    /// holds trainee 1's pad index, slot 1 holds trainee 2's, and -1 means the slot is empty.
    /// </summary>
    public class MainMenu : GameScreen {
        //6/5/2012
        private enum MenuState {
            MyStory, LoadingStorageDevice, RegularMenuNavigation
        };
        //6/5/2012
        private bool showingOwn_;

        /// <summary>
        /// Set by handlePurchase when a purchase cannot go ahead. While it is true, B only closes
        /// the pop-up and does not withdraw a trainee.
        /// </summary>
        private bool isThereAPurchaseIssue;
        private bool trainee1SignedIn;
        private bool trainee2SignedIn;
        /// <summary>
        /// Level count derived from maxLevelsSelected on each Update (5, 7, 9, 11, 15 or 20) and
        /// copied to ScreenManager.MaxLevels when Start is pressed.
        /// </summary>
        private int maxLevels;
        /// <summary>
        /// Updates left before the advice text is cleared. updateAdvice sets it and Update counts
        /// it down.
        /// </summary>
        private int clearAdviceCounter;

        private Color MessageColor = Color.Wheat;

        private string trainee1Name = String.Empty;
        private string trainee2Name = String.Empty;

        private SpriteFont spriteFont;
        private LightingSystemManager lightingSystemManager;
        private SpriteBatch spriteBatch;

        /// <summary>
        /// MenuBlock's position, set in LoadContent, anchors every other element except the
        /// separately centered background.
        /// </summary>
        private Sprite MenuBlockBackground;
        private Sprite MenuBlock;
        private Sprite GrayscaleButtonA;
        private Sprite GrayscaleButtonX;
        private Sprite SelectedLevel;
        private Sprite EnrolledTraineeNamesOverlay;

        private Vector2 MessageDisplayPosition;

        private KeyboardState newKeyBoardState;
        private KeyboardState previousKeyboardState;

        private ContentManager content;

        private MessageBoxScreen confirmAbortMessageBox = new MessageBoxScreen(" ");
        
        private MessageBoxScreen confirmSaveAndQuitMessageBox = new MessageBoxScreen(" ");

        /// <summary>
        /// Pad whose state Update reads for level selection. HandleInput sets it to the pad that
        /// last pushed left or right or enrolled.
        /// </summary>
        private PlayerIndex activeController;
        private GamePadState player1GamePadState;
        private GamePadState player1PreviousGamePadState;
        
        /// <summary>
        /// Together with the next two fields, this forms a pending enrollment that Update completes
        /// once a profile appears on this pad.
        /// </summary>
        private PlayerIndex indexShowingIntentToEnroll;

        /// <summary>
        /// The prefix always stays. Names are appended, joined by ", " when both trainees are in.
        /// </summary>
        private string enrolledTraineeNames = "Enrolled trainees: ";

        /// <summary>
        /// Selector cell, kept between 1 and 6 by Update.
        /// </summary>
        private int maxLevelsSelected = 1;

        private bool playerIsShowingIntentToEnroll;
        /// <summary>
        /// 0 for trainee 1 and 1 for trainee 2. Update uses it directly as the ActiveControllers
        /// slot.
        /// </summary>
        private int playerShowingIntentToEnrollIsTrainee1OrTrainee2;

        private Rectangle traineeAdviceBgRectangle = Rectangle.Empty;
        private string TraineeAdvice = String.Empty;

        private Rectangle MessageBgRectangle = Rectangle.Empty;

        private int initializeHelpPageNumber = 1;

        private string currentlyShowing = String.Empty;
        //5/3/2012
        //6/5/2012
        private MenuState currentScreenState = MenuState.RegularMenuNavigation;
        //5/22/2012
        private bool isStorageDeviceLoadingFromThisScreen;

        //2/6/2012
        private IAsyncResult result;

        public MainMenu() {
            TransitionOnTime = TimeSpan.FromSeconds(0.1);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Reads GamePad.GetState for each pad instead of using the InputState. The A, X, B and
        /// Back branches end the scan through return or break, so only one such press is handled
        /// per frame. Stick, D-pad, Y and Start let later pads still be checked.
        /// </summary>
        public override void HandleInput(InputState input) {
            if (input == null)
                throw new ArgumentNullException("input");

            for (PlayerIndex indx = PlayerIndex.One; indx <= PlayerIndex.Four; indx++) 
            {
                // A horizontal stick or D-pad push hands level selection to this pad, and continue
                // skips its face buttons for this frame.
                if (GamePad.GetState(indx).IsButtonDown(Buttons.LeftThumbstickLeft) || 
                    GamePad.GetState(indx).IsButtonDown(Buttons.LeftThumbstickRight) ||
                    GamePad.GetState(indx).IsButtonDown(Buttons.DPadLeft) ||
                    GamePad.GetState(indx).IsButtonDown(Buttons.DPadRight))
                {
                    activeController = indx;
                    continue;
                }

                if (GamePad.GetState(indx).Buttons.A == ButtonState.Pressed)
                {
                    // Refuses when trainee 1 is already enrolled or this pad is trainee 2's. A
                    // cleared slot holds -1, which matches no pad index.
                    if (trainee1SignedIn || indx == (PlayerIndex)ScreenManager.ActiveControllers[1]) { 
                        break;
                    }

                    SignedInGamer gamer = SignedInGamer.SignedInGamers[indx];

                    if (gamer != null)
                    {
                        activeController = indx;
                        ScreenManager.ActiveControllers[0] = (int)indx;
                        // Gamertags longer than 20 characters keep only their first 20.
                        trainee1Name = gamer.Gamertag.Length > 20 ? gamer.Gamertag.Substring(0,20) : gamer.Gamertag;

                        trainee1SignedIn = true;
                        //5/27/2012
                        enrolledTraineeNames += (trainee2Name == String.Empty ? trainee1Name : ", " + trainee1Name);
                        return;
                    }
                    else
                    {
                        updateAdvice("Please sign in to a profile first before proceeding",Color.Yellow);
                        //7/10/2012
                        if(!Guide.IsVisible)
                        {
                            // Opens a one-pane sign-in and records a pending trainee 1 enrollment
                            // for this pad, which Update finishes. If the guide is already up, the
                            // scan just stops.
                            Guide.ShowSignIn(1, false);
                            indexShowingIntentToEnroll = indx;
                            playerIsShowingIntentToEnroll = true;
                            playerShowingIntentToEnrollIsTrainee1OrTrainee2 = 0;
                            return;
                        }
                        break;
                    }
                }
                else if (GamePad.GetState(indx).Buttons.X == ButtonState.Pressed)
                {
                    // Mirrors the A branch for trainee 2, refusing when trainee 2 is enrolled or
                    // the pad is trainee 1's.
                    if (trainee2SignedIn || indx == (PlayerIndex)ScreenManager.ActiveControllers[0]) { 
                        break;
                    }

                    SignedInGamer gamer = SignedInGamer.SignedInGamers[indx];

                    if (gamer != null)
                    {
                        activeController = indx;
                        ScreenManager.ActiveControllers[1] = (int)indx;
                        
                        trainee2Name = gamer.Gamertag.Length > 20 ? gamer.Gamertag.Substring(0,20) : gamer.Gamertag;

                        trainee2SignedIn = true;
                        enrolledTraineeNames += (trainee1Name == String.Empty ? trainee2Name : ", " + trainee2Name);
                        return;
                    }
                    else
                    {
                        updateAdvice("Please sign in to a profile first before proceeding",Color.Yellow);
                        //7/10/2012
                        if(!Guide.IsVisible)
                        {
                            Guide.ShowSignIn(1, false);
                            indexShowingIntentToEnroll = indx;
                            playerIsShowingIntentToEnroll = true;
                            // The pending enrollment targets slot 1, trainee 2.
                            playerShowingIntentToEnrollIsTrainee1OrTrainee2 = 1;
                            return;
                        }
                        break;
                    }
                }
                else if (GamePad.GetState(indx).Buttons.Y == ButtonState.Pressed)
                {
                    // There is no return or break here, so later pads are still checked in the
                    // same frame.
                    handlePurchase(indx);
                }
                else if (GamePad.GetState(indx).Buttons.Back == ButtonState.Pressed)
                {
                    ScreenManager.AddScreen(new OtherTitles());
                    return;
                }
                else if (GamePad.GetState(indx).Buttons.Start == ButtonState.Pressed)
                {
                    bool okToGoAhead = true;

                    // Reset on every Start, so a previous single-human start does not carry over.
                    ScreenManager.AIPlayerEnrolledAsTrainee2 = false;
                    // maxLevels comes from the selector and is computed in Update, not here.
                    ScreenManager.MaxLevels = maxLevels;

                    //6/5/2012
                    //AI player is always trainee2
                    if(!trainee1SignedIn || !trainee2SignedIn) {

                        // Only trainee 1 is enrolled, so the AI fills trainee 2.
                        if(trainee1SignedIn) {
                            ScreenManager.AIPlayerEnrolledAsTrainee2 = true;
                        }
                        else if(trainee2SignedIn) {        
                            // Only trainee 2 is enrolled, so their pad moves into slot 0 and the
                            // human plays as trainee 1 while the AI takes trainee 2. Slot 1 still
                            // holds the same pad index.
                            ScreenManager.ActiveControllers[0] = ScreenManager.ActiveControllers[1];
                            ScreenManager.AIPlayerEnrolledAsTrainee2 = true;    
                        }
                        else {
                            // Nobody is enrolled. The pad pressing Start becomes trainee 1 if it
                            // has a profile. Otherwise sign-in opens and okToGoAhead blocks the
                            // load this frame.
                            SignedInGamer gamer = SignedInGamer.SignedInGamers[indx];

                            if(gamer == null) {
                                if(!Guide.IsVisible) {
                                    Guide.ShowSignIn(1, false);
                                    indexShowingIntentToEnroll = indx;
                                    playerIsShowingIntentToEnroll = true;
                                    playerShowingIntentToEnrollIsTrainee1OrTrainee2 = 0;
                                    okToGoAhead = false;
                                }
                            }
                            else {
                                ScreenManager.ActiveControllers[0] = (int)indx;
                                ScreenManager.AIPlayerEnrolledAsTrainee2 = true;                                
                            }
                        }
                    }
                    
                    if(okToGoAhead) {

                        LoadingScreen.Load(ScreenManager, true,
                                        new Workout());
                    }
                }
                else if (GamePad.GetState(indx).Buttons.B == ButtonState.Pressed)
                {
                    // While a purchase pop-up is shown, B only dismisses it.
                    if (isThereAPurchaseIssue == true) {
                        isThereAPurchaseIssue = false;
                        ScreenManager.ClosePopUp();
                        return;
                    }

                    // B withdraws the trainee who owns this pad. Pads that own no slot end the
                    // scan.
                    if (indx == (PlayerIndex)ScreenManager.ActiveControllers[0]) {
                        //6/3/2012
                        //If the B button was pressed and there isn't a player
                        //signed in, then just exit the method because there is no
                        //reason to continue.
                        if(String.IsNullOrEmpty(trainee1Name)) 
                            break;

                        trainee1SignedIn = false;

                        // Removal takes three steps. ", name" covers a second-listed name and
                        // "name, " covers the first of two. E.g. removing Ann from "Enrolled
                        // trainees: Ann, Bob": the first Replace finds nothing and the second
                        // leaves "Enrolled trainees: Bob".
                        enrolledTraineeNames = enrolledTraineeNames.Replace(", " + trainee1Name,"");
                        enrolledTraineeNames = enrolledTraineeNames.Replace(trainee1Name + ", ", "");
                        // With no trainee 2 the name stands alone, so "Enrolled trainees: Ann"
                        // goes back to the bare prefix.
                        if(trainee2Name == String.Empty) {
                            enrolledTraineeNames = enrolledTraineeNames.Replace(trainee1Name,"");
                        }
                        
                        trainee1Name = String.Empty;
                        // -1 frees the slot, so the X branch's ownership check no longer matches
                        // this pad.
                        ScreenManager.ActiveControllers[0] = -1;
                        return;
                    }
                    else if(indx == (PlayerIndex)ScreenManager.ActiveControllers[1]){
                        //6/3/2012
                        if(String.IsNullOrEmpty(trainee2Name)) 
                            break;

                        trainee2SignedIn = false;

                        // Same three-step removal as for trainee 1, e.g. removing Bob from
                        // "Enrolled trainees: Ann, Bob" leaves "Enrolled trainees: Ann".
                        enrolledTraineeNames = enrolledTraineeNames.Replace(", " + trainee2Name,"");
                        enrolledTraineeNames = enrolledTraineeNames.Replace(trainee2Name + ", ", "");

                        if(trainee1Name == String.Empty) {
                            enrolledTraineeNames = enrolledTraineeNames.Replace(trainee2Name,"");
                        }
                        
                        trainee2Name = String.Empty;
                        // Freed slot reads -1, matching no pad.
                        ScreenManager.ActiveControllers[1] = -1;
                        return;
                    }
                    else {
                        break;
                    }

                }
            }

        }

        /// <summary>
        /// Creates the screen's ContentManager once and loads every sprite. MenuBlock must be
        /// positioned before the sprites placed relative to it.
        /// </summary>
        public override void LoadContent()
        {
            // Create a new content manager to load content used just by this screen.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            //7/20/2012
            ScreenManager.ActiveControllers[0] = -1;
            // Both slots read -1 (no pad) each time the menu loads, matching the empty names.
            ScreenManager.ActiveControllers[1] = -1;
            //6/5/2012
            spriteFont = content.Load<SpriteFont>("Arial");

            lightingSystemManager = new LightingSystemManager(ScreenManager.Game.Services,content);
            // Draw shows nothing of the menu until this splash component reports DisplayComplete.
            ScreenManager.Game.Components.Add(
                    new SplashScreenGameComponent(ScreenManager.Game, ScreenManager.graphics));

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            MenuBlock = new Sprite();
            MenuBlock.Scale = 1.0f;
            
            // The menu art depends on trial mode. Update swaps in the after-purchase art if a
            // purchase happens while the menu is open.
            if(Guide.IsTrialMode) {
                MenuBlock.LoadContent(content, "MainMenu");
            }
            else {
                MenuBlock.LoadContent(content, "MainMenuAfterPurchase");
            }

            // Centered with integer math, e.g. a 1280-wide viewport and an 800-wide texture give X
            // = 240.
            MenuBlock.Position = new Vector2((viewport.Width - MenuBlock.mSpriteTexture.Width) / 2, (viewport.Height - MenuBlock.mSpriteTexture.Height) / 2);

            MenuBlockBackground = new Sprite();
            MenuBlockBackground.Scale = 1.0f;
            MenuBlockBackground.LoadContent(content, "WireMesh");
            
            MenuBlockBackground.Position = new Vector2((viewport.Width - MenuBlockBackground.mSpriteTexture.Width) / 2, (viewport.Height - MenuBlockBackground.mSpriteTexture.Height) / 2);

            GrayscaleButtonA = new Sprite();
            GrayscaleButtonA.Scale = 1.0f;
            GrayscaleButtonA.LoadContent(content, "GrayscaleButtonA");
            // Button icons sit at fixed pixel offsets from the menu art, so they move with it.
            GrayscaleButtonA.Position = MenuBlock.Position + new Vector2(130,110);

            GrayscaleButtonX = new Sprite();
            GrayscaleButtonX.Scale = 1.0f;
            GrayscaleButtonX.LoadContent(content, "GrayscaleButtonX");
            GrayscaleButtonX.Position = MenuBlock.Position + new Vector2(128,181);

            SelectedLevel = new Sprite();
            SelectedLevel.Scale = 1.0f;
            SelectedLevel.LoadContent(content, "Selector");

            EnrolledTraineeNamesOverlay = new Sprite();
            EnrolledTraineeNamesOverlay.Scale = 1.0f;
            EnrolledTraineeNamesOverlay.LoadContent(content, "EnrolledTraineeOverlay");

            // The advice line sits under the enrolled trainees' names.
            MessageDisplayPosition = MenuBlock.Position + new Vector2(27, 380);

            spriteBatch = ScreenManager.SpriteBatch;

            // The flag keeps audio from being loaded again when the menu loads a second time.
            if (!AudioManager.IsAudioManagerInitialized)
            {
                AudioManager.LoadContent();
                AudioManager.IsAudioManagerInitialized = true;
            }

            AudioManager.PlayMusic("BackgroundMusic2");

            // If the game was bought before this menu loaded, the trial flag is cleared here. The
            // art was already chosen above from Guide.IsTrialMode.
            if(ScreenManager.UserStartedGameInTrialMode && !Guide.IsTrialMode) {
                ScreenManager.UserStartedGameInTrialMode = false;
            }
        }

        /// <summary>
        /// Frees everything loaded through this screen's ContentManager, then unloads the lighting
        /// manager.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
            lightingSystemManager.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Dims the back buffer by two thirds of the transition alpha, e.g. 255 gives 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            
            //6/3/2012
            //Make the menu able to update only when this progress screen is active
            //and isn't on top of any other.  We don't want animation to be
            //active while the program is inactive.
            if (IsActive)
            {
                
                newKeyBoardState = Keyboard.GetState();
                player1GamePadState = GamePad.GetState(activeController);

                // At 0 the branch still runs: it decrements to -1, clears and resets to 0. So an
                // idle counter clears the advice each frame, and a counter set to 240 keeps the
                // advice up for about 240 updates.
                if (clearAdviceCounter >= 0) {
                    clearAdviceCounter--;
                    if (clearAdviceCounter < 0) {
                        clearAdvice();
                        clearAdviceCounter = 0;
                    }
                }

                // A purchase was made while the menu is open, so the after-purchase art is
                // reloaded and the flag cleared so this runs only once.
                if (ScreenManager.UserStartedGameInTrialMode && !Guide.IsTrialMode) {
                    MenuBlock.LoadContent(content,"MainMenuAfterPurchase");
                    ScreenManager.UserStartedGameInTrialMode = false;
                }

                // Completes a sign-in started from HandleInput. Once the recorded pad has a
                // profile, it is enrolled into the recorded slot the same way A or X would do it.
                // Until then the flag stays set and this check repeats each frame.
                if (playerIsShowingIntentToEnroll) {
                    SignedInGamer gamer = SignedInGamer.SignedInGamers[indexShowingIntentToEnroll];

                    if (gamer != null )
                    {
                        activeController = indexShowingIntentToEnroll;
                        ScreenManager.ActiveControllers[playerShowingIntentToEnrollIsTrainee1OrTrainee2] = (int)indexShowingIntentToEnroll;
                        
                        if (playerShowingIntentToEnrollIsTrainee1OrTrainee2.Equals(0)) {
                            
                            trainee1Name = gamer.Gamertag.Length > 20 ? gamer.Gamertag.Substring(0,20) : gamer.Gamertag;

                            enrolledTraineeNames += (trainee2Name == String.Empty ? trainee1Name : ", " + trainee1Name);
                            trainee1SignedIn = true;
                        }
                        else {
                            
                            trainee2Name = gamer.Gamertag.Length > 20 ? gamer.Gamertag.Substring(0,20) : gamer.Gamertag;

                            enrolledTraineeNames += (trainee1Name == String.Empty ? trainee2Name : ", " + trainee2Name);
                            trainee2SignedIn = true;
                        }

                        playerIsShowingIntentToEnroll = false;
                    }

                }

                //5/27/2012 Ensure that the levels indicator doesn't move
                //far away from the level cells
                if ((player1GamePadState.IsButtonDown(Buttons.LeftThumbstickLeft) &&
                    player1PreviousGamePadState.IsButtonUp(Buttons.LeftThumbstickLeft)) || 
                    (player1GamePadState.IsButtonDown(Buttons.DPadLeft) && 
                    player1PreviousGamePadState.IsButtonUp(Buttons.DPadLeft)))
                {
                    // Edge-triggered: a press counts only on the frame the button goes down,
                    // compared with the state saved at the end of the previous Update. Cell 1 is
                    // the lowest.
                    if (!maxLevelsSelected.Equals(1))
                    {
                        AudioManager.PlaySound("BLEEP6");
                        maxLevelsSelected--;
                    }
                }
                else if ((player1GamePadState.IsButtonDown(Buttons.LeftThumbstickRight) && 
                    player1PreviousGamePadState.IsButtonUp(Buttons.LeftThumbstickRight)) || 
                    (player1GamePadState.IsButtonDown(Buttons.DPadRight) && 
                    player1PreviousGamePadState.IsButtonUp(Buttons.DPadRight)))
                {
                    // Cell 6 is the highest.
                    if (!maxLevelsSelected.Equals(6))
                    {
                        AudioManager.PlaySound("BLEEP6");
                        maxLevelsSelected++;
                    }
                }

                // Maps cell to level count: 1→5, 2→7, 3→9, 4→11, 5→15, 6→20. E.g. two presses
                // right from the start reach cell 3 and 9 levels.
                switch(maxLevelsSelected) {
                    case 1:
                        maxLevels = 5;
                        break;
                    case 2:
                        maxLevels = 7;
                        break;
                    case 3:
                        maxLevels = 9;
                        break;
                    case 4:
                        maxLevels = 11;
                        break;
                    case 5:
                        maxLevels = 15;
                        break;
                    case 6:
                        maxLevels = 20;
                        break;
                }


                // Selector X offsets per cell from the menu art's left edge, all on the row 256
                // pixels down, e.g. cell 4 sits at X + 422.
                if (maxLevelsSelected.Equals(1))
                {
                    SelectedLevel.Position =
                        new Vector2(MenuBlock.Position.X + 246, MenuBlock.Position.Y + 256);
                }
                else if (maxLevelsSelected.Equals(2))
                {
                    SelectedLevel.Position =
                        new Vector2(MenuBlock.Position.X + 300, MenuBlock.Position.Y + 256);
                }
                else if (maxLevelsSelected.Equals(3))
                {
                    SelectedLevel.Position =
                        new Vector2(MenuBlock.Position.X + 357, MenuBlock.Position.Y + 256);
                }
                else if (maxLevelsSelected.Equals(4))
                {
                    SelectedLevel.Position =
                        new Vector2(MenuBlock.Position.X + 422, MenuBlock.Position.Y + 256);
                }
                else if (maxLevelsSelected.Equals(5))
                {
                    SelectedLevel.Position =
                        new Vector2(MenuBlock.Position.X + 491, MenuBlock.Position.Y + 256);
                }
                else if (maxLevelsSelected.Equals(6))
                {
                    SelectedLevel.Position =
                        new Vector2(MenuBlock.Position.X + 564, MenuBlock.Position.Y + 256);
                }

                //Store the keyboardstate and gamepads state
                previousKeyboardState = newKeyBoardState;
                // Saved so the next Update can tell a new press from a held one.
                player1PreviousGamePadState = player1GamePadState;

                // The audio engine is updated only while the menu is active.
                AudioManager.audioEngine.Update();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            //5/10/2012 Wait for the Splashscreen to finish playing its introduction.
            if(!SplashScreenGameComponent.DisplayComplete) {
                // Until the splash finishes, only the base draw runs and the menu stays hidden.
                base.Draw(gameTime);
                return;
            }

            // Draw order sets the layering: mesh background, then menu art, then the selector on
            // top.
            spriteBatch.Begin();

            MenuBlockBackground.Draw(spriteBatch);
            MenuBlock.Draw(spriteBatch);
            SelectedLevel.Draw(spriteBatch);

            //5/31/2012
            if(!String.IsNullOrEmpty(trainee1Name) || !String.IsNullOrEmpty(trainee2Name)) {
                
                // The overlay, names and grey button icons appear only when at least one trainee
                // is enrolled. The A icon marks trainee 1 and the X icon marks trainee 2.
                spriteBatch.Draw(EnrolledTraineeNamesOverlay.mSpriteTexture,
                    MenuBlock.Position + new Vector2(-8,310),Color.White );
                
                // Names are drawn in black at 70% scale over the overlay.
                spriteBatch.DrawString(spriteFont, enrolledTraineeNames,
                    MenuBlock.Position + new Vector2(27,340), Color.Black,0,Vector2.Zero,.70f,
                    SpriteEffects.None, 0.0f);

                if(!String.IsNullOrEmpty(trainee1Name)) {
                    GrayscaleButtonA.Draw(spriteBatch);
                }
                if(!String.IsNullOrEmpty(trainee2Name)) {
                    GrayscaleButtonX.Draw(spriteBatch);
                }
            }

            // Advice is drawn every frame, empty once cleared, in the color given to updateAdvice.
            spriteBatch.DrawString(spriteFont, TraineeAdvice, MessageDisplayPosition, MessageColor, 0, Vector2.Zero, .70f,
                SpriteEffects.None, 0.0f);
            
            spriteBatch.End();

            // If the screen is in the process of transitioning on or off,
            // fade it out to black.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        /// <summary>
        /// Acts only in trial mode. It opens the marketplace when the pad's profile is signed in to
        /// Live with purchase privileges. Any other case sets isThereAPurchaseIssue and shows a
        /// pop-up, except when no profile is signed in anywhere and the guide is hidden, where an
        /// online-only sign-in opens instead.
        /// </summary>
        private void handlePurchase(PlayerIndex index) {
            if(Guide.IsTrialMode) {
                SignedInGamer gamer = SignedInGamer.SignedInGamers[index];

                if(gamer != null) {
                    if(gamer.IsSignedInToLive == true) {
                        if(gamer.Privileges.AllowPurchaseContent) {
                            isThereAPurchaseIssue = false;
                            // Any earlier purchase pop-up is closed before the marketplace opens.
                            ScreenManager.ClosePopUp();
                            Guide.ShowMarketplace(gamer.PlayerIndex);
                        }
                        else {
                            isThereAPurchaseIssue = true;
                        }
                    }
                    else { 
                        isThereAPurchaseIssue = true;
                    }
                }
                else {
                    // The pad has no profile. Sign-in opens only if nobody is signed in at all. If
                    // another pad has a profile, or the guide is up, it counts as a purchase
                    // issue.
                    if(SignedInGamer.SignedInGamers.Count == 0 && !Guide.IsVisible) {
                        Guide.ShowSignIn(1, true);
                    }
                    else {
                        isThereAPurchaseIssue = true;
                    }
                }

                if(isThereAPurchaseIssue) {
                    ScreenManager.PopUpInformation("Account with purchase privileges required!");
                }
            }

        }
        /// <summary>
        /// Pauses music, then loads a new Workout, passing false to LoadingScreen.Load.
        /// </summary>
        void ConfirmAbortMessageBoxAccepted(object sender, EventArgs e)
        {
            AudioManager.PauseAnyMusicThatMayBeOn();
            LoadingScreen.Load(ScreenManager, false,
                                new Workout());
        }

        /// <summary>
        /// Removes the abort confirmation box from the screen manager.
        /// </summary>
        void ConfirmAbortMessageBoxCancelled(object sender, EventArgs e)
        {
            ScreenManager.RemoveScreen(confirmAbortMessageBox);
        }

        //5/31/2012
        private void updateAdvice(string advice, Color msgColor) {
            // Replaces any current advice and restarts the countdown, so the newest message always
            // gets the full 240 updates.
            TraineeAdvice = advice;
            //Make the advice live on the screen for 4 seconds or so.
            clearAdviceCounter = 4 * 60;
            MessageColor = msgColor;
        }

        private void clearAdvice() {
            TraineeAdvice = String.Empty;
        }
        /// <summary>
        /// Resets EmployedAtLot to 1 on the shared record, then adds a fresh Workout screen.
        /// </summary>
        void ConfirmLoseAllProgress(object sender, EventArgs e)
        {
            ScreenManager.AttendantEmploymentRecord.EmployedAtLot = 1;
            ScreenManager.AddScreen(new Workout());
        }
        void DenyLoseAllProgress(object sender, EventArgs e)
        {
            // Removes the save-and-quit confirmation box from the screen manager.
            ScreenManager.RemoveScreen(confirmSaveAndQuitMessageBox);
        }
    }
}
