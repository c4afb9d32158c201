/*
 * Checks the pieces of the first level: how file lines become pieces, the ball's landing, jumping
 * and rolling, the view offset, effect tiles' sensor and shared access token, the animation
 * counter, the shape traced from a texture, and changing a material. xUnit builds a new instance
 * for each test, so the constructor reloads Level1 through menu item 0 every time.
 */
using System;
using System.Linq;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PolyGameEngine.GamePieces;
using PolyGameEngine.Tools;
using Xunit;

[Collection("Game")]
public class PieceTests
{
	readonly GameFixture f;

	public PieceTests(GameFixture fixture)
	{
		f = fixture;
		f.Pick(0);
	}

	/// <summary>
	/// Single throws unless the level holds exactly one ball.
	/// </summary>
	CircleUnit Ball { get { return (CircleUnit)f.Game.pieces.Single(p => p is CircleUnit); } }

	[Fact]
	public void LevelLinesBecomePiecesAtTheirSaveLineIndex()
	{
		Assert.Equal(new[] { "CircleUnit", "Tile" }, f.Game.pieces.Take(2).Select(p => p.GetType().Name));
		Assert.Equal(Enumerable.Range(1, f.Game.pieces.Count), f.Game.pieces.Select(p => p.SaveLineIndex));
		Assert.Equal(new Vector2(85, 635), f.Game.pieces[0].originalPosition);
		Assert.Equal("Rubber", f.Game.pieces[0].material.Identifier);
	}

	[Fact]
	public void BallLandsOnATileJumpsOnlyFromTheTileAndRollsWithD()
	{
		// Sixty frames are enough for the ball to fall from Y 635 and rest near 685 on a tile.
		f.Frames(60);
		Assert.InRange(Ball.position.Y, 683f, 687f);
		Assert.True(Ball.canJump);
		f.Press(Keys.Space);
		// Y grows downward, so a jump is a velocity below -300. Once airborne, a second Space must
		// add no upward kick, leaving gravity to raise the velocity.
		Assert.True(Ball.Velocity.Y < -300);
		f.Frames(5);
		Assert.False(Ball.canJump);
		float y = Ball.Velocity.Y;
		f.Press(Keys.Space);
		Assert.True(Ball.Velocity.Y > y);

		// The ball settles for 90 frames, then holding D for 30 frames must move it over 5 units
		// right and spin it clockwise.
		f.Frames(90);
		float x = Ball.position.X;
		f.Hold(Keys.D, 30);
		Assert.True(Ball.position.X > x + 5);
		Assert.True(Ball.body.AngularVelocity > 0);
	}

	[Fact]
	public void ViewFollowsTheBallButNeverPastTheTopLeft()
	{
		f.Frames(1);
		// At X 85 the centring offset would be positive, so it is held at 0. Y centres the ball:
		// on a 1080-high viewport with the ball at 685, the offset is 540 - 685 = -145.
		Assert.Equal(0, GamePiece._ScreenOffset.X);
		Assert.Equal(f.Game.GraphicsDevice.Viewport.Height / 2 - Ball.position.Y, GamePiece._ScreenOffset.Y, 1);
		Ball.position = new Vector2(1400, 600);
		f.Frames(1);
		// Far from the edge, X centres the ball: 960 - 1400 = -440 on a 1920-wide viewport.
		Assert.Equal(f.Game.GraphicsDevice.Viewport.Width / 2 - 1400, GamePiece._ScreenOffset.X, 1);
	}

	[Fact]
	public void EffectTileHoldsThePieceInItsSensorUntilItLeaves()
	{
		var tile = (RectangleEffectTile)f.Game.pieces.First(p => p is RectangleEffectTile);
		Assert.True(tile.effectFixture.IsSensor);
		// Fifty units above the tile lies inside its sensor. The first frame records the piece,
		// and the second hands this tile's instance number the token.
		Ball.position = tile.position + new Vector2(0, -50);
		f.Frames(1);
		Assert.Same(Ball, tile.GamePieceInEffect);
		f.Frames(1);
		Assert.Equal(tile.thisInstance, EffectTile.instanceWithAccess);

		Ball.position = new Vector2(85, 635);
		f.Frames(2);
		// Two frames after the ball leaves, the piece is cleared and the token returns to
		// int.MaxValue, meaning no tile holds it.
		Assert.Null(tile.GamePieceInEffect);
		Assert.Equal(int.MaxValue, EffectTile.instanceWithAccess);
	}

	[Fact]
	public void OnlyOneEffectTileTakesTheAccessToken()
	{
		f.Pick(1);
		f.Press(Keys.W, Keys.W, Keys.Enter);
		var tiles = f.Game.pieces.OfType<EffectTile>().ToArray();
		// Clears the token first so the first request can take it.
		EffectTile.instanceWithAccess = int.MaxValue;
		Assert.True(tiles[0].requestAccess());
		// The holder may ask again and keep the token, while another tile is refused until it
		// stops asking.
		Assert.True(tiles[0].requestAccess());
		Assert.False(tiles[1].requestAccess());
		tiles[1].ShouldRequestAccess = false;
		Assert.True(tiles[1].requestAccess());
		f.Pick(0);
		// Loading another level resets the token.
		Assert.Equal(int.MaxValue, EffectTile.instanceWithAccess);
	}

	[Fact]
	public void AnimatedPieceCyclesItsFiftyPixelFrames()
	{
		var animated = f.Game.pieces.OfType<AnimatedRectangleEffectGamePiece>().Single();
		// A 200-px sheet holds 4 frames of 50 px, shown for 5 updates each: 200 / 50 * 5 = 20.
		Assert.Equal(200 / 50 * 5, animated.counterStop);
		var counter = typeof(AnimatedRectangleEffectGamePiece).GetField("counter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		int start = (int)counter.GetValue(animated);
		for(int i = 0; i < animated.counterStop; i++)
			animated.Update(new GameTime());
		// Exactly counterStop updates wrap the counter back to its start.
		Assert.Equal(start, (int)counter.GetValue(animated));
	}

	[Fact]
	public void TexturePieceShapeFitsTheOpaquePixels()
	{
		var piece = f.Game.pieces.OfType<TextureGamePiece>().Single();
		var parts = piece.body.FixtureList.Select(x => (PolygonShape)x.Shape).ToList();
		Assert.True(parts.Count > 0);
		// The placeholder is a triangle with its apex at the top middle of a 100 px square.
		Assert.InRange(parts.Sum(s => s.Area), 0.5f * 0.95f, 0.5f * 1.05f);
		// The sprite origin is in pixels, so scaling it by 0.01 moves test points from the
		// square's corner into body coordinates.
		Vector2 origin = piece.sprite.Origin * 0.01f;
		// A point is inside a convex part when its cross product with every edge has one sign,
		// whichever way the part winds. With the apex at the top and Y down, (0.5, 0.8) is inside
		// while both top corners are outside.
		Func<Vector2, bool> inside = p => parts.Any(s => s.Vertices.Select((v, i) => Cross(s.Vertices.NextVertex(i) - v, p - v)).All(c => c >= 0) || s.Vertices.Select((v, i) => Cross(s.Vertices.NextVertex(i) - v, p - v)).All(c => c <= 0));
		Assert.True(inside(new Vector2(0.5f, 0.8f) - origin));
		Assert.False(inside(new Vector2(0.1f, 0.1f) - origin));
		Assert.False(inside(new Vector2(0.9f, 0.1f) - origin));
	}

	/// <summary>
	/// The z of the 2D cross product: a = (1, 0) and b = (0, 1) give 1.
	/// </summary>
	static float Cross(Vector2 a, Vector2 b)
	{
		return a.X * b.Y - a.Y * b.X;
	}

	[Fact]
	public void ChangeMaterialSetsTheBodyAndRedrawsTheSprite()
	{
		Tile tile = f.Game.pieces.OfType<Tile>().First();
		// The material's friction and restitution go onto the body, the sprite is redrawn 50 px
		// wide, and the body stays static.
		tile.ChangeMaterial(f.Game.materials[2]);
		Assert.Equal(f.Game.materials[2].Friction, tile.body.Friction);
		Assert.Equal(f.Game.materials[2].Restitution, tile.body.Restitution);
		Assert.Equal(50, tile.drawTexture.Width);
		Assert.Equal(BodyType.Static, tile.bodyType);
	}
}
