// Stand-in for Farseer Physics (not served by any registry): the factories the game calls.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;

namespace FarseerPhysics.Factories
{
	public static class FixtureFactory
	{
		public static Fixture AttachRectangle(float width, float height, float density, Vector2 offset, Body body)
		{
			var vertices = new Vertices { new Vector2(-width / 2, -height / 2), new Vector2(width / 2, -height / 2), new Vector2(width / 2, height / 2), new Vector2(-width / 2, height / 2) };
			vertices.Translate(ref offset);
			return new Fixture(body, new PolygonShape(vertices, density));
		}

		public static Fixture AttachCircle(float radius, float density, Body body)
		{
			return new Fixture(body, new CircleShape(radius, density));
		}

		public static List<Fixture> AttachCompoundPolygon(List<Vertices> list, float density, Body body)
		{
			var fixtures = new List<Fixture>();
			foreach(Vertices vertices in list)
				fixtures.Add(new Fixture(body, new PolygonShape(vertices, density)));
			return fixtures;
		}
	}

	public static class BodyFactory
	{
		public static Body CreateBody(World world, Vector2 position)
		{
			return new Body(world) { Position = position };
		}
	}
}
