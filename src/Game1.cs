/*
 * Builds the menus and material list, wires menu events to level loading, and on each frame
 * updates and draws the screen that `gamestate` selects. `LoadLevel` reads a level file into a
 * fresh World, a `Border` and a list of pieces, all registered as game components. `SaveLevel`
 * writes them back, each piece on its own line. In Play the World is stepped each frame and the
 * screen offset follows the first `Unit` piece. In Edit the pieces are disabled, and mouse clicks
 * add or remove tiles and rewrite the file at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.DebugViewXNA;
using PolyGameEngine.GamePieces;
using PolyGameEngine.GamePieces.Common;
using PolyGameEngine.LevelTools;
using PolyGameEngine.MenuSystem;
using PolyGameEngine.Tools;

namespace PolyGameEngine
{
	/// <summary>
	/// Creates the menus and runs the screen of the current GameState; plays and edits the levels,
	/// text files in Content/Levels: line 0 "Border MATERIAL WIDTH HEIGHT", then one piece a line,
	/// "CLASS MATERIAL X Y ROTATION GPID", its line index its SaveLineIndex.
	/// </summary>
	public class Game1 : PhysicsGame
	{
		public MainMenu mainMenu;
		public LevelSelect levelSelect;
		public About about;
		public Help help;
		public PauseMenu pauseMenu;
		public Material[] materials;
		public World world;
		public Border border;
		public List<GamePiece> pieces = new List<GamePiece>();
		public string levelName, chosenLevel;
		Material borderMaterial;
		/// <summary>
		/// Index into `materials` for the next placed tile; `UpdateEditor` keeps it in 0 to
		/// Length-1.
		/// </summary>
		int editMaterial = 0;
		Vector2 levelSize;
		DebugViewXNA debugView;

		public string LevelsFolder
		{
			// Resolved from the executable's folder rather than the working directory, so loading,
			// listing and saving all hit the same folder however the game is launched.
			get { return Path.Combine(AppContext.BaseDirectory, Content.RootDirectory, "Levels"); }
		}

		protected override void Initialize()
		{
			IsMouseVisible = true;
			AudioMan.Initialize(this);
			base.Initialize();
		}

		protected override void LoadContent()
		{
			base.LoadContent();
			Fonts[0] = Content.Load<SpriteFont>("Fonts/Menu");
			Background = Content.Load<Texture2D>("Background");
			// Level files name materials by these identifiers, and `editMaterial` steps through
			// them in this order.
			materials = new[] {
				new Material(Content.Load<Texture2D>("Menu/wood"), "Wood", 0.8f, 0.2f),
				new Material(Content.Load<Texture2D>("Menu/steel"), "Steel", 0.4f, 0.1f),
				new Material(Content.Load<Texture2D>("Menu/rubber"), "Rubber", 1f, 0.7f),
				new Material(Content.Load<Texture2D>("Menu/plastic"), "Plastic", 0.6f, 0.4f)
			};
			Viewport viewport = GraphicsDevice.Viewport;
			mainMenu = new MainMenu(Content, viewport, Fonts);
			levelSelect = new LevelSelect(Content, viewport, Fonts);
			about = new About(Content, viewport, Fonts[0]);
			help = new Help(Content, viewport, Fonts);
			pauseMenu = new PauseMenu(Content, viewport, Fonts);

			// Play always starts the first name of the ordinal-sorted list; the editor opens the
			// level last picked in LevelSelect, or the first one if none was picked.
			mainMenu.PlayGameSelectedEvent += () => LoadLevel(levelSelect.levels[0], false);
			mainMenu.SelectLevelSelectedEvent += FindLevels;
			mainMenu.EditorSelectedEvent += () => LoadLevel(chosenLevel ?? levelSelect.levels[0], true);
			mainMenu.ExitSelectedEvent += AudioMan.StopMusic;
			// The assignment inside the call records the pick, so a later editor session opens the
			// same level.
			levelSelect.LevelSelectedEvent += name => LoadLevel(chosenLevel = name, false);
			pauseMenu.PauseToMainEvent += UnloadLevel;
			FindLevels();

			AudioMan.LoadSounds();
			AudioMan.menuPlay();
		}

		/// <summary>
		/// The level files' names, sorted; with none the list keeps its "No Levels In Folder" entry.
		/// </summary>
		public void FindLevels()
		{
			// The ordinal sort compares character codes, so "Level10" comes before "Level2" ('1' <
			// '2').
			string[] names = Directory.GetFiles(LevelsFolder, "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).ToArray();
			if(names.Length > 0)
				levelSelect.levels = names;
		}

		public void UnloadLevel()
		{
			// Each piece is taken out of the component list before disposal, so no further Update
			// or Draw reaches it.
			foreach(GamePiece piece in pieces){
				Components.Remove(piece);
				((IDisposable)piece).Dispose();
			}
			pieces.Clear();
			Components.Remove(border);
			border = null;
			world = null;
		}

		/// <summary>
		/// Replaces the pieces and World by the named level's; for editing, the pieces are not updated.
		/// </summary>
		public void LoadLevel(string name, bool editing)
		{
			// Clears the previous level first, so old pieces and the old World never mix with the
			// new ones.
			UnloadLevel();
			levelName = name;
			// Starts with the level origin at the screen's top-left; in Play, Update then
			// recentres on the unit.
			GamePiece._ScreenOffset = Vector2.Zero;
			// Positive Y points down the screen, so this gravity pulls bodies downwards.
			world = new World(new Vector2(0, 20));
			debugView = new DebugViewXNA(world);
			debugView.LoadContent(GraphicsDevice);
			string[] lines = File.ReadAllLines(Path.Combine(LevelsFolder, name + ".txt"));
			// Splits on single spaces; the first word is not checked. "Border Steel 2000 1500"
			// gives Steel and a size of (2000, 1500).
			string[] words = lines[0].Split(' ');
			borderMaterial = FindMaterial(words[1]);
			levelSize = new Vector2(Number(words[2]), Number(words[3]));
			border = new Border(this, world, levelSize, borderMaterial.Texture);
			Components.Add(border);
			// The loop index becomes the piece's `SaveLineIndex`, so `SaveLevel` writes each piece
			// back to its own line. Blank lines are skipped but still count.
			for(int i = 1; i < lines.Length; i++)
				if(lines[i].Trim() != "")
					AddPiece(CreatePiece(lines[i].Trim().Split(' '), i), editing);
		}

		static float Number(string word)
		{
			// Invariant culture reads "12.5" the same under every locale and matches the format
			// `SaveLevel` writes.
			return float.Parse(word, CultureInfo.InvariantCulture);
		}

		Material FindMaterial(string identifier)
		{
			// `First` throws `InvalidOperationException` when no material has the identifier, so
			// one unknown material aborts the whole load.
			return materials.First(m => m.Identifier == identifier);
		}

		/// <summary>
		/// `words[0]` must equal the class name that `SaveLevel` writes with `GetType().Name`.
		/// Sizes, offsets and textures are fixed here rather than read from the file. `SaveLevel`
		/// writes the rotation through `ToDegrees`, so the file holds degrees, and that value is
		/// passed on as read.
		/// </summary>
		GamePiece CreatePiece(string[] words, int index)
		{
			Material material = FindMaterial(words[1]);
			Vector2 position = new Vector2(Number(words[2]), Number(words[3]));
			float rotation = Number(words[4]);
			string gpid = words[5];
			// A line with fewer than six words has already thrown `IndexOutOfRangeException`
			// before this switch.
			switch(words[0]){
				case "Tile":
					return new Tile(this, world, material, position, rotation, index, gpid);
				case "CircleUnit":
					return new CircleUnit(this, world, material, position, rotation, 25, 0, index, gpid);
				case "RectangleEffectTile":
					return new RectangleEffectTile(this, world, material, position, rotation, new Vector2(0, -50), 50, 50, 50, 50, 0, index, gpid);
				case "AnimatedRectangleEffectGamePiece":
					return new AnimatedRectangleEffectGamePiece(this, world, material, position, new Vector2(0, -50), rotation, Content.Load<Texture2D>("Pieces/Animated"), 5, 0, index, gpid);
				case "TextureGamePiece":
					return new TextureGamePiece(this, world, material, Content.Load<Texture2D>("Pieces/Shape"), position, rotation, 0, index, gpid);
				default:
					throw new InvalidDataException("Unknown piece " + words[0]);
			}
		}

		void AddPiece(GamePiece piece, bool editing)
		{
			pieces.Add(piece);
			Components.Add(piece);
			// A disabled component skips Update but is still drawn, so edited pieces stay visible
			// and frozen.
			piece.Enabled = !editing;
		}

		/// <summary>
		/// Writes the level back, one piece a line at its SaveLineIndex.
		/// </summary>
		public void SaveLevel()
		{
			var lines = new string[pieces.Select(p => p.SaveLineIndex).DefaultIfEmpty(0).Max() + 1];
			lines[0] = string.Format(CultureInfo.InvariantCulture, "Border {0} {1} {2}", borderMaterial.Identifier, levelSize.X, levelSize.Y);
			foreach(GamePiece p in pieces)
				lines[p.SaveLineIndex] = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5}", p.GetType().Name, p.material.Identifier, p.originalPosition.X, p.originalPosition.Y, MathHelper.ToDegrees(p.initialRotation), p.GPID);
			File.WriteAllLines(Path.Combine(LevelsFolder, levelName + ".txt"), lines.Select(l => l ?? ""));
		}

		/// <summary>
		/// The wheel steps the material; a left press puts a Tile on the grid cell under the mouse,
		/// a right press removes the piece there, and either writes the level file.
		/// </summary>
		void UpdateEditor()
		{
			// Adding `Length` keeps the sum non-negative before the modulo. From 0, a step of -1
			// with four materials gives (0 - 1 + 4) % 4 = 3, wrapping to Plastic.
			editMaterial = (editMaterial + InputMan.scrollDirection() + materials.Length) % materials.Length;
			// Subtracting the screen offset turns the mouse cell into level coordinates, the space
			// that `originalPosition` uses.
			Vector2 cell = InputMan.MousePositionGrid - GamePiece._ScreenOffset;
			if(InputMan.onLeftMousePress()){
				// Takes the lowest free line index from 1 up, so a removed piece's line is reused.
				// With 1, 2 and 4 taken, the new tile gets 3.
				int index = 1;
				while(pieces.Any(p => p.SaveLineIndex == index))
					index++;
				AddPiece(new Tile(this, world, materials[editMaterial], cell, 0, index, "Tile"), true);
				SaveLevel();
			}
			// Picks the first piece whose saved position lies within 25 of the cell, so one right
			// click removes at most one piece.
			GamePiece removed = InputMan.onRightMousePress() ? pieces.Find(p => Vector2.Distance(p.originalPosition, cell) < 25) : null;
			if(removed != null){
				pieces.Remove(removed);
				Components.Remove(removed);
				// Removing the body also drops its contacts in the World, so the removed piece no
				// longer collides or shows in the debug view.
				world.RemoveBody(removed.body);
				SaveLevel();
			}
		}

		protected override void Update(GameTime gameTime)
		{
			switch(gamestate){
				case GameState.Menu: mainMenu.update(); break;
				case GameState.LevelSelect: levelSelect.update(); break;
				case GameState.About: about.update(); break;
				case GameState.Help: help.update(); break;
				case GameState.Pause: pauseMenu.update(); break;
				case GameState.Close: Exit(); break;
				case GameState.Edit:
					// `gamestate` is checked again because it may change while `base.Update` runs
					// the components; editor input then stops in the same frame.
					base.Update(gameTime);
					if(gamestate == GameState.Edit)
						UpdateEditor();
					break;
				case GameState.Play:
					base.Update(gameTime);
					// The World advances by the real frame time, so the simulation speed follows
					// the game clock.
					world.Step((float)gameTime.ElapsedGameTime.TotalSeconds);
					if(AudioMan.iLoop == 1)
						AudioMan.updateLoop();
					// The camera follows the first `Unit` in load order; with none, the offset
					// keeps its last value. In an 800x600 view with the ball at (1000, 300), the
					// offset is (400, 300) - (1000, 300) = (-600, 0).
					GamePiece ball = pieces.Find(p => p is Unit);
					if(ball != null)
						GamePiece._ScreenOffset = new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2) - ball.position;
					break;
			}
		}

		protected override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(Color.Black);
			// One Begin/End pair encloses every screen, and the debug view draws into this same
			// batch, so the debug view must be called before `End`.
			spriteBatch.Begin();
			switch(gamestate){
				case GameState.Menu: mainMenu.Draw(spriteBatch); break;
				case GameState.LevelSelect: levelSelect.draw(spriteBatch); break;
				case GameState.About: about.draw(spriteBatch); break;
				case GameState.Help: help.draw(spriteBatch); break;
				case GameState.Pause: pauseMenu.draw(spriteBatch); break;
				case GameState.Play:
				case GameState.Edit:
					// Drawn first, so the pieces drawn by `base.Draw` appear on top of it.
					spriteBatch.Draw(Background, GraphicsDevice.Viewport.Bounds, Color.White);
					base.Draw(gameTime);
					if(viewDebug)
						debugView.RenderDebugData(spriteBatch, ConvertUnits.ToDisplayUnits(1f), GamePiece._ScreenOffset);
					break;
			}
			spriteBatch.End();
		}
	}
}
