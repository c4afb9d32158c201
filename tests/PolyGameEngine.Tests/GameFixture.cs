using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using PolyGameEngine;
using PolyGameEngine.MenuSystem;
using PolyGameEngine.Tools;
using Xunit;

/// <summary>
/// The one Game1 that the tests step frame by frame (MonoGame runs one game a process), with keys
/// put into MonoGame's own keyboard state and the mouse moved and pressed on the X display.
/// </summary>
public class GameFixture : IDisposable
{
	public Game1 Game = new Game1();
	public readonly List<Keys> keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	public GameFixture()
	{
		Frames(2);
	}

	public void Frames(int count)
	{
		for(int i = 0; i < count; i++)
			Game.RunOneFrame();
	}

	public void Press(params Keys[] sequence)
	{
		foreach(Keys key in sequence){
			keys.Add(key);
			Frames(1);
			keys.Remove(key);
			Frames(1);
		}
	}

	public void Hold(Keys key, int frames)
	{
		keys.Add(key);
		Frames(frames);
		keys.Remove(key);
	}

	/// <summary>
	/// Back to the main menu with no level, then S until the item is highlighted and Enter.
	/// </summary>
	public void Pick(int item)
	{
		Game.UnloadLevel();
		PhysicsGame.ChangeGameState(GameState.Menu);
		Frames(1);
		FieldInfo current = typeof(MainMenu).GetField("currentItem", BindingFlags.NonPublic | BindingFlags.Instance);
		while((int)current.GetValue(Game.mainMenu) != item)
			Press(Keys.S);
		Press(Keys.Enter);
	}

	/// <summary>
	/// Presses and releases a button at a point of the window; moving the pointer again makes SDL
	/// read the buttons anew, since these frames pump no events.
	/// </summary>
	public void Click(int x, int y, int button)
	{
		foreach(string action in new[] { "mousedown", "mouseup" }){
			Mouse.SetPosition(x, y);
			Process.Start("xdotool", action + " " + button).WaitForExit();
			Mouse.SetPosition(x, y);
			Frames(1);
		}
	}

	public void Dispose()
	{
		Game.Dispose();
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
