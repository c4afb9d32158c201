/*
 * Drives the shared game through its main menu with the fixture's key presses and checks the state
 * each choice leads to. Items are picked by index: 0 Play, 1 Level Select, 2 About, 4 Help and 5
 * Exit. Each test begins with Pick, which unloads any level and returns to the menu. The one
 * exception is the static game state, which must be put back to Menu after a test reaches Close.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PolyGameEngine.GamePieces;
using PolyGameEngine.Tools;
using Xunit;

[Collection("Game")]
public class MenuTests
{
	readonly GameFixture f;

	public MenuTests(GameFixture fixture)
	{
		f = fixture;
	}

	[Fact]
	public void StartIsFullScreenWithTheMenuItsFontAndEveryCue()
	{
		Assert.True(f.Game.graphics.IsFullScreen);
		// In full screen the back buffer takes the desktop display mode's width.
		Assert.Equal(GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width, f.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
		Assert.NotNull(f.Game.Fonts[0]);
		Assert.NotNull(f.Game.mainMenu);
		foreach(string cue in new[] { "Pauseloop", "RollLoop", "Trampoline", "Menu Switch", "Menu Select", "Jump", "Track1intro", "Track1loop", "Track2intro", "Track2loop", "Track3intro", "Track3loop", "WoodImpact", "SteelImpact", "RubberImpact", "PlasticImpact", "Teleport", "SandImpact", "WaterLeave" })
			Assert.NotNull(AudioMan.GetCue(cue));
	}

	[Fact]
	public void PlayLoadsTheFirstLevelAndMovesFromTheIntroToItsLoop()
	{
		f.Pick(0);
		Assert.Equal(GameState.Play, PhysicsGame.gamestate);
		Assert.Equal("Level1", f.Game.levelName);
		// The first line of a level file makes no piece, so pieces number one less than the lines.
		Assert.Equal(File.ReadAllLines(Path.Combine(f.Game.LevelsFolder, "Level1.txt")).Length - 1, f.Game.pieces.Count);
		// Right after loading, iLoop is 1 while the intro plays, and 30 frames later it is 0 for
		// the loop.
		Assert.Equal(1, AudioMan.iLoop);
		f.Frames(30);
		Assert.Equal(0, AudioMan.iLoop);
	}

	[Fact]
	public void LevelSelectListsTheFilesAndPlaysTheChosenOne()
	{
		f.Pick(1);
		Assert.Equal(GameState.LevelSelect, PhysicsGame.gamestate);
		// Levels are listed in order as file names without their extension, so the scratch file
		// from EditorTests must already be gone.
		Assert.Equal(new[] { "Level1", "Level2" }, f.Game.levelSelect.levels);
		f.Press(Keys.W, Keys.W, Keys.S, Keys.Enter);
		Assert.Equal(GameState.Play, PhysicsGame.gamestate);
		Assert.Equal("Level2", f.Game.levelName);
		Assert.Contains(f.Game.pieces, p => p is CircleUnit);
	}

	[Theory]
	[InlineData(1, GameState.LevelSelect)]
	[InlineData(2, GameState.About)]
	[InlineData(4, GameState.Help)]
	public void EscapeGoesBackToTheMenu(int item, GameState screen)
	{
		f.Pick(item);
		Assert.Equal(screen, PhysicsGame.gamestate);
		// The cursor is moved down and back before Escape, so going back is checked after
		// navigation too.
		f.Press(Keys.S, Keys.W);
		f.Press(Keys.Escape);
		Assert.Equal(GameState.Menu, PhysicsGame.gamestate);
	}

	[Fact]
	public void PauseResumesPlayOrLeavesTheLevel()
	{
		f.Pick(0);
		f.Press(Keys.Escape);
		Assert.Equal(GameState.Pause, PhysicsGame.gamestate);
		// Pausing also pauses the audio.
		Assert.True(AudioMan.getPause());
		// In the pause menu, W, W, Enter resumes. W, W, S, Enter leaves for the menu and drops
		// both the pieces and the physics world.
		f.Press(Keys.W, Keys.W, Keys.Enter);
		Assert.Equal(GameState.Play, PhysicsGame.gamestate);

		f.Press(Keys.Escape);
		f.Press(Keys.W, Keys.W, Keys.S, Keys.Enter);
		Assert.Equal(GameState.Menu, PhysicsGame.gamestate);
		Assert.Empty(f.Game.pieces);
		Assert.Null(f.Game.world);
	}

	[Fact]
	public void ExitClosesFromTheMenuAndThePauseMenu()
	{
		f.Pick(0);
		f.Press(Keys.Escape);
		// W, W, S, S in the pause menu lands on Exit.
		f.Press(Keys.W, Keys.W, Keys.S, Keys.S);
		f.Press(Keys.Enter);
		Assert.Equal(GameState.Close, PhysicsGame.gamestate);

		// Close is undone by hand, unloading and returning to the menu before Pick. The state is
		// reset again at the end so later tests don't start in Close.
		f.Game.UnloadLevel();
		PhysicsGame.ChangeGameState(GameState.Menu);
		f.Frames(1);
		f.Pick(5);
		Assert.Equal(GameState.Close, PhysicsGame.gamestate);
		PhysicsGame.ChangeGameState(GameState.Menu);
	}
}
