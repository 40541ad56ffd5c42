/*
 * Contract for shader objects exposing an XNA Effect and a replaceable ShaderParameter list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Runway.Graphics.Shaders
{
    public interface IShader
    {
        Effect Effect {get;set;}
        List<ShaderParameter> Parameters { get; set; }
    }
}
