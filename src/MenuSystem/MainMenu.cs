/*
 * Runs the title menu: each update reads keys, moves the selection over six items, switches the
 * game-wide state and raises the matching event on Enter, and advances the wheel rotation and
 * pulsing scales that Draw renders. currentItem ties it together, choosing the highlighted label,
 * the background texture and the wheel's goal angle of currentItem × 60 degrees. All animation
 * moves by fixed steps per update call, not by elapsed time, so speed follows the call rate.
 * Textures load once in the constructor, and Draw never calls Begin on the SpriteBatch, so the
 * caller must.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PolyGameEngine.Tools;

namespace PolyGameEngine.MenuSystem
{
    public class MainMenu
    {
        /// <summary>
        /// One parameterless event per menu item; each is raised only on Enter and only when it has
        /// subscribers.
        /// </summary>
        public delegate void PlayGameSelected();
        public event PlayGameSelected PlayGameSelectedEvent;
        public delegate void SelectLevelSelected();
        public event SelectLevelSelected SelectLevelSelectedEvent;
        public delegate void AboutSelected();
        public event AboutSelected AboutSelectedEvent;
        public delegate void EditorSelected();
        public event EditorSelected EditorSelectedEvent;
        public delegate void HelpSelected();
        public event HelpSelected HelpSelectedEvent;
        public delegate void ExitSelected();
        public event ExitSelected ExitSelectedEvent;

        /// <summary>
        /// Reads and writes go straight to PhysicsGame, so setting this changes the game-wide state
        /// rather than a menu field.
        /// </summary>
        GameState gameState
        {
            get { return PhysicsGame.gamestate; }
            set { PhysicsGame.ChangeGameState(value); }
        }

        private Texture2D radial, shadow, filter, oshadow, poly, morph;
        private ContentManager content;

        private Viewport viewport;
        private SpriteFont[] fonts;
        /// <summary>
        /// Indexed by currentItem, so its six entries must line up with itemNames.
        /// </summary>
        Texture2D[] backGround = new Texture2D[6];

        /// <summary>
        /// Kept in 0..5; update wraps it at both ends.
        /// </summary>
        int currentItem = 0;
        float goaldegree = 0.0f;
        string[] itemNames = {"Play", "Level Select", "About", "Level editor", "Help", "Exit"};

        /// <summary>
        /// Wheel angle in degrees, kept within 0..360 and stepped by 3 per update until it equals
        /// goaldegree.
        /// </summary>
        float _degrees = 0.0f;
        float radians
        {
            get { return MathHelper.ToRadians(_degrees); }
        }
        /// <summary>
        /// Scale of the highlighted label; a selection change sets it to 1.5, after which it
        /// shrinks back into its 0.8–1 pulse.
        /// </summary>
        float lettergrow = 0.3f;
        float Logogrow = 1f;
        float sgrow = 1f;
        bool letgrow = true, loggrow = true, shadowgrow = true;
        /// <summary>
        /// Turn direction of the wheel, set by the last move key: S clockwise, W counter-clockwise.
        /// </summary>
        bool clockwise = true;

        public MainMenu(ContentManager Content, Viewport Viewport, SpriteFont[] Fonts)
        {
	        fonts = Fonts;
            content = Content;
	        viewport = Viewport;

            shadow = Content.Load<Texture2D>("Menu/Shadow");
            oshadow = Content.Load<Texture2D>("Menu/OuterShadow");
            radial = Content.Load<Texture2D>("Menu/MenuWheel");
            filter = Content.Load<Texture2D>("Menu/filter");
            poly = Content.Load<Texture2D>("Menu/Poly");
            morph = Content.Load<Texture2D>("Menu/Morph");
            backGround[0] = Content.Load<Texture2D>("Menu/steel");
            backGround[1] = Content.Load<Texture2D>("Menu/water");
            backGround[2] = Content.Load<Texture2D>("Menu/plastic");
            backGround[3] = Content.Load<Texture2D>("Menu/rubber");
            backGround[4] = Content.Load<Texture2D>("Menu/fire");
            backGround[5] = Content.Load<Texture2D>("Menu/wood");
        }

        public void update()
        {
            InputMan.Update();

            if (InputMan.OnPress(Keys.Enter))
            {
                AudioMan.PlayCue("Menu Select");
            }

            // currentItem only changes in the S/W checks further down, so at most one Enter branch
            // runs per update.
            if (InputMan.OnPress(Keys.Enter) && currentItem == 5)
            {
                // Exit raises its event before setting Close, while the other items set the state
                // first.
                if (ExitSelectedEvent != null)
                    ExitSelectedEvent();
                gameState = GameState.Close;
            }
            if (InputMan.OnPress(Keys.Enter) && currentItem == 0)
            {
                gameState = GameState.Play;
                // Game music replaces menu music only when a Play subscriber exists; with none,
                // the state still changes but the audio does not.
                if (PlayGameSelectedEvent != null)
                {
                    PlayGameSelectedEvent();
                    if (AudioMan.getPause())
                        AudioMan.PauseMusicOff();
                    AudioMan.menuStop();
                    AudioMan.PlayMusic();
                }
            }
            if (InputMan.OnPress(Keys.Enter) && currentItem == 1)
            {
                gameState = GameState.LevelSelect;
                if (SelectLevelSelectedEvent != null)
                    SelectLevelSelectedEvent();
            }
            if (InputMan.OnPress(Keys.Enter) && currentItem == 2)
            {
                gameState = GameState.About;
                if (AboutSelectedEvent != null)
                    AboutSelectedEvent();
            }
            if (InputMan.OnPress(Keys.Enter) && currentItem == 3)
            {
                gameState = GameState.Edit;
                if (EditorSelectedEvent != null)
                    EditorSelectedEvent();
            }
            if (InputMan.OnPress(Keys.Enter) && currentItem == 4)
            {
                gameState = GameState.Help;
                if (HelpSelectedEvent != null)
                    HelpSelectedEvent();
            }

            if (InputMan.OnPress(Keys.S))
            {
                lettergrow = 1.5f;
                if (++currentItem > 5)
                {
                    currentItem = 0;
                }
            }

            if (InputMan.OnPress(Keys.W))
            {
                lettergrow = 1.5f;
                if (--currentItem < 0)
                {
                    currentItem = 5;
                }
            }

            // Runs after the index change above, so the goal uses the new item; S from item 5
            // wraps to 0 and sets goal 0.
            if (InputMan.OnPress(Keys.S))
            {
                clockwise = true;
                goaldegree = currentItem * 60;
                AudioMan.PlayCue("Menu Switch");
            }

            if (InputMan.OnPress(Keys.W))
            {
                clockwise = false;
                goaldegree = currentItem * 60;
                AudioMan.PlayCue("Menu Switch");
            }

            if (clockwise == true)
            {              
                // radians stays far below 360 in this range, so the wheel steps whenever the angle
                // differs from the goal. Going from 300 to 0: it climbs to 360, then 363 resets to
                // 0, which matches the goal and stops.
                if ((_degrees < goaldegree || (_degrees > goaldegree && radians < 360)))
                    _degrees += 3.0f;
                if (_degrees > 360)
                    _degrees = 0;
            }
            else
            {
                // Steps down whenever the angle differs from the goal; W from item 0 to 5 goes
                // from 0 to -3, resets to 360, then descends to 300.
                if ((_degrees > goaldegree || _degrees < goaldegree))
                    _degrees -= 3.0f;
                if (_degrees < 0)
                {
                    _degrees = 360;
                }
            }
            // Ping-pong between 0.8 and 1 at 0.005 per update; a 1.5 set by a key press counts
            // down at this rate until it re-enters that range.
            if (lettergrow >= 1)
                letgrow = false;
            if (lettergrow <= 0.8f)
                letgrow = true;
            if (letgrow)
                lettergrow += 0.005f;
            else
                lettergrow -= 0.005f;

            // Logo and shadow pulse the same way, between 0.97 and 1 at 0.0005 per update.
            if (Logogrow >= 1)
                loggrow = false;
            if (Logogrow <= 0.97f)
                loggrow = true;
            if (loggrow)
                Logogrow += 0.0005f;
            else
                Logogrow -= 0.0005f;

            if (sgrow >= 1)
                shadowgrow = false;
            if (sgrow <= 0.97f)
                shadowgrow = true;
            if (shadowgrow)
                sgrow += 0.0005f;
            else
                sgrow -= 0.0005f;
        }

        public void Draw(SpriteBatch sb)
        {
            // Wheel scale follows the shadow pulse at three quarters of its size.
            float imgrow = sgrow * 0.75f;
            float wheelAcross = 0.7f;

	        //Adding origin of the images for rendering
            Vector2 middleScreen = new Vector2(viewport.Width / 2, viewport.Height / 2);
            Vector2 imageOrigin = new Vector2(shadow.Width / 2, shadow.Height / 2);
            Vector2 radialorigin = new Vector2(radial.Width / 2, radial.Height / 2);
            Vector2 filterOrigin = new Vector2(filter.Width / 2, filter.Height / 2);
	        // The shadow, wheel and filter are all centred here, at 70% of the width and half the
	        // height, each scaled or rotated about its own centre.
	        Vector2 shadowOrigin = new Vector2(viewport.Width * wheelAcross, middleScreen.Y);
	        Vector2 textOrigin = new Vector2((int)(viewport.Width* 0.1), (int)(viewport.Height * 0.1));

            // Background is chosen by currentItem and drawn unscaled, centred on the screen.
            sb.Draw(backGround[currentItem], middleScreen, new Rectangle(0, 0, backGround[currentItem].Width, backGround[currentItem].Height), Color.White, 0, new Vector2(backGround[currentItem].Width / 2, backGround[currentItem].Height / 2), 1f, SpriteEffects.None, 0.5f);
            // Stretched over the whole viewport through its bounds rectangle.
            sb.Draw(oshadow, viewport.Bounds, new Rectangle(0, 0, oshadow.Width, oshadow.Height), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            sb.Draw(shadow, shadowOrigin, new Rectangle(0, 0, shadow.Width, shadow.Height), Color.White, 0, imageOrigin, sgrow, SpriteEffects.None, 0.5f);
            sb.Draw(radial, shadowOrigin, new Rectangle(0, 0, radial.Width, radial.Height), Color.White, radians, radialorigin, imgrow, SpriteEffects.None, 0.5f);
            sb.Draw(filter, shadowOrigin, new Rectangle(0, 0, filter.Width, filter.Height), Color.White, 0, filterOrigin, sgrow, SpriteEffects.None, 0.5f);
	
	//Logo and poly & morph
	        sb.Draw(poly, textOrigin, new Rectangle(0, 0, poly.Width, poly.Height), Color.White, 0, Vector2.Zero, Logogrow, SpriteEffects.None, 0.5f);
	        // Offset is 20 pixels short of poly's unscaled width, so the two images overlap;
	        // Logogrow scales the images but not this offset.
	        sb.Draw(morph, textOrigin+new Vector2(poly.Width-20,0), new Rectangle(0, 0, morph.Width, morph.Height), Color.White, 0, Vector2.Zero, Logogrow, SpriteEffects.None, 0.5f);
	
	//draw menu items
            Vector2 currentpos = new Vector2(viewport.Width * 0.1f, viewport.Height * 0.3f);

            for (int i = 0; i < itemNames.Length; i++)
            {
		        if (currentItem == i)
		        {
		            // The highlighted item is red and scaled by lettergrow; the others are black
		            // at scale 1.
		            sb.DrawString(fonts[0], itemNames[i], currentpos, Color.Red, 0, Vector2.Zero, lettergrow, SpriteEffects.None, 0);
		        }
		        else
                    sb.DrawString(fonts[0], itemNames[i], currentpos, Color.Black);

		        currentpos.Y += viewport.Height * 0.1f;
	        }
        }
    }
}
