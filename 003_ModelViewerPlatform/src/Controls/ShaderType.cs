namespace ModelViewer.Platform.Controls
{
    /// <summary>
    /// The kinds of shader that AddNewShaderType offers.
    /// </summary>
    public enum ShaderType
    {
        BasicEffect,
        Custom
    }
}
