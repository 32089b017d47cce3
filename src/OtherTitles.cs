using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AvatarWorkOut
{
    /// <summary>
    /// Popup with the picture of the studio's other titles, opened with Back from the main menu
    /// and the pause menu. B, Back or Escape closes it.
    /// </summary>
    public class OtherTitles : GameScreen
    {
        private ContentManager content;
        private Sprite Titles;
        private bool closing;

        public OtherTitles()
        {
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.3);
            TransitionOffTime = TimeSpan.FromSeconds(0.3);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Titles = new Sprite();
            Titles.Scale = 1.0f;
            Titles.LoadContent(content, "OtherTitles");
            Titles.Position = new Vector2((viewport.Width - Titles.mSpriteTexture.Width) / 2,
                                          (viewport.Height - Titles.mSpriteTexture.Height) / 2);
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void HandleInput(InputState input)
        {
            // Back is held when the screen opens, so only a new press closes it.
            if (input.MenuCancel || input.IsNewButtonPress(Buttons.Back))
                closing = true;

            // It leaves once the button is let go, so the screen beneath does not read the same
            // press.
            if (closing && !input.IsButtonHeld(Buttons.B) && !input.IsButtonHeld(Buttons.Back))
                ExitScreen();
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            spriteBatch.Draw(Titles.mSpriteTexture, Titles.Position, Color.White * (TransitionAlpha / 255f));
            spriteBatch.End();
        }
    }
}
