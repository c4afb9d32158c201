// Stand-in for Farseer Physics (not served by any registry): polygons, tracing a texture's
// opaque pixels into an outline, and splitting an outline into convex parts.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;

namespace FarseerPhysics.Common
{
	public class Vertices : List<Vector2>
	{
		public Vertices()
		{
		}

		public Vertices(IEnumerable<Vector2> vertices)
			: base(vertices)
		{
		}

		public Vector2 NextVertex(int index)
		{
			return this[(index + 1) % Count];
		}

		/// <summary>
		/// Positive when the vertices turn counter-clockwise with Y up.
		/// </summary>
		public float GetSignedArea()
		{
			float area = 0;
			for(int i = 0; i < Count; i++)
				area += this[i].X * NextVertex(i).Y - NextVertex(i).X * this[i].Y;
			return area / 2;
		}

		public Vector2 GetCentroid()
		{
			float area = GetSignedArea();
			Vector2 sum = Vector2.Zero;
			for(int i = 0; i < Count; i++){
				Vector2 a = this[i], b = NextVertex(i);
				sum += (a + b) * (a.X * b.Y - b.X * a.Y);
			}
			return sum / (6 * area);
		}

		public void Translate(ref Vector2 value)
		{
			for(int i = 0; i < Count; i++)
				this[i] += value;
		}

		public void Scale(ref Vector2 value)
		{
			for(int i = 0; i < Count; i++)
				this[i] *= value;
		}
	}

	public static class PolygonTools
	{
		/// <summary>
		/// Walks the outer edge of the first opaque region (alpha of at least 128) in pixel corners,
		/// then drops the corners that lie within a pixel of the line through their neighbours.
		/// Holes are not traced.
		/// </summary>
		public static Vertices CreatePolygon(uint[] data, int width, bool holeDetection)
		{
			int height = data.Length / width;
			Func<int, int, bool> solid = (x, y) => x >= 0 && y >= 0 && x < width && y < height && (data[y * width + x] >> 24) >= 128;
			int start = Array.FindIndex(data, p => (p >> 24) >= 128);
			var outline = new Vertices();
			if(start < 0)
				return outline;
			Point origin = new Point(start % width, start / width), corner = origin, heading = new Point(1, 0);
			do{
				Point left = new Point(heading.Y, -heading.X), right = new Point(-heading.Y, heading.X);
				// The pixels ahead of the corner, to the left and to the right of the heading.
				Point aheadRight = new Point(corner.X + Math.Min(heading.X, right.X), corner.Y + Math.Min(heading.Y, right.Y));
				Point aheadLeft = new Point(corner.X + Math.Min(heading.X, left.X), corner.Y + Math.Min(heading.Y, left.Y));
				Point next = solid(aheadLeft.X, aheadLeft.Y) ? left : solid(aheadRight.X, aheadRight.Y) ? heading : right;
				if(next != heading || outline.Count == 0)
					outline.Add(new Vector2(corner.X, corner.Y));
				heading = next;
				corner = new Point(corner.X + heading.X, corner.Y + heading.Y);
			} while(corner != origin);
			for(bool removed = true; removed && outline.Count > 3;){
				removed = false;
				for(int i = 0; i < outline.Count && outline.Count > 3; i++){
					Vector2 a = outline[(i + outline.Count - 1) % outline.Count], b = outline.NextVertex(i), edge = b - a;
					if(Math.Abs(edge.X * (outline[i].Y - a.Y) - edge.Y * (outline[i].X - a.X)) <= edge.Length()){
						outline.RemoveAt(i--);
						removed = true;
					}
				}
			}
			return outline;
		}
	}
}

namespace FarseerPhysics.Common.Decomposition
{
	public static class BayazitDecomposer
	{
		/// <summary>
		/// Cuts the polygon into triangles by clipping ears, then joins neighbouring pieces along
		/// their shared edge wherever the joined piece stays convex.
		/// </summary>
		public static List<Vertices> ConvexPartition(Vertices vertices)
		{
			var ring = new List<Vector2>(vertices);
			if(vertices.GetSignedArea() < 0)
				ring.Reverse();
			var parts = new List<Vertices>();
			while(ring.Count > 3){
				int ear = -1;
				for(int i = 0; i < ring.Count && ear < 0; i++){
					Vector2 a = ring[(i + ring.Count - 1) % ring.Count], b = ring[i], c = ring[(i + 1) % ring.Count];
					if(Body.Cross(b - a, c - b) <= 0)
						continue;
					ear = i;
					foreach(Vector2 p in ring)
						if(p != a && p != b && p != c && Body.Cross(b - a, p - a) >= 0 && Body.Cross(c - b, p - b) >= 0 && Body.Cross(a - c, p - c) >= 0)
							ear = -1;
				}
				if(ear < 0)
					break;
				parts.Add(new Vertices { ring[(ear + ring.Count - 1) % ring.Count], ring[ear], ring[(ear + 1) % ring.Count] });
				ring.RemoveAt(ear);
			}
			if(ring.Count == 3)
				parts.Add(new Vertices(ring));
			for(bool merged = true; merged;){
				merged = false;
				for(int i = 0; i < parts.Count && !merged; i++)
					for(int j = i + 1; j < parts.Count && !merged; j++){
						Vertices joined = Join(parts[i], parts[j]);
						if(joined != null){
							parts[i] = joined;
							parts.RemoveAt(j);
							merged = true;
						}
					}
			}
			return parts;
		}

		/// <summary>
		/// The union of two counter-clockwise pieces that share an edge, or null when they share none
		/// or the union is not convex.
		/// </summary>
		static Vertices Join(Vertices p, Vertices q)
		{
			for(int i = 0; i < p.Count; i++){
				int j = q.IndexOf(p.NextVertex(i));
				if(j < 0 || q.NextVertex(j) != p[i])
					continue;
				var joined = new Vertices();
				for(int k = 1; k <= p.Count; k++)
					joined.Add(p[(i + k) % p.Count]);
				for(int k = 2; k < q.Count; k++)
					joined.Add(q[(j + k) % q.Count]);
				for(int k = 0; k < joined.Count; k++)
					if(Body.Cross(joined.NextVertex(k) - joined[k], joined[(k + 2) % joined.Count] - joined.NextVertex(k)) < -1e-6f)
						return null;
				return joined;
			}
			return null;
		}
	}
}
