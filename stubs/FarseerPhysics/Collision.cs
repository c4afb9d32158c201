// Stand-in for Farseer Physics (not served by any registry): the shapes the factories make and
// the overlap tests between circles and convex polygons.
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;

namespace FarseerPhysics.Collision.Shapes
{
	public abstract class Shape
	{
		public float Density;
		/// <summary>Area, and the moment of inertia about the body origin at density 1.</summary>
		public abstract float Area { get; }
		public abstract float Inertia { get; }
	}

	public class CircleShape : Shape
	{
		public float Radius;
		public Vector2 Position;

		public CircleShape(float radius, float density)
		{
			Radius = radius;
			Density = density;
		}

		public override float Area { get { return MathHelper.Pi * Radius * Radius; } }
		public override float Inertia { get { return Area * (0.5f * Radius * Radius + Position.LengthSquared()); } }
	}

	public class PolygonShape : Shape
	{
		public Vertices Vertices;

		public PolygonShape(Vertices vertices, float density)
		{
			Vertices = vertices;
			Density = density;
		}

		public override float Area { get { return Math.Abs(Vertices.GetSignedArea()); } }

		public override float Inertia
		{
			get
			{
				float sum = 0;
				for(int i = 0; i < Vertices.Count; i++){
					Vector2 a = Vertices[i], b = Vertices.NextVertex(i);
					sum += Body.Cross(a, b) * (Vector2.Dot(a, a) + Vector2.Dot(a, b) + Vector2.Dot(b, b));
				}
				return Math.Abs(sum) / 12f;
			}
		}
	}
}

namespace FarseerPhysics.Collision
{
	/// <summary>
	/// Normal points from the first fixture to the second; Depth is the overlap (negative: the gap).
	/// </summary>
	public struct Manifold
	{
		/// <summary>
		/// This stub holds one world-space point, normal and depth, unlike Farseer's `Manifold`,
		/// which stores a local normal and point, a manifold type and up to two contact points.
		/// </summary>
		public Vector2 Normal, Point;
		public float Depth;
	}

	public static class Narrowphase
	{
		public static Vector2 ToWorld(Body body, Vector2 local)
		{
			return body.Position + Vector2.Transform(local, Matrix.CreateRotationZ(body.Rotation));
		}

		static Vector2[] WorldVertices(Fixture f)
		{
			Vertices local = ((PolygonShape)f.Shape).Vertices;
			var world = new Vector2[local.Count];
			for(int i = 0; i < world.Length; i++)
				world[i] = ToWorld(f.Body, local[i]);
			return world;
		}

		static Vector2 OutwardNormal(Vector2[] poly, int i)
		{
			Vector2 a = poly[i], edge = poly[(i + 1) % poly.Length] - a, centre = Vector2.Zero;
			foreach(Vector2 v in poly)
				centre += v / poly.Length;
			Vector2 n = Vector2.Normalize(new Vector2(edge.Y, -edge.X));
			return Vector2.Dot(n, a - centre) < 0 ? -n : n;
		}

		public static Manifold Collide(Fixture a, Fixture b)
		{
			var m = new Manifold();
			CircleShape ca = a.Shape as CircleShape, cb = b.Shape as CircleShape;
			if(ca != null && cb != null){
				Vector2 pa = ToWorld(a.Body, ca.Position), d = ToWorld(b.Body, cb.Position) - pa;
				float distance = d.Length();
				m.Normal = distance > 1e-6f ? d / distance : Vector2.UnitY;
				m.Depth = ca.Radius + cb.Radius - distance;
				m.Point = pa + m.Normal * ca.Radius;
				return m;
			}
			if(cb != null)
				return PolygonCircle(WorldVertices(a), ToWorld(b.Body, cb.Position), cb.Radius);
			if(ca != null){
				m = PolygonCircle(WorldVertices(b), ToWorld(a.Body, ca.Position), ca.Radius);
				m.Normal = -m.Normal;
				return m;
			}
			return PolygonPolygon(WorldVertices(a), WorldVertices(b));
		}

		static Manifold PolygonCircle(Vector2[] poly, Vector2 centre, float radius)
		{
			var m = new Manifold();
			int face = 0;
			float most = float.MinValue;
			for(int i = 0; i < poly.Length; i++){
				float s = Vector2.Dot(OutwardNormal(poly, i), centre - poly[i]);
				if(s > most){
					most = s;
					face = i;
				}
			}
			if(most <= 0){
				m.Normal = OutwardNormal(poly, face);
				m.Depth = radius - most;
				m.Point = centre - m.Normal * radius;
				return m;
			}
			float best = float.MaxValue;
			for(int i = 0; i < poly.Length; i++){
				Vector2 a = poly[i], edge = poly[(i + 1) % poly.Length] - a;
				float t = MathHelper.Clamp(Vector2.Dot(centre - a, edge) / edge.LengthSquared(), 0, 1);
				Vector2 q = a + edge * t;
				float distance = Vector2.Distance(centre, q);
				if(distance < best){
					best = distance;
					m.Point = q;
				}
			}
			m.Normal = best > 1e-6f ? (centre - m.Point) / best : OutwardNormal(poly, face);
			m.Depth = radius - best;
			return m;
		}

		/// <summary>
		/// Separating axes: the face normal of either polygon with the least overlap.
		/// </summary>
		static Manifold PolygonPolygon(Vector2[] pa, Vector2[] pb)
		{
			var m = new Manifold();
			m.Depth = float.MaxValue;
			for(int pass = 0; pass < 2; pass++){
				Vector2[] reference = pass == 0 ? pa : pb, incident = pass == 0 ? pb : pa;
				for(int i = 0; i < reference.Length; i++){
					Vector2 n = OutwardNormal(reference, i);
					float deepest = float.MaxValue;
					Vector2 point = Vector2.Zero;
					foreach(Vector2 v in incident){
						float s = Vector2.Dot(n, v - reference[i]);
						if(s < deepest){
							deepest = s;
							point = v;
						}
					}
					if(-deepest < m.Depth){
						m.Depth = -deepest;
						m.Normal = pass == 0 ? n : -n;
						m.Point = point;
					}
				}
			}
			return m;
		}
	}
}
