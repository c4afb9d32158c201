/*
 * Shows a scrolling list of level names and lets the player move through it with W and S, return
 * to the menu with Escape, or pick a level with Enter. Each update polls input, advances a pulse
 * used to scale the highlighted name, and moves the selection. Choosing a real level raises
 * LevelSelectedEvent with its name, starts the game music and switches the shared game state to
 * Play. Draw renders the list from the selected entry downward.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PolyGameEngine.Tools;

#endregion

namespace PolyGameEngine.MenuSystem
{
    public class LevelSelect
    {
        /// <summary>
        /// Reads and writes the game-wide state held by PhysicsGame rather than a field of this
        /// class.
        /// </summary>
        GameState gameState
        {
            get { return PhysicsGame.gamestate; }
            set { PhysicsGame.ChangeGameState(value); }
        }

        ContentManager content;
        int numberOfLevelsToDisplay;

        Viewport viewport;
        SpriteFont[] font;
        Texture2D background,
                  oshadow;

        int offset = 0;
        int rowsShown = 2;

        float pulseScale = 0.3f;
        bool grow = true;

        public string[] levels;

        #region events
        public delegate void LevelSelected(string LevelName);
        public event LevelSelected LevelSelectedEvent;
        #endregion

        public LevelSelect(ContentManager Content, Viewport Viewport, SpriteFont[] Font) {

            // Placeholder entry; pressing Enter on it returns to the menu instead of raising the
            // event.
            levels = new string[1] { "No Levels In Folder" };

            content = Content;

            viewport = Viewport;

            // The number of rows that fit in 80% of the height at 25 pixels each; for a 600-pixel
            // viewport, (int)480 / 25 gives 19.
            numberOfLevelsToDisplay = (int)(viewport.Height - (viewport.Height * 0.2f)) / 25;

            font = Font;
            background = content.Load<Texture2D>("Menu/water");
            oshadow = content.Load<Texture2D>("Menu/OuterShadow");
        }

        public void update() {

            InputMan.Update();

            if (InputMan.OnPress(Keys.Escape)) {
                AudioMan.PlayCue("Trampoline");
                gameState = GameState.Menu;
            }


            // Starts at 0.3 and grows to 1.0, then swings between 0.8 and 1.0 by 0.005 per update.
            if (pulseScale >= 1.0f) grow = false;
            if (pulseScale <= 0.8f) grow = true;

            if (grow) pulseScale += 0.005f;
            else pulseScale -= 0.005f;


            if (InputMan.OnPress(Keys.S)) {
                AudioMan.PlayCue("Menu Switch");
                offset++;
                // S wraps from the last level back to the first, while W below stops at the first.
                if (offset > levels.Length - 1) {
                    offset = 0;
                }
            }

            if (InputMan.OnPress(Keys.W)) {
                AudioMan.PlayCue("Menu Switch");
                offset--;
                if (offset < 0) {
                    offset = 0;
                }
            }
            
            if (InputMan.OnPress(Keys.Enter)) {
                AudioMan.PlayCue("Menu Select");
                if (levels[offset] == "No Levels In Folder")
                    gameState = GameState.Menu;
                else
                    if (LevelSelectedEvent != null) {
                        if(AudioMan.getPause())
                            AudioMan.PauseMusicOff();
                        AudioMan.menuStop();
                        AudioMan.PlayMusic();
                        LevelSelectedEvent(levels[offset]);
                        gameState = GameState.Play;

                    }
            }
        }

        public void draw(SpriteBatch sb) {
            sb.Draw(background,
                    new Rectangle(0, 0, background.Width, background.Height),
                    Color.White);
            sb.Draw(oshadow,
                    new Rectangle(0, 0, oshadow.Width, oshadow.Height),
                    Color.White);

            Vector2 pos = new Vector2((int)(viewport.Width * 0.1), viewport.Height * 0.1f);

            if (rowsShown + offset >= levels.Length)
                rowsShown--;

            if (offset == 0)
                rowsShown = Math.Min(numberOfLevelsToDisplay, levels.Length);

            // The selected level is always the top row; with 5 levels and an offset of 3, only
            // entries 3 and 4 are drawn.
            for (int i = offset; i < Math.Min(offset + numberOfLevelsToDisplay, levels.Length); i++) {

                if (levels.Length != 0) {
                    if (offset == i)
                        sb.DrawString(font[0], levels[i], pos, Color.Red, 0.0f, Vector2.Zero, pulseScale, SpriteEffects.None, 0.0f);
                    else
                        sb.DrawString(font[0], levels[i], pos, Color.Black);
                }

                pos.Y += 25;
            }


            pos.Y = viewport.Height;
        }
    }
}
