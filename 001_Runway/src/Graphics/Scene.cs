/*
 * Declares an internal Scene type whose only member is a parameterless constructor that does
 * nothing, so it carries no state or behavior.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Runway.Graphics
{
    class Scene
    {
        #region Constructors & Destructors
        /// <summary>
        /// Default constructor for a Scene object.
        /// </summary>
        public Scene()
        {

        }
        #endregion
    }
}
