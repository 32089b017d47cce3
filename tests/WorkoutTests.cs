/*
 * Drives the real game through the shared RunningGame fixture to check levels, scores, button
 * mappings, the pause and purchase screens, music, particles and trainer idles. Each test hands
 * Run an iterator script that advances one step per drawn frame. A yielded iterator runs to its
 * end before the outer script goes on, so StartWorkout, FollowTheTrainer and the fixture's helpers
 * nest. State is read from the Workout screen's private fields by name through reflection, so
 * renaming such a field fails these tests at run time with MissingFieldException. All tests share
 * one game, so most scripts begin from a fresh main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AvatarWorkOut;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Avatar;
using ProjectMercury;
using Xunit;

namespace Tests
{
    /// <summary>The workout, its pause and purchase screens, sound and effects, through the running game.</summary>
    [Collection("game")]
    public class WorkoutTests
    {
        /// <summary>
        /// Each of these Workout fields holds the action index mapped to its button, or 999 when
        /// the button is unmapped. A step's action is the trainer step minus 4.
        /// </summary>
        private static readonly Dictionary<string, Buttons> buttonFields = new Dictionary<string, Buttons>
        {
            { "Button_A", Buttons.A }, { "Button_B", Buttons.B }, { "Button_X", Buttons.X }, { "Button_Y", Buttons.Y },
            { "Button_Back", Buttons.Back }, { "Button_LeftTrigger", Buttons.LeftTrigger }, { "Button_RightTrigger", Buttons.RightTrigger },
            { "Button_LeftShoulder", Buttons.LeftShoulder }, { "Button_RightShoulder", Buttons.RightShoulder }
        };

        /// <summary>
        /// The one game shared by the whole "game" collection. Screens, pads and sign-ins left by
        /// one test carry into the next.
        /// </summary>
        private readonly RunningGame game;

        public WorkoutTests(RunningGame game)
        {
            this.game = game;
        }

        private Workout Workout
        {
            // The topmost Workout on the screen stack, or null. Get then fails on a null owner, so
            // Get only works while a workout is up.
            get { return game.Screen<Workout>(); }
        }

        private T Get<T>(string field)
        {
            return RunningGame.Get<T>(Workout, field);
        }

        /// <summary>From a fresh menu: enrols pad One (and pad Two, or the computer) and waits for the trainer's introduction.</summary>
        private IEnumerator StartWorkout(bool secondTrainee)
        {
            yield return game.FreshMainMenu();
            yield return game.Enrol(PlayerIndex.One, Buttons.A);
            if (secondTrainee)
                yield return game.Enrol(PlayerIndex.Two, Buttons.X);
            // Start on pad One leaves the menu and begins the workout with everyone enrolled.
            yield return game.Tap(PlayerIndex.One, Buttons.Start);
            // Waiting for the subordinate avatar too, not just an active screen, since skipping
            // the introduction needs both avatars present.
            yield return RunningGame.Until(() => game.Top is Workout && game.Top.IsActive &&
                                                 Get<object>("avatarSubordinatePlayer_Sunburn") != null, "the trainer's introduction");
        }

        /// <summary>
        /// Trainee 1 presses the button mapped to each step the trainer shows, until the condition
        /// holds. A trainee 2 on pad Two presses a wrong one, so that its stand does not hold up each step.
        /// </summary>
        private IEnumerator FollowTheTrainer(Func<bool> until, int maxFrames)
        {
            for (int frame = 0; !until(); frame++)
            {
                // A failed assertion inside the script is caught by the fixture and rethrown by
                // Run as the test's failure.
                Assert.True(frame < maxFrames, "the level took too long");
                // Only moves (steps from 4 on) have buttons; between levels the step can be an idle.
                int step = Get<int>("currentTrainerStep");
                // Finds the button mapped to the shown step. With level 2's mapping A=3, B=4, X=5,
                // Y=6, step 9 needs action 5, so X is pressed.
                string field = buttonFields.Keys.FirstOrDefault(name => Get<int>(name) == step - 4);
                // Any mapped button other than the right one, with 999 skipped, so that trainee 2
                // presses a real but wrong action.
                string wrong = buttonFields.Keys.FirstOrDefault(name => Get<int>(name) != step - 4 && Get<int>(name) != 999);
                // No press once the trainee has started or completed the step, so each step gets
                // one press.
                bool press1 = field != null && !Get<bool>("player1CompletedSteps") && !Get<bool>("player1StartedSteps");
                // With the computer enrolled as trainee 2, no pad presses for it.
                bool press2 = field != null && wrong != null && !game.Screens.AIPlayerEnrolledAsTrainee2 &&
                              !Get<bool>("player2CompletedSteps") && !Get<bool>("player2StartedSteps");
                if (!press1 && !press2)
                {
                    // Nothing to press yet: wait one frame and check again.
                    yield return null;
                    continue;
                }
                if (press1)
                    game.Pads.Press(PlayerIndex.One, buttonFields[field]);
                if (press2)
                    game.Pads.Press(PlayerIndex.Two, buttonFields[wrong]);
                // Four frames held, then four released. The pads' state reaches the game only
                // between frames, so a shorter press could go unseen.
                yield return RunningGame.Frames(4);
                if (press1)
                    game.Pads.Release(PlayerIndex.One, buttonFields[field]);
                if (press2)
                    game.Pads.Release(PlayerIndex.Two, buttonFields[wrong]);
                yield return RunningGame.Frames(4);
            }
        }

        private IEnumerator SkipIntroductionAndWinLevelOne()
        {
            // Checked right after the tap's eight frames: B skips the introduction straight to the
            // warm up.
            yield return game.Tap(PlayerIndex.One, Buttons.B);
            Assert.Equal(GameState.WarmUp, Get<GameState>("currentGameState"));
            yield return FollowTheTrainer(() => Get<int>("CurrentLevel") == 2, 4000);
        }

        private static int LiveParticles(ParticleSystem system)
        {
            // Counts active entries in the system's private particle array.
            return RunningGame.Get<AvatarWorkOut.Particle[]>(system, "particles").Count(particle => particle.Active);
        }

        [Fact]
        public void TrainerIntroductionWarmUpAndLevelOneScoreForTheTraineeWhoFollows()
        {
            // 180 seconds rather than the default 120, since this script runs a whole level.
            game.Run(Script(), 180);

            IEnumerator Script()
            {
                // B held from the Start press on skips the introduction only once both avatars are there.
                yield return game.FreshMainMenu();
                yield return game.Enrol(PlayerIndex.One, Buttons.A);
                yield return game.Enrol(PlayerIndex.Two, Buttons.X);
                // B is held, not tapped, so it is still down when both avatars appear.
                game.Pads.Press(PlayerIndex.One, Buttons.B);
                yield return game.Tap(PlayerIndex.One, Buttons.Start);
                yield return RunningGame.Until(() => Workout != null && Get<GameState>("currentGameState") == GameState.WarmUp, "the warm up");
                game.Pads.Release(PlayerIndex.One, Buttons.B);

                // The warm up shows the three mapped actions once each, in button order, with their hints.
                List<int> shown = new List<int>();
                yield return FollowTheTrainer(() =>
                {
                    // The shown-step counter rises as each warm-up step appears. Recording only
                    // when it passes the count so far takes each step once, though this check runs
                    // every frame.
                    if (Get<GameState>("currentGameState") == GameState.WarmUp && Get<int>("_currentWarmUpStepBeingShown") > shown.Count)
                        shown.Add(Get<int>("currentTrainerStep"));
                    return Get<GameState>("currentGameState") == GameState.LevelInProgress;
                }, 3000);
                Assert.Equal(new[] { 4, 5, 6 }, shown);

                // The press that fills the meter scores, shows it right and sets off the smoke and the flowers.
                yield return FollowTheTrainer(() => Get<int>("_scoreControllingPlayer") == 1, 3000);
                Assert.Equal(0, Get<int>("trainee1sActionIsRightOrWrong"));
                Assert.True(LiveParticles(Get<ExplosionSmokeParticleSystemForFadeOff>("fadeOffEffect")) > 0);
                Assert.True(Get<ParticleEffect>("myEffect").Emitters[0].ActiveParticlesCount > 0);

                // Trainee 1 followed and trainee 2 pressed wrong, so level one ends 1 to 0.
                yield return RunningGame.Until(() => Get<int>("CurrentLevel") == 2, "level 2");
                Assert.Equal(1, Get<int>("_scoreControllingPlayer"));
                Assert.Equal(0, Get<int>("_scoreSubordinatePlayer"));

                // After the pause between levels, level 2 maps new actions to four buttons.
                yield return RunningGame.Until(() => Get<int>("Button_A") == 3, "level 2's button mapping");
                Assert.Equal(new[] { 3, 4, 5, 6 }, new[] { Get<int>("Button_A"), Get<int>("Button_B"), Get<int>("Button_X"), Get<int>("Button_Y") });
                Assert.Equal(999, Get<int>("Button_LeftTrigger"));
            }
        }

        [Fact]
        public void InTrialModeFinishingLevelTwoOpensThePurchaseScreenWhereXShowsThePurchasePopup()
        {
            // 240 seconds covers two full levels.
            game.Run(Script(), 240);

            IEnumerator Script()
            {
                yield return StartWorkout(true);
                yield return SkipIntroductionAndWinLevelOne();
                yield return FollowTheTrainer(() => Get<int>("CurrentLevel") == 3, 5000);
                // FreshMainMenu turned trial mode on, so finishing level 2 puts the purchase
                // screen on top instead of level 3.
                Assert.IsType<PurchaseScreen>(game.Top);

                // Until timeToMoveOn is set the screen ignores input, and a tap would be lost.
                yield return RunningGame.Until(() => RunningGame.Get<bool>(game.Top, "timeToMoveOn"), "the purchase screen to take input");
                yield return game.Tap(PlayerIndex.One, Buttons.X);
                // The ScreenManager's shared information box, not a new screen, carries the
                // refusal.
                Assert.Same(game.Screens.informationMessageBox, game.Top);
                Assert.Equal("Account with purchase privileges required!", game.Screens.informationMessageBox.message);
            }
        }

        [Fact]
        public void TheLastLevelEndsTheGameWithSpacedFireworksAndReturnsToTheMainMenu()
        {
            game.Run(Script(), 420);

            IEnumerator Script()
            {
                yield return StartWorkout(true);
                // Trial mode off here, after enrolment, makes the full game's five levels
                // available.
                Guide.SimulateTrialMode = false;
                Assert.Equal(5, game.Screens.MaxLevels);
                yield return SkipIntroductionAndWinLevelOne();
                yield return FollowTheTrainer(() => Get<GameState>("currentGameState") == GameState.EndOfGame, 20000);
                // Trainee 1 wins all five levels, so it scores 5 and is the winner.
                Assert.Equal(5, Get<int>("_scoreControllingPlayer"));
                Assert.Equal(1, Get<int>("winner"));

                // The 22 fireworks go off 35 frames apart, not in one burst.
                List<Vector2> positionsLeft = Get<List<Vector2>>("_listOfEffectTriggerPositions");
                Stopwatch clock = Stopwatch.StartNew();
                yield return RunningGame.Until(() => positionsLeft.Count < 22, "the first firework");
                TimeSpan first = clock.Elapsed;
                yield return RunningGame.Until(() => positionsLeft.Count == 0, "the last firework", 3000);
                // 22 fireworks leave 21 gaps of 35 frames, 735 frames or over 12 seconds at 60 a
                // second. One burst would finish at once, so 5 seconds tells the two apart.
                Assert.True(clock.Elapsed - first > TimeSpan.FromSeconds(5), "the fireworks went off in " + (clock.Elapsed - first));

                // After the fireworks the game returns to the menu without input, within 3000
                // frames.
                yield return RunningGame.Until(() => game.Top is MainMenu, "the main menu", 3000);
            }
        }

        [Fact]
        public void StartPausesTheWorkoutBResumesAndXThenAQuitsToTheMainMenu()
        {
            game.Run(Script());

            IEnumerator Script()
            {
                yield return StartWorkout(false);
                yield return game.Tap(PlayerIndex.One, Buttons.Start);
                // Start during the workout opens the pause menu within the tap's frames.
                Assert.IsType<PauseMenu>(game.Top);
                yield return RunningGame.Until(() => RunningGame.Get<bool>(game.Top, "timeToMoveOn"), "the pause menu to take input");
                yield return game.Tap(PlayerIndex.One, Buttons.B);
                yield return RunningGame.Until(() => game.Top is Workout && game.Top.IsActive, "the workout to resume");

                yield return game.Tap(PlayerIndex.One, Buttons.Start);
                yield return RunningGame.Until(() => RunningGame.Get<bool>(game.Top, "timeToMoveOn"), "the pause menu to take input");
                yield return game.Tap(PlayerIndex.One, Buttons.X);
                // X does not quit at once. It asks for confirmation first.
                Assert.Equal("Quit current training session ?", Assert.IsType<MessageBoxScreen>(game.Top).message);
                // Kept because the workout leaves the stack once A confirms.
                Workout left = Workout;
                yield return game.Tap(PlayerIndex.One, Buttons.A);
                yield return game.MenuIsUp();
                // The workout's own content goes with it.
                Assert.True(RunningGame.Get<Sprite>(left, "TrainerInfo").mSpriteTexture.IsDisposed);
            }
        }

        [Fact]
        public void ADisconnectedPadPausesTheWorkoutAndASignedOutTraineeEndsIt()
        {
            game.Run(Script());

            IEnumerator Script()
            {
                yield return StartWorkout(false);
                // Losing pad One pauses the workout without any press.
                game.Pads.Disconnect(PlayerIndex.One);
                yield return RunningGame.Until(() => game.Top is PauseMenu, "the pause menu");

                // Reconnected first, since a disconnected pad cannot press B to resume.
                game.Pads.Connect(PlayerIndex.One);
                yield return RunningGame.Until(() => RunningGame.Get<bool>(game.Top, "timeToMoveOn"), "the pause menu to take input");
                yield return game.Tap(PlayerIndex.One, Buttons.B);
                yield return RunningGame.Until(() => game.Top is Workout && game.Top.IsActive, "the workout to resume");

                // Signing the trainee out leaves the workout and returns to the main menu with no
                // input.
                Gamer.SignedInGamers.SignOut(PlayerIndex.One);
                yield return game.MenuIsUp();
            }
        }

        [Fact]
        public void PlayMusicPlaysOneMusicCueAndPausesTheOther()
        {
            game.Run(Script());

            IEnumerator Script()
            {
                yield return game.FreshMainMenu();
                // Playing one cue pauses the other. Switching back reverses both, as the second
                // pair of checks shows.
                AudioManager.PlayMusic("BackgroundMusic1");
                Assert.True(AudioManager.MainMusic.IsPlaying && !AudioManager.MainMusic.IsPaused);
                Assert.True(AudioManager.Action1Music.IsPaused);

                AudioManager.PlayMusic("BackgroundMusic2");
                Assert.True(AudioManager.Action1Music.IsPlaying && !AudioManager.Action1Music.IsPaused);
                Assert.True(AudioManager.MainMusic.IsPaused);
            }
        }

        [Fact]
        public void SmokeParticlesExpireAfterTheirLifetime()
        {
            game.Run(Script());

            IEnumerator Script()
            {
                // Added straight to the game's components, so no workout is needed, and removed at
                // the end so it does not linger in the shared game.
                ExplosionSmokeParticleSystemForFadeOff smoke = new ExplosionSmokeParticleSystemForFadeOff(game.Game, 2, "Smoke");
                game.Game.Components.Add(smoke);
                smoke.AddParticles(new Vector2(100, 100));
                // Read in the same step as AddParticles, before any update has aged the particles.
                Assert.InRange(LiveParticles(smoke), 10, 19);

                Stopwatch clock = Stopwatch.StartNew();
                yield return RunningGame.Until(() => LiveParticles(smoke) == 0, "the smoke to clear");
                game.Game.Components.Remove(smoke);
                // At least 0.4 seconds: the smoke must outlive a single frame rather than vanish
                // at once.
                Assert.InRange(clock.Elapsed.TotalSeconds, 0.4, 10);
            }
        }

        [Fact]
        public void TheTrainerMovesOnFromOneIdleToTheNext()
        {
            game.Run(Script());

            IEnumerator Script()
            {
                yield return StartWorkout(false);
                // The trainer's idles come from the ScreenManager, so moving them here affects the
                // running workout.
                AvatarAnimation[] idles = game.Screens.IdleAnimationsTrainer;
                // Once every idle has played to its end, the one the trainer moves on to starts over and plays.
                foreach (AvatarAnimation played in idles)
                    played.CurrentPosition = played.Length;
                // Three frames give the workout time to notice the end and move on.
                yield return RunningGame.Frames(3);
                bool playing = false;
                // Up to five samples three frames apart. Playing means the current idle's position
                // lies strictly between its start and its end.
                for (int sample = 0; sample < 5 && !playing; sample++)
                {
                    AvatarAnimation idle = idles[Get<int>("trainerAnimationIndex")];
                    playing = idle.CurrentPosition > TimeSpan.Zero && idle.CurrentPosition < idle.Length;
                    yield return RunningGame.Frames(3);
                }
                Assert.True(playing, "the trainer's next idle does not play");
            }
        }
    }
}
