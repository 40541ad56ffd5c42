using System;

using Microsoft.Xna.Framework.Graphics;

namespace Runway.Graphics.Shaders
{
    /// <summary>
    /// A base class for shader parameters used in Runway.Graphics.Shaders.Effects.
    /// </summary>
    public abstract class ShaderParameter
    {
        /// <summary>
        /// Get or sets the name of the parameter being represented.
        /// </summary>
        public abstract string Name
        {
            // Both members are abstract, so every subclass supplies its own storage for the name.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Shader that this parameter was added to.
        /// </summary>
        public Shader ParentShader
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Value of this ShaderParameter, using the ParameterType
        /// that the ShaderParameter was constructed with.  This must be cast to the
        /// desired type in user code.
        /// </summary>
        public object Value
        {
            // The generic subclass's typed Value reads and writes this same slot.
            get;
            set;
        }
    }

    /// <summary>
    /// Generic class that wraps an XNA Shader parameter for internal Runway usage.
    /// This simply stores the DX equivalent Type information as well as the parameter
    /// name to assist in editing the parameter once added to an effect.
    /// </summary>
    /// <typeparam name="T">The Type label for the parameter (ex: ShaderParameter of Matrix)</typeparam>
    public abstract class ShaderParameter<T> : ShaderParameter
    {
        #region Class-level vars
        private string pName;
        private Type pType;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor for a ShaderParameter.  Sets the Type parameter of
        /// this ShaderParameter, but leaves the parameter name unset.
        /// </summary>
        public ShaderParameter()
        {
            // The name and parent shader stay null here, so Name must be assigned before the
            // parameter can be matched to an effect.
            pType = typeof(T);
        }

        /// <summary>
        /// Constructs a new ShaderParameter with the given name and parent shader.
        /// The name of the parameter and the type of the parameter must match the name and parameter type
        /// defined in the HLSL library.
        /// </summary>
        /// <param name="parameterName">The name of the parameter, as defined in the HLSL library</param>
        /// <param name="ownerShader">The Shader object that added this ShaderParameter to its collection</param>
        public ShaderParameter(string parameterName, Shader ownerShader)
        {
            pName = parameterName;
            ParentShader = ownerShader;
            pType = typeof(T);
        }

        /// <summary>
        /// Constructs a new ShaderParameter with the given name and value.
        /// The name of the parameter and the type of the parameter must match the name and parameter type
        /// defined in the HLSL library.
        /// </summary>
        /// <param name="parameterName">The name of the parameter, as defined in the HLSL library</param>
        /// <param name="parameterValue">The Value to associate with the ShaderPameter</param>
        /// <param name="ownerShader">The Shader object that added this ShaderParameter to its collection</param>
        public ShaderParameter(string parameterName, T parameterValue, Shader ownerShader)
        {
            pName = parameterName;
            ParentShader = ownerShader;
            pType = typeof(T);
            base.Value = parameterValue;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Name of the parameter being represented.  This must
        /// be set and must match the name of the actual parameter in the HLSL
        /// library before rendering for the stored value to be loaded.
        /// </summary>
        public override string Name
        {
            // This overrides the abstract base Name, so reads and writes through either type use
            // the same pName field.
            get { return pName; }
            set { pName = value; }
        }

        /// <summary>
        /// Gets the Type that the represented parameter uses.
        /// </summary>
        public Type Type
        {
            // This is computed from T on each call rather than read from pType, so it is the same
            // for every instance of a given T.
            get { return typeof(T); }
        }

        /// <summary>
        /// Gets or sets the Value of this ShaderParameter, using the ParameterType
        /// that the ShaderParameter was constructed with.
        /// </summary>
        public new T Value
        {
            // This hides the base Value with `new`, but both use the base slot, so a read through
            // either type gives the same value; an unset value reads as default(T).
            get { return (T)(base.Value ?? default(T)); }
            set { base.Value = value; }
        }
        #endregion
    }
}
