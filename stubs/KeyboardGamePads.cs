// Stand-in for two Xbox controllers: once the game has started SDL, it attaches two SDL virtual game
// controllers (pads One and Two), and each frame sets their buttons and triggers from the keyboard,
// so MonoGame's own GamePad reads them as the game expects. Pad One: A, B, X, Y keys, Enter = Start,
// Backspace = Back, arrow keys = D-pad, Q / E = shoulders, Z / C = triggers; pad Two: the same keys
// with Shift held. Tests press, release and disconnect pads through the same component.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Stubs
{
    public class KeyboardGamePads : GameComponent
    {
        private const string SdlLibrary = "libSDL2-2.0.so.0";
        private const int GameControllerType = 1, AxisCount = 6, ButtonCount = 15, LeftTriggerAxis = 4, RightTriggerAxis = 5;

        [DllImport(SdlLibrary)] private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SdlLibrary)] private static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(SdlLibrary)] private static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SdlLibrary)] private static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(SdlLibrary)] private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SdlLibrary)] private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        /// <summary>SDL's button numbers for a virtual game controller.</summary>
        private static readonly Dictionary<Buttons, int> sdlButtons = new Dictionary<Buttons, int>
        {
            { Buttons.A, 0 }, { Buttons.B, 1 }, { Buttons.X, 2 }, { Buttons.Y, 3 }, { Buttons.Back, 4 },
            { Buttons.Start, 6 }, { Buttons.LeftShoulder, 9 }, { Buttons.RightShoulder, 10 },
            { Buttons.DPadUp, 11 }, { Buttons.DPadDown, 12 }, { Buttons.DPadLeft, 13 }, { Buttons.DPadRight, 14 }
        };

        private static readonly Dictionary<Buttons, Keys> keys = new Dictionary<Buttons, Keys>
        {
            { Buttons.A, Keys.A }, { Buttons.B, Keys.B }, { Buttons.X, Keys.X }, { Buttons.Y, Keys.Y },
            { Buttons.Start, Keys.Enter }, { Buttons.Back, Keys.Back },
            { Buttons.DPadUp, Keys.Up }, { Buttons.DPadDown, Keys.Down }, { Buttons.DPadLeft, Keys.Left },
            { Buttons.DPadRight, Keys.Right }, { Buttons.LeftShoulder, Keys.Q }, { Buttons.RightShoulder, Keys.E },
            { Buttons.LeftTrigger, Keys.Z }, { Buttons.RightTrigger, Keys.C }
        };

        private readonly IntPtr[] joysticks = new IntPtr[2];
        private readonly int[] deviceIndices = { -1, -1 };
        private readonly HashSet<Buttons>[] held = { new HashSet<Buttons>(), new HashSet<Buttons>() };

        public KeyboardGamePads(Game game) : base(game) { }

        public override void Initialize()
        {
            base.Initialize();
            Connect(PlayerIndex.One);
            Connect(PlayerIndex.Two);
        }

        /// <summary>Attaches the pad (One or Two); MonoGame sees it from the next SDL events on.</summary>
        public void Connect(PlayerIndex pad)
        {
            int slot = (int)pad;
            if (joysticks[slot] != IntPtr.Zero)
                return;
            deviceIndices[slot] = SDL_JoystickAttachVirtual(GameControllerType, AxisCount, ButtonCount, 0);
            joysticks[slot] = SDL_JoystickOpen(deviceIndices[slot]);
        }

        /// <summary>Detaches the pad, as if its cable were pulled.</summary>
        public void Disconnect(PlayerIndex pad)
        {
            int slot = (int)pad;
            if (joysticks[slot] == IntPtr.Zero)
                return;
            SDL_JoystickClose(joysticks[slot]);
            SDL_JoystickDetachVirtual(deviceIndices[slot]);
            joysticks[slot] = IntPtr.Zero;
            // Device indices of the pads attached after this one move down by one.
            for (int i = 0; i < deviceIndices.Length; i++)
                if (deviceIndices[i] > deviceIndices[slot])
                    deviceIndices[i]--;
            deviceIndices[slot] = -1;
        }

        /// <summary>Holds a button down until Release, whatever the keyboard says.</summary>
        public void Press(PlayerIndex pad, Buttons button)
        {
            held[(int)pad].Add(button);
        }

        public void Release(PlayerIndex pad, Buttons button)
        {
            held[(int)pad].Remove(button);
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState keyboard = Keyboard.GetState();
            bool shift = keyboard.IsKeyDown(Keys.LeftShift) || keyboard.IsKeyDown(Keys.RightShift);
            for (int slot = 0; slot < joysticks.Length; slot++)
            {
                if (joysticks[slot] == IntPtr.Zero)
                    continue;
                bool keyboardDrivesPad = shift == (slot == 1);
                foreach (KeyValuePair<Buttons, Keys> pair in keys)
                {
                    bool down = held[slot].Contains(pair.Key) || (keyboardDrivesPad && keyboard.IsKeyDown(pair.Value));
                    if (pair.Key == Buttons.LeftTrigger || pair.Key == Buttons.RightTrigger)
                        SDL_JoystickSetVirtualAxis(joysticks[slot], pair.Key == Buttons.LeftTrigger ? LeftTriggerAxis : RightTriggerAxis,
                            down ? short.MaxValue : (short)0);
                    else
                        SDL_JoystickSetVirtualButton(joysticks[slot], sdlButtons[pair.Key], (byte)(down ? 1 : 0));
                }
            }
            base.Update(gameTime);
        }
    }
}
