/*
 * A static rectangular piece: the constructor attaches one rectangle fixture of the given pixel
 * size, centred on the body, makes the body static and hooks the base collision handlers to that
 * fixture. The shorter constructors default to a 50 by 50 tile at depth 0, one of them at the
 * origin with no rotation.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
using PolyGameEngine.Tools;
using PolyGameEngine.GamePieces.Common;

namespace PolyGameEngine.GamePieces
{
	public class Tile : GamePiece
	{
		public Tile (PhysicsGame PhysicsGame, World World, Material Material, Vector2 Position, float Rotation, int Width, int Height, float DrawingDepth, int saveLineIndex, string GPID)
			: base(PhysicsGame, World, Material,  Position, Rotation, DrawingDepth, saveLineIndex, GPID)
		{
			// Runs after the base constructor and before Initialize, so the fixture exists when
			// the sprite is built from it; width and height are full sizes converted to sim units,
			// with density 1.
			FixtureFactory.AttachRectangle(ConvertToSim(Width), ConvertToSim(Height), 1, Vector2.Zero, body);
			bodyType = BodyType.Static;
			friction = Material.Friction;
			restitution = Material.Restitution;
			// Only this first fixture gets the handlers; being virtual, subclasses can override
			// what they do.
			defaultFixture.OnCollision += HandleDefaultCollision;
			defaultFixture.OnSeparation += HandleDefaultAfterCollision;
		}
		
		public Tile (PhysicsGame PhysicsGame, World World, Material Material, Vector2 Position, float Rotation, int saveLineIndex, string GPID)
			: this(PhysicsGame, World, Material, Position, Rotation, 50, 50, 0, saveLineIndex, GPID){}
		public Tile (PhysicsGame PhysicsGame, World World, Material Material, int saveLineIndex, string GPID)
			: this(PhysicsGame, World, Material, Vector2.Zero, 0, 50, 50, 0, saveLineIndex, GPID){}
		
	}
}
