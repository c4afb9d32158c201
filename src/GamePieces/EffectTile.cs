/*
 * Static tiles that run a subclass's Effect on one fixture touching them, with a shared static
 * token so that only one access-requesting tile runs its effect at a time. When
 * HandleDefaultEffect records the touching fixture and sets applyEffect, Update calls Effect each
 * frame for as long as requestAccess succeeds. Update drops the target once it is more than 150
 * display units from the tile. HandleDefaultAfterEffect, the else branch of Update and Dispose
 * hand the token back by setting instanceWithAccess to int.MaxValue, which marks it free.
 */
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using PolyGameEngine.GamePieces.Common;
using PolyGameEngine.Tools;

namespace PolyGameEngine.GamePieces
{
	public abstract class EffectTile : Tile, IDisposable
	{
		/// <summary>
		/// Counter of constructed tiles: each constructor takes the current value as its id and
		/// then increments it, so ids run 0, 1, 2 in construction order.
		/// </summary>
		public static int instances = 0;
		/// <summary>
		/// Id of the tile holding the token, where int.MaxValue means free; its default is 0, so
		/// until the first release it reads as held by the tile with id 0.
		/// </summary>
		public static int instanceWithAccess;
		public int thisInstance;
		public Fixture fixtureInEffect;
		public GamePiece GamePieceInEffect;
		public Material materialInEffect{
			get{
				return GamePieceInEffect.material;
			}
		}
		public Body bodyInEffect{
			get{
				return fixtureInEffect.Body;
			}
		}
		public bool applyEffect = false;
		public bool ShouldRequestAccess = true;
		
		public EffectTile (PhysicsGame PhysicsGame, World World, Material Material, Vector2 Position, float Rotation, int Width, int Height, float DrawingDepth, int saveLineIndex, string GPID)
			: base(PhysicsGame, World, Material, Position, Rotation, Width, Height, DrawingDepth, saveLineIndex, GPID)
		{
			thisInstance = instances++;
		}
		
		public override void Update(GameTime gameTime)
		{
			if(applyEffect && fixtureInEffect != null){
				if(requestAccess()){
					Effect();
				}
				// Both sides are in display units, since position is already screen space and the
				// body position is converted; past 150 the tile lets go of the token and its
				// target even if no separation event arrived.
				if(Vector2.Distance(position, ConvertToScreen(fixtureInEffect.Body.Position)) > 150){
					if(instanceWithAccess == thisInstance) instanceWithAccess = int.MaxValue;
					applyEffect = false;
					GamePieceInEffect = null;
					fixtureInEffect = null;
				}
			}else{
				// With no target, a holder only frees the token here; its fields are cleared on a
				// later frame, once the id no longer matches.
				if(instanceWithAccess == thisInstance) instanceWithAccess = int.MaxValue;
				else{
					applyEffect = false;
					GamePieceInEffect = null;
					fixtureInEffect = null;
				}
			}
			
			base.Update (gameTime);
		}
		
		/// <summary>
		/// Returns true when the token is free and takes it, or when this tile already holds it;
		/// tiles with ShouldRequestAccess false always proceed.
		/// </summary>
		public bool requestAccess(){
			if(ShouldRequestAccess){
				if(instanceWithAccess == int.MaxValue || instanceWithAccess == thisInstance){
					instanceWithAccess = thisInstance;
					return true;
				}else return false;
			}else return true;
		}
		
		public abstract void Effect();
		
		public virtual bool HandleDefaultEffect(Fixture ThisFixture, Fixture OtherFixture, Contact Contact){
			fixtureInEffect = OtherFixture;
			applyEffect = true;
			// The cast relies on the other fixture's UserData being a GamePiece, as
			// GamePiece.Initialize sets it; other object types throw InvalidCastException.
			GamePieceInEffect = (GamePiece)fixtureInEffect.UserData;
			return true;
		}
		public virtual void HandleDefaultAfterEffect(Fixture ThisFixture, Fixture OtherFixture){
			if(instanceWithAccess == thisInstance) instanceWithAccess = int.MaxValue;
			applyEffect = false;
			GamePieceInEffect = null;
			fixtureInEffect = null;
		}
		
		void IDisposable.Dispose()
		{
			if(thisInstance == instanceWithAccess) instanceWithAccess = int.MaxValue;
		}
	}
}
