/*
 * Runs the pause screen: each update keeps the pause music loop playing, silences the rolling
 * sound, and handles W and S to move through three items and Enter to act on the selected one.
 * Resume returns to whatever state PhysicsGame recorded as previous, Main Menu raises
 * PauseToMainEvent and then switches to Menu, and Exit switches to Close. State changes go through
 * the static PhysicsGame, so this class keeps only its selection and pulse animation. Draw shows
 * the selected item in red at the pulsing scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using PolyGameEngine.Tools;

namespace PolyGameEngine.MenuSystem
{
    public class PauseMenu
    {
        /// <summary>
        /// Raised with no arguments just before the state switches to Menu; nothing is raised if no
        /// handler is attached.
        /// </summary>
        public delegate void PauseToMain();
        public event PauseToMain PauseToMainEvent;
        
        ContentManager content;
        Viewport viewport;
        SpriteFont[] font;
        Texture2D background;
        Texture2D oshadow;
        /// <summary>
        /// Scale of the selected item; it starts small at 0.3, grows to 1 and then swings between
        /// 0.8 and 1 by 0.005 per update.
        /// </summary>
        float pulseScale = 0.3f;
        bool grow = true;
        private GameState gameState
        {
            get { return PhysicsGame.gamestate; }
            set
            {
                PhysicsGame.ChangeGameState(value);

            }
        }

        /// <summary>
        /// Read only here: the pause menu resumes into this state but never sets it.
        /// </summary>
        private GameState PreviousGameState
        {
            get { return PhysicsGame.PreviousGameState; }
        }

        // This string array contains the name of the text items that you want to display
        private string[] itemNames = { "Resume Game", "Main Menu", "Exit Game" };

        /// <summary>
        /// Index into itemNames, kept in the range 0 to 2 by the W and S handling.
        /// </summary>
        private int currentItem = 0;



        public PauseMenu(ContentManager Content, Viewport Viewport, SpriteFont[] Font)
        {
            content = Content;
            viewport = Viewport;
            background = content.Load<Texture2D>("Menu/steel");
            oshadow = content.Load<Texture2D>("Menu/OuterShadow");
            font = Font;
        }

        public void update()
        {
            InputMan.Update();
            // Setting the roll category volume to 0 mutes the rolling sound while paused.
            AudioMan.RollUpdate(0);
            // PauseMusicOn runs again whenever the pause cue is not playing, so on the first
            // paused frame the game music is paused and the pause loop starts.
            if (!AudioMan.getPause())
            {
                AudioMan.PauseMusicOn();
            }
            if (InputMan.OnPress(Keys.Enter) && currentItem == 0)
            {
                AudioMan.PlayCue("Menu Select");
                // Music resumes only when going back to Play; returning to any other state leaves
                // the pause loop playing.
                if(PreviousGameState == GameState.Play)
                {
                    if(AudioMan.getPause()) AudioMan.PauseMusicOff();
                }
                this.gameState = PreviousGameState;
                
            }

            // Handlers of PauseToMainEvent run before the state becomes Menu, so they still see
            // the paused state.
            if (InputMan.OnPress(Keys.Enter) && currentItem == 1)
            {
                AudioMan.PlayCue("Menu Select");
                if (PauseToMainEvent != null)
                PauseToMainEvent();

                this.gameState = GameState.Menu;
                
            }

            // Unlike the other two items, exiting plays no cue.
            if(InputMan.OnPress(Keys.Enter) && currentItem == 2)
            {
                this.gameState = GameState.Close;
            }
            // Enter is handled before W and S, so a selection change made in this update takes
            // effect on Enter from the next update on.
            if (pulseScale >= 1)
            grow = false;

            if (pulseScale <= .8f)
                grow = true;

            if (grow)
            pulseScale += 0.005f;
            else
            pulseScale -= 0.005f;

            // S moves down and wraps from the last item back to the first: 2 becomes 3, which is
            // past the end, so it resets to 0.
            if (InputMan.OnPress(Keys.S))
            {
                AudioMan.PlayCue("Menu Switch");
                if (++currentItem > itemNames.Length - 1)
                {
                    currentItem = 0;
                }
            }
            // W moves up but stops at the first item instead of wrapping to the last.
            if (InputMan.OnPress(Keys.W))
            {
                AudioMan.PlayCue("Menu Switch");
                if (--currentItem < 0)
                {
                    currentItem = 0;
                }
            }
        }

        public void draw(SpriteBatch sb)
        {
            // Both textures are drawn at their own pixel size from the top-left corner, not
            // stretched to the viewport.
            sb.Draw(background, new Rectangle(0, 0, background.Width, background.Height), Color.White);
            sb.Draw(oshadow, new Rectangle(0, 0, oshadow.Width, oshadow.Height), Color.White);

            // Determine the center of the text inside the menu
            Vector2 position = new Vector2(viewport.Width / 2 - (int)(viewport.Width * 0.1), viewport.Height / 2 - (int)(viewport.Width * 0.1));

            // Draw all the menu items
            for (int i = 0; i <= itemNames.Length - 1; i++)
            
            {
                // Only the selected item is red and scaled by pulseScale; the others are drawn black at
                // normal size.
                if (currentItem == i)
                    sb.DrawString(font[0], itemNames[i], position, Color.Red, 0,
                                  Vector2.Zero, pulseScale, SpriteEffects.None, 0f);
                else
                    sb.DrawString(font[0], itemNames[i], position, Color.Black);
                // Items are stacked 35 pixels apart below a start point offset from the screen
                // centre by a tenth of the viewport width on both axes.
                position.Y += 35;


            }
             position.Y = viewport.Height;
        }
    }
}
