/*
 * Wraps an XNA BasicEffect made in the constructor and exposes its settings as properties: fog,
 * lighting, material colours, texture and the world, view and projection matrices. Callers set
 * these on one object and pass ShaderEffect to drawing code. Nearly every property reads and
 * writes straight through to the effect; only the default-lighting flag is also held here.
 * GetEffect stands apart and builds a separate Effect from a compiled file.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Runway.Graphics.Shaders
{
    public class BasicEffectShader : Shader
    {
        /// <summary>
        /// Created once in the constructor and never reassigned, so every property below acts on
        /// the same effect instance.
        /// </summary>
        private BasicEffect basicEffect = null;        
        /// <summary>
        /// Kept because the getter returns the last assigned value rather than reading anything
        /// back from the effect.
        /// </summary>
        private bool isDefaultLightingEnabled = false;
        private GraphicsDevice graphics;

        /// <summary>
        /// The base constructor runs first and creates the empty Parameters list. The BasicEffect
        /// gets a null effect pool, so it shares no parameters with other effects.
        /// </summary>
        public BasicEffectShader(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            graphics = graphicsDevice;
            basicEffect = new BasicEffect(graphicsDevice, null);
        }

        #region Methods

        /// <summary>
        /// Compiles an effect file for the Windows target with no macros, include handler or
        /// options. It then wraps the bytecode in a new Effect on the given device, unrelated to
        /// basicEffect.
        /// </summary>
        public Effect GetEffect(GraphicsDevice device)
        {
            CompiledEffect compiledEffect =
                Effect.CompileEffectFromFile("", null, null, CompilerOptions.None, TargetPlatform.Windows);

            return new Effect(device, compiledEffect.GetEffectCode(), CompilerOptions.None, null);
        }
        #endregion

        #region Properties       

        public BasicEffect ShaderEffect
        {
            get { return basicEffect; }
        }
        public bool IsDefaultLightingEnabled
        {
            get { return isDefaultLightingEnabled; }

            // Setting true calls EnableDefaultLighting. Setting false only stores the flag and
            // leaves the effect's current lights as they are.
            set
            {
                isDefaultLightingEnabled = value;

                if (value)                
                    basicEffect.EnableDefaultLighting();                
            }
        }
        public bool IsFogEnabled
        {
            get { return basicEffect.FogEnabled; }
            set { basicEffect.FogEnabled = value; }
        }
        public bool IsLightingEnabled
        {
            get { return basicEffect.LightingEnabled; }
            set { basicEffect.LightingEnabled = value; }
        }
        public bool IsTextureEnabled
        {
            get { return basicEffect.TextureEnabled; }
            set { basicEffect.TextureEnabled = value; }
        }
        public bool IsVertexColorEnabled
        {
            get { return basicEffect.VertexColorEnabled; }
            set { basicEffect.VertexColorEnabled = value; }
        }
        public bool PreferPerPixelLighting
        {
            get { return basicEffect.PreferPerPixelLighting; }
            set { basicEffect.PreferPerPixelLighting = value; }
        }
        public float FogStart
        {
            get { return basicEffect.FogStart; }
            set { basicEffect.FogStart = value; }
        }
        public float FogEnd
        {
            get { return basicEffect.FogEnd; }
            set { basicEffect.FogEnd = value; }
        }
        /// <summary>
        /// Maps to the effect's SpecularPower, the exponent that controls how tight the highlight
        /// is.
        /// </summary>
        public float SpecularIntensity
        {
            get { return basicEffect.SpecularPower; }
            set { basicEffect.SpecularPower = value; }
        }
        /// <summary>
        /// Colour getters build a new Color from the effect's Vector3, so alpha is lost: Color(255,
        /// 0, 0, 128) reads back as (255, 0, 0, 255).
        /// </summary>
        public Color AmbientColor
        {
            get { return new Color(basicEffect.AmbientLightColor); }
            set { basicEffect.AmbientLightColor = value.ToVector3(); }
        }
        public Color DiffuseColor
        {
            get { return new Color(basicEffect.DiffuseColor); }
            set { basicEffect.DiffuseColor = value.ToVector3(); }
        }
        public Color EmissiveColor
        {
            get { return new Color(basicEffect.EmissiveColor); }
            set { basicEffect.EmissiveColor = value.ToVector3(); }
        }
        public Color FogColor
        {
            get { return new Color(basicEffect.FogColor); }
            set { basicEffect.FogColor = value.ToVector3(); }
        }
        public Color SpecularColor
        {
            get { return new Color(basicEffect.SpecularColor); }
            set { basicEffect.SpecularColor = value.ToVector3(); }
        }
        public Texture2D Texture
        {
            get { return basicEffect.Texture; }
            set { basicEffect.Texture = value; }
        }
        public Matrix ProjectionMatrix
        {
            get { return basicEffect.Projection; }
            set { basicEffect.Projection = value; }
        }
        public Matrix ViewMatrix
        {
            get { return basicEffect.View; }
            set { basicEffect.View = value; }
        }
        public Matrix WorldMatrix
        {
            get { return basicEffect.World; }
            set { basicEffect.World = value; }
        }        
        #endregion

        #region Shader Methods
        public override void ApplyChanges()
        {
            
        }        
        #endregion
    }
}
