/*
 * Holds one texture with a position, scale, rotation and origin, and keeps a Size rectangle for
 * its scaled bounds. LoadContent must run before Update or Draw, since both read the texture's
 * dimensions.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;


namespace AvatarWorkOut
{
    class Sprite
    {
        public Vector2 Position = new Vector2(0f, 0f);
        public float Scale = .5f;
        public Vector2 Origin = Vector2.Zero;
        public Rectangle Size;
        public string enemyKeyPosition;

        public bool Visible = true;
        public float Rotation = 0f;

        public Texture2D mSpriteTexture;

        // Load a single texture and create the rectangle
        public void LoadContent(ContentManager theContentManager, string theAssetName)
        {
            mSpriteTexture = theContentManager.Load<Texture2D>(theAssetName);
            // Size starts at (0,0), with the texture's dimensions multiplied by Scale and
            // truncated to whole pixels. For example, a 300 by 200 texture at the default 0.5
            // scale gives 150 by 100.
            Size = new Rectangle(0, 0, (int)(mSpriteTexture.Width * Scale), (int)(mSpriteTexture.Height * Scale));
        }

        // Move sprite
        public void Update(GameTime theGameTime, Vector2 theSpeed, Vector2 theDirection)
        {
            // Movement is scaled per axis by the elapsed seconds. For example, direction (1,0)
            // with speed (200,200) over 0.5 s moves X by 100 and leaves Y unchanged.
            Position += theDirection * theSpeed * (float)theGameTime.ElapsedGameTime.TotalSeconds;
            Size = new Rectangle((int)Position.X, (int)Position.Y, (int)(mSpriteTexture.Width * Scale), (int)(mSpriteTexture.Height * Scale));
        }

        // Draw the sprite/texture
        public virtual void Draw(SpriteBatch theSpriteBatch)
        {
            // The whole texture is the source rectangle, and Scale is read here on every draw, so
            // a Scale change shows at once while Size catches up only on the next Update.
            theSpriteBatch.Draw(mSpriteTexture, Position, new Rectangle(0, 0, mSpriteTexture.Width, mSpriteTexture.Height), Color.White, Rotation, Origin, Scale, SpriteEffects.None, 0);
        }


    }
}
