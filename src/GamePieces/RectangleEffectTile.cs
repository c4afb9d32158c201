/*
 * Builds an effect tile whose body gains a second rectangle, sized and offset separately from the
 * tile and made a sensor, so it reports overlaps without pushing bodies apart; its overlaps and
 * separations go to the base class's default effect handlers.
 */
#region Using Statements
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PolyGameEngine.Tools;
using PolyGameEngine.GamePieces.Common;
#endregion

namespace PolyGameEngine.GamePieces {
    public class RectangleEffectTile : EffectTile {
        /// <summary>
        /// Reads index 1 of the body's fixture list, and the constructor relies on this being the
        /// rectangle it attaches there, so it is only meaningful after that attach.
        /// </summary>
        public Fixture effectFixture { get { return body.FixtureList[1]; } }

        public RectangleEffectTile(PhysicsGame PhysicsGame, World World, Material Material, Vector2 Position, float Rotation, Vector2 EffectOffset, int Width, int Height, int EffectWidth, int EffectHeight, float DrawingDepth, int saveLineIndex, string GPID) :
            base(PhysicsGame, World, Material, Position, Rotation, Width, Height, DrawingDepth, saveLineIndex, GPID) {

            FixtureFactory.AttachRectangle(ConvertToSim(EffectWidth), ConvertToSim(EffectHeight), 1f, ConvertToSim(EffectOffset), body);
            effectFixture.IsSensor = true;
            effectFixture.OnCollision += HandleDefaultEffect;
            effectFixture.OnSeparation += HandleDefaultAfterEffect;
        }

        public override void Effect() {

        }


    }

}
