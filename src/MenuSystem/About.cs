/*
 * Draws a credits screen over a background and shadow texture, and on each update steps a text
 * scale back and forth between about 0.89 and 1. Every time the scale changes direction, the
 * counter of visible lines goes up and the text colour flips. Draw reads that counter and clamps
 * it, so the screen ends up showing all five lines. The gameState property reads and writes the
 * shared state on PhysicsGame, so setting it to Menu hands control back to the menu.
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
    /// <summary>
    /// Shows the team names one by one, revealing one more line each time pulseScale turns
    /// around, and returns to the menu on Escape.
    /// </summary>
    public class About
    {
        ContentManager content;
        Viewport viewport;
        Texture2D background;
        Texture2D oshadow;
        /// <summary>
        /// Text scale passed to DrawString; update keeps it between about 0.89 and 1 by steps of
        /// 0.002.
        /// </summary>
        float pulseScale = 0.9f;
        bool grow = true;

        /// <summary>
        /// Index of the last line to draw; update raises it on each turn of the pulse and draw caps
        /// it at info.Length - 1.
        /// </summary>
        int counter = 0;

        SpriteFont font;
        /// <summary>
        /// Index into colors: 0 (black) while the scale is shrinking, 1 (maroon) while it grows,
        /// and 0 before the first turn.
        /// </summary>
        int colornumber;
        string[] info = new string[5];
        Color[] colors = new Color[2];

        /// <summary>
        /// Forwards to the static PhysicsGame state, so this screen holds no state of its own about
        /// which screen is active.
        /// </summary>
        GameState gameState
        {
            get { return PhysicsGame.gamestate; }
            set
            {
                PhysicsGame.ChangeGameState(value);

            }
        }


        public About(ContentManager Content, Viewport Viewport, SpriteFont Font)
        {
            this.content = Content;
            this.viewport = Viewport;
            this.font = Font;

            colors[0] = Color.Black;
            colors[1] = Color.Maroon;

            info[0] = "Alex Carter           10000001";
            info[1] = "Sam Porter            10000002";
            info[2] = "Chris Walker          10000003";
            info[3] = "Robin Hale            10000004";
            info[4] = "Morgan Price          10000005";

            background = content.Load<Texture2D>("Menu/plastic");
            oshadow = content.Load<Texture2D>("Menu/OuterShadow");
        }

        public void draw(SpriteBatch sb)
        {
            sb.Draw(background, new Rectangle(0, 0, background.Width, background.Height), Color.White);
            sb.Draw(oshadow, new Rectangle(0, 0, oshadow.Width, oshadow.Height), Color.White);

            Vector2 position = new Vector2((int)(viewport.Width * 0.1), (int)(viewport.Height * 0.1));
            
            // Update keeps incrementing counter without a limit, so it is pulled back here each
            // frame; with five lines, any value of 5 or more becomes 4.
            if (counter>=info.Length)
            {
                counter = info.Length - 1;
            }

            // Each drawn line sits 100 pixels lower and 5 pixels further right than the one
            // before, giving a slight diagonal.
            for (int i = 0; i <= counter; i++)
            {
                sb.DrawString(font, info[i], position, colors[colornumber], 0,
                              Vector2.Zero, pulseScale, SpriteEffects.None, 0f);
                position.Y += 100;
                position.X += 5;
                
            }

            position.Y = viewport.Height;
        }

        public void update()
        {
            InputMan.Update();

            if (InputMan.OnPress(Keys.Escape))
            {
                AudioMan.PlayCue("Trampoline");
                this.gameState = GameState.Menu;
            }

            // Starting at 0.9 and growing by 0.002, the scale reaches 1 after about 50 updates; it
            // then starts shrinking and one more line is revealed.
            if (pulseScale >= 1)
            {
                colornumber = 0;
                grow = false;
                counter++;
            }

            if (pulseScale <= .89f)
            {
                colornumber = 1;
                grow = true;
                counter++;
            }

            // The step is per update call rather than per elapsed time, so the pulse speed follows
            // the frame rate.
            if (grow) pulseScale += 0.002f;
            else pulseScale -= 0.002f;
        }
    }
}
