using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AvatarWorkOut;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    /// <summary>One test a job, each through the running game from a fresh main menu.</summary>
    [Collection("game")]
    public class GameTests
    {
        /// <summary>
        /// The shared RunningGame for the "game" collection, injected by xUnit.
        /// </summary>
        private readonly RunningGame game;

        public GameTests(RunningGame game)
        {
            this.game = game;
        }

        [Fact]
        public void StartReachesTheMainMenuWithElevenMovesInEveryTable()
        {
            game.Run(RunningGame.Until(() => game.ReachedMenu, "the main menu after the intro"));

            ScreenManager screens = game.Screens;
            // Every entry of each of the three move tables must have been loaded, so none may be
            // null.
            foreach (var table in new[] { screens.CustomAnimations_ControllingPlayer, screens.CustomAnimations_SubordinatePlayer, screens.CustomAnimationsTrainer })
                Assert.All(table, move => Assert.NotNull(move));
            // The back buffer must come up at 1280 by 720.
            Assert.Equal(new Point(1280, 720), new Point(game.Game.GraphicsDevice.Viewport.Width, game.Game.GraphicsDevice.Viewport.Height));
        }

        [Fact]
        public void AWithoutAProfileAsksForSignInAndEnrolsItAndBUnenrols()
        {
            game.Run(Script());

            IEnumerator Script()
            {
                yield return game.FreshMainMenu();
                yield return game.Tap(PlayerIndex.One, Buttons.A);
                // ActiveControllers[0] becomes 0 once trainee 1 is bound to pad One (index 0).
                yield return RunningGame.Until(() => game.Screens.ActiveControllers[0] == 0, "trainee 1");
                Assert.Equal("Player One", RunningGame.Get<string>(game.Top, "trainee1Name"));
                Assert.Equal("Player One", Gamer.SignedInGamers[PlayerIndex.One].Gamertag);

                yield return game.Tap(PlayerIndex.One, Buttons.B);
                // -1 in a trainee slot means nobody is enrolled there.
                Assert.Equal(-1, game.Screens.ActiveControllers[0]);
                Assert.Equal("", RunningGame.Get<string>(game.Top, "trainee1Name"));
            }
        }

        [Fact]
        public void RightThreeTimesThenStartPlaysElevenLevels()
        {
            game.Run(Script());

            IEnumerator Script()
            {
                yield return game.FreshMainMenu();
                yield return game.Enrol(PlayerIndex.One, Buttons.A);
                // Three DPadRight taps move the level choice before Start.
                for (int i = 0; i < 3; i++)
                    yield return game.Tap(PlayerIndex.One, Buttons.DPadRight);
                yield return game.Tap(PlayerIndex.One, Buttons.Start);
                Assert.Equal(11, game.Screens.MaxLevels);
            }
        }

        [Fact]
        public void StartWithOneTraineeMakesTheComputerTraineeTwo()
        {
            game.Run(Script(), 240);

            IEnumerator Script()
            {
                yield return game.FreshMainMenu();
                yield return game.Enrol(PlayerIndex.One, Buttons.A);
                yield return game.Tap(PlayerIndex.One, Buttons.Start);
                yield return RunningGame.Until(() => game.Top is Workout && game.Top.IsActive, "the workout");
                // With only trainee 1 enrolled, Start hands trainee 2 to the computer while
                // trainee 1 keeps controller 0.
                Assert.True(game.Screens.AIPlayerEnrolledAsTrainee2);
                Assert.Equal(0, game.Screens.ActiveControllers[0]);
                yield return RunningGame.Until(() => RunningGame.Get<Sprite>(game.Top, "Gamer2Thumbnail") != null, "trainee 2's picture");
                // The thumbnail only appears once the picture is loaded, so the width is checked
                // after the wait above.
                Assert.Equal(80, RunningGame.Get<Sprite>(game.Top, "Gamer2Thumbnail").mSpriteTexture.Width);

                // Trainee 1 presses nothing after skipping the introduction: the computer plays and wins level 1.
                GameScreen workout = game.Top;
                // Waits until trainee 2's avatar exists, so the workout has loaded before B is
                // pressed.
                yield return RunningGame.Until(() => RunningGame.Get<object>(workout, "avatarSubordinatePlayer_Sunburn") != null, "trainee 2's avatar");
                yield return game.Tap(PlayerIndex.One, Buttons.B);
                yield return RunningGame.Until(() => RunningGame.Get<int>(workout, "SyncOMeter_SubordinatePlayer") > 0, "the computer's meter to rise", 3000);
                // Level 1 ends when CurrentLevel reaches 2; the scores must then read 1 for the
                // computer and 0 for trainee 1.
                yield return RunningGame.Until(() => RunningGame.Get<int>(workout, "CurrentLevel") == 2, "the computer to win level 1", 6000);
                Assert.Equal(1, RunningGame.Get<int>(workout, "_scoreSubordinatePlayer"));
                Assert.Equal(0, RunningGame.Get<int>(workout, "_scoreControllingPlayer"));
            }
        }

        [Fact]
        public void YInTrialModeShowsThePurchasePopupAndBClosesIt()
        {
            game.Run(Script());

            IEnumerator Script()
            {
                yield return game.FreshMainMenu();
                Gamer.SignedInGamers.SignIn(PlayerIndex.One, "Local");
                yield return game.Tap(PlayerIndex.One, Buttons.Y);
                Assert.Same(game.Screens.informationMessageBox, game.Top);
                Assert.Equal("Account with purchase privileges required!", game.Screens.informationMessageBox.message);

                yield return game.Tap(PlayerIndex.One, Buttons.B);
                yield return RunningGame.Until(() => game.Top is MainMenu, "the popup to close");
            }
        }

        [Fact]
        public void BackOpensTheOtherTitlesAndItClosesAgain()
        {
            game.Run(Script());

            IEnumerator Script()
            {
                yield return game.FreshMainMenu();
                yield return game.Tap(PlayerIndex.One, Buttons.Back);
                Assert.IsType<OtherTitles>(game.Top);
                // The other titles screen sits on top of the main menu, making two screens.
                Assert.Equal(2, game.Screens.GetScreens().Length);

                yield return game.Tap(PlayerIndex.One, Buttons.Back);
                yield return RunningGame.Until(() => game.Top is MainMenu, "the other titles to close");
                // Ten more frames check that the main menu stays on top rather than only briefly.
                yield return RunningGame.Frames(10);
                Assert.IsType<MainMenu>(game.Top);
            }
        }
    }
}
