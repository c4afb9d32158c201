/*
 * Calls static helpers directly, without menus: the force-at-angle math, InputMan's press and
 * release edges, and AudioMan's music stack. Keys go into the fixture's list because InputMan
 * reads MonoGame's keyboard state.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using PolyGameEngine.Tools;
using Xunit;

[Collection("Game")]
public class PublicCallTests
{
	readonly GameFixture f;

	public PublicCallTests(GameFixture fixture)
	{
		f = fixture;
	}

	[Fact]
	public void ForceAtAngleBlendsWithinEachQuadrant()
	{
		// The angle runs clockwise from up with Y down, and the force is split linearly within
		// each quadrant. At 45° that gives (5, -5) rather than about 7.07 each. 720° wraps to
		// straight up.
		Assert.Equal(new Vector2(5, -5), MyMathClass.CalculateForceAtAngle(10, MathHelper.ToRadians(45)));
		Assert.Equal(new Vector2(5, 5), MyMathClass.CalculateForceAtAngle(10, MathHelper.ToRadians(135)));
		Assert.Equal(new Vector2(-10, 0), MyMathClass.CalculateForceAtAngle(10, MathHelper.ToRadians(-90)));
		Assert.Equal(new Vector2(0, -10), MyMathClass.CalculateForceAtAngle(10, MathHelper.ToRadians(720)));
	}

	[Fact]
	public void PressAndReleaseHoldForOneUpdateOnly()
	{
		// OnPress is true only on the first Update that sees the key, while IsKeyDown stays true.
		// OnRelease is true only on the first Update after the key is gone.
		f.keys.Add(Keys.A);
		InputMan.Update();
		Assert.True(InputMan.OnPress(Keys.A));
		InputMan.Update();
		Assert.False(InputMan.OnPress(Keys.A));
		Assert.True(InputMan.IsKeyDown(Keys.A));
		f.keys.Remove(Keys.A);
		InputMan.Update();
		Assert.True(InputMan.OnRelease(Keys.A));
		InputMan.Update();
		Assert.False(InputMan.OnRelease(Keys.A));
	}

	[Fact]
	public void PopMusicGoesBackToThePushedUnderneath()
	{
		// Reads the private music cue of AudioMan's hidden instance.
		object audio = typeof(AudioMan).GetField("audioManager", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		FieldInfo music = typeof(AudioMan).GetField("musicCue", BindingFlags.NonPublic | BindingFlags.Instance);
		AudioMan.PlayMusic("Track1loop");
		AudioMan.PushMusic("Pauseloop");
		Assert.Equal("Pauseloop", ((Cue)music.GetValue(audio)).Name);
		AudioMan.PopMusic();
		Assert.Equal("Track1loop", ((Cue)music.GetValue(audio)).Name);
		// A second pop with nothing pushed leaves no cue. StopMusic keeps the shared game silent
		// for later tests.
		AudioMan.PopMusic();
		Assert.Null(music.GetValue(audio));
		AudioMan.StopMusic();
	}
}
