using PolyGameEngine.Tools;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;
using FarseerPhysics.Dynamics;
using PolyGameEngine.GamePieces.Common;




namespace PolyGameEngine.GamePieces
{
    /// <summary>
    /// This class is similar to the RectangleEffectTile class, the difference being that this class uses a spritesheet for anmiations on the effect class
    /// </summary>
    public class AnimatedRectangleEffectGamePiece : RectangleEffectTile
    {

        int counter = 0;
        public int counterStop, divideBy;
        Texture2D Spritesheet;

        #region Functions

        public AnimatedRectangleEffectGamePiece(PhysicsGame PhysicsGame, World World, Material Material, Vector2 Position, Vector2 EffectOffset, float Rotation, Texture2D SpriteSheet, int speed, float DrawingDepth, int saveLineIndex, string GPID)
            : base(PhysicsGame, World, Material, Position, Rotation, EffectOffset, 50, 50, 50, 50, DrawingDepth, saveLineIndex, GPID)
        {
            this.Spritesheet = SpriteSheet;            
            // One frame is 50 pixels wide and lasts speed updates, so a 200-pixel sheet with speed
            // 3 gives 4 * 3 = 12 updates per cycle.
            this.counterStop = this.Spritesheet.Width / 50 * speed;
            this.divideBy = speed;
        }

        /// <summary>
        /// GamePiece.Initialize turns continuous collision off, so it is turned back on after it.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.body.IgnoreCCD = false;
        }

        public override void Effect()
        {
            base.Effect();
        }

        public override void Update(GameTime gameTime)
        {
            // counter runs from 0 to counterStop - 1 and then wraps to 0.
            if (++counter >= counterStop)
                counter = 0;

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // counter / divideBy gives the frame index, e.g. counter 7 with speed 3 gives frame 2
            // at x = 100. A speed of 0 would divide by zero.
            Rectangle FrameSize = new Rectangle(50 * (counter / divideBy), 0, 50, 50);
            // The 50x50 frame is rotated about its centre.
            Vector2 FrameOrigin = new Vector2(25, 25);
            spriteBatch.Draw(Spritesheet, this.position + GamePiece._ScreenOffset, FrameSize, Color.White, rotation, FrameOrigin, 1f, SpriteEffects.None, drawingDepth);
        }

        #endregion

    }

}
