/*
 * Internal class that declares only an empty parameterless constructor and no state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Runway.Graphics.Shaders
{
    internal class ShaderMatrixParameter
    {
        public ShaderMatrixParameter()
        {
        }
    }
}
