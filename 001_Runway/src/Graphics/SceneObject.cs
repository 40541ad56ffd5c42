/*
 * Holds the state of one scene item: a Model, an IShader, and position, rotation and scaling
 * vectors, all plain auto-properties with no checks, plus a read-only name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Runway.Graphics.Shaders;

namespace Runway.Graphics
{
    public class SceneObject
    {
        #region Class-level vars
        private string modelName;
        #endregion

        #region Constructors & Destructors
        public SceneObject()
        {
            modelName = string.Empty;
        }
        #endregion

        #region Public properties
        public IShader Shader
        {
            get;
            set;
        }

        /// <summary>
        /// Name only returns modelName, which the constructor sets to an empty string and no other
        /// code in this class assigns, so it never reads as null.
        /// </summary>
        public string Name
        {
            get { return modelName; }
        }

        public Model Model
        {
            get;
            set;
        }

        public Vector3 ModelPosition
        {
            get;set;
        }

        public Vector3 ModelRotation
        {
            get;set;
        }

        public Vector3 ModelScaling
        {
            get;set;
        }
        #endregion
    }
}
