// Stand-in for Farseer Physics' debug view (not served by any registry): outlines every fixture
// of a world with lines drawn by the caller's SpriteBatch.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;

namespace FarseerPhysics.DebugViewXNA
{
	public class DebugViewXNA
	{
		World world;
		Texture2D pixel;

		public DebugViewXNA(World world)
		{
			this.world = world;
		}

		public void LoadContent(GraphicsDevice device)
		{
			pixel = new Texture2D(device, 1, 1);
			pixel.SetData(new[] { Color.White });
		}

		/// <summary>
		/// Draws inside the caller's Begin and End; scale turns simulation units into pixels.
		/// </summary>
		public void RenderDebugData(SpriteBatch batch, float scale, Vector2 offset)
		{
			foreach(Body body in world.BodyList)
				foreach(Fixture fixture in body.FixtureList){
					Color color = fixture.IsSensor ? Color.Yellow : body.BodyType == BodyType.Dynamic ? Color.Red : Color.Lime;
					var circle = fixture.Shape as CircleShape;
					var outline = new Vector2[circle != null ? 16 : ((PolygonShape)fixture.Shape).Vertices.Count];
					for(int i = 0; i < outline.Length; i++){
						Vector2 local = circle != null ? circle.Position + circle.Radius * new Vector2((float)Math.Cos(i * MathHelper.TwoPi / 16), (float)Math.Sin(i * MathHelper.TwoPi / 16)) : ((PolygonShape)fixture.Shape).Vertices[i];
						outline[i] = Narrowphase.ToWorld(body, local) * scale + offset;
					}
					for(int i = 0; i < outline.Length; i++){
						Vector2 edge = outline[(i + 1) % outline.Length] - outline[i];
						batch.Draw(pixel, outline[i], null, color, (float)Math.Atan2(edge.Y, edge.X), Vector2.Zero, new Vector2(edge.Length(), 1), SpriteEffects.None, 0);
					}
				}
		}
	}
}
