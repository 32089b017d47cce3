using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AvatarWorkOut
{
    /// <summary>
    /// A popup that shows a message over the dimmed screens beneath it. Select (A, Start, Space,
    /// Enter) raises Accepted, cancel (B, Escape) raises Cancelled; either closes it.
    /// </summary>
    public class MessageBoxScreen : GameScreen
    {
        #region Fields

        public string message;

        // A press answers the box; the answer is raised when the button is released.
        private bool answered;
        private bool accepted;

        private const string usageText = "A / Enter = ok     B / Esc = cancel";

        #endregion

        #region Events

        public event EventHandler<EventArgs> Accepted;
        public event EventHandler<EventArgs> Cancelled;

        #endregion

        #region Initialization

        public MessageBoxScreen(string message)
        {
            this.message = message;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        #endregion

        #region Handle Input

        public override void HandleInput(InputState input)
        {
            if (!answered)
            {
                if (input.MenuSelect)
                    accepted = true;
                else if (input.MenuCancel)
                    accepted = false;
                else
                    return;
                answered = true;
            }

            // The answer is given once the button is let go, so the screen beneath does not
            // read the same press.
            if (input.IsButtonHeld(Buttons.A) || input.IsButtonHeld(Buttons.B) || input.IsButtonHeld(Buttons.Start))
                return;

            answered = false;
            EventHandler<EventArgs> handler = accepted ? Accepted : Cancelled;
            if (handler != null)
                handler(this, EventArgs.Empty);

            ExitScreen();
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darken the screens beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textPosition = (viewportSize - font.MeasureString(message)) / 2;
            Vector2 usagePosition = (viewportSize - font.MeasureString(usageText) * 0.7f) / 2 + new Vector2(0, 60);

            Color color = Color.White * (TransitionAlpha / 255f);

            spriteBatch.Begin();
            spriteBatch.DrawString(font, message, textPosition, color);
            spriteBatch.DrawString(font, usageText, usagePosition, color, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0);
            spriteBatch.End();
        }

        #endregion
    }
}
