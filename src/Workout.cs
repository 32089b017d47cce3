/*
 * Runs the two-trainee workout screen. A trainer avatar demonstrates animated steps, and each
 * trainee (a second pad or an AI) must answer every step with the button mapped to that animation.
 * LoadContent builds the lit 3D scene, the HUD sprites and the animation arrays. Update loads the
 * trainees' avatars during the introduction and then runs a per-frame state machine through
 * introduction, warm up, level in progress and end of game, and Draw renders the scene followed by
 * a sprite overlay. Steps are integers shared by trainer and trainees: 0 to 3 pick an idle
 * animation, 4 to 6 a preset one and 7 and up a custom one, while a button's action value is its
 * step minus 4. Correct answers raise a per-player syncometer, and a meter above 85 scores a point
 * and lets the level end, until the last level picks a winner.
 */
#region Using declarations.

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Avatar;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Editor;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Shadows;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

#endregion Using declarations.

using CustomAvatarAnimation;
namespace AvatarWorkOut
{
    #region class Workout

    /// <summary>
    /// Gameplay screen handles the main gameplay of the game. Monitors the
    /// input of the trainer, gets him to the trainee nodes, 
    /// and handles the syncometer, trainee scores and aggregated score.    
    /// </summary>
    class Workout : GameScreen
    {
        #region Fields

        /// <summary>
        /// Syncometer value above which the level ends.
        /// </summary>
        private const int ENDOFLEVEL = 85;
        
        /// <summary>
        /// Step ranges per level, read as random.Next(begin, end), so begin is inclusive and end
        /// exclusive. Level 1 yields steps 4 to 6, level 2 steps 7 to 10 and level 3 steps 11 to
        /// 16, which are exactly the steps setButtonActions maps to buttons at those levels. Levels
        /// 4 and up pair TRAINER1_BEGINSTEPS with TRAINER4_ENDSTEPS in getNewTrainerBeginEndSteps,
        /// giving steps 4 to 13.
        /// </summary>
        private const int TRAINER1_BEGINSTEPS = 4;
        private const int TRAINER1_ENDSTEPS = 7;
        private const int TRAINER2_BEGINSTEPS = 7;
        private const int TRAINER2_ENDSTEPS = 11;
        private const int TRAINER3_BEGINSTEPS = 11;
        private const int TRAINER3_ENDSTEPS = 17;
        private const int TRAINER4_BEGINSTEPS = 4;
        private const int TRAINER4_ENDSTEPS = 14;
        /// <summary>
        /// Uniform scale applied first in every avatar world matrix built in LoadContent.
        /// </summary>
        private const float moveScale = 150f;
        private const string userPreferencesFile = "UserPreferences.xml";

        /// <summary>
        /// Message box created in the constructor with a single space as text; messageBoxCancelled
        /// removes it from the screen manager.
        /// </summary>
        private MessageBoxScreen messageToPopUp;
        /// <summary>
        /// Set whenever this screen pushes a PauseMenu, from HandleInput or from Update on a
        /// disconnected pad. It is cleared at the start of each HandleInput call, and Update
        /// returns early while the screen is inactive and this flag is set.
        /// </summary>
        private bool isGamePaused;

        #region Sunburn declarations

        /// <summary>
        /// Main Sunburn inteface.
        /// </summary>
        SceneInterface sceneInterface;

        /// <summary>
        /// Contains runtime information about how the scene should be rendered this frame.
        /// </summary>
        SceneState sceneState;

        /// <summary>
        /// Custom environment used to define ambient and distance settings.
        /// </summary>
        SceneEnvironment environment;

        /// <summary>
        /// Controls lighting quality and special effects.
        /// </summary>
        LightingSystemPreferences preferences;

        /// <summary>
        /// Holds managed textures and effects, organized by sky, scene, avatar 
        /// base, backbuffer, and half depth/normal buffer (for deferred or
        /// relighting modes) and transparent scene data.
        /// </summary>
        FrameBuffers frameBuffers;

        /// <summary>
        /// In game editor displays in game debug controls.
        /// </summary>
        LightingSystemEditor editor;
        #endregion

        #region Particle Effect declarations.

        /// <summary>
        /// Per-trainee meters in points. A correct answer adds syncoMeterIncrement, and a wrong one
        /// subtracts syncoMeterDecrement with a floor of 0 and no upper cap. Both return to 0 only
        /// in handleEndOfLevel, so points earned during a warm up carry into the level that follows
        /// it.
        /// </summary>
        int SyncOMeter_ControllingPlayer = 0;
        int SyncOMeter_SubordinatePlayer = 0;

        int _triggerNow = 10; // Used to trigger the effects post victory.
        /// <summary>
        /// Counted down only after every victory effect position has been used; on reaching 0 the
        /// screen unloads and the main menu is loaded.
        /// </summary>
        int _holdVictoryCelebrations = 320; // Used to drag the game post victory celebrations.
        /// <summary>
        /// Outcome chosen in handleEndOfLevel: 1 when the controlling player leads, 2 when the
        /// subordinate player leads and 3 for a tie. PlayEndOfGameAnimation picks the wave or clap
        /// poses from it.
        /// </summary>
        int winner;

        SpriteFont spriteFont;
        SpriteFont infoFont;
       

        /// <summary>
        /// Thumbnails stay null until a gamer picture or the AI texture has been loaded, and Draw
        /// skips a null thumbnail.
        /// </summary>
        Sprite Gamer1Thumbnail;
        Sprite TrainerInfo;
        Sprite ScoreBackground1;
        Sprite ScoreBackground2;
        Sprite Gamer2Thumbnail;
        /// <summary>
        /// Sheet of 100-pixel cells, selected by trainee1sActionIsRightOrWrong and
        /// trainee2sActionIsRightOrWrong.
        /// </summary>
        Sprite RightWrongIndicator;
        Sprite TraineeAdviceBackground;
        /// <summary>
        /// Each meter is a color sprite with a mask sprite drawn over it. Only the mask moves,
        /// sliding along Y toward its desired position a little each frame in Update.
        /// </summary>
        Sprite SyncometerColor_ControllingPlayer;
        Sprite SyncometerMask_ControllingPlayer;
        Sprite SyncometerColor_SubordinatePlayer;
        Sprite SyncometerMask_SubordinatePlayer;
        /// <summary>
        /// Target Y of each mask, computed in integer arithmetic as vp.Y minus meter times texture
        /// height over 100. For a 300-pixel-tall texture, a meter of 20 gives 20*300/100 = 60, so
        /// the target is 60 pixels above vp.Y.
        /// </summary>
        float desiredSyncometer1YPosition;
        float desiredSyncometer2YPosition;
        Rectangle traineeAdviceBgRectangle = Rectangle.Empty;
        /// <summary>
        /// The thumbnail rectangles are squares whose side is the syncometer texture width, set
        /// when each trainee's avatar load begins.
        /// </summary>
        Rectangle gamer1ThumbnailRectangle = Rectangle.Empty;
        Rectangle gamer2ThumbnailRectangle = Rectangle.Empty;
        /// <summary>
        /// Viewport read once in LoadContent; every later HUD position and meter target is derived
        /// from it.
        /// </summary>
        Viewport vp;
        /// <summary>
        /// Smoke particle system registered with the game's components in LoadContent and removed
        /// again in UnloadContent. verifyWhetherSyncOMeterIsFull emits it at the center of the
        /// scoring player's score panel.
        /// </summary>
        ExplosionSmokeParticleSystemForFadeOff fadeOffEffect;
        #endregion

        #region Avatar Loading Declarations.
        // Don't load them twice.
        Avatar avatarControllingPlayer_Sunburn;
        Avatar avatarSubordinatePlayer_Sunburn;
        /// <summary>
        /// True from the moment the asynchronous description request is issued and not cleared
        /// afterwards, so each human trainee's avatar is requested once per screen.
        /// </summary>
        bool avatar1LoadInProgress;
        bool avatar2LoadInProgress;
        #endregion

        #region Avatar Declarations
        /// <summary>
        /// Created in LoadTrainerAvatar; its SkinBones are replaced on every frame by
        /// HandleTrainerLevelAnimation or HandleTrainerIdleAnimation.
        /// </summary>
        Avatar avatarTrainer_Sunburn; // Declared to store the only trainer avatar.
        /// <summary>
        /// Trainee descriptions and renderers stay null until the asynchronous load completes (or,
        /// for an AI trainee, the synchronous random one). Update tests the null renderers to
        /// decide which load to attempt next.
        /// </summary>
        AvatarDescription avatarDescription_ControllingPlayer = null;
        AvatarRenderer avatarRenderer_ControllingPlayer = null;
        AvatarDescription avatarDescription_SubordinatePlayer = null;
        AvatarRenderer avatarRenderer_SubordinatePlayer = null;
        /// <summary>
        /// Preset wave whose bone transforms give each avatar its first skeleton when the avatar
        /// object is created, before the per-frame animation handlers take over.
        /// </summary>
        AvatarAnimation waveAnimation;
        /// <summary>
        /// False until the first meter passes 85; only after that does Update advance myEffect and
        /// Draw render it.
        /// </summary>
        bool MercuryParticleFired = false;
        /// <summary>
        /// World matrices built in LoadContent and assigned once to each avatar when it is created.
        /// </summary>
        Matrix world_ControllingPlayer = Matrix.Identity;
        Matrix world_SubordinatePlayer = Matrix.Identity;
        Matrix worldTrainer;
        /// <summary>
        /// Created on the first LoadContent and reused; UnloadContent unloads every asset loaded
        /// through it.
        /// </summary>
        ContentManager content;
        #endregion

        #region Project Mercury declarations.
        /// <summary>
        /// Sheet of 64 by 64 button icons; during the warm up, Draw picks the cell that matches the
        /// step being shown.
        /// </summary>
        Sprite ControllerButtons;
        Renderer myRenderer;
        /// <summary>
        /// Replaced by the FlowerBloom asset later in LoadContent. It is triggered at fixed screen
        /// points when a meter fills and at each victory position.
        /// </summary>
        ParticleEffect myEffect;
        #endregion

        // The action index assigned to each button; 999 means no action.
        int Button_A = 999;
        int Button_B = 999;
        int Button_X = 999;
        int Button_Y = 999;
        int Button_Back = 999;
        int Button_LeftTrigger = 999;
        int Button_RightTrigger = 999;
        int Button_LeftShoulder = 999;
        int Button_RightShoulder = 999;

        // The vibration counter, set to 10 once the controller vibration is reset.
        int vibrationCounter = 3;
        /// <summary>
        /// Meter change per correct and per wrong answer. setSyncoMeterIncrementDecrement
        /// overwrites both at each level or warm-up change, so these initial values do not last.
        /// Update also uses syncoMeterIncrement - 5 as the gap at which the mask slows from 2 to
        /// 0.5 pixels per frame.
        /// </summary>
        int syncoMeterIncrement = 10;
        int syncoMeterDecrement = 10;

        /// <summary>
        /// True means a trainee is done with the current step. Both start true so the trainer can
        /// begin the first step, and HandleTrainerLevelAnimation sets both false when a step
        /// starts. Each flag is set true again when that trainee's animation ends, when its meter
        /// passes 85, or when the level countdown reaches 0.
        /// </summary>
        bool player1CompletedSteps = true;
        bool player2CompletedSteps = true;

        #region Trainer name and advice declarations.

        /// <summary>
        /// Denotes the name of the trainer instance.
        /// </summary>
        List<string> trainerNames = new List<string>() 
        {"Nancy", "Jennifer", "Kim", "April", "Autumn", "Sandra",
         "Candes", "Jaime", "Karen", "Margaret", "Abigail", "Britney",
         "Abigail", "Priyanka", "Casie", "Sabrina", "Michelle", "Marcia",
         "Sahara", "Valerie", "Valencia", "Yadira", "Caitlyn", "Taylor",
         "Beatrice", "Zana", "Wendie", "Anna", "Marie", "Maria", "Julie",
         "Julia", "Nadia", "Nakisha", "Farrah", "Cindy", "Trisha", "Uneek",
         "Maria", "Marci", "Marina", "Ellie", "Shanise", "Deborah", "Kimberly",
         "Susan"};

        /// <summary>
        /// Default replaced in LoadContent by a random entry of trainerNames; it prefixes every
        /// advice line.
        /// </summary>
        string currentTrainerName = "Nancy";

        /// <summary>
        /// Denotes the hints displayed to the trainee.
        /// </summary>
        string TraineeAdvice = string.Empty;

        /// <summary>
        /// Denotes the advice the trainer gives at the beginning of the workout.
        /// </summary>
        string WarmupInfo = "Hello guys, I am {0}, I will be your trainer for the evening.\n" +
                            "I will start with some basic actions in this level. \n" +
                            "Your job is to repeat the actions after me, it is important \n" +
                            "that you memorize the actions+buttons I show you for each level. \n" +
                            "I will add more actions in each level and make it tougher for you. \n" +
                            "Let us start our workout then!";
        #endregion
        /// <summary>
        /// The layers that depict each level of steps in the workout.
        /// </summary>
        List<int> _listOfWarmUpSteps = new List<int>();

        /// <summary>
        /// The positions were the effect has to be centered when each level is won.
        /// </summary>
        List<Vector2> _listOfEffectTriggerPositions = new List<Vector2>();

        /// <summary>
        /// Frame countdown between phases: handleEndOfLevel sets it to 120 before a new warm up,
        /// and the end of a warm up sets it to 20. Update decrements it while it is 0 or more and
        /// does the phase set-up on the frame it reads 0. The trainer runs steps only once it is
        /// negative.
        /// </summary>
        int _warmUpToLevelInProgressTransitionCounter = 0;

        /// <summary>
        /// Counter that holds the period in which the advice should be teleprompted on screen.
        /// </summary>
        int _showBubbleCounter = 0;
        /// <summary>
        /// Number of warm-up steps the trainer has started in the current warm up, counting from 1.
        /// Draw uses it minus one as the icon cell, and it returns to 0 when the warm up ends.
        /// </summary>
        int _currentWarmUpStepBeingShown = 0;

        /// <summary>
        /// We require this time to break in between each level, to give time to the trainer
        /// to explain how the previous should happen as well.
        /// </summary>
        int _minTimeBetweenActionsInWarmup;

        /// <summary>
        /// Similar to _minTimeBetweenActionsInWarmup, except this is for each action in the level.
        /// </summary>
        int _minTimeBetweenActionsInLevel;
        /// <summary>
        /// Frames the trainer waits between steps. setButtonActions lowers it per level: level 1
        /// keeps this 60, then 40, 30, 20, 10 and 0. HandleTrainerLevelAnimation copies it into
        /// _minTimeBetweenActionsInLevel each time a step starts.
        /// </summary>
        int _minTimeBetweenActions = 60;

        #region score params
        /// <summary>
        /// The score that the controlling player or the person who triggered the trainer.
        /// </summary>
        int _scoreControllingPlayer;

        /// <summary>
        /// The score that the subordinate player or the person who plays after the controlling player.
        /// </summary>
        int _scoreSubordinatePlayer;
        #endregion

        /// <summary>
        /// Frames since the AI trainee last answered; it answers again once this passes
        /// aiActionDelay.
        /// </summary>
        int aiActionCounter = 0;
        /// <summary>
        /// 0 shows the right cell, 1 the wrong cell and 2 the cell set whenever a new step starts,
        /// before the trainee answers. The value times 100 is the source X in the indicator sheet.
        /// </summary>
        int trainee1sActionIsRightOrWrong = 2;
        int trainee2sActionIsRightOrWrong = 2;

        /// <summary>
        /// HUD text and indicator positions, computed once in LoadContent from the title-safe area.
        /// </summary>
        Vector2 trainee1ScorePosition;
        Vector2 trainee2ScorePosition;
        Vector2 trainee1RWIndicatorPosition;
        Vector2 trainee2RWIndicatorPosition;
        Vector2 trainerAdvicePosition;

        /// <summary>
        /// The current type of the trainee animation.
        /// </summary>
        AnimationType currentType_ControllingPlayer;
        /// <summary>
        /// The current bone transforms of the trainee.
        /// </summary>
        IList<Matrix> currentBoneTransforms_ControllingPlayer;

        /// <summary>
        /// The current type of the trainee animation.
        /// </summary>
        AnimationType currentType_SubordinatePlayer;
        /// <summary>
        /// The current bone transforms of the trainee.
        /// </summary>
        IList<Matrix> currentBoneTransforms_SubordinatePlayer;

        /// <summary>
        /// The avatar renderer that renders all the avatar assets.
        /// </summary>
        AvatarRenderer avatarRendererTrainer;

        /// <summary>
        /// The description of the trainer avatar.
        /// </summary>
        AvatarDescription avatarDescriptionTrainer;

        /// <summary>
        /// The current bone transforms of the trainer avatar.
        /// </summary>
        IList<Matrix> currentBoneTransformsTrainer;

        /// <summary>
        /// The current trainer step
        /// </summary>
        int currentTrainerStep;

        /// <summary>
        /// Step numbers (button action + 4) mapped to some button in the current level. The AI's
        /// random picks come from it, and from level 4 so do the trainer's steps.
        /// fetchOneUnassignedAction uses it to keep button actions distinct.
        /// </summary>
        List<int> listOfAssignedTasks = new List<int>();

        /// <summary>
        /// The current trainer animation index.
        /// </summary>
        int trainerAnimationIndex = 1;

        /// <summary>
        /// Scale of the warm-up button icon, toggled between 1 and 1.5 by Update every 17 frames so
        /// the icon pulses.
        /// </summary>
        float warmUpButtonScaling = 1f;
        int warmUpButtonScalingCounter = 0;

        /// <summary>
        /// The AI's last answer and the trainer step it answered. When the trainer draws that same
        /// step again, the AI uses these to repeat a right answer or change a wrong one.
        /// </summary>
        int previousAIAction;
        int previousTrainerAction;
        /// <summary>
        /// True while the trainer plays a step animation; no new step can be chosen until that
        /// animation reaches its end.
        /// </summary>
        bool trainerCurrentlyShowingSteps = false;
        bool isControllerVibrating = false;

        /// <summary>
        /// True once a trainee has answered the current step. While it is true and the step is not
        /// complete, further presses are refused.
        /// </summary>
        bool player1StartedSteps = false;
        bool player2StartedSteps = false;

        /// <summary>
        /// Current and previous pad states. Comparing them detects a press on the frame the button
        /// goes down, so holding a button answers only once.
        /// </summary>
        GamePadState currentGamePadState_Player1;
        GamePadState lastGamePadState_Player1;
        /// <summary>
        /// Pad index of the first active controller, taken in LoadContent; if that gamer signs out,
        /// the workout ends.
        /// </summary>
        PlayerIndex controllingPlayer;

        GamePadState currentGamePadState_Player2;
        GamePadState lastGamePadState_Player2;
        /// <summary>
        /// Taken from the second active controller when a human is trainee 2. With the AI it stays
        /// PlayerIndex.Two, and Update does not poll it.
        /// </summary>
        PlayerIndex subordinatePlayer = PlayerIndex.Two;

        /// <summary>
        /// Helps getting the current trainer's animation throughout the game play.
        /// </summary>
        Random random = new Random();

        /// <summary>
        /// Phase of the screen; HandleInput, Update and Draw all branch on it.
        /// </summary>
        GameState currentGameState;

        #region Camera parameters
        /// <summary>
        /// Camera fields are read by GetViewMatrix and changed by ProcessCameraInput, which ignores
        /// the mouse delta on the first sample.
        /// </summary>
        bool firstMouseSample = true;

        /// <summary>
        /// Location of the camera.
        /// </summary>
        Vector3 viewPosition = new Vector3(352,280, 300);

        /// <summary>
        /// Camera yaw, pitch and roll.
        /// </summary>
        Vector3 viewRotation = new Vector3(16.5f, .15f, 0f);
        #endregion Camera parameters.

        #region Scene Parameters
        /// <summary>
        /// view is built in LoadContent and replaced by a fixed victory camera at game end;
        /// projection is set in LoadContent.
        /// </summary>
        Matrix view = Matrix.Identity;
        Matrix projection = Matrix.Identity;
        Matrix sceneWorld = Matrix.Identity;
        Model scene;

        /// <summary>
        /// Rendering quality controls whether advanced effects can occur in the scene.  
        /// Higher quality offers more effect detail.  The rendering effect depends
        /// on the content processor during load.  Gamers should select the best 
        /// quality for their platform.
        /// </summary>
        DetailPreference renderingQuality;
        #endregion Scene Parameters.

        /// <summary>
        /// Step range of the current level as [begin, end). fetchOneUnassignedAction draws button
        /// actions from it, so getNewTrainerBeginEndSteps must update it before setButtonActions
        /// runs for a new level.
        /// </summary>
        int TRAINER_BEGINSTEPS;
        int TRAINER_ENDSTEPS;
        /// <summary>
        /// 1-based level number, advanced by handleEndOfLevel up to ScreenManager.MaxLevels.
        /// setButtonActions, setSyncoMeterIncrementDecrement, getNewTrainerBeginEndSteps and
        /// setNextLevelTrainerMessage all switch on it.
        /// </summary>
        int CurrentLevel = 1;
        /// <summary>
        /// Frames the AI waits before answering. It starts at 100 and is redrawn after every answer
        /// as random.Next(50, 150), that is 50 to 149 frames.
        /// </summary>
        int aiActionDelay = 100;
        /// <summary>
        /// Shared sprite batch from the screen manager, used for the whole HUD overlay after the 3D
        /// scene.
        /// </summary>
        SpriteBatch spriteBatch;
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public Workout()
        {
            // Only the placeholder message box and the half-second transitions are set here;
            // everything that needs the screen manager waits for LoadContent.
            messageToPopUp = new MessageBoxScreen(" ");
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Responds to user input: pauses the game or skips the trainer's introduction.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // The flag is cleared on each input pass and set again here only by a pause request. A
            // pause stacks a PauseMenu and skips the rest of input handling for this pass.
            isGamePaused = false;
            if (input.PauseGame)
            {
                // Pause the game
                isGamePaused = true;
                this.ScreenManager.AddScreen(new PauseMenu());
                return;
            }

            // Every pad is polled, not only the two active controllers. IsButtonDown is a level
            // test, not an edge test, so holding B skips the introduction as soon as both avatars
            // exist.
            for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; ++playerIndex)
            {
                if (currentGameState.Equals(GameState.TrainerWarmUpInfo))
                {
                    if (GamePad.GetState(playerIndex).IsButtonDown(Buttons.B) &&
                        avatarControllingPlayer_Sunburn != null && avatarSubordinatePlayer_Sunburn != null)
                    {
                        // Pressing B on any pad during the introduction, once both trainees'
                        // avatars are loaded, skips it and starts level 1's warm up; ranges are
                        // set before setButtonActions so the mapping uses them.
                        trainerCurrentlyShowingSteps = false;
                        TRAINER_BEGINSTEPS = TRAINER1_BEGINSTEPS;
                        TRAINER_ENDSTEPS = TRAINER1_ENDSTEPS;
                        currentTrainerStep = 999; // no action.
                        currentGameState = GameState.WarmUp;
                        // Called after the state has become WarmUp, so it picks the warm-up values
                        // of 5 up and 2 down rather than the level values.
                        setSyncoMeterIncrementDecrement();
                        getNewTrainerBeginEndSteps();
                        setButtonActions();

                        resetPlayerScores();

                        updateAdvice(currentTrainerName + ": Memorize the button associated with each action in this level.");
                        return;
                    }
                }
            }

        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {

            // The content manager is created only when none exists yet, and all later loads in
            // this method go through it.
            spriteBatch = this.ScreenManager.SpriteBatch;
            if (content == null)
            {
                content = new ContentManager(this.ScreenManager.Game.Services, "Content");
            }
            // Load fonts
            spriteFont = content.Load<SpriteFont>("Arial");
            infoFont = content.Load<SpriteFont>("Andy");
            // Project Mercury Renderer
            myRenderer = new SpriteBatchRenderer
            {
                GraphicsDeviceService = ScreenManager.graphics
            };
            myEffect = new ParticleEffect();

            // create the scene state and interface
            sceneState = new SceneState();
            sceneInterface = new SceneInterface(ScreenManager.graphics);
            sceneInterface.CreateDefaultManagers(false);

            // The smoke system is registered with the game's components here and removed again in
            // UnloadContent.
            fadeOffEffect = new ExplosionSmokeParticleSystemForFadeOff(this.ScreenManager.Game, 2, "Smoke");
            this.ScreenManager.Game.Components.Add(fadeOffEffect);

            // Both answers of the shared information message box end the workout through
            // InformationMessageBoxEvent; UnloadContent detaches these handlers.
            this.ScreenManager.informationMessageBox.Accepted += new EventHandler<EventArgs>(InformationMessageBoxEvent);
            this.ScreenManager.informationMessageBox.Cancelled += new EventHandler<EventArgs>(InformationMessageBoxEvent);

            // How detailed you want sunburn's effects to be. 
            renderingQuality = DetailPreference.High;

            // setup user preferences
            preferences = new LightingSystemPreferences
            {
                EffectDetail = DetailPreference.High,
                ShadowDetail = DetailPreference.High,
                ShadowQuality = 1.0f,
                TextureSampling = SamplingPreference.Anisotropic
            };

            // adjust preferences based on the rendering quality selector
            if (renderingQuality == DetailPreference.Medium)
                preferences.ShadowDetail = DetailPreference.Medium;
            else if (renderingQuality == DetailPreference.Low)
            {
                preferences.EffectDetail = DetailPreference.Off;
                preferences.ShadowDetail = DetailPreference.Low;
                preferences.ShadowQuality = 0.7f;
                preferences.TextureSampling = SamplingPreference.Trilinear;
            }

            // create cameras
            view = GetViewMatrix();

            // create required framebuffers
            frameBuffers = new FrameBuffers(ScreenManager.graphics, DetailPreference.High, DetailPreference.Medium);
            sceneInterface.ResourceManager.AssignOwnership(frameBuffers);

            scene = content.Load<Model>("Models/scene");

            // The scene model is shrunk to a tenth of its size and submitted as one static object
            // per mesh that renders and casts shadows.
            sceneWorld = Matrix.CreateScale(0.1f);
            sceneInterface.ObjectManager.SubmitStaticSceneObjectPerMesh(scene, sceneWorld,
                ObjectVisibility.RenderedAndCastShadows);

            // Light up the scene...
            sceneInterface.ObjectManager.Optimize();
            // Light groups named for a quality level are switched on here: the High group only at
            // High quality, the Medium group at Medium or High. Lights in other groups keep the
            // state they were loaded with.
            Scene lightsScene = content.Load<Scene>("Lights/Lights");
            foreach (ILightGroup lightGroup in lightsScene.LightGroups)
            {
                if (lightGroup.Name == "High [enabled in code]")
                {
                    // high detail group, based on renderingQuality
                    foreach (ILight light in lightGroup.Lights)
                    {
                        if (light != null)
                        {
                            light.Enabled = (renderingQuality == DetailPreference.High);
                            light.AffectedInCode = true;
                        }
                    }
                }

                if (lightGroup.Name == "Medium [enabled in code]")
                {
                    // medium detail group, based on renderingQuality
                    foreach (ILight light in lightGroup.Lights)
                    {
                        if (light != null)
                        {
                            light.Enabled = (renderingQuality == DetailPreference.Medium) ||
                                (renderingQuality == DetailPreference.High);
                            light.AffectedInCode = true;
                        }
                    }
                }

            }

            sceneInterface.LightManager.Submit(lightsScene);

            // Directly submit a light... 
            // Technically, the content project should have handled this, but this is much more simple to explain in code.

            // Add some ambient light, a darker color to break up the flat lighting.
            sceneInterface.LightManager.SubmitStaticAmbientLight(new Vector3(0.27f, 0.29f, 0.46f), 0.75f);

            // Add a point light that appears from the window into the room.
            sceneInterface.LightManager.SubmitStaticPointLight(new Vector3(0.95f, 0.69f, 0.39f),
                new Vector3(530.96f, 146.2f, 716.59f), 0.8f, 3000f, false, 1, ShadowType.AllObjects, 0.7f, 0.6f, 0.2f, null);

            // Six extra point lights without shadows, each with radius 500 and intensity 0.4, are
            // added only at Medium or High quality.
            if (renderingQuality == DetailPreference.Medium ||
                renderingQuality == DetailPreference.High)
            {
                sceneInterface.LightManager.SubmitStaticPointLight(new Vector3(0.95f, 0.69f, 0.39f),
                    new Vector3(1001.7f, 95.1f, 573.4f), 0.4f, 500f, false, 1, ShadowType.None, 0f, 0f, 0f, null);

                sceneInterface.LightManager.SubmitStaticPointLight(new Vector3(0.95f, 0.69f, 0.39f),
                    new Vector3(1001.7f, 95.1f, 844.8f), 0.4f, 500f, false, 1, ShadowType.None, 0f, 0f, 0f, null);

                sceneInterface.LightManager.SubmitStaticPointLight(new Vector3(0.95f, 0.69f, 0.39f),
                    new Vector3(81f, 95.1f, 847.6f), 0.4f, 500f, false, 1, ShadowType.None, 0f, 0f, 0f, null);

                sceneInterface.LightManager.SubmitStaticPointLight(new Vector3(0.95f, 0.69f, 0.39f),
                    new Vector3(81f, 95.1f, 574.3f), 0.4f, 500f, false, 1, ShadowType.None, 0f, 0f, 0f, null);

                sceneInterface.LightManager.SubmitStaticPointLight(new Vector3(0.95f, 0.69f, 0.39f),
                    new Vector3(530.9f, 95.1f, 378.6f), 0.4f, 500f, false, 1, ShadowType.None, 0f, 0f, 0f, null);

                sceneInterface.LightManager.SubmitStaticPointLight(new Vector3(0.95f, 0.69f, 0.39f),
                    new Vector3(530.9f, 95.1f, 1043.6f), 0.4f, 500f, false, 1, ShadowType.None, 0f, 0f, 0f, null);
            }

            // Get the environment...
            environment = content.Load<SceneEnvironment>("Environment/Environment");

            // Apply the editor's preferences...
            sceneInterface.ApplyPreferences(preferences);

            // Project Mercury
            myEffect = content.Load<ParticleEffect>("FlowerBloom");
            // The loaded effect has its content loaded and Initialise called before anything
            // triggers it. The renderer loads its own content before Draw calls RenderEffect.
            myEffect.LoadContent(content);
            myEffect.Initialise();
            myRenderer.LoadContent(content);
            // Avatar movement declarations and setting.
            {
                // random.Next(0, Count) can return any index. string.Format fills the {0}
                // placeholder of WarmupInfo, so the introduction text is final after this call.
                int index = random.Next(0, trainerNames.Count);
                currentTrainerName = trainerNames[index];
                WarmupInfo = string.Format(WarmupInfo, currentTrainerName);

                #region Declarations for idle animations
                // Idle animation i is built from AvatarAnimationPreset value i for all three
                // avatars, so the trainer and subordinate arrays must be at least as long as the
                // controlling player's.
                for (int i = 0; i < this.ScreenManager.IdleAnimations_ControllingPlayer.Length; ++i)
                {
                    this.ScreenManager.IdleAnimations_ControllingPlayer[i] = new AvatarAnimation((AvatarAnimationPreset)i);
                    this.ScreenManager.IdleAnimationsTrainer[i] = new AvatarAnimation((AvatarAnimationPreset)i);
                    this.ScreenManager.IdleAnimations_SubordinatePlayer[i] = new AvatarAnimation((AvatarAnimationPreset)i);
                }
                #endregion

                #region Declarations for preset animation.
                // Preset slots 0, 1 and 2 are Celebrate, Wave and Clap. Steps 4, 5 and 6 and
                // button actions 0, 1 and 2 refer to these slots, and the end-game code relies on
                // slot 1 waving and slot 2 clapping.
                this.ScreenManager.PresetAnimations_ControllingPlayer[0] = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
                this.ScreenManager.PresetAnimations_ControllingPlayer[1] = new AvatarAnimation(AvatarAnimationPreset.Wave);
                this.ScreenManager.PresetAnimations_ControllingPlayer[2] = new AvatarAnimation(AvatarAnimationPreset.Clap);

                this.ScreenManager.PresetAnimations_SubordinatePlayer[0] = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
                this.ScreenManager.PresetAnimations_SubordinatePlayer[1] = new AvatarAnimation(AvatarAnimationPreset.Wave);
                this.ScreenManager.PresetAnimations_SubordinatePlayer[2] = new AvatarAnimation(AvatarAnimationPreset.Clap);

                this.ScreenManager.PresetAnimationsTrainer[0] = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
                this.ScreenManager.PresetAnimationsTrainer[1] = new AvatarAnimation(AvatarAnimationPreset.Wave);
                this.ScreenManager.PresetAnimationsTrainer[2] = new AvatarAnimation(AvatarAnimationPreset.Clap);
                #endregion

                // Gives the controlling trainee an idle to play from the first frame; the
                // subordinate trainee starts on idle 0, the value its type field holds by default.
                PlayRandomIdle_ControllingPlayer();

                waveAnimation = new AvatarAnimation(AvatarAnimationPreset.Wave);

                // Scale, then translation, then a -90 degree turn about Y. Because the turn comes
                // last it rotates the offset too: (200, -15, 35) ends at (-35, -15, 200), and the
                // subordinate's (-120, -15, 35) ends at (-35, -15, -120).
                world_ControllingPlayer = Matrix.CreateScale(moveScale) *
                Matrix.CreateTranslation(new Vector3(200, -15, 35)) *
                Matrix.CreateRotationY(MathHelper.ToRadians(-90));

                // The trainer is turned before it is translated, so its offset (250, -25, -265) is
                // used as given.
                worldTrainer =  
                Matrix.CreateScale(moveScale) *
                Matrix.CreateRotationY(MathHelper.ToRadians(-175)) *
                Matrix.CreateTranslation(new Vector3(250, -25, -265));

                world_SubordinatePlayer =
                Matrix.CreateScale(moveScale) *
                Matrix.CreateTranslation(new Vector3(-120, -15, 35)) *
                Matrix.CreateRotationY(MathHelper.ToRadians(-90));

                // Needs waveAnimation and worldTrainer, both set just above.
                LoadTrainerAvatar(); // Load trainer avatar.

                // Sets the level 1 range and button mapping up front. The same calls run again
                // when the warm up begins.
                TRAINER_BEGINSTEPS = TRAINER1_BEGINSTEPS;
                TRAINER_ENDSTEPS = TRAINER1_ENDSTEPS;
                setButtonActions();
                setSyncoMeterIncrementDecrement();
                // The viewport is read before the HUD sprites below, whose positions are all
                // derived from it.
                vp = ScreenManager.graphics.GraphicsDevice.Viewport;
                RightWrongIndicator = new Sprite();
                RightWrongIndicator.Scale = 1.0f;
                RightWrongIndicator.LoadContent(content, "RightWrongIndicator");
                SyncometerColor_ControllingPlayer = new Sprite();
                SyncometerColor_ControllingPlayer.Scale = 1.0f;
                SyncometerColor_ControllingPlayer.LoadContent(content, "Syncometer");
                // Both meter parts start at the viewport top with the target equal to the start,
                // so each mask rests there until the first answer.
                SyncometerColor_ControllingPlayer.Position = new Vector2(vp.TitleSafeArea.Left, vp.Y);
                SyncometerMask_ControllingPlayer = new Sprite();
                SyncometerMask_ControllingPlayer.Scale = 1.0f;
                SyncometerMask_ControllingPlayer.LoadContent(content, "SyncometerMask");
                SyncometerMask_ControllingPlayer.Position = new Vector2(vp.TitleSafeArea.Left, vp.Y);
                desiredSyncometer1YPosition = SyncometerMask_ControllingPlayer.Position.Y;
                SyncometerColor_SubordinatePlayer = new Sprite();
                SyncometerColor_SubordinatePlayer.Scale = 1.0f;
                SyncometerColor_SubordinatePlayer.LoadContent(content, "Syncometer");
                // The subordinate meter is right-aligned to the title-safe area by subtracting its
                // texture width.
                SyncometerColor_SubordinatePlayer.Position =
                new Vector2(vp.TitleSafeArea.Right - SyncometerColor_SubordinatePlayer.mSpriteTexture.Width,
                vp.Y);
                SyncometerMask_SubordinatePlayer = new Sprite();
                SyncometerMask_SubordinatePlayer.Scale = 1.0f;
                SyncometerMask_SubordinatePlayer.LoadContent(content, "SyncometerMask");
                SyncometerMask_SubordinatePlayer.Position =
                new Vector2(vp.TitleSafeArea.Right - SyncometerMask_SubordinatePlayer.mSpriteTexture.Width,
                vp.Y);
                desiredSyncometer2YPosition = SyncometerMask_SubordinatePlayer.Position.Y;
                TrainerInfo = new Sprite();
                TrainerInfo.Scale = 1.0f;
                TrainerInfo.LoadContent(content, "TrainerInfo");
                // The introduction panel is centered horizontally, 25 pixels above the title-safe
                // top.
                TrainerInfo.Position = new Vector2((vp.Width - TrainerInfo.mSpriteTexture.Width) / 2,
                vp.TitleSafeArea.Top - 25);
                ScoreBackground1 = new Sprite();
                ScoreBackground1.Scale = 1.0f;
                ScoreBackground1.LoadContent(content, "ScoreBackground");
                // Score panel 1 sits just right of the left meter. vp.Y enters through the mask
                // position, so with vp.Y at 0 its Y is TitleSafeArea.Top - 8.
                ScoreBackground1.Position = SyncometerMask_ControllingPlayer.Position +
                new Vector2(SyncometerMask_ControllingPlayer.mSpriteTexture.Width,
                vp.TitleSafeArea.Top - 8);
                ScoreBackground2 = new Sprite();
                ScoreBackground2.Scale = 1.0f;
                ScoreBackground2.LoadContent(content, "ScoreBackground");
                // Score panel 2 ends where the right meter begins.
                ScoreBackground2.Position = SyncometerMask_SubordinatePlayer.Position +
                new Vector2(-ScoreBackground2.mSpriteTexture.Width, vp.TitleSafeArea.Top - 8);
                ControllerButtons = new Sprite();
                ControllerButtons.Scale = 1.0f;
                ControllerButtons.LoadContent(content, "ControllerButtons_Warmup");

                // The audio content is loaded once; the flag stops later workouts from loading it
                // again.
                if (!AudioManager.IsAudioManagerInitialized)
                {
                    AudioManager.LoadContent();
                    AudioManager.IsAudioManagerInitialized = true;
                }
                AudioManager.PlayMusic("BackgroundMusic2");
                resetPlayerScores();
                // Near plane 100 and far plane at the environment's visible distance, which is why
                // the environment is loaded earlier in this method.
                projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(70),
                    ScreenManager.graphics.GraphicsDevice.Viewport.AspectRatio, 100,
                    environment.VisibleDistance);
                // ActiveControllers[0] is always the controlling trainee; index 1 is read only
                // when a human plays trainee 2.
                controllingPlayer = (PlayerIndex)ScreenManager.ActiveControllers[0];
                if (!this.ScreenManager.AIPlayerEnrolledAsTrainee2)
                {
                    subordinatePlayer = (PlayerIndex)ScreenManager.ActiveControllers[1];
                }
                AudioManager.PlaySound("Hello_Girl");

                TraineeAdviceBackground = new Sprite();
                TraineeAdviceBackground.Scale = 1.0f;
                TraineeAdviceBackground.LoadContent(content, "TraineeAdviceBackground");
                TraineeAdviceBackground.Position = new Vector2((vp.Width - TraineeAdviceBackground.mSpriteTexture.Width) / 2,
                vp.TitleSafeArea.Bottom - 100);

                // The advice text starts 20 pixels right of and 55 below the advice background's
                // corner.
                trainerAdvicePosition =
                    TraineeAdviceBackground.Position + new Vector2(20, 55);

                // Score text offsets inside the two panels, measured from the title-safe corners.
                trainee1ScorePosition = new Vector2(vp.TitleSafeArea.Left + 92, vp.TitleSafeArea.Top + 5);
                trainee2ScorePosition = new Vector2(vp.TitleSafeArea.Right - 115, vp.TitleSafeArea.Top + 5);
                // Indicators sit 75 pixels above the safe bottom, just inside each meter.
                trainee1RWIndicatorPosition = new Vector2(vp.TitleSafeArea.Left + SyncometerColor_ControllingPlayer.mSpriteTexture.Width + 25, vp.TitleSafeArea.Bottom - 75);
                trainee2RWIndicatorPosition = new Vector2(vp.TitleSafeArea.Right - SyncometerColor_SubordinatePlayer.mSpriteTexture.Width - 125, vp.TitleSafeArea.Bottom - 75);
                // Screen points for the victory effects, consumed front to back by
                // triggerVictoryCelebrations at 35-frame intervals. With 22 entries, the last
                // fires 10 + 21 * 35 = 745 frames into the end of game.
                _listOfEffectTriggerPositions.Add(new Vector2(100, 100));
                _listOfEffectTriggerPositions.Add(new Vector2(150f, 150f));
                _listOfEffectTriggerPositions.Add(new Vector2(200, 200));
                _listOfEffectTriggerPositions.Add(new Vector2(1200, 700));
                _listOfEffectTriggerPositions.Add(new Vector2(1100, 600));
                _listOfEffectTriggerPositions.Add(new Vector2(700, 200));
                _listOfEffectTriggerPositions.Add(new Vector2(1000, 500));
                _listOfEffectTriggerPositions.Add(new Vector2(100, 700));
                _listOfEffectTriggerPositions.Add(new Vector2(250, 600));
                _listOfEffectTriggerPositions.Add(new Vector2(500, 500));
                _listOfEffectTriggerPositions.Add(new Vector2(1200, 50));
                _listOfEffectTriggerPositions.Add(new Vector2(1150, 100));
                _listOfEffectTriggerPositions.Add(new Vector2(1000, 330));
                _listOfEffectTriggerPositions.Add(new Vector2(400, 550));
                _listOfEffectTriggerPositions.Add(new Vector2(200, 450));
                _listOfEffectTriggerPositions.Add(new Vector2(250, 250));
                _listOfEffectTriggerPositions.Add(new Vector2(1250, 750));
                _listOfEffectTriggerPositions.Add(new Vector2(1150, 650));
                _listOfEffectTriggerPositions.Add(new Vector2(750, 250));
                _listOfEffectTriggerPositions.Add(new Vector2(1050, 550));
                _listOfEffectTriggerPositions.Add(new Vector2(150f, 750f));
                _listOfEffectTriggerPositions.Add(new Vector2(250, 650));
            }
        }
        #endregion

        #region Trainee and Trainer Avatar Related Initialization.

        /// <summary>
        /// Retrieves the description of the avatar of player1.
        /// </summary>
        /// <param name="result">
        /// Signifies the <value>AvatarDescription</value>.
        /// The description may be invalid, in which case a random avatar is used instead.
        /// Check for the <value>IsValid</value> flag which determines weather
        /// it has loaded.
        /// </param>
        private void LoadAvatar1Description(IAsyncResult result)
        {
            // Generally, we use the XXXX.Begin/End pattern for calls to the XNA API.
            // Wait 4 this call 2 complete.
            avatarDescription_ControllingPlayer = AvatarDescription.EndGetFromGamer(result);
            // An invalid description is replaced by a random one, so the trainee still gets a
            // renderer and an avatar.
            if (avatarDescription_ControllingPlayer.IsValid)
            {
                avatarRenderer_ControllingPlayer = new AvatarRenderer(avatarDescription_ControllingPlayer, false);
            }
            else
            {
                avatarDescription_ControllingPlayer = AvatarDescription.CreateRandom();
                avatarRenderer_ControllingPlayer = new AvatarRenderer(avatarDescription_ControllingPlayer, false);
            }

            // The renderer is handed to the scene's resource manager, as every avatar renderer in
            // this screen is.
            sceneInterface.ResourceManager.AssignOwnership(avatarRenderer_ControllingPlayer);

            // create the avatar render data.
            avatarControllingPlayer_Sunburn = new Avatar(avatarRenderer_ControllingPlayer, avatarDescription_ControllingPlayer);
            // The avatar starts in the wave skeleton and at the world matrix from LoadContent;
            // HandleTrainee1Animation supplies its bones from then on.
            avatarControllingPlayer_Sunburn.Visibility = ObjectVisibility.RenderedAndCastShadows;
            avatarControllingPlayer_Sunburn.SkinBones = waveAnimation.BoneTransforms;
            avatarControllingPlayer_Sunburn.World = world_ControllingPlayer;

            avatarControllingPlayer_Sunburn.ObjectType = ObjectType.Dynamic;
            // Submitting adds the avatar to the scene. The field is now non-null, and HandleInput
            // needs it to accept the skip.
            sceneInterface.AvatarManager.Submit(avatarControllingPlayer_Sunburn);
        }

        /// <summary>
        /// Tryies to load the avatar of the player1.
        /// </summary>
        private void TryToLoadPlayer1Avatar()
        {
            // A null gamer leaves the renderer null, so Update retries every frame during the
            // introduction; once a load has started it is not started again.
            SignedInGamer signedInGamer = Gamer.SignedInGamers[controllingPlayer];

            // Load the avatar of player 1 when available.
            if (signedInGamer != null && !avatar1LoadInProgress)
            {
                // flagged as load in progress
                avatar1LoadInProgress = true;
                // Returns at once. LoadAvatar1Description runs when the description arrives and
                // sets the renderer whose null test drives Update.
                AvatarDescription.BeginGetFromGamer(signedInGamer, LoadAvatar1Description, null);

                // Get the ample player picture too!
                GamerProfile gamerProfile = signedInGamer.GetProfile();
                // The picture is read synchronously. Draw stretches it into
                // gamer1ThumbnailRectangle, a square as wide as the meter at the title-safe
                // top-left corner.
                Gamer1Thumbnail = new Sprite();
                Gamer1Thumbnail.Scale = 1.0f / 2;
                // The stream is disposed as soon as the texture has been created from it.
                using (Stream gamerPicture = gamerProfile.GetGamerPicture())
                {
                    Gamer1Thumbnail.mSpriteTexture = Texture2D.FromStream(
                    this.ScreenManager.graphics.GraphicsDevice,
                    gamerPicture);
                }

                // Gamer thumbnail.
                gamer1ThumbnailRectangle = new Rectangle(vp.TitleSafeArea.Left, vp.TitleSafeArea.Top,
                SyncometerColor_ControllingPlayer.mSpriteTexture.Width,
                SyncometerColor_ControllingPlayer.mSpriteTexture.Width);
            }

        }

        /// <summary>
        /// Retrieves the description of the avatar of player2.
        /// </summary>
        /// <param name="result">
        /// Signifies the <value>AvatarDescription</value>.
        /// The description may be invalid, in which case a random avatar is used instead.
        /// Check for the <value>IsValid</value> flag which determines weather
        /// it has loaded.
        /// </param>
        private void LoadAvatar2Description(IAsyncResult result)
        {
            // Generally, we use the XXXX.Begin/End pattern for calls to the XNA API.
            // Wait 4 this call 2 complete.
            avatarDescription_SubordinatePlayer = AvatarDescription.EndGetFromGamer(result);
            // Same fallback as for player 1: an invalid description becomes a random avatar.
            if (avatarDescription_SubordinatePlayer.IsValid)
            {
                avatarRenderer_SubordinatePlayer = new AvatarRenderer(avatarDescription_SubordinatePlayer, false);
            }
            else
            {
                avatarDescription_SubordinatePlayer = AvatarDescription.CreateRandom();
                avatarRenderer_SubordinatePlayer = new AvatarRenderer(avatarDescription_SubordinatePlayer, false);
            }

            sceneInterface.ResourceManager.AssignOwnership(avatarRenderer_SubordinatePlayer);

            // create the avatar render data.
            avatarSubordinatePlayer_Sunburn = new Avatar(avatarRenderer_SubordinatePlayer, avatarDescription_SubordinatePlayer);
            avatarSubordinatePlayer_Sunburn.Visibility = ObjectVisibility.RenderedAndCastShadows;
            avatarSubordinatePlayer_Sunburn.SkinBones = waveAnimation.BoneTransforms;
            avatarSubordinatePlayer_Sunburn.World = world_SubordinatePlayer;

            // Once this field is set, together with player 1's avatar, HandleInput can skip the
            // introduction.
            sceneInterface.AvatarManager.Submit(avatarSubordinatePlayer_Sunburn);
        }

        /// <summary>
        /// Tryies to load the avatar of the player 2.
        /// </summary>
        private void TryToLoadPlayer2Avatar()
        {
            // An AI trainee gets a random avatar built synchronously, so one call sets the
            // renderer and Update stops calling this method.
            if (this.ScreenManager.AIPlayerEnrolledAsTrainee2)
            {
                avatarDescription_SubordinatePlayer = AvatarDescription.CreateRandom();
                avatarRenderer_SubordinatePlayer = new AvatarRenderer(avatarDescription_SubordinatePlayer, false);
                sceneInterface.ResourceManager.AssignOwnership(avatarRenderer_SubordinatePlayer);

                // create the avatar render data.
                avatarSubordinatePlayer_Sunburn = new Avatar(avatarRenderer_SubordinatePlayer, avatarDescription_SubordinatePlayer);
                avatarSubordinatePlayer_Sunburn.Visibility = ObjectVisibility.RenderedAndCastShadows;
                avatarSubordinatePlayer_Sunburn.SkinBones = waveAnimation.BoneTransforms;
                avatarSubordinatePlayer_Sunburn.World = world_SubordinatePlayer;

                sceneInterface.AvatarManager.Submit(avatarSubordinatePlayer_Sunburn);

                Gamer2Thumbnail = new Sprite();
                Gamer2Thumbnail.Scale = 1.0f;
                // The AI thumbnail is a content texture, drawn into the same right-hand square as
                // a human's picture.
                Gamer2Thumbnail.LoadContent(content, "AI");

                // Gamer thumbnail.
                gamer2ThumbnailRectangle = new Rectangle(vp.TitleSafeArea.Right - SyncometerColor_SubordinatePlayer.mSpriteTexture.Width,
                vp.TitleSafeArea.Top,
                SyncometerColor_SubordinatePlayer.mSpriteTexture.Width,
                SyncometerColor_SubordinatePlayer.mSpriteTexture.Width);
            }
            else
            {
                // A human second trainee follows the same asynchronous path as player 1, keyed by
                // subordinatePlayer.
                SignedInGamer signedInGamer = Gamer.SignedInGamers[subordinatePlayer];
                // Load the avatar of player 2 when available.
                if (signedInGamer != null && !avatar2LoadInProgress)
                {
                    // flagged as load in progress
                    avatar2LoadInProgress = true;
                    AvatarDescription.BeginGetFromGamer(signedInGamer, LoadAvatar2Description, null);

                    // Get the ample player picture too!
                    GamerProfile gamerProfile = signedInGamer.GetProfile();
                    Gamer2Thumbnail = new Sprite();
                    Gamer2Thumbnail.Scale = 1.0f / 2;
                    using (Stream gamerPicture = gamerProfile.GetGamerPicture())
                    {
                        Gamer2Thumbnail.mSpriteTexture = Texture2D.FromStream(
                        this.ScreenManager.graphics.GraphicsDevice,
                        gamerPicture);
                    }

                    // Gamer thumbnail.
                    gamer2ThumbnailRectangle = new Rectangle(vp.TitleSafeArea.Right  - SyncometerColor_SubordinatePlayer.mSpriteTexture.Width,
                    vp.TitleSafeArea.Top,
                    SyncometerColor_SubordinatePlayer.mSpriteTexture.Width,
                    SyncometerColor_SubordinatePlayer.mSpriteTexture.Width);
                }
            }
        }

        /// <summary>
        /// Builds a random female trainer avatar, disposing any earlier trainer renderer first, and
        /// submits it to the scene. It is called from LoadContent once waveAnimation and
        /// worldTrainer exist.
        /// </summary>
        private void LoadTrainerAvatar()
        {
            if (avatarRendererTrainer != null)
            {
                avatarRendererTrainer.Dispose();
                avatarRendererTrainer = null;
            }
            avatarDescriptionTrainer = AvatarDescription.CreateRandom(AvatarBodyType.Female);
            avatarRendererTrainer = new AvatarRenderer(avatarDescriptionTrainer);

            sceneInterface.ResourceManager.AssignOwnership(avatarRendererTrainer);

            // create the avatar render data.
            avatarTrainer_Sunburn = new Avatar(avatarRendererTrainer, avatarDescriptionTrainer);
            avatarTrainer_Sunburn.Visibility = ObjectVisibility.RenderedAndCastShadows;
            avatarTrainer_Sunburn.SkinBones = waveAnimation.BoneTransforms;
            avatarTrainer_Sunburn.World = worldTrainer;

            sceneInterface.AvatarManager.Submit(avatarTrainer_Sunburn);
        }

        #endregion

        #region Unload Content

        /// <summary>
        /// Unload graphics content.
        /// </summary>
        public override void UnloadContent()
        {
            // Releases the scene, the smoke component and the message box handlers, then the
            // content. It is also called directly just before the main menu is loaded.
            sceneInterface.Unload();
            this.ScreenManager.Game.Components.Remove(fadeOffEffect);
            // The popup outlives the workout: answers given after it are no longer the workout's.
            this.ScreenManager.informationMessageBox.Accepted -= new EventHandler<EventArgs>(InformationMessageBoxEvent);
            this.ScreenManager.informationMessageBox.Cancelled -= new EventHandler<EventArgs>(InformationMessageBoxEvent);
            // Every asset loaded through this content manager, fonts and sprite textures included,
            // is released here.
            content.Unload();
            scene = null;
            environment = null;
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the state of the game.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // An inactive screen does nothing this frame, paused or not; everything below runs
            // only while the screen is active.
            if (!IsActive)
            {
                if (isGamePaused)
                {
                    return;
                }
            }
            else if (IsActive)
            {
                #region Capture Input States

                #region Player 1 
                // Storing the previous state before reading the new one gives the input handlers
                // their edge detection.
                lastGamePadState_Player1 = currentGamePadState_Player1;
                currentGamePadState_Player1 = GamePad.GetState(controllingPlayer);
                #endregion

                #region Player 2 
                // With an AI second trainee, pad 2's states are not read.
                if (!this.ScreenManager.AIPlayerEnrolledAsTrainee2)
                {
                    lastGamePadState_Player2 = currentGamePadState_Player2;
                    currentGamePadState_Player2 = GamePad.GetState(subordinatePlayer);
                }
                #endregion

                #endregion

                // The scene interface is advanced on every active frame, including the
                // introduction and the end of game.
                sceneInterface.Update(gameTime);

                // Particle time is in seconds, and the effect is advanced only after it has fired
                // once.
                if (MercuryParticleFired)
                {
                    float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
                    myEffect.Update(elapsedTime);
                }

                // If the controlling gamer signs out, the workout ends at once: the state becomes
                // EndOfGame, content is unloaded and the main menu loads. A disconnected pad only
                // pauses.
                SignedInGamer signedInGamer = Gamer.SignedInGamers[controllingPlayer];
                if (signedInGamer == null)
                {
                    currentGameState = GameState.EndOfGame;
                    this.UnloadContent();
                    LoadingScreen.Load(this.ScreenManager, false, new GameScreen[] { new MainMenu() });
                    return;
                }
                else
                {
                    if (!currentGamePadState_Player1.IsConnected)
                    {
                        // Pause the game
                        isGamePaused = true;
                        this.ScreenManager.AddScreen(new PauseMenu());
                        return;
                    }
                }

                // The same checks apply to a human second trainee only.
                if (!this.ScreenManager.AIPlayerEnrolledAsTrainee2)
                {
                    signedInGamer = Gamer.SignedInGamers[subordinatePlayer];
                    if (signedInGamer == null)
                    {
                        currentGameState = GameState.EndOfGame;
                        this.UnloadContent();
                        LoadingScreen.Load(this.ScreenManager, false, new GameScreen[] { new MainMenu() });
                        return;
                    }
                    else
                    {
                        if (!currentGamePadState_Player2.IsConnected)
                        {
                            // Pause the game
                            isGamePaused = true;
                            this.ScreenManager.AddScreen(new PauseMenu());
                            return;
                        }
                    }
                }

                #region Reminder Timers.
                #region Advice timer
                // Advice stays visible for the frames set by updateAdvice, 240 each time.
                if (_showBubbleCounter > 0)
                {
                    _showBubbleCounter--;
                }
                #endregion Advice timer.
                #endregion

                #region Code to be handled during the game state = trainer advice.

                // During the introduction the avatar loads are attempted one at a time, player 1
                // first, and only the trainer's idle runs. HandleInput moves the game on.
                if (currentGameState.Equals(GameState.TrainerWarmUpInfo))
                {
                    // If the avatar renderer is null we will start the loading for the avatars soon,
                    // after the control comes back
                    if (avatarRenderer_ControllingPlayer == null)
                    {
                        TryToLoadPlayer1Avatar();
                    }
                    else
                    {
                        if (avatarRenderer_SubordinatePlayer == null)
                        {
                            TryToLoadPlayer2Avatar();
                        }
                    }
                    // Initiate trainers animation.
                    HandleTrainerIdleAnimation(gameTime);

                    return;
                }
                #endregion

                // LevelInProgress: while the countdown is 0 or more the trainer's skeleton is not
                // advanced. On the frame it reads 0 both trainees are marked done and their answer
                // state is reset. After that the counter is negative and the trainer begins steps.
                if (currentGameState.Equals(GameState.LevelInProgress))
                {
                    if (_warmUpToLevelInProgressTransitionCounter < 0)
                        HandleTrainerLevelAnimation(gameTime); // Initiate trainers animation.
                    else
                    {
                        if (_warmUpToLevelInProgressTransitionCounter.Equals(0))
                        {
                            player1CompletedSteps = true;
                            player2CompletedSteps = true;
                            player1StartedSteps = false;
                            player2StartedSteps = false;
                            aiActionCounter = 0;

                            _warmUpToLevelInProgressTransitionCounter--;
                        }
                        else
                            _warmUpToLevelInProgressTransitionCounter--;
                    }
                }
                else if (currentGameState.Equals(GameState.WarmUp))
                {
                    // WarmUp: once the countdown is negative, the trainer demonstrates the level's
                    // steps and the icon pulses. The scale flips when the post-incremented counter
                    // passes 15, which happens every 17 frames.
                    if (_warmUpToLevelInProgressTransitionCounter < 0)
                    {
                        HandleTrainerLevelAnimation(gameTime); // Initiate trainers animation.
                        if (warmUpButtonScalingCounter++ > 15)
                        {
                            warmUpButtonScaling = (warmUpButtonScaling.Equals(1.0f)) ? 1.5f : 1.0f;
                            warmUpButtonScalingCounter = 0;
                        }
                    }
                    else
                    {
                        // On the 0 frame, the level's step range is set before setButtonActions
                        // because levels 4 and up draw their button actions from it; the new
                        // level's message follows.
                        if (_warmUpToLevelInProgressTransitionCounter.Equals(0))
                        {
                            getNewTrainerBeginEndSteps();
                            setButtonActions();
                            setNextLevelTrainerMessage();
                            _warmUpToLevelInProgressTransitionCounter--;
                        }
                        else
                            _warmUpToLevelInProgressTransitionCounter--;
                    }
                }
                else if (currentGameState.Equals(GameState.EndOfGame))
                {
                    // EndOfGame: only the celebrations and the final poses run, and trainee input,
                    // meters and level checks are skipped.
                    triggerVictoryCelebrations();
                    PlayEndOfGameAnimation(gameTime);
                    return;
                }
              
                // Trainee input is read only while that trainee owes an answer for the current
                // step; the animation handlers run every frame regardless.
                if (!player1CompletedSteps)
                {
                    HandleTrainee1Input(gameTime);
                }

                HandleTrainee1Animation(gameTime);

                if (!player2CompletedSteps)
                {
                    HandleTrainee2Input(gameTime);
                }

                HandleTrainee2Animation(gameTime);

                // The level ends only when both trainees are done with the step and either meter
                // is above 85. A filled meter therefore waits for the other trainee's current
                // animation to finish.
                if (player1CompletedSteps && player2CompletedSteps)
                {
                    if ((SyncOMeter_ControllingPlayer > ENDOFLEVEL) ||
                        (SyncOMeter_SubordinatePlayer > ENDOFLEVEL))
                    {
                        this.handleEndOfLevel();
                    }
                }

                #region Syncometer

                // Mask easing. A mask lower on screen than its target rises 2 pixels a frame until
                // it is within syncoMeterIncrement - 5 pixels, then 0.5 a frame; a mask above its
                // target drops 2 a frame. At level 1 (increment 20), a 60-pixel climb takes 23
                // frames at 2 pixels to reach a 14-pixel gap, then 28 frames at 0.5.
                if (SyncometerMask_ControllingPlayer.Position.Y >
                    desiredSyncometer1YPosition)
                {
                    if (
                        SyncometerMask_ControllingPlayer.Position.Y -
                        desiredSyncometer1YPosition
                        >
                        syncoMeterIncrement - 5
                        )
                    {
                        SyncometerMask_ControllingPlayer.Position =
                        new Vector2(SyncometerMask_ControllingPlayer.Position.X,
                            SyncometerMask_ControllingPlayer.Position.Y - 2);
                    }
                    else
                    {
                        SyncometerMask_ControllingPlayer.Position =
                            new Vector2(SyncometerMask_ControllingPlayer.Position.X,
                                SyncometerMask_ControllingPlayer.Position.Y - 0.5f);
                    }
                }
                else if (SyncometerMask_ControllingPlayer.Position.Y <
                    desiredSyncometer1YPosition)
                    SyncometerMask_ControllingPlayer.Position =
                        new Vector2(SyncometerMask_ControllingPlayer.Position.X,
                            SyncometerMask_ControllingPlayer.Position.Y + 2);

                // The subordinate mask follows the same rule, also keyed on syncoMeterIncrement.
                if (SyncometerMask_SubordinatePlayer.Position.Y >
                    desiredSyncometer2YPosition)
                {
                    if (
                        SyncometerMask_SubordinatePlayer.Position.Y -
                        desiredSyncometer2YPosition
                        >
                        syncoMeterIncrement - 5
                        )
                    {
                        SyncometerMask_SubordinatePlayer.Position =
                        new Vector2(SyncometerMask_SubordinatePlayer.Position.X,
                            SyncometerMask_SubordinatePlayer.Position.Y - 2);
                    }
                    else
                    {
                        SyncometerMask_SubordinatePlayer.Position =
                            new Vector2(SyncometerMask_SubordinatePlayer.Position.X,
                                SyncometerMask_SubordinatePlayer.Position.Y - .5f);
                    }
                }

                else if (SyncometerMask_SubordinatePlayer.Position.Y <
                    desiredSyncometer2YPosition)
                    SyncometerMask_SubordinatePlayer.Position =
                        new Vector2(SyncometerMask_SubordinatePlayer.Position.X,
                            SyncometerMask_SubordinatePlayer.Position.Y + 2);
                #endregion            

                // The audio engine is ticked once per active frame.
                AudioManager.audioEngine.Update();
            }// if isactive
        }

        /// <summary>
        /// Removes the placeholder message box from the screen manager.
        /// </summary>
        void messageBoxCancelled(Object sender, EventArgs e)
        {
            this.ScreenManager.RemoveScreen(messageToPopUp);
        }

        /// <summary>
        /// Draws the lit scene first, then the particle effect over it, then the HUD in one sprite
        /// batch; nothing here changes game state.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // begin rendering scene
            sceneState.BeginFrameRendering(view, projection, gameTime, environment, frameBuffers, true);
            // Interface rendering is nested inside the scene state frame opened above, and the two
            // are closed below in reverse order.
            sceneInterface.BeginFrameRendering(sceneState);

            // draw the frame
            sceneInterface.RenderManager.Render();

            // finish rendering
            sceneInterface.EndFrameRendering();
            sceneState.EndFrameRendering();

            #region Project Mercury draw call
            if (MercuryParticleFired)
                myRenderer.RenderEffect(myEffect);
            #endregion

            // Draw the sprites again.
            spriteBatch.Begin();

            #region Syncometers,Thumnbnails,Scorpanels

            // Each meter draws its color sprite first and its mask second, so the mask covers the
            // color.
            SyncometerColor_ControllingPlayer.Draw(spriteBatch);
            SyncometerMask_ControllingPlayer.Draw(spriteBatch);
            SyncometerColor_SubordinatePlayer.Draw(spriteBatch);
            SyncometerMask_SubordinatePlayer.Draw(spriteBatch);

            // Thumbnails are drawn only once their textures exist, into the squares set when the
            // loads began.
            if (Gamer1Thumbnail != null)
            {
                spriteBatch.Draw(Gamer1Thumbnail.mSpriteTexture, gamer1ThumbnailRectangle, null, Color.White);
            }

            if (Gamer2Thumbnail != null)
            {
                spriteBatch.Draw(Gamer2Thumbnail.mSpriteTexture, gamer2ThumbnailRectangle, null, Color.White);
            }

            #endregion

            #region Controller and Info

            if (currentGameState.Equals(GameState.WarmUp))
            {
                #region Draw controller
                // The icon appears only after the warm-up countdown ends and the first step has
                // started. Cell (n - 1) * 64 pairs the n-th warm-up step with the n-th button
                // added in setButtonActions, so the third step draws the cell at x = 128. The (32,
                // 32) origin makes the pulse scale around the icon's center.
                if (_warmUpToLevelInProgressTransitionCounter < 0 && _currentWarmUpStepBeingShown > 0)
                {
                    spriteBatch.Draw(ControllerButtons.mSpriteTexture,
                new Vector2(1000, 275),
                new Rectangle((_currentWarmUpStepBeingShown - 1) * 64, 0, 64, 64),
                Color.White,
                0.0f,
                new Vector2(32, 32),
                warmUpButtonScaling,
                SpriteEffects.None,
                0f);
                }
                #endregion
            }
            else if (currentGameState.Equals(GameState.TrainerWarmUpInfo))
            {
                // The introduction panel shows the formatted WarmupInfo text at 0.7 scale.
                TrainerInfo.Draw(spriteBatch);
                spriteBatch.DrawString(
                    infoFont,
                    WarmupInfo,
                    TrainerInfo.Position + new Vector2(40, 35),
                    Color.Yellow,
                    0f,
                    Vector2.Zero, 0.7f,
                    SpriteEffects.None, 0f);
            }

            #region Draw RightWrong Indicator status per input.

            // The indicator's source cell is the right/wrong value times 100: 0 for a correct
            // answer, 1 for a wrong one, 2 once a new step starts and before any answer.
            spriteBatch.Draw(RightWrongIndicator.mSpriteTexture,
                trainee1RWIndicatorPosition,
                new Rectangle(trainee1sActionIsRightOrWrong * 100, 0,
                100,
                100),
                Color.White,
                0f,
                Vector2.Zero,
                1f,
                SpriteEffects.None,
                0f);

            spriteBatch.Draw(RightWrongIndicator.mSpriteTexture,
                trainee2RWIndicatorPosition,
                new Rectangle(trainee2sActionIsRightOrWrong * 100, 0,
                100,
                100),
                Color.White,
                0f,
                Vector2.Zero,
                1f,
                SpriteEffects.None,
                0f);
            #endregion
            #endregion

            // Scores are hidden during the introduction, and the level label is also hidden at the
            // end of the game.
            if (!currentGameState.Equals(GameState.TrainerWarmUpInfo))
            {
                #region Draw Score and Level Info

                ScoreBackground1.Draw(spriteBatch);
                spriteBatch.DrawString(
                spriteFont,
                _scoreControllingPlayer.ToString(),
                trainee1ScorePosition,
                Color.Yellow,
                0f,
                Vector2.Zero, 1.0f,
                SpriteEffects.None, 0f);

                ScoreBackground2.Draw(spriteBatch);
                spriteBatch.DrawString(
                spriteFont,
                _scoreSubordinatePlayer.ToString(),
                trainee2ScorePosition,
                Color.Yellow,
                0f,
                Vector2.Zero, 1.0f,
                SpriteEffects.None, 0f);
                #region Displaying the current level.
                if (!currentGameState.Equals(GameState.EndOfGame))
                {
                    // The level label is drawn twice, a gray copy 5 pixels right of and above the
                    // white one, which reads as a shadow.
                    spriteBatch.DrawString(
                    infoFont,
                    "Level# " + CurrentLevel.ToString(),
                    new Vector2(vp.Width / 2 - 60, vp.TitleSafeArea.Top - 5),
                    Color.Gray,
                    0f,
                    Vector2.Zero, 1.2f,
                    SpriteEffects.None, 0f);
                    spriteBatch.DrawString(
                    infoFont,
                    "Level# " + CurrentLevel.ToString(),
                    new Vector2(vp.Width / 2 - 65, vp.TitleSafeArea.Top),
                    Color.White,
                    0f,
                    Vector2.Zero, 1.2f,
                    SpriteEffects.None, 0f);
                }
                #endregion

                #endregion
            }

            #region Trainee advice display code
            // The advice panel is visible while the countdown set by updateAdvice is positive.
            if (_showBubbleCounter > 0)
            {
                // Trainee advice notes.
                spriteBatch.Draw(TraineeAdviceBackground.mSpriteTexture, TraineeAdviceBackground.Position, null, Color.White);

                spriteBatch.DrawString(
                spriteFont,
                TraineeAdvice,
                trainerAdvicePosition,
                Color.Yellow,
                0.0f,
                Vector2.Zero, 0.6f,
                SpriteEffects.None,
                0.0f
                );
            }
            #endregion


            spriteBatch.End();
        }
        #endregion Update and Draw Methods.

        #region Game Controller Input Handling methods.

        /// <summary>
        /// Returns the animation index when the corresponding input is played.
        /// </summary>
        /// <param name="gameTime"></param>
        private void HandleTrainee1Input(GameTime gameTime)
        {
            // Buttons are tested in a fixed order, and only the first new press this frame is
            // used. A button without an action carries 999, which PlayAnimation_ControllingPlayer
            // ignores.
            if (currentGamePadState_Player1.IsButtonDown(Buttons.LeftTrigger) &&
                lastGamePadState_Player1.IsButtonUp(Buttons.LeftTrigger))
            {
                PlayAnimation_ControllingPlayer(Button_LeftTrigger);
                return;
            }
            else if (currentGamePadState_Player1.IsButtonDown(Buttons.RightTrigger) &&
                lastGamePadState_Player1.IsButtonUp(Buttons.RightTrigger))
            {
                PlayAnimation_ControllingPlayer(Button_RightTrigger);
                return;
            }
            else if (currentGamePadState_Player1.Buttons.LeftShoulder == ButtonState.Pressed &&
                lastGamePadState_Player1.Buttons.LeftShoulder != ButtonState.Pressed)
            {
                PlayAnimation_ControllingPlayer(Button_LeftShoulder);
                return;
            }
            else if (currentGamePadState_Player1.Buttons.RightShoulder == ButtonState.Pressed &&
                lastGamePadState_Player1.Buttons.RightShoulder != ButtonState.Pressed)

            {
                PlayAnimation_ControllingPlayer(Button_RightShoulder);
                return;

            }
            else if (currentGamePadState_Player1.Buttons.A == ButtonState.Pressed &&
                lastGamePadState_Player1.Buttons.A != ButtonState.Pressed)
            {
                PlayAnimation_ControllingPlayer(Button_A);
                return;
            }
            else if (currentGamePadState_Player1.Buttons.B == ButtonState.Pressed &&
                lastGamePadState_Player1.Buttons.B != ButtonState.Pressed)
            {
                PlayAnimation_ControllingPlayer(Button_B);
                return;
            }
            else if (currentGamePadState_Player1.Buttons.X == ButtonState.Pressed &&
                lastGamePadState_Player1.Buttons.X != ButtonState.Pressed)
            {
                PlayAnimation_ControllingPlayer(Button_X);
                return;
            }
            else if (currentGamePadState_Player1.Buttons.Y == ButtonState.Pressed &&
               lastGamePadState_Player1.Buttons.Y != ButtonState.Pressed)
            {
                PlayAnimation_ControllingPlayer(Button_Y);
                return;
            }
            else if (currentGamePadState_Player1.Buttons.Back == ButtonState.Pressed)
            {
                if (lastGamePadState_Player1.Buttons.Back != ButtonState.Pressed)
                {
                    PlayAnimation_ControllingPlayer(Button_Back);
                }
            }
        }

        /// <summary>
        /// Returns the animation index when the corresponding input is played.
        /// </summary>
        /// <param name="gameTime"></param>
        private void HandleTrainee2Input(GameTime gameTime)
        {
            // The following condition specifies that an AI is playing
            // If the AI is playing we will need to handle the flow of input as below.
            int aiAction = 0;
            // The AI answers only after its delay has elapsed, only when a real step is current
            // (not 999), and once per step, since answering sets player2StartedSteps.
            if (this.ScreenManager.AIPlayerEnrolledAsTrainee2)
            {
                if (aiActionCounter++ > aiActionDelay)
                {
                    if (!currentTrainerStep.Equals(999) && !player2StartedSteps)
                    {
                        // In the warm up the AI always answers correctly: its action is the
                        // current step minus 4.
                        if (currentGameState.Equals(GameState.WarmUp))
                        {
                            aiAction = currentTrainerStep - 4;
                        }
                        else
                        {
                            // When the trainer's step equals the step the AI last answered: a
                            // right earlier answer is repeated, and a wrong one is replaced by a
                            // different random assigned action, which may or may not be right.
                            if (previousTrainerAction.Equals(currentTrainerStep))
                            {
                                if (!previousAIAction.Equals(previousTrainerAction - 4))
                                {
                                    bool unassignedStepFound = false;
                                    int index;
                                    while (!unassignedStepFound)
                                    {
                                        index = random.Next(0, listOfAssignedTasks.Count);
                                        aiAction = listOfAssignedTasks[index] - 4;
                                        if (!aiAction.Equals(previousAIAction))
                                            unassignedStepFound = true;
                                    }
                                }
                                else
                                {
                                    aiAction = previousAIAction;
                                }
                            }
                            else
                            {
                                {
                                    // New step: random.Next(1, 6) gives 1 to 5, and 3, 4 or 5
                                    // answers correctly. When the controlling meter is at or above
                                    // the AI's, a 2 also answers correctly and only a 1 picks a
                                    // random assigned action; when the AI leads, both 1 and 2 pick
                                    // at random. That makes the AI deliberately right 80% of the
                                    // time when level or behind and 60% when ahead.
                                    int tempResult = random.Next(1, 6);
                                    if (tempResult > 2)
                                    {
                                        aiAction = currentTrainerStep - 4;
                                    }
                                    else
                                    {
                                        bool isSyncoMeter2LessThanSyncoMeter1 = true;
                                        if (SyncOMeter_ControllingPlayer >= SyncOMeter_SubordinatePlayer)
                                        {
                                            if (tempResult.Equals(2))
                                                isSyncoMeter2LessThanSyncoMeter1 = false;
                                        }
                                        // We want the AI to make some mistakes! Especially when SyncOMeter2 is less than SyncOMeter1.
                                        if (isSyncoMeter2LessThanSyncoMeter1)
                                        {
                                            int tempIndex = random.Next(0, listOfAssignedTasks.Count);
                                            aiAction = listOfAssignedTasks[tempIndex] - 4;
                                        }
                                        else
                                        {
                                            aiAction = currentTrainerStep - 4;
                                        }
                                    }
                                }
                            }
                        }
                        // The answer is recorded for the repeated-step case above, then scored and
                        // animated; the next delay is 50 to 149 frames.
                        previousAIAction = aiAction;
                        previousTrainerAction = currentTrainerStep;
                        PlayAnimation_SubordinatePlayer(aiAction);
                        aiActionDelay = random.Next(50, 150);
                        aiActionCounter = 0;
                        return;
                    }
                }
            }
            else
            {
                // A human second trainee uses the same edge-detected button order as player 1.
                if (currentGamePadState_Player2.IsButtonDown(Buttons.LeftTrigger) &&
                    lastGamePadState_Player2.IsButtonUp(Buttons.LeftTrigger))
                {
                    PlayAnimation_SubordinatePlayer(Button_LeftTrigger);
                    return;
                }
                else if (currentGamePadState_Player2.IsButtonDown(Buttons.RightTrigger) &&
                    lastGamePadState_Player2.IsButtonUp(Buttons.RightTrigger))
                {
                    PlayAnimation_SubordinatePlayer(Button_RightTrigger);
                    return;
                }
                else if (currentGamePadState_Player2.Buttons.LeftShoulder == ButtonState.Pressed &&
                    lastGamePadState_Player2.Buttons.LeftShoulder != ButtonState.Pressed)
                {
                    PlayAnimation_SubordinatePlayer(Button_LeftShoulder);
                    return;
                }
                else if (currentGamePadState_Player2.Buttons.RightShoulder == ButtonState.Pressed &&
                    lastGamePadState_Player2.Buttons.RightShoulder != ButtonState.Pressed)

                {
                    PlayAnimation_SubordinatePlayer(Button_RightShoulder);
                    return;
                }
                else if (currentGamePadState_Player2.Buttons.A == ButtonState.Pressed &&
                    lastGamePadState_Player2.Buttons.A != ButtonState.Pressed)
                {
                    PlayAnimation_SubordinatePlayer(Button_A);
                    return;
                }
                else if (currentGamePadState_Player2.Buttons.B == ButtonState.Pressed &&
                    lastGamePadState_Player2.Buttons.B != ButtonState.Pressed)
                {
                    PlayAnimation_SubordinatePlayer(Button_B);
                    return;
                }
                else if (currentGamePadState_Player2.Buttons.X == ButtonState.Pressed &&
                    lastGamePadState_Player2.Buttons.X != ButtonState.Pressed)
                {
                    PlayAnimation_SubordinatePlayer(Button_X);
                    return;
                }
                else if (currentGamePadState_Player2.Buttons.Y == ButtonState.Pressed &&
                   lastGamePadState_Player2.Buttons.Y != ButtonState.Pressed)
                {
                    PlayAnimation_SubordinatePlayer(Button_Y);
                    return;
                }
                else if (currentGamePadState_Player2.Buttons.Back == ButtonState.Pressed)
                {
                    if (lastGamePadState_Player2.Buttons.Back != ButtonState.Pressed)
                    {
                        PlayAnimation_SubordinatePlayer(Button_Back);
                    }
                }
            }
        }

        #endregion

        #region Helper

        /// <summary>
        /// Sets the action per number of buttons recognized.
        /// This function would initiate the different actions to buttons at the beginning of 
        /// the level, so that the corresponding buttons can recognize their respective actions.
        /// It also fills the list of steps the trainer shows during the warm up and
        /// sets the minimum time between the trainer's actions for the level.
        /// </summary>
        private void setButtonActions()
        {
            // Each button value is an action: actions 0 to 2 play a preset slot and action a from
            // 3 upward plays custom slot a - 3, while the matching trainer step is always action +
            // 4. Every level rebuilds the warm-up list, one step per mapped button in the order A,
            // B, X, Y, triggers, shoulders, Back, and sets buttons without an action to 999.
            _listOfWarmUpSteps.Clear();
            switch (CurrentLevel)
            {
                #region Level 1
                // Level 1 maps A, B and X to actions 0 to 2 (steps 4 to 6) and leaves
                // _minTimeBetweenActions at its initial 60 frames.
                case 1:
                    {
                        listOfAssignedTasks.Clear();
                        Button_A = 0;
                        _listOfWarmUpSteps.Add(Button_A + 4);
                        listOfAssignedTasks.Add(Button_A + 4);
                        Button_B = 1;
                        _listOfWarmUpSteps.Add(Button_B + 4);
                        listOfAssignedTasks.Add(Button_B + 4);
                        Button_X = 2;
                        _listOfWarmUpSteps.Add(Button_X + 4);
                        listOfAssignedTasks.Add(Button_X + 4);
                        Button_Y = 999;
                        Button_LeftTrigger = 999;
                        Button_RightTrigger = 999;
                        Button_LeftShoulder = 999;
                        Button_RightShoulder = 999;
                        Button_Back = 999;

                    }
                    break;
                #endregion

                #region Level 2
                case 2:
                    {
                        listOfAssignedTasks.Clear();
                        // Level 2 maps A, B, X and Y to actions 3 to 6, steps 7 to 10, the same
                        // range TRAINER2 gives the trainer.
                        Button_A = 3;
                        _listOfWarmUpSteps.Add(Button_A + 4);
                        listOfAssignedTasks.Add(Button_A + 4);
                        Button_B = 4;
                        _listOfWarmUpSteps.Add(Button_B + 4);
                        listOfAssignedTasks.Add(Button_B + 4);
                        Button_X = 5;
                        _listOfWarmUpSteps.Add(Button_X + 4);
                        listOfAssignedTasks.Add(Button_X + 4);
                        Button_Y = 6;
                        _listOfWarmUpSteps.Add(Button_Y + 4);
                        listOfAssignedTasks.Add(Button_Y + 4);
                        Button_LeftTrigger = 999;
                        Button_RightTrigger = 999;
                        Button_LeftShoulder = 999;
                        Button_RightShoulder = 999;
                        Button_Back = 999;
                        _minTimeBetweenActions = 40;
                    }
                    break;
                #endregion

                #region Level 3
                case 3:
                    {
                        listOfAssignedTasks.Clear();
                        // Level 3 adds both triggers: six buttons on actions 7 to 12, steps 11 to
                        // 16.
                        Button_A = 7;
                        _listOfWarmUpSteps.Add(Button_A + 4);
                        listOfAssignedTasks.Add(Button_A + 4);
                        Button_B = 8;
                        _listOfWarmUpSteps.Add(Button_B + 4);
                        listOfAssignedTasks.Add(Button_B + 4);
                        Button_X = 9;
                        _listOfWarmUpSteps.Add(Button_X + 4);
                        listOfAssignedTasks.Add(Button_X + 4);
                        Button_Y = 10;
                        _listOfWarmUpSteps.Add(Button_Y + 4);
                        listOfAssignedTasks.Add(Button_Y + 4);
                        Button_LeftTrigger = 11;
                        _listOfWarmUpSteps.Add(Button_LeftTrigger + 4);
                        listOfAssignedTasks.Add(Button_LeftTrigger + 4);
                        Button_RightTrigger = 12;
                        _listOfWarmUpSteps.Add(Button_RightTrigger + 4);
                        listOfAssignedTasks.Add(Button_RightTrigger + 4);
                        Button_LeftShoulder = 999;
                        Button_RightShoulder = 999;
                        Button_Back = 999;
                        _minTimeBetweenActions = 30;
                    }
                    break;
                #endregion

                #region Level 4
                // Just mixes up contents from all the buttons currently assigned.
                case 4:
                    {
                        // From level 4, buttons get distinct actions drawn at random from the
                        // current range. fetchOneUnassignedAction fills listOfAssignedTasks as it
                        // goes, which is why the list is cleared first. Level 4 maps eight buttons
                        // and leaves Back without an action.
                        listOfAssignedTasks.Clear();
                        Button_A = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_A + 4);
                        Button_B = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_B + 4);

                        Button_X = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_X + 4);
                        Button_Y = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_Y + 4);
                        Button_LeftTrigger = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_LeftTrigger + 4);
                        Button_RightTrigger = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_RightTrigger + 4);
                        Button_LeftShoulder = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_LeftShoulder + 4);
                        Button_RightShoulder = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_RightShoulder + 4);
                        Button_Back = 999;
                        _minTimeBetweenActions = 20;
                    }
                    break;
                #endregion

                #region Level 5
                // Level 5 maps Back as well, nine buttons in all, with 10 frames between trainer
                // steps.
                case 5:
                    {
                        listOfAssignedTasks.Clear();
                        Button_A = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_A + 4);
                        Button_B = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_B + 4);

                        Button_X = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_X + 4);
                        Button_Y = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_Y + 4);
                        Button_LeftTrigger = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_LeftTrigger + 4);
                        Button_RightTrigger = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_RightTrigger + 4);
                        Button_LeftShoulder = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_LeftShoulder + 4);
                        Button_RightShoulder = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_RightShoulder + 4);
                        Button_Back = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_Back + 4);
                        _minTimeBetweenActions = 10;
                    }
                    break;
                #endregion

                #region Level 6
                // Level 6 is level 5 with no wait between trainer steps.
                case 6:
                    {
                        listOfAssignedTasks.Clear();
                        Button_A = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_A + 4);
                        Button_B = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_B + 4);

                        Button_X = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_X + 4);
                        Button_Y = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_Y + 4);
                        Button_LeftTrigger = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_LeftTrigger + 4);
                        Button_RightTrigger = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_RightTrigger + 4);
                        Button_LeftShoulder = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_LeftShoulder + 4);
                        Button_RightShoulder = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_RightShoulder + 4);
                        Button_Back = fetchOneUnassignedAction();
                        _listOfWarmUpSteps.Add(Button_Back + 4);
                        _minTimeBetweenActions = 0;
                    }
                    break;
                #endregion
                // Levels past 6 keep the previous mapping, but the warm-up list was cleared above,
                // so their warm up shows no steps.
                default:
                    break;
            }
        }

        /// <summary>
        /// Draws actions from [TRAINER_BEGINSTEPS, TRAINER_ENDSTEPS) until one whose step (action +
        /// 4) is not yet in listOfAssignedTasks, records that step and returns the action. The loop
        /// ends only while a free value remains, so a level may map at most as many buttons as the
        /// range holds. Levels 4 to 6 use 4 to 13, ten values for eight or nine buttons. For
        /// example, with action 5 taken (step 9 listed), a draw of 5 is redrawn.
        /// </summary>
        private int fetchOneUnassignedAction()
        {
            bool unassignedStepFound = false;
            int actionToBeAssigned = 0;
            while (!unassignedStepFound)
            {
                actionToBeAssigned = random.Next(TRAINER_BEGINSTEPS, TRAINER_ENDSTEPS);
                if (!listOfAssignedTasks.Contains(actionToBeAssigned + 4))
                {
                    listOfAssignedTasks.Add(actionToBeAssigned + 4);
                    unassignedStepFound = true;
                }
            }

            return actionToBeAssigned;
        }

        /// <summary>
        /// Chooses and plays the trainer's steps in both warm up and level. A new step starts only
        /// when no step is playing, the between-step wait has run out and both trainees are done;
        /// otherwise the trainer idles. While a step plays, its animation is advanced, and the step
        /// ends when the animation reaches its length; the resulting bones go on the trainer
        /// avatar.
        /// </summary>
        private void HandleTrainerLevelAnimation(GameTime gameTime)
        {
            bool playIdleAnimation = false;

            if (!trainerCurrentlyShowingSteps)
            {
                // We require a few ticks between the beginning of every action,
                // So that the players don't raise their controller hands before
                // the positioning of the trainer is maintained.
                if (_minTimeBetweenActionsInLevel-- < 0)
                {
                    // The wait counter above is tested before its decrement. After a step with a
                    // wait of 60 it reads 60 down to 0 on 61 idle frames, and the next step can
                    // start on the 62nd. Once below 0 it stays negative, so the next step starts
                    // as soon as both trainees are done.
                    if (player1CompletedSteps && player2CompletedSteps)
                    {
                        if (currentGameState.Equals(GameState.WarmUp))
                        {
                            if (_listOfWarmUpSteps.Count > 0)
                            {
                                // Warm up: steps are taken from the front of the list in the order
                                // setButtonActions added them, so each mapped button is
                                // demonstrated once.
                                trainerAnimationIndex = _listOfWarmUpSteps[0];
                                _listOfWarmUpSteps.RemoveAt(0);
                                _minTimeBetweenActionsInWarmup = 60;
                                _currentWarmUpStepBeingShown++;
                                trainerCurrentlyShowingSteps = true;
                            }
                            else
                            {
                                // Change the music for the level.
                                AudioManager.PlayMusic("BackgroundMusic1");

                                // An empty list ends the warm up: level music, the 20-frame
                                // countdown into the level and reset indicators. The meter values
                                // are the level ones because setSyncoMeterIncrementDecrement runs
                                // after the state changes to LevelInProgress.
                                currentTrainerStep = 999;
                                _warmUpToLevelInProgressTransitionCounter = 20;
                                trainerCurrentlyShowingSteps = false;
                                _currentWarmUpStepBeingShown = 0;

                                // Just set the appropriate game state.
                                if (CurrentLevel.Equals(1))
                                {
                                    currentGameState = GameState.LevelInProgress;
                                }
                                else
                                    currentGameState = GameState.LevelInProgress;
                                updateAdvice(currentTrainerName + ": Ok guys, you are on your own now. Hope you know the buttons.");

                                trainee1sActionIsRightOrWrong = 2;
                                trainee2sActionIsRightOrWrong = 2;
                                setSyncoMeterIncrementDecrement();
                            }
                        }
                        else
                        {
                            // Levels 4 and up draw from the assigned steps, since their actions
                            // are scattered across the range. Levels 1 to 3 draw straight from the
                            // range, which holds exactly the assigned steps.
                            if (CurrentLevel > 3)
                            {
                                int index = random.Next(0, listOfAssignedTasks.Count);
                                trainerAnimationIndex = listOfAssignedTasks[index];
                            }
                            else trainerAnimationIndex = random.Next(TRAINER_BEGINSTEPS, TRAINER_ENDSTEPS);
                            trainerCurrentlyShowingSteps = true;
                        }

                        // Starting a step marks both trainees as owing an answer, makes this step
                        // the one answers are scored against, and restarts the AI's delay count.
                        player1StartedSteps = false;
                        player2StartedSteps = false;
                        player1CompletedSteps = false;
                        player2CompletedSteps = false;
                        aiActionCounter = 0;
                        currentTrainerStep = trainerAnimationIndex;


                        // The step's animation is rewound: 0 to 3 index the idle array, 4 to 6 the
                        // preset array (minus 4), and 7 and up the custom array (minus 7).
                        if (trainerAnimationIndex <= 3) this.ScreenManager.IdleAnimationsTrainer[trainerAnimationIndex].CurrentPosition = TimeSpan.Zero;
                        else if (trainerAnimationIndex < 7) this.ScreenManager.PresetAnimationsTrainer[trainerAnimationIndex - 4].CurrentPosition = TimeSpan.Zero;
                        else this.ScreenManager.CustomAnimationsTrainer[trainerAnimationIndex - 7].CurrentPosition = TimeSpan.Zero;

                        // The wait only begins counting after this step's animation ends, since
                        // the counter is not touched while a step is shown.
                        _minTimeBetweenActionsInLevel = _minTimeBetweenActions;

                        trainee1sActionIsRightOrWrong = 2;
                        trainee2sActionIsRightOrWrong = 2;
                    }
                    else playIdleAnimation = true;
                }
                else playIdleAnimation = true;
            }

            if (playIdleAnimation)
            {
                HandleTrainerIdleAnimation(gameTime);
                return;
            }
            else
            {
                // Advancing without looping lets the position reach Length, and reaching it is
                // what ends the step.
                if (trainerAnimationIndex <= 3)
                {
                    this.ScreenManager.IdleAnimationsTrainer[trainerAnimationIndex].Update(gameTime.ElapsedGameTime, false);
                    currentBoneTransformsTrainer = this.ScreenManager.IdleAnimationsTrainer[trainerAnimationIndex].BoneTransforms;
                    // The step ends when the trainer's own idle animation has reached its end.
                    if (this.ScreenManager.IdleAnimationsTrainer[trainerAnimationIndex].CurrentPosition ==
                        this.ScreenManager.IdleAnimationsTrainer[trainerAnimationIndex].Length)
                    {
                        trainerCurrentlyShowingSteps = false;
                    }
                }
                else if (trainerAnimationIndex < 7)
                {
                    this.ScreenManager.PresetAnimationsTrainer[trainerAnimationIndex - 4].Update(gameTime.ElapsedGameTime, false);
                    currentBoneTransformsTrainer = this.ScreenManager.PresetAnimationsTrainer[trainerAnimationIndex - 4].BoneTransforms;
                    if (this.ScreenManager.PresetAnimationsTrainer[trainerAnimationIndex - 4].CurrentPosition ==
                        this.ScreenManager.PresetAnimationsTrainer[trainerAnimationIndex - 4].Length)
                    {
                        trainerCurrentlyShowingSteps = false;
                    }
                }
                else
                {
                    this.ScreenManager.CustomAnimationsTrainer[trainerAnimationIndex - 7].Update(gameTime.ElapsedGameTime, false);
                    currentBoneTransformsTrainer = this.ScreenManager.CustomAnimationsTrainer[trainerAnimationIndex - 7].BoneTransforms;
                    if (this.ScreenManager.CustomAnimationsTrainer[trainerAnimationIndex - 7].CurrentPosition ==
                        this.ScreenManager.CustomAnimationsTrainer[trainerAnimationIndex - 7].Length)
                    {
                        trainerCurrentlyShowingSteps = false;
                    }
                }
            }

            this.avatarTrainer_Sunburn.SkinBones = currentBoneTransformsTrainer;
        }

        /// <summary>
        /// Plays the trainer's idle cycle and applies its bones. It runs during the introduction
        /// and whenever HandleTrainerLevelAnimation has no step to show.
        /// </summary>
        private void HandleTrainerIdleAnimation(GameTime gameTime)
        {
            // Coming from a move (index above 3) the trainer starts on idle 3; the idle that is
            // playing advances, and on its end a random idle 0..2 restarts and plays next.
            if (trainerAnimationIndex > 3)
                trainerAnimationIndex = 3;
            this.ScreenManager.IdleAnimationsTrainer[trainerAnimationIndex].Update(gameTime.ElapsedGameTime, false);
            currentBoneTransformsTrainer = this.ScreenManager.IdleAnimationsTrainer[trainerAnimationIndex].BoneTransforms;
            if (this.ScreenManager.IdleAnimationsTrainer[trainerAnimationIndex].CurrentPosition ==
                this.ScreenManager.IdleAnimationsTrainer[trainerAnimationIndex].Length)
            {
                trainerAnimationIndex = random.Next(3);
                this.ScreenManager.IdleAnimationsTrainer[trainerAnimationIndex].CurrentPosition = TimeSpan.Zero;
            }

            avatarTrainer_Sunburn.SkinBones = currentBoneTransformsTrainer;
        }

        /// <summary>
        /// Advances the controlling trainee's current animation, using the same step ranges as the
        /// trainer (0 to 3 idle, 4 to 6 preset, 7 and up custom), and applies its bones. When any
        /// animation reaches its end, idle included, the trainee counts as done and a random idle
        /// starts. A trainee who does not answer is therefore released when the current idle ends.
        /// </summary>
        private void HandleTrainee1Animation(GameTime gameTime)
        {
            bool playIdle = false;
            int listIndex = 0;

            if ((int)currentType_ControllingPlayer <= 3)
            {
                listIndex = (int)currentType_ControllingPlayer;
                this.ScreenManager.IdleAnimations_ControllingPlayer[listIndex].Update(gameTime.ElapsedGameTime, false);
                currentBoneTransforms_ControllingPlayer = this.ScreenManager.IdleAnimations_ControllingPlayer[listIndex].BoneTransforms;
                if (this.ScreenManager.IdleAnimations_ControllingPlayer[listIndex].CurrentPosition ==
                    this.ScreenManager.IdleAnimations_ControllingPlayer[listIndex].Length)
                {
                    playIdle = true;
                }
            }
            else if ((int)currentType_ControllingPlayer < 7)
            {
                listIndex = (int)currentType_ControllingPlayer - 4;
                this.ScreenManager.PresetAnimations_ControllingPlayer[listIndex].Update(gameTime.ElapsedGameTime, false);
                currentBoneTransforms_ControllingPlayer = this.ScreenManager.PresetAnimations_ControllingPlayer[listIndex].BoneTransforms;
                if (this.ScreenManager.PresetAnimations_ControllingPlayer[listIndex].CurrentPosition ==
                    this.ScreenManager.PresetAnimations_ControllingPlayer[listIndex].Length)
                {
                    playIdle = true;
                }
            }
            else
            {
                listIndex = (int)currentType_ControllingPlayer - 7;
                this.ScreenManager.CustomAnimations_ControllingPlayer[listIndex].Update(gameTime.ElapsedGameTime, false);
                currentBoneTransforms_ControllingPlayer = this.ScreenManager.CustomAnimations_ControllingPlayer[listIndex].BoneTransforms;
                if (this.ScreenManager.CustomAnimations_ControllingPlayer[listIndex].CurrentPosition ==
                    this.ScreenManager.CustomAnimations_ControllingPlayer[listIndex].Length)
                {
                    playIdle = true;
                }
            }
            avatarControllingPlayer_Sunburn.SkinBones = currentBoneTransforms_ControllingPlayer;

            // Releasing the trainee here lets the trainer start its next step and lets the
            // end-of-level check in Update pass.
            if (playIdle)
            {
                player1StartedSteps = false;
                player1CompletedSteps = true;
                PlayRandomIdle_ControllingPlayer();
            }
        }


        /// <summary>
        /// Same as HandleTrainee1Animation for the subordinate trainee, whether a human or the AI
        /// answers for it.
        /// </summary>
        private void HandleTrainee2Animation(GameTime gameTime)
        {
            bool playIdle = false;
            int listIndex = 0;

            if ((int)currentType_SubordinatePlayer <= 3)
            {
                listIndex = (int)currentType_SubordinatePlayer;
                this.ScreenManager.IdleAnimations_SubordinatePlayer[listIndex].Update(gameTime.ElapsedGameTime, false);
                currentBoneTransforms_SubordinatePlayer = this.ScreenManager.IdleAnimations_SubordinatePlayer[listIndex].BoneTransforms;
                if (this.ScreenManager.IdleAnimations_SubordinatePlayer[listIndex].CurrentPosition ==
                    this.ScreenManager.IdleAnimations_SubordinatePlayer[listIndex].Length)
                {
                    playIdle = true;
                }
            }
            else if ((int)currentType_SubordinatePlayer < 7)
            {
                listIndex = (int)currentType_SubordinatePlayer - 4;
                this.ScreenManager.PresetAnimations_SubordinatePlayer[listIndex].Update(gameTime.ElapsedGameTime, false);
                currentBoneTransforms_SubordinatePlayer = this.ScreenManager.PresetAnimations_SubordinatePlayer[listIndex].BoneTransforms;
                if (this.ScreenManager.PresetAnimations_SubordinatePlayer[listIndex].CurrentPosition ==
                    this.ScreenManager.PresetAnimations_SubordinatePlayer[listIndex].Length)
                {
                    playIdle = true;
                }
            }
            else
            {
                listIndex = (int)currentType_SubordinatePlayer - 7;
                this.ScreenManager.CustomAnimations_SubordinatePlayer[listIndex].Update(gameTime.ElapsedGameTime, false);
                currentBoneTransforms_SubordinatePlayer = this.ScreenManager.CustomAnimations_SubordinatePlayer[listIndex].BoneTransforms;
                if (this.ScreenManager.CustomAnimations_SubordinatePlayer[listIndex].CurrentPosition ==
                    this.ScreenManager.CustomAnimations_SubordinatePlayer[listIndex].Length)
                {
                    playIdle = true;
                }
            }
            avatarSubordinatePlayer_Sunburn.SkinBones = currentBoneTransforms_SubordinatePlayer;


            if (playIdle)
            {
                player2StartedSteps = false;
                player2CompletedSteps = true;
                PlayRandomIdle_SubordinatePlayer();
            }
        }


        /// <summary>
        /// Picks idle 0, 1 or 2 through random.Next(3) and rewinds it; idle 3 is not chosen here.
        /// </summary>
        private void PlayRandomIdle_ControllingPlayer()
        {
            currentType_ControllingPlayer = (AnimationType)random.Next(3);
            this.ScreenManager.IdleAnimations_ControllingPlayer[(int)currentType_ControllingPlayer].CurrentPosition = TimeSpan.Zero;
        }

        /// <summary>
        /// Same as PlayRandomIdle_ControllingPlayer for the subordinate trainee.
        /// </summary>
        private void PlayRandomIdle_SubordinatePlayer()
        {
            currentType_SubordinatePlayer = (AnimationType)random.Next(3);
            this.ScreenManager.IdleAnimations_SubordinatePlayer[(int)currentType_SubordinatePlayer].CurrentPosition = TimeSpan.Zero;
        }


        /// <summary>
        /// Scores and plays an answer from the controlling trainee. 999 means the button has no
        /// action, and nothing happens. A second answer before the current one finishes is refused
        /// with a sound and advice. Otherwise the meter moves by the level's increment or
        /// decrement, a full meter is scored, the mask target is recomputed, and the action's
        /// animation is rewound and made current.
        /// </summary>
        private void PlayAnimation_ControllingPlayer(int animationIndex)
        {
            if (animationIndex.Equals(999))
                return;
            if (player1StartedSteps && !player1CompletedSteps)
            {
                // Play a sound that the player cannot move yet.
                AudioManager.PlaySound("BLEEP6");
                updateAdvice(currentTrainerName + ": You need to wait for my next action.");
                return;
            }
            player1StartedSteps = true;

            // Actions and steps differ by 4. At level 1, Button_B is action 1, which is step 5
            // (the Wave preset), and it is right only if the trainer's current step is 5.
            int processedIndex = animationIndex + 4;
            // With no current step (999) the press still animates but leaves the meter unchanged.
            if (currentTrainerStep != 999)
            {
                if (processedIndex.Equals(currentTrainerStep))
                {
                    SyncOMeter_ControllingPlayer += syncoMeterIncrement;
                    trainee1sActionIsRightOrWrong = 0;
                    AudioManager.PlaySound("CorrectAnswer");
                }
                else
                {
                    // Example at level 1: a meter at 5 with decrement 10 would drop to -5 and is
                    // clamped to 0.
                    SyncOMeter_ControllingPlayer -= syncoMeterDecrement;
                    SyncOMeter_ControllingPlayer = (SyncOMeter_ControllingPlayer < 0) ? 0 : SyncOMeter_ControllingPlayer;
                    trainee1sActionIsRightOrWrong = 1;
                    AudioManager.PlaySound("Error");
                }
            }

            verifyWhetherSyncOMeterIsFull(SyncOMeter_ControllingPlayer,1);

            // Integer target: at 90 points and a 300-pixel texture, the mask target is vp.Y - 270.
            this.desiredSyncometer1YPosition = vp.Y - ((SyncOMeter_ControllingPlayer * SyncometerColor_ControllingPlayer.mSpriteTexture.Height / 100));
            // Actions 0 to 2 use preset slots, and action a from 3 upward uses custom slot a - 3,
            // the same slot the trainer reaches as step a + 4 minus 7.
            if (animationIndex < 3)
            {
                this.ScreenManager.PresetAnimations_ControllingPlayer[animationIndex].CurrentPosition = TimeSpan.Zero;
            }
            else
            {
                this.ScreenManager.CustomAnimations_ControllingPlayer[animationIndex - 3].CurrentPosition = TimeSpan.Zero;
            }
            // Setting the type last makes HandleTrainee1Animation play this action from the next
            // call.
            currentType_ControllingPlayer = (AnimationType)processedIndex;
        }

        /// <summary>
        /// When a meter is above 85, marks that trainee done, adds a point, fires the bloom effect
        /// at a fixed screen point and smoke at the score panel, and plays applause. It runs after
        /// every answer, so each answer that leaves the meter above 85 adds a point.
        /// </summary>
        private void verifyWhetherSyncOMeterIsFull(float syncoMeterValue, int playerIndex)
        {
            // Update ends the level on the same strict comparison.
            if (syncoMeterValue > ENDOFLEVEL)
            {
                if (playerIndex.Equals(1))
                {
                    player1CompletedSteps = true;
                    _scoreControllingPlayer++;
                    myEffect.Trigger(new Vector2(350f, 450f));
                    // From here on, Update advances the effect and Draw renders it.
                    MercuryParticleFired = true;
                    fadeOffEffect.AddParticles(ScoreBackground1.Position + new Vector2(ScoreBackground1.mSpriteTexture.Width / 2, ScoreBackground1.mSpriteTexture.Height / 2));
                }
                else if (playerIndex.Equals(2))
                {
                    player2CompletedSteps = true;
                    _scoreSubordinatePlayer++;
                    myEffect.Trigger(new Vector2(630f, 450f));
                    MercuryParticleFired = true;
                    fadeOffEffect.AddParticles(ScoreBackground2.Position + new Vector2(ScoreBackground2.mSpriteTexture.Width / 2, ScoreBackground2.mSpriteTexture.Height / 2));
                }
                AudioManager.PlaySound("Applause");
            }
        }

        /// <summary>
        /// Moves to the next level, or ends the game at the last one. A new level resets both
        /// meters and masks, sets the 120-frame countdown into the warm up, switches to warm-up
        /// meter values (the state is set before the call) and restarts the warm-up music. In trial
        /// mode, reaching level 3 pushes the purchase screen.
        /// </summary>
        private void handleEndOfLevel()
        {
            // CurrentLevel is raised before the resets below, so every per-level switch read
            // during the next warm up sees the new level.
            if (CurrentLevel < this.ScreenManager.MaxLevels)
            {
                CurrentLevel++;
            }
            else
            {
                // Final level: the higher score wins. A tie sets winner 3 and uses the
                // subordinate's victory camera, and the announcement stays empty for an AI winner
                // or a signed-out gamer.
                string winningAnnouncement = string.Empty;
                // Ok the game is over, lets display a win message to the players.
                if (_scoreControllingPlayer > _scoreSubordinatePlayer)
                {
                    SignedInGamer sg = Gamer.SignedInGamers[controllingPlayer];
                    if (sg != null) winningAnnouncement = sg.Gamertag + " wins the game!!";
                    view = GetVictorySequenceViewMatrix_ControllingPlayer();
                    winner = 1;
                }
                else if (_scoreControllingPlayer < _scoreSubordinatePlayer)
                {
                    // The subordinate player won...declare him as winner...
                    if (!this.ScreenManager.AIPlayerEnrolledAsTrainee2)
                    {
                        SignedInGamer sg = Gamer.SignedInGamers[subordinatePlayer];
                        if (sg != null) winningAnnouncement = sg.Gamertag + " wins the game!!";
                    }
                    view = GetVictorySequenceViewMatrix_SubordinatePlayer();
                    winner = 2;
                }
                else if (_scoreControllingPlayer.Equals(_scoreSubordinatePlayer))
                {
                    view = GetVictorySequenceViewMatrix_SubordinatePlayer();
                    winner = 3;
                }
                currentGameState = GameState.EndOfGame;
                AudioManager.PlaySound("Applause");
                AudioManager.PlaySound("Fireworks");
                // Rewinding the wave and clap presets lets PlayEndOfGameAnimation play them once
                // for the final poses.
                this.ScreenManager.PresetAnimations_ControllingPlayer[1].CurrentPosition = TimeSpan.Zero;
                this.ScreenManager.PresetAnimations_SubordinatePlayer[2].CurrentPosition = TimeSpan.Zero;
                return;
            }
            SyncOMeter_ControllingPlayer = 0;
            SyncOMeter_SubordinatePlayer = 0;

            trainerCurrentlyShowingSteps = false;
            _warmUpToLevelInProgressTransitionCounter = 120;
            currentGameState = GameState.WarmUp;
            setSyncoMeterIncrementDecrement();
            // The masks jump straight back to the top rather than easing, because position and
            // target are set together.
            SyncometerMask_ControllingPlayer.Position =
                new Vector2(vp.TitleSafeArea.Left, vp.Y);
            desiredSyncometer1YPosition = SyncometerMask_ControllingPlayer.Position.Y;
            SyncometerMask_SubordinatePlayer.Position =
                new Vector2(vp.TitleSafeArea.Right - SyncometerColor_SubordinatePlayer.mSpriteTexture.Width,
                    vp.Y);
            desiredSyncometer2YPosition = SyncometerMask_SubordinatePlayer.Position.Y;
            AudioManager.PlayMusic("BackgroundMusic2");
            if (Guide.IsTrialMode && this.CurrentLevel.Equals(3))
            {
                // Timeout the demo.
                this.ScreenManager.AddScreen(new PurchaseScreen());
            }
        }

        /// <summary>
        /// Same scoring and animation as PlayAnimation_ControllingPlayer for the second trainee,
        /// except that a premature second answer is dropped without sound or advice.
        /// </summary>
        private void PlayAnimation_SubordinatePlayer(int animationIndex)
        {
            if (animationIndex.Equals(999))
                return;
            if (player2StartedSteps && !player2CompletedSteps)
               return;
            player2StartedSteps = true;

            int processedIndex = animationIndex + 4;
            if (currentTrainerStep != 999)
            {
                if (processedIndex.Equals(currentTrainerStep))
                {
                    SyncOMeter_SubordinatePlayer += syncoMeterIncrement;
                    trainee2sActionIsRightOrWrong = 0;
                    AudioManager.PlaySound("CorrectAnswer");
                }
                else
                {
                    SyncOMeter_SubordinatePlayer -= syncoMeterDecrement;
                    SyncOMeter_SubordinatePlayer = (SyncOMeter_SubordinatePlayer < 0) ? 0 : SyncOMeter_SubordinatePlayer;
                    trainee2sActionIsRightOrWrong = 1;
                    AudioManager.PlaySound("Error");
                }
            }

            verifyWhetherSyncOMeterIsFull(SyncOMeter_SubordinatePlayer,2);

            this.desiredSyncometer2YPosition =
                vp.Y - ((SyncOMeter_SubordinatePlayer * SyncometerColor_SubordinatePlayer.mSpriteTexture.Height / 100));
            // A negative index can come from the AI path, where aiAction is a step minus 4; the
            // meter has already been scored, but no animation is restarted.
            if (animationIndex < 0)
                return;
            if (animationIndex < 3)
            {
                this.ScreenManager.PresetAnimations_SubordinatePlayer[animationIndex].CurrentPosition = TimeSpan.Zero;
            }
            else
            {
                this.ScreenManager.CustomAnimations_SubordinatePlayer[animationIndex - 3].CurrentPosition = TimeSpan.Zero;
            }
            currentType_SubordinatePlayer = (AnimationType)processedIndex;
        }

        /// <summary>
        /// Sets the trainee advice depending upon the current progress.
        /// </summary>        
        private void setNextLevelTrainerMessage()
        {
            // Levels 5 and above share one message.
            switch (CurrentLevel)
            {
                case 1:
                    updateAdvice(currentTrainerName + ": Memorize the button associated with each action in this level.");
                    break;
                case 2:
                    updateAdvice(currentTrainerName + ": Good job. I will introduce some new actions in this level.");
                    break;
                case 3:
                    updateAdvice(currentTrainerName + ": You are doing really good. Keep it up");
                    break;
                case 4:
                    updateAdvice(currentTrainerName + ": Let us mix up the buttons and the actions now, have fun!");
                    break;
                case 5:
                    updateAdvice(currentTrainerName + ": Having fun, eh? More actions and buttons coming up.");
                    break;
                case 6:
                    updateAdvice(currentTrainerName + ": Having fun, eh? More actions and buttons coming up.");
                    break;
                case 7:
                    updateAdvice(currentTrainerName + ": Having fun, eh? More actions and buttons coming up.");
                    break;
                default:
                    updateAdvice(currentTrainerName + ": Having fun, eh? More actions and buttons coming up.");
                    break;
            }
        }

        /// <summary>
        /// Sets the increment and the decrement parameters in terms of syncometer.
        /// </summary>
        private void setSyncoMeterIncrementDecrement()
        {
            // Level values: level 1 gives +20/-10, level 2 +15/-15, and level 3 and up +10/-15.
            // Starting from 0 with no mistakes, a meter passes 85 after 5, 6 and 9 right answers
            // respectively (100, 90 and 90). In the warm up every level uses +5/-2, so callers set
            // currentGameState before calling.
            switch (CurrentLevel)
            {
                case 1:
                    syncoMeterIncrement = 20;
                    syncoMeterDecrement = 10;
                    break;
                case 2:
                    syncoMeterIncrement = 15;
                    syncoMeterDecrement = 15;
                    break;
                default:
                    syncoMeterIncrement = 10;
                    syncoMeterDecrement = 15;
                    break;
            }

            if (currentGameState.Equals(GameState.WarmUp))
            {
                syncoMeterIncrement = 5;
                syncoMeterDecrement = 2;
            }
        }

        private void getNewTrainerBeginEndSteps()
        {
            // Level 4 and every later level use steps 4 to 13.
            switch (CurrentLevel)
            {
                case 1:
                    TRAINER_BEGINSTEPS = TRAINER1_BEGINSTEPS;
                    TRAINER_ENDSTEPS = TRAINER1_ENDSTEPS;
                    break;
                case 2:
                    TRAINER_BEGINSTEPS = TRAINER2_BEGINSTEPS;
                    TRAINER_ENDSTEPS = TRAINER2_ENDSTEPS;
                    break;
                case 3:
                    TRAINER_BEGINSTEPS = TRAINER3_BEGINSTEPS;
                    TRAINER_ENDSTEPS = TRAINER3_ENDSTEPS;
                    break;
                case 4:
                    TRAINER_BEGINSTEPS = TRAINER1_BEGINSTEPS;
                    TRAINER_ENDSTEPS = TRAINER4_ENDSTEPS;
                    break;
                default:
                    TRAINER_BEGINSTEPS = TRAINER1_BEGINSTEPS;
                    TRAINER_ENDSTEPS = TRAINER4_ENDSTEPS;
                    break;
            }
        }

        /// <summary>
        /// Provides user interaction through gamepads and mouse/keyboard. Controls the camera's position and viewing angle.
        /// Used to debug the game.
        /// </summary>
        /// <returns>Camera view.</returns>
        public Matrix ProcessCameraInput()
        {
            // Free camera. Pulling the right trigger slows turning and moving, or without a pad,
            // holding the right mouse button quarters the move speed. The right stick or the mouse
            // turns the view, and the left stick or the WASD and arrow keys move relative to it.
            // The view matrix is returned even when the screen is inactive.
            if (IsActive)
            {
                // Gather information about the state of the input devices
                GamePadState pad1State = GamePad.GetState(PlayerIndex.One);
                KeyboardState keyState = Keyboard.GetState();
                MouseState mouseState = Mouse.GetState();

                float rotateSpeed = 0.3f;
                float moveSpeed = 2.0f;

                if (pad1State.IsConnected)
                {
                    // A fully pulled trigger (1.0) leaves 0.9 of each speed.
                    rotateSpeed *= (1.0f - (pad1State.Triggers.Right * 0.1f));
                    moveSpeed *= (1.0f - (pad1State.Triggers.Right * 0.1f));
                }
                else if (mouseState.RightButton == ButtonState.Pressed)
                    moveSpeed *= 0.25f;

                // Use the game pad to determine how the orientation should change
                if (pad1State.IsConnected)
                {
                    viewRotation -= new Vector3(pad1State.ThumbSticks.Right.X * rotateSpeed,
                        pad1State.ThumbSticks.Right.Y * rotateSpeed, 0.0f);
                }
                else
                {
                    GraphicsDevice device = ScreenManager.graphics.GraphicsDevice;
                    int centerX = device.Viewport.Width / 2;
                    int centerY = device.Viewport.Height / 2;

                    // Skip the first sample after focus to avoid camera lurch.
                    if (!firstMouseSample)
                    {
                        viewRotation.X += MathHelper.ToRadians((centerX - mouseState.X) * rotateSpeed * 1.5f);
                        viewRotation.Y -= MathHelper.ToRadians((centerY - mouseState.Y) * rotateSpeed * 1.5f);
                    }
                    else
                        firstMouseSample = false;

                    // Recentring the mouse each frame makes the next sample a delta from the
                    // center.
                    Mouse.SetPosition(centerX, centerY);
                }

                // Clamp pitch movement to prevent look flip
                if (viewRotation.Y > MathHelper.PiOver2 - 0.01f)
                    viewRotation.Y = MathHelper.PiOver2 - 0.01f;
                else if (viewRotation.Y < -MathHelper.PiOver2 + 0.01f)
                    viewRotation.Y = -MathHelper.PiOver2 + 0.01f;

                // Quaternion for orienting direction of movement. We don't want
                // move up or down regardless of our vertical orientation.
                Quaternion quaternion =
                    Quaternion.CreateFromYawPitchRoll(viewRotation.X, viewRotation.Y, viewRotation.Z);

                // Move the camera with the game pad.
                if (pad1State.IsConnected)
                {
                    // The Y component of the move vector is zero before the vector is rotated by
                    // the view orientation.
                    viewPosition += Vector3.Transform(new Vector3(moveSpeed, 0, moveSpeed) *
                        new Vector3(-pad1State.ThumbSticks.Left.X, 0, pad1State.ThumbSticks.Left.Y),
                               quaternion);
                }
                else
                {
                    // Determine the movement force to apply from the keyboard or mouse.
                    Vector3 movementForce = new Vector3();

                    if (keyState.IsKeyDown(Keys.W) || keyState.IsKeyDown(Keys.Up))
                        movementForce.Z += 1.0f;
                    if (keyState.IsKeyDown(Keys.S) || keyState.IsKeyDown(Keys.Down))
                        movementForce.Z -= 1.0f;
                    if (keyState.IsKeyDown(Keys.A) || keyState.IsKeyDown(Keys.Left))
                        movementForce.X += 1.0f;
                    if (keyState.IsKeyDown(Keys.D) || keyState.IsKeyDown(Keys.Right))
                        movementForce.X -= 1.0f;

                    // add the force to our current position
                    viewPosition += Vector3.Transform(new Vector3(moveSpeed, 0, moveSpeed) * movementForce,
                        quaternion);
                }
            }
                       
            return GetViewMatrix();
        }

        /// <summary>
        /// Gets a view matrix with the position and rotation set by the user.
        /// </summary>
        /// <returns>View matrix.</returns>
        private Matrix GetViewMatrix()
        {
            // Generate a rotation matrix from view rotation.
            Matrix orientation = Matrix.CreateFromYawPitchRoll(viewRotation.X, viewRotation.Y, viewRotation.Z);

            // Transform the vector pointing into the screen with the rotation matrix.
            Vector3 lookat = viewPosition + Vector3.Transform(Vector3.Backward, orientation);

            // Return the view matrix.
            return Matrix.CreateLookAt(viewPosition, lookat, Vector3.Up);
        }

        /// <summary>
        /// At the end of the game, the winning control changes the view direction a little bit...
        /// We will need to hard code the camera position (View Matrix) 
        /// </summary>
        private Matrix GetVictorySequenceViewMatrix_ControllingPlayer()
        {
            // Fixed camera near the controlling trainee. The look-at point is about one unit from
            // the eye, so only its direction matters.
            Vector3 viewer = new Vector3(201.2457f, 107.1382f, 118.5423f);
            Vector3 lookat = new Vector3(200.2635f, 107.1204f, 118.3554f);
            return Matrix.CreateLookAt(viewer, lookat, Vector3.Up);
        }

        private Matrix GetVictorySequenceViewMatrix_SubordinatePlayer()
        {
            // Fixed camera for a subordinate win or a tie, again with the look-at point about one
            // unit away.
            Vector3 viewer = new Vector3(163.1053f, 137.0417f, -157.8305f);
            Vector3 lookat = new Vector3(162.2876f, 136.8373f, -157.2924f);
            return Matrix.CreateLookAt(viewer, lookat, Vector3.Up);
        }

        /// <summary>
        /// Resets the vibration effect of an controller once the counter goes zero.
        /// </summary>
        private void resetControllerVibration()
        {
            // Stops vibration on both pads, skipping the second for an AI trainee, and sets the
            // counter to 10.
            GamePad.SetVibration(controllingPlayer, 0f, 0f);

            if (!this.ScreenManager.AIPlayerEnrolledAsTrainee2)
            {
                GamePad.SetVibration(subordinatePlayer, 0f, 0f);
            }
            isControllerVibrating = false;
            vibrationCounter = 10;
        }

        /// <summary>
        /// Triggers the cool particle fragments particle effect post victory.
        /// </summary>
        private void triggerVictoryCelebrations()
        {
            // Each effect position is fired once, the first one on the tenth frame; after each
            // one the counter starts again from 35, so the effects are spaced 35 frames apart.
            if (_listOfEffectTriggerPositions.Count > 0)
            {
                _triggerNow--;
                if (_triggerNow <= 0)
                {
                    _triggerNow = 35;
                    myEffect.Trigger(_listOfEffectTriggerPositions[0]);
                    _listOfEffectTriggerPositions.RemoveAt(0);
                }
            }
            else
            {
                // Once all positions are used, 320 more frames pass before the screen unloads and
                // the main menu loads. Equals(0) matches once, since the counter keeps falling
                // below 0.
                _holdVictoryCelebrations--;
                if (_holdVictoryCelebrations.Equals(0))
                {
                    UnloadContent();
                    LoadingScreen.Load(this.ScreenManager, false, new GameScreen[] { new MainMenu() });
                }
            }
        }

        private void PlayEndOfGameAnimation(GameTime gameTime)
        {
            // Each pose advances until it reaches its length and then holds its last frame.
            if (this.ScreenManager.PresetAnimations_ControllingPlayer[1].CurrentPosition !=
                this.ScreenManager.PresetAnimations_ControllingPlayer[1].Length)
            {
                this.ScreenManager.PresetAnimations_ControllingPlayer[1].Update(gameTime.ElapsedGameTime, false);
            }
            if (this.ScreenManager.PresetAnimations_SubordinatePlayer[2].CurrentPosition !=
                this.ScreenManager.PresetAnimations_SubordinatePlayer[2].Length)
            {
                this.ScreenManager.PresetAnimations_SubordinatePlayer[2].Update(gameTime.ElapsedGameTime, false);
            }

            // Winner 1 waves while the other claps. Winner 2 swaps the skeletons: the controlling
            // avatar takes the subordinate's clap array and the subordinate takes the controlling
            // wave. A tie gives both avatars the controlling player's wave.
            if (winner.Equals(1))
            {
                currentBoneTransforms_ControllingPlayer = this.ScreenManager.PresetAnimations_ControllingPlayer[1].BoneTransforms; // wave
                currentBoneTransforms_SubordinatePlayer = this.ScreenManager.PresetAnimations_SubordinatePlayer[2].BoneTransforms; // clap
            }
            else if (winner.Equals(2))
            {
                currentBoneTransforms_ControllingPlayer = this.ScreenManager.PresetAnimations_SubordinatePlayer[2].BoneTransforms; // clap
                currentBoneTransforms_SubordinatePlayer = this.ScreenManager.PresetAnimations_ControllingPlayer[1].BoneTransforms; // wave
            }
            else
            {
                currentBoneTransforms_ControllingPlayer = this.ScreenManager.PresetAnimations_ControllingPlayer[1].BoneTransforms;
                currentBoneTransforms_SubordinatePlayer = this.ScreenManager.PresetAnimations_ControllingPlayer[1].BoneTransforms;
            }

            avatarControllingPlayer_Sunburn.SkinBones = currentBoneTransforms_ControllingPlayer; 
            avatarSubordinatePlayer_Sunburn.SkinBones = currentBoneTransforms_SubordinatePlayer;
        }

        private void updateAdvice(string advice)
        {
            // Showing new advice restarts the 240-frame display countdown.
            TraineeAdvice = advice;
            _showBubbleCounter = 240;
        }

        private void clearAdvice()
        {
            // Empties the text without touching the display countdown.
            TraineeAdvice = string.Empty;
        }

        private void resetPlayerScores()
        {
            _scoreControllingPlayer = 0;
            _scoreSubordinatePlayer = 0;
            
        }

        void InformationMessageBoxEvent(Object sender, EventArgs e)
        {            
            // Accepting or cancelling the information box both leave the workout: the music
            // pauses, content is released and the main menu loads.
            AudioManager.PauseAnyMusicThatMayBeOn();
            this.UnloadContent();
            LoadingScreen.Load(this.ScreenManager, false, new GameScreen[] { new MainMenu() });
        }
        #endregion	
        }
        #endregion
}
