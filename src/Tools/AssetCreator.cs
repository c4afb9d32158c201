using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using PolyGameEngine.GamePieces.Common;

namespace PolyGameEngine.Tools
{
	/// <summary>
	/// Makes the textures of game pieces from their collision shapes.
	/// </summary>
	public class AssetCreator
	{
		GraphicsDevice device;
		Dictionary<Texture2D, Color[]> materialPixels = new Dictionary<Texture2D, Color[]>();

		public AssetCreator(GraphicsDevice device)
		{
			this.device = device;
		}

		/// <summary>
		/// A texture the size of the shape in pixels: inside the shape the material's texture, tiled
		/// at materialScale and tinted by color; outside it transparent.
		/// </summary>
		public Texture2D TextureFromShape(Shape shape, Material material, Color color, float materialScale)
		{
			var circle = shape as CircleShape;
			Vertices polygon = circle == null ? ((PolygonShape)shape).Vertices : null;
			Vector2 min = circle != null ? circle.Position - new Vector2(circle.Radius) : new Vector2(float.MaxValue);
			Vector2 max = circle != null ? circle.Position + new Vector2(circle.Radius) : new Vector2(float.MinValue);
			if(polygon != null)
				foreach(Vector2 v in polygon){
					min = Vector2.Min(min, v);
					max = Vector2.Max(max, v);
				}
			int width = Math.Max(1, (int)Math.Round(ConvertUnits.ToDisplayUnits(max.X - min.X)));
			int height = Math.Max(1, (int)Math.Round(ConvertUnits.ToDisplayUnits(max.Y - min.Y)));

			Color[] source;
			if(!materialPixels.TryGetValue(material.Texture, out source)){
				source = new Color[material.Texture.Width * material.Texture.Height];
				material.Texture.GetData(source);
				materialPixels[material.Texture] = source;
			}
			var pixels = new Color[width * height];
			for(int y = 0; y < height; y++)
				for(int x = 0; x < width; x++){
					Vector2 p = min + ConvertUnits.ToSimUnits(x + 0.5f, y + 0.5f);
					if(circle != null ? Vector2.Distance(p, circle.Position) > circle.Radius : !Inside(polygon, p))
						continue;
					int tx = (int)(x / materialScale) % material.Texture.Width, ty = (int)(y / materialScale) % material.Texture.Height;
					pixels[y * width + x] = new Color(source[ty * material.Texture.Width + tx].ToVector4() * color.ToVector4());
				}
			var texture = new Texture2D(device, width, height);
			texture.SetData(pixels);
			return texture;
		}

		/// <summary>
		/// For a convex polygon: the point is on the inner side of every edge.
		/// </summary>
		static bool Inside(Vertices polygon, Vector2 p)
		{
			int sign = 0;
			for(int i = 0; i < polygon.Count; i++){
				Vector2 a = polygon[i], edge = polygon.NextVertex(i) - a;
				int side = Math.Sign(edge.X * (p.Y - a.Y) - edge.Y * (p.X - a.X));
				if(side != 0 && sign != 0 && side != sign)
					return false;
				if(side != 0)
					sign = side;
			}
			return true;
		}
	}
}
