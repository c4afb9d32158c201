/*
 * Turns a force magnitude and a rotation in radians into a 2D vector with y pointing down,
 * splitting the force linearly between the axes within each 90-degree quadrant.
 */
using Microsoft.Xna.Framework;

namespace PolyGameEngine.Tools
{
	public static class MyMathClass
	{
		public static Vector2 CalculateForceAtAngle(float Force, float Rotation){ //Velocity.Y is subtracted from value because its inverted (negative is up)
			float   r = MathHelper.ToDegrees(Rotation);
			
			while (r > 360) { r -= 360; }
			while (r < 0) { r += 360;
			}
			
			int Quad = r <= 90 ? 1 : r <= 180 ? 2 : r <= 270 ? 3 : 4;
			while (r > 90) { r -= 90; }
			
			// The split is linear, not trigonometric, so the components' magnitudes sum to Force:
			// at 45 degrees (quadrant 1), x = y = 0.5 Force, giving (0.5F, -0.5F); at 0 or 360 the
			// result is (0, -F).
			float x = r / 90;
			float y = 1 - x;
			x *= Force;
			y *= Force;
			
			if(Quad == 1) return new Vector2(x, -y);
			else if(Quad == 2) return new Vector2(y, x);
			else if(Quad == 3) return new Vector2(-x, y);
			else if(Quad == 4) return new Vector2(-y, -x);
			else return Vector2.Zero;
		}
		
	}
}
