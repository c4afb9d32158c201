/*
 * Builds a rectangular frame around a play area of the given pixel size. One body centred on the
 * area carries four 10-pixel-thick rectangle fixtures for the top, bottom, left and right edges,
 * and each gets a texture made from its shape. Contact handlers on all four fixtures remember when
 * an instance of a Unit subclass touches the frame, and when it leaves they clear that unit's
 * canJump. Draw places the four textures at fixed pixel positions shifted by the shared screen
 * offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PolyGameEngine.Tools;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Common.Decomposition;
using PolyGameEngine.GamePieces;
using PolyGameEngine.GamePieces.Common;

namespace PolyGameEngine.LevelTools
{
    public class Border : DrawableGameComponent
    {
        PhysicsGame game;
        World world;
        Body border;
        public Fixture ColidingFixture;
        Texture2D TopSprite, BottomSprite, LeftSprite, RightSprite;
        Vector2 size;
        Vector2 screenOffset { get { return GamePiece._ScreenOffset; } }
        SpriteBatch sb;
        /// <summary>
        /// One flag shared by all four edges; any Unit contact sets it and the next separation
        /// clears it, so contacts on two edges at once are not counted separately.
        /// </summary>
        bool colidedWithBorder = false;

        public Border(PhysicsGame Game, World World, Vector2 Size, Texture2D Texture) : base(Game) {
            game = Game;
            world = World;
            sb = Game.spriteBatch;
            size = Size;
            // The fixture offsets below are relative to this centre; for a Size of (800, 600) the
            // body sits at (400, 300) and the top strip is centred 295 pixels above it, so it
            // spans y 0 to 10.
            border = BodyFactory.CreateBody(World, ConvertUnits.ToSimUnits(Size / 2));
            border.CollisionCategories = Category.All;
            border.CollidesWith = Category.All;

            FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(Size.X), ConvertUnits.ToSimUnits(10), 1, ConvertUnits.ToSimUnits(new Vector2(0, -(Size.Y / 2 - 5))), border);
            TopSprite = Game.assetcreator.TextureFromShape(border.FixtureList[0].Shape, new Material(Texture,"Border"), Color.White, 2);

            FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(Size.X), ConvertUnits.ToSimUnits(10), 1, ConvertUnits.ToSimUnits(new Vector2(0, Size.Y / 2 - 5)), border);
            BottomSprite = Game.assetcreator.TextureFromShape(border.FixtureList[1].Shape, new Material(Texture, "Border"), Color.White, 2);

            // The side strips are Size.Y - 10 tall and centred vertically, so for a height of 600
            // they span y 5 to 595.
            FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(10), ConvertUnits.ToSimUnits(Size.Y - 10), 1, ConvertUnits.ToSimUnits(new Vector2(-(Size.X / 2 - 5), 0)), border);
            LeftSprite = Game.assetcreator.TextureFromShape(border.FixtureList[2].Shape, new Material(Texture, "Border"), Color.White, 2);

            FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(10), ConvertUnits.ToSimUnits(Size.Y - 10), 1, ConvertUnits.ToSimUnits(new Vector2(Size.X / 2 - 5, 0)), border);
            RightSprite = Game.assetcreator.TextureFromShape(border.FixtureList[3].Shape, new Material(Texture, "Border"), Color.White, 2);

            // Indices 0 to 3 follow the order the rectangles were attached: top, bottom, left,
            // right.
            border.FixtureList[0].OnCollision += HandleBorderCollision;
            border.FixtureList[1].OnCollision += HandleBorderCollision;
            border.FixtureList[2].OnCollision += HandleBorderCollision;
            border.FixtureList[3].OnCollision += HandleBorderCollision;

            border.FixtureList[0].OnSeparation += HandleAfterBorderCollision;
            border.FixtureList[1].OnSeparation += HandleAfterBorderCollision;
            border.FixtureList[2].OnSeparation += HandleAfterBorderCollision;
            border.FixtureList[3].OnSeparation += HandleAfterBorderCollision;

        }

        protected override void Dispose(bool disposing) {
            if (disposing) {                
                base.Dispose(disposing);
            }
        }

        public bool HandleBorderCollision(Fixture border, Fixture colider, Contact contact) {

            // IsSubclassOf is false for the Unit type itself, so only instances of derived types
            // are recorded; the handler returns true in every case, so the contact is never
            // cancelled.
            if (colider.UserData != null && colider.UserData.GetType().IsSubclassOf(typeof(Unit))) {
                ColidingFixture = colider;
                colidedWithBorder = true;
            }

            return true;
        }

        public void HandleAfterBorderCollision(Fixture border, Fixture colider) {
            if (colider.UserData != null && colider.UserData.GetType().IsSubclassOf(typeof(Unit))
                                    && colidedWithBorder) {

                colidedWithBorder = false;
                ((Unit)colider.UserData).canJump = false;
                ColidingFixture = null;
            }
        }

        /// <summary>
        /// Draws into the game's SpriteBatch without calling Begin or End, so it must be called
        /// while a batch is open.
        /// </summary>
        public override void Draw(GameTime gameTime) {

            sb.Draw(TopSprite, new Vector2(0, 0) + screenOffset, Color.White);
            sb.Draw(BottomSprite, new Vector2(0, size.Y - 10) + screenOffset, Color.White);
            sb.Draw(LeftSprite, new Vector2(0, 10) + screenOffset, Color.White);
            sb.Draw(RightSprite, new Vector2(size.X - 10, 10) + screenOffset, Color.White);
            base.Draw(gameTime);     
        }
    }
}
