#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
#endregion

namespace PolyGameEngine.GamePieces.Common{
    /// <summary>
    /// Surface settings and texture shared by game pieces. Identifier names the material in
    /// text-format levels.
    /// </summary>
    public class Material
    {

        public Texture2D Texture;
        public string Identifier;
        public float Friction;
        public float Restitution;
        /// <summary>
        /// Neither constructor sets mass, so it stays 0 unless assigned.
        /// </summary>
        public float mass;

        /// <summary>
        /// This is a material used to denote properties of an GamePiece. THIS IS NOT
        /// FOR NON-GAMEPIECE OBJECTS
        /// </summary>
        /// <param name="Texture">Texture to be used in the graphical representation of this Material</param>
        /// <param name="Identifier">Identifier used in text format level loading</param>
        /// <param name="Friction">GamePiece friction (100 means high friction, 0.01 means basically frictionless)</param>
        /// <param name="Restitution">Restitution value (1 means high bounce, 0 means no bounce)</param>
        public Material(Texture2D Texture, string Identifier, float Friction, float Restitution)
        {
            this.Texture = Texture;
            this.Identifier = Identifier;
            this.Friction = Friction;
            this.Restitution = Restitution;
            
        }

        /// <summary>
        /// Defaults to friction 100 (high) and restitution 0 (no bounce). The Border walls use this
        /// form.
        /// </summary>
        public Material(Texture2D Texture, string Identifier)
            : this(Texture, Identifier, 100f, 0) { }
    }
}
