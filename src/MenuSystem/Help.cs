/*
 * Help screen that lists two topics and shows the picture for the selected one. update polls
 * input, returns to the menu on Escape, and cycles the selection with W and S, wrapping at either
 * end. It also drives a pulse scale for the highlighted title. draw paints the background, shadow,
 * the selected picture and every title. HelpList and helpPics share indices, so both arrays must
 * stay the same length.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using PolyGameEngine.Tools;

namespace PolyGameEngine.MenuSystem
{
	public class Help
	{
		ContentManager content;
		Viewport viewport;
		Texture2D background;
		Texture2D oshadow;
		SpriteFont[] font;
		Texture2D[] helpPics = new Texture2D[2];
		/// <summary>
		/// Goes through PhysicsGame's static state, so setting it also records the previous state.
		/// </summary>
		private GameState gameState{
			set{
				PhysicsGame.ChangeGameState(value);
			}
			get{
				return PhysicsGame.gamestate;
			}
		}
		float pulseScale = 0.03f;
		bool grow = true;
		string[] HelpList = new string[2];
		int selected = 0;
		
		public Help (ContentManager Content, Viewport Viewport, SpriteFont[] Font)
		{
			viewport = Viewport;
			content = Content;
			font = Font;
			HelpList[0] = "Controls"; HelpList[1] = "Tiles & Obstacles";
			background = content.Load<Texture2D>("Menu/fire");
			oshadow = content.Load<Texture2D>("Menu/OuterShadow");
			helpPics[0] = content.Load<Texture2D>("Menu/Controls");
			helpPics[1] = content.Load<Texture2D>("Menu/Tiles1");
		}
		
		public void update(){
			// Refreshes the shared input snapshot before the press checks below.
			InputMan.Update();
			if(InputMan.OnPress(Microsoft.Xna.Framework.Input.Keys.Escape)){
				AudioMan.PlayCue("Trampoline");
				gameState = GameState.Menu;
			}
			// The pulse bounces between about 0.8 and 1 in steps of 0.005; starting at 0.03, it
			// grows for about 194 frames before it first reaches 1 and turns.
			if(pulseScale >= 1) grow = false;
			if(pulseScale <= 0.8f) grow = true;
			if(grow) pulseScale += 0.005f;
			else pulseScale -= 0.005f;
			
			if(InputMan.OnPress(Microsoft.Xna.Framework.Input.Keys.S)){
				AudioMan.PlayCue("Menu Switch");
				// Wraps past the last topic back to 0; W below wraps 0 to the last topic.
				if((++selected) > HelpList.Length -1)
					selected = 0;
			}
			if(InputMan.OnPress(Microsoft.Xna.Framework.Input.Keys.W)){
				AudioMan.PlayCue("Menu Switch");
				if((--selected) < 0)
					selected = HelpList.Length - 1;
			}
		}
		
		public void draw(SpriteBatch sb){
			sb.Draw(background, new Rectangle(0,0,background.Width, background.Height), Color.White);
			sb.Draw(oshadow, new Rectangle(0, 0, oshadow.Width, oshadow.Height), Color.White);
			
			// The picture centre sits at 90% of the width and half the height, moved left by half
			// the picture width; titles start near 10% from the left and top, e.g. x 192 on a 1920
			// viewport, and step down 100 pixels.
			Vector2 Position = new Vector2(viewport.Width - (int)(viewport.Width * 0.1), viewport.Height/2);
			Vector2 strPosition = new Vector2(viewport.Width - (int)(viewport.Width * 0.9), (int)(viewport.Height * 0.1));
			
			for(int i = 0;i <= HelpList.Length - 1;i++){
				if(selected == i){
					sb.Draw(helpPics[i], Position - new Vector2(helpPics[i].Width / 2,0), new Rectangle(0, 0, helpPics[i].Width, helpPics[i].Height), Color.White, 0f, new Vector2(helpPics[i].Width / 2, helpPics[i].Height / 2), 1.2f, SpriteEffects.None, 0.5f);
					// Only the selected title is red and uses the pulsing scale; the others draw
					// black at scale 1.
					sb.DrawString(font[0], HelpList[i], strPosition, Color.Red, 0f, Vector2.Zero, pulseScale, SpriteEffects.None, 0);
				} else sb.DrawString(font[0], HelpList[i], strPosition, Color.Black);
				
				strPosition.Y += 100;
			}
		}
	}
}
