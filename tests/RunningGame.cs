using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using AvatarWorkOut;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One game for the whole run (a second game in one process crashes), made as Program.Main makes
    /// it and run with Run() on a thread of its own; each test hands it a script whose steps run one
    /// per frame from a component, and waits for it.
    /// </summary>
    public sealed class RunningGame : IDisposable
    {
        private readonly Thread thread;
        private readonly ManualResetEventSlim started = new ManualResetEventSlim();
        private Script script;
        private Exception crash;

        /// <summary>Set once the intro has been seen and then the main menu, fully on.</summary>
        public bool SawIntro, ReachedMenu;

        public ValetParkingIncGame Game;
        public KeyboardGamePads Pads;
        public ScreenManager Screens;

        public RunningGame()
        {
            thread = new Thread(() =>
            {
                try
                {
                    Game = new ValetParkingIncGame();
                    Pads = new KeyboardGamePads(Game);
                    Game.Components.Add(Pads);
                    Game.Components.Add(new Driver(this));
                    Screens = Game.Components.OfType<ScreenManager>().Single();
                    // Software rendering here draws a multisampled 1280x720 frame a few times a
                    // second; the tests read the game, not its pixels.
                    Screens.graphics.PreferMultiSampling = false;
                    started.Set();
                    Game.Run();
                }
                catch (Exception e)
                {
                    crash = e;
                }
                started.Set();
            });
            thread.Start();
            started.Wait();
        }

        /// <summary>Runs the script on the game's thread, one step a frame, and rethrows what it threw.</summary>
        public void Run(IEnumerator steps, int seconds = 120)
        {
            Script running = new Script(steps);
            Interlocked.Exchange(ref script, running);
            bool finished = running.Done.Wait(TimeSpan.FromSeconds(seconds)) || !thread.IsAlive;
            Interlocked.Exchange(ref script, null);
            if (crash != null)
                throw new Exception("the game crashed", crash);
            Assert.True(finished, "the script did not finish in time");
            if (running.Failure != null)
                throw new Exception("the script failed", running.Failure);
        }

        public void Dispose()
        {
            Game?.Exit();
            thread.Join(TimeSpan.FromSeconds(20));
        }

        private sealed class Script
        {
            public readonly Stack<IEnumerator> Steps = new Stack<IEnumerator>();
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public Exception Failure;

            public Script(IEnumerator steps)
            {
                Steps.Push(steps);
            }

            /// <summary>Runs until the script waits for the next frame; a step may hand on a nested script.</summary>
            public void Step()
            {
                try
                {
                    while (Steps.Count > 0)
                    {
                        IEnumerator top = Steps.Peek();
                        if (!top.MoveNext())
                            Steps.Pop();
                        else if (top.Current is IEnumerator nested)
                            Steps.Push(nested);
                        else
                            return;
                    }
                }
                catch (Exception e)
                {
                    Failure = e;
                    Steps.Clear();
                }
                Done.Set();
            }
        }

        /// <summary>
        /// Steps the script once a drawn frame: SDL reports the stand-in pads' new state to the game
        /// only between frames, so a press must last frames, not just updates.
        /// </summary>
        private sealed class Driver : DrawableGameComponent
        {
            private readonly RunningGame owner;

            public Driver(RunningGame owner) : base(owner.Game)
            {
                this.owner = owner;
            }

            public override void Draw(GameTime gameTime)
            {
                owner.SawIntro |= owner.Top is IntroScreen;
                owner.ReachedMenu |= owner.SawIntro && owner.Top is MainMenu && owner.Top.ScreenState == ScreenState.Active;

                Script current = owner.script;
                if (current != null && !current.Done.IsSet)
                    current.Step();
            }
        }

        #region Script steps

        public static IEnumerator Frames(int count)
        {
            for (int i = 0; i < count; i++)
                yield return null;
        }

        public static IEnumerator Until(Func<bool> condition, string what, int maxFrames = 1200)
        {
            for (int i = 0; !condition(); i++)
            {
                if (i > maxFrames)
                    throw new TimeoutException("waited in vain for " + what);
                yield return null;
            }
        }

        /// <summary>Presses a button for a few frames, then lets it go.</summary>
        public IEnumerator Tap(PlayerIndex pad, Buttons button)
        {
            Pads.Press(pad, button);
            yield return Frames(4);
            Pads.Release(pad, button);
            yield return Frames(4);
        }

        public GameScreen Top
        {
            get { return Screens.GetScreens().LastOrDefault(); }
        }

        public T Screen<T>() where T : GameScreen
        {
            return Screens.GetScreens().OfType<T>().LastOrDefault();
        }

        /// <summary>A fresh main menu: nobody signed in, both pads connected and idle, trial mode on.</summary>
        public IEnumerator FreshMainMenu()
        {
            Guide.SimulateTrialMode = true;
            for (PlayerIndex pad = PlayerIndex.One; pad <= PlayerIndex.Two; pad++)
            {
                Gamer.SignedInGamers.SignOut(pad);
                Pads.Connect(pad);
                foreach (Buttons button in Enum.GetValues(typeof(Buttons)))
                    Pads.Release(pad, button);
            }
            yield return Until(() => ReachedMenu, "the first menu");
            LoadingScreen.Load(Screens, false, new MainMenu());
            yield return MenuIsUp();
        }

        public IEnumerator MenuIsUp()
        {
            yield return Until(() => Top is MainMenu && Top.ScreenState == ScreenState.Active &&
                                     SynapseGaming.LightingSystem.Core.SplashScreenGameComponent.DisplayComplete,
                               "the main menu");
        }

        /// <summary>Signs a profile in on the pad through the guide and enrols it with A (trainee 1) or X (trainee 2).</summary>
        public IEnumerator Enrol(PlayerIndex pad, Buttons button)
        {
            yield return Tap(pad, button);
            yield return Until(() => Screens.ActiveControllers.Contains((int)pad), "the enrolment of pad " + pad);
        }

        #endregion

        /// <summary>Reads a field of the program, declared on the object's class or a base class.</summary>
        public static T Get<T>(object owner, string field)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null)
                    return (T)info.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<RunningGame> { }
}
