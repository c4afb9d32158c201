/*
 * Pairs a texture with the point it is drawn around; without an origin, the texture's centre is
 * used.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PolyGameEngine.Tools
{
    /// <summary>
    /// Struct to hold texture and origin
    /// </summary>
    public struct Sprite
    {
        public Texture2D Texture;
        public Vector2 Origin;

        public Sprite(Texture2D texture, Vector2 origin)
            : this()
        {
            Texture = texture;
            Origin = origin;
        }

        public Sprite(Texture2D sprite)
        {
            Texture = sprite;

            // Example: a 64 by 32 texture gets origin (32, 16).
            Origin = new Vector2(sprite.Width / 2.0f, sprite.Height / 2.0f);
        }
    }

}
