// Stand-in for Farseer Physics (not served by any registry), written from the game's calls:
// a small rigid-body world that integrates bodies, reports fixture overlaps and pushes solid
// bodies apart.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;

namespace FarseerPhysics.Dynamics
{
	public enum BodyType { Static, Kinematic, Dynamic }

	/// <summary>
	/// Only `None` and `All` are defined in this stub; Farseer's `Category` also has `Cat1` to
	/// `Cat31`, one bit each.
	/// </summary>
	[Flags]
	public enum Category { None = 0, All = int.MaxValue }

	public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);
	public delegate void OnSeparationEventHandler(Fixture fixtureA, Fixture fixtureB);

	/// <summary>
	/// Declared by TextureGamePiece only; nothing in this stand-in breaks bodies.
	/// </summary>
	public class BreakableBody
	{
	}

	public class Fixture
	{
		public Body Body;
		public Shape Shape;
		public object UserData;
		public bool IsSensor;
		public OnCollisionEventHandler OnCollision;
		public OnSeparationEventHandler OnSeparation;

		public Fixture(Body body, Shape shape)
		{
			Body = body;
			Shape = shape;
			body.FixtureList.Add(this);
			body.ResetMassData();
		}
	}

	public class Body
	{
		public World World;
		public Vector2 Position;
		public Vector2 LinearVelocity;
		public float AngularVelocity;
		public float Rotation;
		public float Restitution;
		public float Friction = 0.2f;
		public BodyType BodyType = BodyType.Static;
		public object UserData;
		/// <summary>
		/// No member of this stub reads this field, and the stub has no continuous collision.
		/// Farseer, by contrast, sweeps fast-moving bodies against others so they do not tunnel,
		/// unless `IgnoreCCD` is set.
		/// </summary>
		public bool IgnoreCCD;
		public Category CollisionCategories = Category.All;
		public Category CollidesWith = Category.All;
		public List<Fixture> FixtureList = new List<Fixture>();
		public event OnCollisionEventHandler OnCollision;
		public event OnSeparationEventHandler OnSeparation;

		float mass = 1f, inertia = 1f;
		Vector2 force;
		float torque;

		public Body(World world)
		{
			World = world;
			world.BodyList.Add(this);
		}

		/// <summary>
		/// A mass of 0 or less keeps the mass the fixtures' density gives.
		/// </summary>
		public float Mass
		{
			get { return mass; }
			set
			{
				if(value <= 0)
					return;
				inertia *= value / mass;
				mass = value;
			}
		}

		internal float InverseMass { get { return BodyType == BodyType.Dynamic ? 1f / mass : 0f; } }
		internal float InverseInertia { get { return BodyType == BodyType.Dynamic ? 1f / inertia : 0f; } }

		internal void ResetMassData()
		{
			float m = 0, i = 0;
			foreach(Fixture f in FixtureList){
				m += f.Shape.Density * f.Shape.Area;
				i += f.Shape.Density * f.Shape.Inertia;
			}
			mass = m > 0 ? m : 1f;
			inertia = i > 0 ? i : mass;
		}

		public void ApplyForce(Vector2 f)
		{
			force += f;
		}

		public void ApplyTorque(float t)
		{
			torque += t;
		}

		public void ApplyLinearImpulse(Vector2 impulse)
		{
			LinearVelocity += impulse * InverseMass;
		}

		internal void ApplyImpulse(Vector2 impulse, Vector2 arm)
		{
			LinearVelocity += impulse * InverseMass;
			AngularVelocity += Cross(arm, impulse) * InverseInertia;
		}

		internal Vector2 VelocityAt(Vector2 arm)
		{
			return LinearVelocity + new Vector2(-AngularVelocity * arm.Y, AngularVelocity * arm.X);
		}

		internal static float Cross(Vector2 a, Vector2 b)
		{
			return a.X * b.Y - a.Y * b.X;
		}

		internal void Integrate(Vector2 gravity, float dt)
		{
			if(BodyType == BodyType.Dynamic){
				LinearVelocity += (gravity + force * InverseMass) * dt;
				AngularVelocity += torque * InverseInertia * dt;
			}
			force = Vector2.Zero;
			torque = 0;
			if(BodyType != BodyType.Static){
				Position += LinearVelocity * dt;
				Rotation += AngularVelocity * dt;
			}
		}

		internal bool RaiseCollision(Fixture mine, Fixture other, Contact contact)
		{
			bool keep = true;
			if(mine.OnCollision != null)
				keep &= mine.OnCollision(mine, other, contact);
			if(OnCollision != null)
				keep &= OnCollision(mine, other, contact);
			return keep;
		}

		internal void RaiseSeparation(Fixture mine, Fixture other)
		{
			if(mine.OnSeparation != null)
				mine.OnSeparation(mine, other);
			if(OnSeparation != null)
				OnSeparation(mine, other);
		}
	}

	public class World
	{
		/// <summary>
		/// Bodies closer than this still touch, so a resting body does not flicker in and out of contact.
		/// </summary>
		const float ContactMargin = 0.01f;

		public Vector2 Gravity;
		public List<Body> BodyList = new List<Body>();
		Dictionary<(Fixture, Fixture), Contact> contacts = new Dictionary<(Fixture, Fixture), Contact>();

		public World(Vector2 gravity)
		{
			Gravity = gravity;
		}

		public void RemoveBody(Body body)
		{
			BodyList.Remove(body);
			foreach(var pair in new List<(Fixture, Fixture)>(contacts.Keys))
				if(pair.Item1.Body == body || pair.Item2.Body == body)
					contacts.Remove(pair);
		}

		public void Step(float dt)
		{
			foreach(Body b in BodyList.ToArray())
				b.Integrate(Gravity, dt);

			var touching = new Dictionary<(Fixture, Fixture), Contact>();
			Body[] bodies = BodyList.ToArray();
			for(int i = 0; i < bodies.Length; i++){
				for(int j = i + 1; j < bodies.Length; j++){
					Body a = bodies[i], b = bodies[j];
					if(a.BodyType != BodyType.Dynamic && b.BodyType != BodyType.Dynamic)
						continue;
					if((a.CollidesWith & b.CollisionCategories) == 0 || (b.CollidesWith & a.CollisionCategories) == 0)
						continue;
					foreach(Fixture fa in a.FixtureList.ToArray()){
						foreach(Fixture fb in b.FixtureList.ToArray()){
							Manifold m = Narrowphase.Collide(fa, fb);
							if(m.Depth <= -ContactMargin)
								continue;
							var key = (fa, fb);
							Contact contact;
							if(!contacts.TryGetValue(key, out contact)){
								contact = new Contact(fa, fb);
								contact.Enabled = a.RaiseCollision(fa, fb, contact) & b.RaiseCollision(fb, fa, contact);
							}
							contact.Manifold = m;
							touching[key] = contact;
						}
					}
				}
			}
			foreach(var old in contacts)
				if(!touching.ContainsKey(old.Key)){
					old.Key.Item1.Body.RaiseSeparation(old.Key.Item1, old.Key.Item2);
					old.Key.Item2.Body.RaiseSeparation(old.Key.Item2, old.Key.Item1);
				}
			contacts = touching;

			// Each touching pair is solved once per step, one after another; Farseer instead runs
			// several velocity and position iterations over all contacts together.
			foreach(Contact c in contacts.Values)
				if(c.Enabled && !c.FixtureA.IsSensor && !c.FixtureB.IsSensor)
					c.Solve();
		}
	}
}

namespace FarseerPhysics.Dynamics.Contacts
{
	public class Contact
	{
		public Fixture FixtureA, FixtureB;
		public bool Enabled = true;
		internal FarseerPhysics.Collision.Manifold Manifold;

		public Contact(Fixture fixtureA, Fixture fixtureB)
		{
			FixtureA = fixtureA;
			FixtureB = fixtureB;
		}

		/// <summary>
		/// Pushes the bodies apart along the normal, stops their approach (bouncing by the larger
		/// restitution above a small speed) and applies friction up to the normal impulse times the
		/// mixed friction.
		/// </summary>
		internal void Solve()
		{
			Body a = FixtureA.Body, b = FixtureB.Body;
			Vector2 n = Manifold.Normal;
			float invMass = a.InverseMass + b.InverseMass;
			if(invMass == 0)
				return;
			if(Manifold.Depth > 0){
				Vector2 push = n * Manifold.Depth / invMass;
				a.Position -= push * a.InverseMass;
				b.Position += push * b.InverseMass;
			}
			Vector2 ra = Manifold.Point - a.Position, rb = Manifold.Point - b.Position;
			Vector2 relative = b.VelocityAt(rb) - a.VelocityAt(ra);
			float approach = Vector2.Dot(relative, n);
			if(approach >= 0)
				return;
			float restitution = approach < -1f ? Math.Max(0, Math.Max(a.Restitution, b.Restitution)) : 0;
			float ran = Body.Cross(ra, n), rbn = Body.Cross(rb, n);
			float normalImpulse = -(1 + restitution) * approach / (invMass + ran * ran * a.InverseInertia + rbn * rbn * b.InverseInertia);
			a.ApplyImpulse(-n * normalImpulse, ra);
			b.ApplyImpulse(n * normalImpulse, rb);

			relative = b.VelocityAt(rb) - a.VelocityAt(ra);
			Vector2 tangent = relative - Vector2.Dot(relative, n) * n;
			if(tangent.LengthSquared() < 1e-12f)
				return;
			tangent.Normalize();
			float rat = Body.Cross(ra, tangent), rbt = Body.Cross(rb, tangent);
			float friction = (float)Math.Sqrt(Math.Max(0, a.Friction) * Math.Max(0, b.Friction));
			float tangentImpulse = -Vector2.Dot(relative, tangent) / (invMass + rat * rat * a.InverseInertia + rbt * rbt * b.InverseInertia);
			tangentImpulse = MathHelper.Clamp(tangentImpulse, -friction * normalImpulse, friction * normalImpulse);
			a.ApplyImpulse(-tangent * tangentImpulse, ra);
			b.ApplyImpulse(tangent * tangentImpulse, rb);
		}
	}
}
