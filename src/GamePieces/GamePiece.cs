/*
 * Base class for every physical game object, pairing an XNA drawable component with a Farseer body
 * and exposing the body's position, velocity, rotation and material values in display units
 * through ConvertUnits. The constructor creates the body in the given world and places it.
 * Initialize then points the body's and each attached fixture's UserData at the piece, applies the
 * material and the rotation. The material step builds a texture from the first fixture's shape, so
 * a subclass must attach a fixture before Initialize. Update watches a Unit fixture recorded by
 * HandleDefaultCollision and sets its canJump flag by distance; Draw renders the sprite shifted by
 * the shared static _ScreenOffset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;
using PolyGameEngine.Tools;
using FarseerPhysics.DebugViewXNA;
using FarseerPhysics.Collision.Shapes;
using PolyGameEngine.GamePieces.Common;

namespace PolyGameEngine.GamePieces
{
	public abstract class GamePiece : DrawableGameComponent
	{
		public int SaveLineIndex;
		public string GPID;
		public Texture2D drawTexture {
			get{
				return sprite.Texture;
			}
		}
		public Sprite sprite;
		public Body body;
		public Vector2 originalPosition;
		public SpriteFont DefaultFont{
			get{
				return physicsGame.Fonts[0];
			}
		}		
		public PhysicsGame physicsGame;
		public Material material;
		public float drawingDepth;
		public SpriteBatch spriteBatch{
			get{
				return physicsGame.spriteBatch;
			}
		}
		public AssetCreator assetCreator{
			get{
				return physicsGame.assetcreator;
			}
		}
		public World world;
		/// <summary>
		/// Shared scroll offset added to every piece's draw position; PhysicsGame.Draw clamps both
		/// components to zero or below, and InputMan uses it to align the mouse grid.
		/// </summary>
		public static Vector2 _ScreenOffset = Vector2.Zero;
		
		/// <summary>
		/// Reads and writes the body's sim-unit position in display units, so setting it moves the
		/// body directly.
		/// </summary>
		public Vector2 position{
			get{
					return ConvertToScreen(body.Position);
			}
			set{
					body.Position = ConvertToSim(value);
			}
		}
		public Vector2 Velocity{
			get{
				return ConvertToScreen(body.LinearVelocity);
			}
			set{
				body.LinearVelocity = ConvertToSim(value);
			}
		}
		public float AngularVelocity{
			get{
				return ConvertToScreen(body.AngularVelocity);
			}
			set{
				body.AngularVelocity = ConvertToSim(value);
			}
		}
		public float rotation{
			get{
				return body.Rotation;
			}
			set{
				body.Rotation = value;
			}
		}
		public float restitution{
			get{
				return body.Restitution;
			}
			set{
				body.Restitution = value;
			}
		}
		public float mass{
			get{
				return body.Mass;
			}
			set{
				body.Mass = value;
			}
		}
		public BodyType bodyType{
			get{
				return body.BodyType;
			}
			set{
				body.BodyType = value;
			}
		}
		public float friction{
			get{
				return body.Friction;
			}
			set{
				try {
					body.Friction = value;
				} catch {
				}
			}
		}
		/// <summary>
		/// Setting assigns the value to the body and to each fixture attached at that moment;
		/// fixtures attached later keep their own UserData.
		/// </summary>
		public object userData{
			get{
				return body.UserData;
			}
			set{
				body.UserData = value;
				foreach(Fixture fixture in body.FixtureList){
					fixture.UserData = value;
				}
			}
		}
		/// <summary>
		/// Throws if the body has no fixture; index 0 is the first one attached, which in Tile is
		/// the rectangle.
		/// </summary>
		public Fixture defaultFixture{
			get{
				return body.FixtureList[0];
			}
		}
		public Shape defaultShape{
			get{
				return defaultFixture.Shape;
			}
		}
		/// <summary>
		/// Milliseconds since HandleDefaultCollision last fired; reset there and accumulated in
		/// Update.
		/// </summary>
		public int timeSinceLastCollision = 0;
		public Fixture ColidingFixture = null;
		public bool ColidedWithThisGP = false;
		public float initialRotation;
		
		public GamePiece (PhysicsGame PhysicsGame, World World, Material Material, Vector2 Position, float Rotation, float DrawingDepth, int saveLineIndex, string GPID)
			: base (PhysicsGame)
		{
			SaveLineIndex = saveLineIndex;
			this.GPID = GPID;
			Enabled = false;
			
			physicsGame = PhysicsGame;
			world = World;
			drawingDepth = DrawingDepth;
			body = new Body(World);
			// Rotation arrives in degrees and is held in radians until Initialize applies it, e.g.
			// 90 becomes about 1.5708.
			initialRotation = MathHelper.ToRadians(Rotation);
			material = Material;
			originalPosition = Position;
			// Goes through the position property, so the display-unit value is converted to sim
			// units on the body.
			position = Position;
			Enabled = true;
		}
		
		public override void Initialize ()
		{
			// Set before ChangeMaterial so each fixture's UserData points back here, which the
			// collision handlers and EffectTile cast on.
			userData = this;
			ChangeMaterial(material);
		
			body.IgnoreCCD = true;
			rotation = initialRotation;
			
			base.Initialize ();
		}
		
		public override void Update (GameTime gameTime)
		{
			// ElapsedGameTime.Milliseconds is only the milliseconds component of the frame span,
			// so a frame of a second or more adds less than its real length.
			timeSinceLastCollision += gameTime.ElapsedGameTime.Milliseconds;
			if(ColidingFixture != null){
				// Within 55 display units, converted to sim units to match body positions, the
				// Unit may jump; at 1 sim unit or more the flag is cleared and tracking stops.
				// Between the two distances neither branch runs, and canJump keeps its value.
				if(ColidedWithThisGP && Vector2.Distance(ColidingFixture.Body.Position, body.Position) <= ConvertToSim(55)){
					((Unit)ColidingFixture.UserData).canJump = true;
				}
				if(Vector2.Distance(ColidingFixture.Body.Position, body.Position) >= 1){
					((Unit)ColidingFixture.UserData).canJump = false;
					ColidingFixture = null;
				}
			}
			
			base.Update (gameTime);
		}
		
		public override void Draw (GameTime gameTime)
		{
			// Drawn at the body's centre in display units plus the scroll offset, rotated about
			// the sprite origin at depth drawingDepth.
			spriteBatch.Draw(drawTexture, position + _ScreenOffset, null, Color.White, rotation, sprite.Origin, 1f, SpriteEffects.None, drawingDepth);
			
			
			base.Draw (gameTime);
		}
		
		public virtual bool HandleDefaultCollision(Fixture ThisFixture, Fixture OtherFixture, FarseerPhysics.Dynamics.Contacts.Contact Contact){
			timeSinceLastCollision = 0;
			// Records the fixture only when its UserData's type derives from Unit, since a plain
			// Unit instance fails IsSubclassOf, and only when this fixture is not a sensor;
			// returning true lets Farseer keep the contact.
			if(OtherFixture.UserData != null && OtherFixture.UserData.GetType().IsSubclassOf(typeof(Unit)) && !ThisFixture.IsSensor){
				ColidingFixture = OtherFixture;
				ColidedWithThisGP = true;
			}
			return true;
		}
		public virtual void HandleDefaultAfterCollision(Fixture ThisFixture, Fixture OtherFixture){
			
		}
		
		/// <summary>
		/// Thin wrappers over ConvertUnits: ToSim takes display units to physics units and ToScreen
		/// does the reverse, while the ref/out overloads write into the out argument.
		/// </summary>
		public float ConvertToSim(float displayUnits){
			return ConvertUnits.ToSimUnits(displayUnits);
		}
		public float ConvertToScreen(float simUnits){
			return ConvertUnits.ToDisplayUnits(simUnits);
		}
		public float ConvertToSim(int displayUnits){
			return ConvertUnits.ToSimUnits(displayUnits);
		}
		public float ConvertToScreen(int simUnits){
			return ConvertUnits.ToDisplayUnits(simUnits);
		}
		public Vector2 ConvertToSim(Vector2 displayUnits){
			return ConvertUnits.ToSimUnits(displayUnits);
		}
		public Vector2 ConvertToScreen(Vector2 simUnits){
			return ConvertUnits.ToDisplayUnits(simUnits);
		}
		public void ConvertToSim(ref Vector2 simUnits, out Vector2 displayUnits){
			ConvertUnits.ToSimUnits(ref simUnits, out displayUnits);
		}
		public void ConvertToScreen(ref Vector2 simUnits, out Vector2 displayUnits){
			ConvertUnits.ToDisplayUnits(ref simUnits, out displayUnits);
		}
		public Vector3 ConvertToSim(Vector3 displayUnits){
			return ConvertUnits.ToSimUnits(displayUnits);
		}
		public Vector3 ConvertToScreen(Vector3 simUnits){
			return ConvertUnits.ToDisplayUnits(simUnits);
		}
		public Vector2 ConvertToSim(float x, float y){
			return ConvertUnits.ToSimUnits(x, y);
		}
		public Vector2 ConvertToScreen(float x, float y){
			return ConvertUnits.ToDisplayUnits(x, y);
		}
		public void ConvertToSim(float x, float y, out Vector2 displayUnits){
			ConvertUnits.ToSimUnits(x, y, out displayUnits);
		}
		public void ConvertToScreen(float x, float y, out Vector2 displayUnits){
			ConvertUnits.ToDisplayUnits(x, y, out displayUnits);
		}
		/// <summary>
		/// Copies friction, restitution and mass from the material onto the body, then rebuilds the
		/// sprite texture from the first fixture's shape, so a fixture must already be attached and
		/// assetCreator must exist.
		/// </summary>
		public void ChangeMaterial(Material Material){
			material = Material;
			friction = material.Friction;
			restitution = material.Restitution;
			mass = Material.mass;
			sprite = new Sprite(assetCreator.TextureFromShape(defaultShape, material, Color.White, 0.8f));
		}
	}
}
