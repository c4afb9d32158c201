/*
 * Game subclass that opens a full-screen window at the current display resolution and owns the
 * sprite batch and asset creator that pieces reach through their physicsGame field. It keeps the
 * current and previous GameState in static fields. Each Update refreshes InputMan, switches to
 * Pause on Escape or the pad's Back button, and toggles viewDebug with Tab in Edit mode. Draw
 * clamps the shared scroll offset before drawing components.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics.Dynamics;
using PolyGameEngine.GamePieces;
using PolyGameEngine.Tools;

namespace PolyGameEngine.Tools
{
	public class PhysicsGame : Game
	{
		public GraphicsDeviceManager graphics;
		public SpriteBatch spriteBatch;
		public AssetCreator assetcreator;
		/// <summary>
		/// Starts in Menu; PreviousGameState keeps its default value until the first change.
		/// </summary>
		public static GameState gamestate = GameState.Menu;
		public static GameState PreviousGameState;
		public Texture2D Background;
		
		/// <summary>
		/// Saves the outgoing state first, so PreviousGameState holds the state before the latest
		/// change, e.g. going from Edit to Pause leaves it as Edit.
		/// </summary>
		public static void ChangeGameState(GameState Gamestate){
			PreviousGameState = gamestate;
			gamestate = Gamestate;
		}
		
		public SpriteFont[] Fonts = new SpriteFont[1];
		public bool viewDebug = false;
		

		public PhysicsGame ()
			: base ()
		{
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.IsFullScreen = true;
            graphics.PreferredBackBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
            graphics.PreferredBackBufferHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
		}
		
		protected override void Initialize ()
		{
			base.Initialize ();
		}
		
		protected override void LoadContent ()
		{
			spriteBatch = new SpriteBatch(GraphicsDevice);
			// Both exist only once LoadContent has run; GamePiece.ChangeMaterial needs
			// assetcreator to build textures.
			assetcreator = new AssetCreator(graphics.GraphicsDevice);
			base.LoadContent ();
		}
		
		protected override void Update (GameTime gameTime)
		{
			// Refreshes the shared snapshot once per frame before components update, so their
			// OnPress checks see this frame's edges.
			InputMan.Update();
			
			// Fires every frame the key is held, but only while not already paused, so the cue plays
			// once and the previous state stays the one before pause.
			if(gamestate != GameState.Pause && (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape))){
				AudioMan.PlayCue("Trampoline");
				ChangeGameState(GameState.Pause);
			}
			if(gamestate == GameState.Edit){
				if(InputMan.OnPress(Keys.Tab))
					viewDebug = !viewDebug;
			}
			
			base.Update (gameTime);
		}
		
		protected override void Draw (GameTime gameTime)
		{
			// A positive offset is reset to 0 on each axis, so the offset stays at or below zero,
			// e.g. (12, -40) becomes (0, -40).
			if(GamePiece._ScreenOffset.X >= 0)
				GamePiece._ScreenOffset = new Vector2(0, GamePiece._ScreenOffset.Y);
			if(GamePiece._ScreenOffset.Y >= 0)
				GamePiece._ScreenOffset = new Vector2(GamePiece._ScreenOffset.X, 0);
			
			
			base.Draw (gameTime);
		}
	}
}
