/*
 * Defines keyboard-driven physics bodies: an abstract dynamic unit that caps its speeds and
 * records which side its last contact was on, and a rolling circle that turns keys into torque,
 * forces and jumps and plays impact sounds. Each Update calls the subclass's HandleInput, clears
 * canJump, then clamps velocities before GamePiece.Update runs. Collisions reach
 * HandleDefaultCollision through the body's OnCollision hook; the circle override picks a sound,
 * then defers to Unit's version, which sets isNormalJumpUp. That flag later sets the sign of the
 * circle's torque and jump impulse.
 */
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PolyGameEngine.Tools;
using PolyGameEngine.GamePieces.Common;

namespace PolyGameEngine.GamePieces
{
    public abstract class Unit : GamePiece
    {
        public Unit(PhysicsGame PhysicsGame, World World, Material Material, Vector2 Position, float Rotation, float DrawingDepth, int saveLineIndex, string GPID)
            : base(PhysicsGame, World, Material, Position, Rotation, DrawingDepth,  saveLineIndex, GPID)
        {
            // Dynamic, so the simulation moves the body under the forces, impulses and collisions
            // used below.
            bodyType = BodyType.Dynamic;
        }
        public override void Initialize()
        {
            // Farseer drops the contact when an OnCollision handler returns false, so the override
            // chain's return value decides whether this body physically collides.
            body.OnCollision += HandleDefaultCollision;
            base.Initialize();
        }
        /// <summary>
        /// Update clears this right after HandleInput, so HandleInput sees true only if it was set
        /// after the previous update's reset.
        /// </summary>
        public bool canJump = false;
        /// <summary>
        /// True when the touched body's centre has Y at or above this one's, equal Y included.
        /// </summary>
        public bool isNormalJumpUp = true;
        public Vector2 MaxLinearVelocity = new Vector2(1200, 1200);
        public float MaxAngularVelocity = 1000;

        public abstract void HandleInput();
        public override void Update(GameTime gameTime)
        {
            HandleInput();
            canJump = false;
            // Only positive components are capped: a Velocity of (1500, -2000) becomes (1200,
            // -2000).
            if (Velocity.X >= MaxLinearVelocity.X)
                this.Velocity = new Vector2(MaxLinearVelocity.X, Velocity.Y);
            if (Velocity.Y >= MaxLinearVelocity.Y)
                this.Velocity = new Vector2(this.Velocity.X, MaxLinearVelocity.Y);
            // Angular velocity, unlike linear, is limited both ways, to [-1000, 1000] by default.
            if (AngularVelocity >= MaxAngularVelocity)
                AngularVelocity = MaxAngularVelocity;
            if (AngularVelocity <= -MaxAngularVelocity)
                AngularVelocity = -MaxAngularVelocity;

            base.Update(gameTime);
        }
        public override bool HandleDefaultCollision(Fixture ThisFixture, Fixture OtherFixture, Contact Contact)
        {
            if (OtherFixture.Body.Position.Y >= ThisFixture.Body.Position.Y)
            {
                isNormalJumpUp = true;
            }
            else isNormalJumpUp = false;

            return base.HandleDefaultCollision(ThisFixture, OtherFixture, Contact);
        }
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }

    public class CircleUnit : Unit
    {
        #region Constructor
        public CircleUnit(PhysicsGame PhysicsGame, World World, Material Material, Vector2 Position, float Rotation, float Radius, float DrawingDepth, int saveLineIndex, string GPID)
            : base(PhysicsGame, World, Material, Position, Rotation, DrawingDepth, saveLineIndex, GPID)
        {
            FixtureFactory.AttachCircle(ConvertToSim(Radius), 1.0f, this.body);
        }
        #endregion
        #region Update
        public override void HandleInput()
        {
            // Example: isNormalJumpUp true gives -1, so Space applies impulse (0, -2.2) and A
            // applies torque -0.2; false flips both signs.
            int gravityDir = isNormalJumpUp ? -1 : 1;

            // Sideways force only while canJump is false; otherwise A and D act through torque
            // alone.
            if (!canJump)
            {
                if (InputMan.IsKeyDown(Keys.A))
                    body.ApplyForce(new Vector2(-0.7f, 0f));
                if (InputMan.IsKeyDown(Keys.D))
                    body.ApplyForce(new Vector2(0.7f, 0f));

            }
            if (InputMan.IsKeyDown(Keys.A))
            {
                body.ApplyTorque(gravityDir * 0.2f);
            }
            if (InputMan.IsKeyDown(Keys.D))
                body.ApplyTorque(gravityDir * -0.2f);

            if (InputMan.OnPress(Keys.Space))
            {
                // Without canJump, Space does nothing at all, not even the sound.
                if (canJump)
                {
                    AudioMan.PlayCue("Jump");
                    body.ApplyLinearImpulse(new Vector2(0f, 2.2f * gravityDir));
                }
            }
        }
        public override void Update(GameTime gameTime)
        {
            // Runs before base.Update clears canJump, so it sees the value from before this
            // update's reset.
            if (canJump)
                AudioMan.RollUpdate(body.AngularVelocity);
            else
                AudioMan.RollUpdate(0);

            base.Update(gameTime);
        }
        #endregion

        public void PlaySound(string sound)
        {
            // Only contacts with Y velocity of at least 0.3 play a sound.
            if(body.LinearVelocity.Y >= 0.3)
            AudioMan.PlayCue(sound);
        }


        public override bool HandleDefaultCollision(Fixture ThisFixture, Fixture OtherFixture, Contact Contact)
        {
            // IsSubclassOf rejects GamePiece itself and non-GamePiece user data; such contacts
            // play nothing but still reach Unit's handler.
            if (OtherFixture.UserData != null && OtherFixture.UserData.GetType().IsSubclassOf(typeof(GamePiece)))
            {
                GamePiece gp = (GamePiece)OtherFixture.UserData;
                // Solid contact with a piece outside the listed IDs plays a sound chosen by this
                // unit's material; plastic stays silent against Spike.
                if (!OtherFixture.IsSensor && gp.GPID != "" && gp.GPID != "Water" && gp.GPID != "Lava" && gp.GPID != "Oil" && gp.GPID != "QuickSand" && gp.GPID != "Teleport" && gp.GPID != "GravityShift" && gp.GPID != "Finnish")
                {
                    if (material.Identifier == "Wood")
                        PlaySound("WoodImpact");
                    else if (material.Identifier == "Steel")
                        PlaySound("SteelImpact");
                    else if (material.Identifier == "Rubber")
                        PlaySound("RubberImpact");
                    else if (material.Identifier == "Plastic" && gp.GPID != "Spike")
                        PlaySound("PlasticImpact");
                }
                else
                {
                    // Sensors, an empty GPID and the listed IDs land here; only four of them have
                    // a cue.
                    if (gp.GPID == "GravityShift")
                        AudioMan.PlayCue("Teleport");
                    else if (gp.GPID == "QuickSand")
                        AudioMan.PlayCue("SandImpact");
                    else if (gp.GPID == "Water" || gp.GPID == "Oil")
                        AudioMan.PlayCue("WaterLeave");
                }
            }
            return base.HandleDefaultCollision(ThisFixture, OtherFixture, Contact);
        }
    }
}
