/*
 * Checks that the level editor writes placed and removed tiles back to the level file. The test
 * copies Level2 to a scratch file and opens it in the editor. It turns on the debug view, turns
 * the mouse wheel, then left-clicks to add a tile and right-clicks to remove one. It saves through
 * the Escape menu and reloads the file to check both changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PolyGameEngine.GamePieces;
using PolyGameEngine.Tools;
using Xunit;

[Collection("Game")]
public class EditorTests
{
	readonly GameFixture f;

	public EditorTests(GameFixture fixture)
	{
		f = fixture;
	}

	[Fact]
	public void PlacedAndRemovedTilesAreWrittenBackAndLoadedAgain()
	{
		string file = Path.Combine(f.Game.LevelsFolder, "EditorTest.txt");
		File.Copy(Path.Combine(f.Game.LevelsFolder, "Level2.txt"), file, true);
		string[] lines = File.ReadAllLines(file);
		// This is the tile the right-click at (520, 370) should remove. The click and its saved
		// coordinates differ by 15 on each axis, just as the click at (220, 120) should give a
		// tile at (235, 135).
		int removedLine = Array.FindIndex(lines, l => l.Contains(" 535 385 "));
		try{
			f.Game.chosenLevel = "EditorTest";
			f.Pick(3);
			Assert.Equal(GameState.Edit, PhysicsGame.gamestate);
			Assert.Equal("EditorTest", f.Game.levelName);
			Vector2 ball = f.Game.pieces[0].position;
			// Tab turns on the debug view and must leave the ball where it was.
			f.Press(Keys.Tab);
			Assert.True(f.Game.viewDebug);
			Assert.Equal(ball, f.Game.pieces[0].position);

			FieldInfo scroll = typeof(Mouse).GetField("ScrollY", BindingFlags.NonPublic | BindingFlags.Static);
			// Adds 120 to MonoGame's private wheel value, and the next frame lets the game read
			// the change.
			scroll.SetValue(null, (int)scroll.GetValue(null) + 120);
			f.Frames(1);
			f.Click(220, 120, 1);
			f.Click(520, 370, 3);

			f.Press(Keys.Escape);
			f.Press(Keys.W, Keys.W, Keys.Enter);
			Assert.Equal(GameState.Edit, PhysicsGame.gamestate);

			f.Game.LoadLevel("EditorTest", false);
			// One tile is removed and one is added, so the count stays one less than the file's
			// lines.
			Assert.Equal(lines.Length - 1, f.Game.pieces.Count);
			GamePiece placed = f.Game.pieces.Last();
			Assert.Equal(new[] { "Tile", "Steel", "Tile" }, new[] { placed.GetType().Name, placed.material.Identifier, placed.GPID });
			Assert.Equal(new Vector2(235, 135), placed.originalPosition);
			// The new tile is saved on a line appended after the last one.
			Assert.Equal(lines.Length, placed.SaveLineIndex);
			Assert.DoesNotContain(f.Game.pieces, p => p.SaveLineIndex == removedLine);
			// The removed tile's line is left as an empty string rather than deleted, so every
			// other piece keeps its line index.
			Assert.Equal("", File.ReadAllLines(file)[removedLine]);
		}finally{
			// The debug view is reset and the copy deleted even on failure, because the other
			// tests share this game and Level Select expects only Level1 and Level2.
			f.Game.viewDebug = false;
			File.Delete(file);
		}
	}
}
