/*
 * Converts lengths between screen pixels and physics-world units by one fixed factor. Multiplying
 * by the factor gives pixels; dividing by it gives simulation units. The overloads differ only in
 * the type of input they take and whether they return the value or write it to an `out` parameter.
 */
using Microsoft.Xna.Framework;

namespace PolyGameEngine.Tools
{
	/// <summary>
	/// Converts between display pixels and simulation units; 100 pixels make one unit.
	/// </summary>
	public static class ConvertUnits
	{
		/// <summary>
		/// Changing this rescales every conversion at once. At 100, a circle radius of 0.25 units
		/// is 25 pixels, and 640 pixels are 6.4 units. `Game1` passes `ToDisplayUnits(1f)`, which
		/// equals this value, as the debug view's scale.
		/// </summary>
		const float DisplayUnitsToSimUnitsRatio = 100f;

		public static float ToDisplayUnits(float simUnits)
		{
			return simUnits * DisplayUnitsToSimUnitsRatio;
		}
		public static Vector2 ToDisplayUnits(Vector2 simUnits)
		{
			return simUnits * DisplayUnitsToSimUnitsRatio;
		}
		/// <summary>
		/// The `ref`/`out` forms give the same result as the returning forms and leave the input
		/// unchanged.
		/// </summary>
		public static void ToDisplayUnits(ref Vector2 simUnits, out Vector2 displayUnits)
		{
			displayUnits = simUnits * DisplayUnitsToSimUnitsRatio;
		}
		public static Vector3 ToDisplayUnits(Vector3 simUnits)
		{
			return simUnits * DisplayUnitsToSimUnitsRatio;
		}
		public static Vector2 ToDisplayUnits(float x, float y)
		{
			return new Vector2(x, y) * DisplayUnitsToSimUnitsRatio;
		}
		public static void ToDisplayUnits(float x, float y, out Vector2 displayUnits)
		{
			displayUnits = new Vector2(x, y) * DisplayUnitsToSimUnitsRatio;
		}

		public static float ToSimUnits(float displayUnits)
		{
			return displayUnits / DisplayUnitsToSimUnitsRatio;
		}
		public static Vector2 ToSimUnits(Vector2 displayUnits)
		{
			return displayUnits / DisplayUnitsToSimUnitsRatio;
		}
		public static void ToSimUnits(ref Vector2 displayUnits, out Vector2 simUnits)
		{
			simUnits = displayUnits / DisplayUnitsToSimUnitsRatio;
		}
		public static Vector3 ToSimUnits(Vector3 displayUnits)
		{
			return displayUnits / DisplayUnitsToSimUnitsRatio;
		}
		public static Vector2 ToSimUnits(float x, float y)
		{
			return new Vector2(x, y) / DisplayUnitsToSimUnitsRatio;
		}
		public static void ToSimUnits(float x, float y, out Vector2 simUnits)
		{
			simUnits = new Vector2(x, y) / DisplayUnitsToSimUnitsRatio;
		}
	}
}
