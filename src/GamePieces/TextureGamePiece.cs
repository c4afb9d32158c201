/*
 * Turns the outline of a texture's pixels into a physics shape and attaches it to the body. The
 * pixel data is traced into one polygon, re-centred on its centroid, split into convex pieces,
 * scaled to simulation units and attached as a compound polygon. The sprite's origin is moved so
 * the drawn image stays aligned with that shape. Collision handling is then moved from the new
 * fixtures to the body, and Initialize later sets the user data and starting rotation.
 */
#region Using Statements

using System.Collections.Generic;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PolyGameEngine.Tools;
using PolyGameEngine.GamePieces.Common;
#endregion

namespace PolyGameEngine.GamePieces {
    public class TextureGamePiece : GamePiece {
        Vertices verts;
        public BreakableBody b;

        /// <summary>
        /// Creates new Texture GamePiece
        /// </summary>
        /// <param name="PhysicsGame"></param>
        /// <param name="World"></param>
        /// <param name="Material"></param>
        /// <param name="ShapeTexture"></param>
        /// <param name="Position"></param>
        /// <param name="Rotation"></param>
        /// <param name="DrawingDepth"></param>
        /// <param name="saveLineIndex"></param>
        /// <param name="GPID"></param>
        public TextureGamePiece(PhysicsGame PhysicsGame, World World, Material Material, Texture2D ShapeTexture, Vector2 Position, float Rotation, float DrawingDepth, int saveLineIndex, string GPID)
            : base(PhysicsGame, World, Material, Position, Rotation, DrawingDepth, saveLineIndex, GPID) {

            sprite = new Sprite(ShapeTexture);

            // One uint per pixel, and the texture width passed to CreatePolygon lets it map each
            // index back to its row.
            uint[] data = new uint[ShapeTexture.Width * ShapeTexture.Height];
            ShapeTexture.GetData(data);
            verts = PolygonTools.CreatePolygon(data, ShapeTexture.Width, false);
            friction = 10f;
            restitution = -0.2f;
            // For a centroid at (32, 16) the shape is shifted by (-32, -16) so the centroid sits
            // at the body origin, and the sprite origin becomes (32, 16) so the texture is drawn
            // around that same point.
            Vector2 centroid = -verts.GetCentroid(); //this is used to center the shape on its centroid
            verts.Translate(ref centroid);
            sprite.Origin = -centroid;
            List<Vertices> vertsList = BayazitDecomposer.ConvexPartition(verts);
            Vector2 vertScale = new Vector2(ConvertUnits.ToSimUnits(1));

            foreach (Vertices v in vertsList) {
                v.Scale(ref vertScale);
            }

            FixtureFactory.AttachCompoundPolygon(vertsList, 1f, body);

            // Runs after the fixtures exist and clears any handlers on each of them, so the
            // default handlers are attached only through the body.
            foreach(Fixture f in body.FixtureList){
                f.OnCollision = null;
                f.OnSeparation = null;
            }
            body.OnCollision += HandleDefaultCollision;
            body.OnSeparation += HandleDefaultAfterCollision;
        }
        public override void Initialize() {
            userData = this;
            rotation = initialRotation;
        }

    }
}
