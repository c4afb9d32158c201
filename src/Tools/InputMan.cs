/*
 * Static input snapshot shared by the game. Update moves the current keyboard and mouse states
 * into the previous slots and reads fresh ones. The query methods compare the two to tell a held
 * button from the single frame a key or button was pressed or released. Update must run once per
 * frame before the queries, because edge checks only see the change between the last two calls.
 * MousePositionGrid snaps the cursor to a 50-pixel grid adjusted by the scroll offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PolyGameEngine.Tools
{
	public class InputMan
	{
		public static Vector2 MousePositionGrid{
			get{
				// Each axis is rounded down to a multiple of 50, then shifted by the offset's
				// remainder modulo 50 and by 35; with X 123 and offset X -20: 123 - 23 = 100, and
				// -20 % 50 is -20 in C#, giving 100 - 20 + 35 = 115.
				return new Vector2(currentMouseState.X - (currentMouseState.X % 50) + (GamePieces.GamePiece._ScreenOffset.X % 50f) + 35f, currentMouseState.Y - (currentMouseState.Y % 50) + (GamePieces.GamePiece._ScreenOffset.Y % 50f) + 35f);
			}
		}
		public static Vector2 MousePosition{
			get{
				return new Vector2(currentMouseState.X, currentMouseState.Y);
			}
		}
		
		/// <summary>
		/// Both slots start from the same reading, so no press or release is reported until the
		/// first Update.
		/// </summary>
		public static KeyboardState PreviousKeyboardState = Keyboard.GetState();
		public static KeyboardState currentKeyboardState = Keyboard.GetState();
		
		public static MouseState previousMouseState = Mouse.GetState();
		public static MouseState currentMouseState = Mouse.GetState();
		
		public static bool IsKeyDown(Keys Key){
			return currentKeyboardState.IsKeyDown(Key);
		}
		public static bool IsKeyUp(Keys Key){
			return currentKeyboardState.IsKeyUp(Key);
		}
		
		public static bool OnRelease(Keys Key){
			return IsKeyUp(Key) && PreviousKeyboardState.IsKeyDown(Key);
		}
		public static bool OnPress(Keys Key){
			return IsKeyDown(Key) && PreviousKeyboardState.IsKeyUp(Key);
		}
		
		public static bool onLeftMouseRelease(){
			return currentMouseState.LeftButton == ButtonState.Released && previousMouseState.LeftButton == ButtonState.Pressed;
		}
		public static bool isMouseLeftDown(){
			return currentMouseState.LeftButton == ButtonState.Pressed;
		}
		public static bool isMouseMiddleDown(){
			return currentMouseState.MiddleButton == ButtonState.Pressed;
		}
		public static bool isMouseRightDown(){
			return currentMouseState.RightButton == ButtonState.Pressed;
		}
		public static bool onLeftMousePress(){
			return currentMouseState.LeftButton == ButtonState.Pressed && previousMouseState.LeftButton == ButtonState.Released;
		}
		public static bool onRightMouseRelease(){
			return currentMouseState.RightButton == ButtonState.Released && previousMouseState.RightButton == ButtonState.Pressed;
		}
		public static bool onRightMousePress(){
			return currentMouseState.RightButton == ButtonState.Pressed && previousMouseState.RightButton == ButtonState.Released;
		}
		public static bool onMiddleMousePress(){
			return currentMouseState.MiddleButton == ButtonState.Pressed && previousMouseState.MiddleButton == ButtonState.Released;
		}
		/// <summary>
		/// Compares wheel totals between the last two updates and returns only the sign: 1, -1 or
		/// 0, not the amount.
		/// </summary>
		public static int scrollDirection(){
			if(currentMouseState.ScrollWheelValue > previousMouseState.ScrollWheelValue)
				return 1;
			else if(currentMouseState.ScrollWheelValue < previousMouseState.ScrollWheelValue)
				return -1;
			return 0;
		}
		public static void Update(){
			PreviousKeyboardState = currentKeyboardState;
			currentKeyboardState = Keyboard.GetState();
			previousMouseState = currentMouseState;
			currentMouseState = Mouse.GetState();
		}
	}
}
