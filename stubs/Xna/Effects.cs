// Stand-in for XNA 3.1's effects (the real ones run on Direct3D): they hold their settings and draw
// nothing. An Effect's "compiled code" here is its .fx source text, from which its global
// parameters are read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum CompilerOptions { None = 0 }
    public enum TargetPlatform { Unknown, Windows, Xbox360, Zune }
    public struct CompilerMacro { }
    public abstract class CompilerIncludeHandler { }
    public class EffectPool { }

    public struct CompiledEffect
    {
        private readonly byte[] code;

        internal CompiledEffect(byte[] code) { this.code = code; }

        public byte[] GetEffectCode() { return code; }
    }

    public sealed class EffectParameter
    {
        internal EffectParameter(string name) { Name = name; }

        public string Name { get; private set; }
    }

    public sealed class EffectParameterCollection : IEnumerable<EffectParameter>
    {
        private readonly List<EffectParameter> parameters;

        internal EffectParameterCollection(IEnumerable<string> names) { parameters = names.Select(n => new EffectParameter(n)).ToList(); }

        public IEnumerator<EffectParameter> GetEnumerator() { return parameters.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class EffectPass
    {
        public void Begin() { }
        public void End() { }
    }

    public sealed class EffectPassCollection : IEnumerable<EffectPass>
    {
        private readonly EffectPass[] passes = { new EffectPass() };

        public EffectPass this[int index] { get { return passes[index]; } }
        public IEnumerator<EffectPass> GetEnumerator() { return ((IEnumerable<EffectPass>)passes).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class EffectTechnique
    {
        public EffectTechnique() { Passes = new EffectPassCollection(); }

        public EffectPassCollection Passes { get; private set; }
    }

    public class Effect : IDisposable
    {
        private static readonly string[] Modifiers = { "uniform", "extern", "shared", "const", "volatile" };
        private static readonly string[] NonParameters = { "static", "struct", "technique", "technique10", "typedef" };

        internal Effect(GraphicsDevice graphicsDevice, IEnumerable<string> parameterNames)
        {
            GraphicsDevice = graphicsDevice;
            Parameters = new EffectParameterCollection(parameterNames);
            CurrentTechnique = new EffectTechnique();
        }

        /// <summary>effectCode is the effect's .fx text; its global variables become the parameters.</summary>
        public Effect(GraphicsDevice graphicsDevice, byte[] effectCode, CompilerOptions options, EffectPool pool)
            : this(graphicsDevice, GlobalNames(Encoding.UTF8.GetString(effectCode)))
        { }

        public GraphicsDevice GraphicsDevice { get; private set; }
        public EffectParameterCollection Parameters { get; private set; }
        public EffectTechnique CurrentTechnique { get; set; }

        public static CompiledEffect CompileEffectFromFile(string effectFile, CompilerMacro[] preprocessorDefines, CompilerIncludeHandler includeHandler, CompilerOptions options, TargetPlatform platform)
        {
            return new CompiledEffect(File.ReadAllBytes(effectFile));
        }

        public void Begin() { }
        public void End() { }
        public void Dispose() { }

        /// <summary>Names declared outside every block that are neither functions, structs, techniques nor statics.</summary>
        private static IEnumerable<string> GlobalNames(string source)
        {
            string text = Regex.Replace(source, @"//[^\n]*|/\*[\s\S]*?\*/|#[^\n]*", "");
            var names = new List<string>();
            var statement = new StringBuilder();
            int depth = 0;
            foreach (char c in text)
            {
                if (c == '{' && depth++ == 0 || c == ';' && depth == 0)
                {
                    string declaration = Regex.Split(statement.ToString(), @"[=:<\[]")[0];
                    string[] words = Regex.Matches(declaration, @"\w+").Cast<Match>().Select(m => m.Value).Where(w => !Modifiers.Contains(w)).ToArray();
                    if (words.Length >= 2 && !declaration.Contains("(") && !NonParameters.Contains(words[0]))
                        names.Add(words[words.Length - 1]);
                    statement.Clear();
                }
                else if (c == '}') depth--;
                else if (depth == 0) statement.Append(c);
            }
            return names;
        }
    }

    public class BasicDirectionalLight
    {
        internal BasicDirectionalLight() { Direction = new Vector3(0, 0, -1); DiffuseColor = new Vector3(1, 1, 1); }

        public bool Enabled { get; set; }
        public Vector3 Direction { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public Vector3 SpecularColor { get; set; }
    }

    public class BasicEffect : Effect
    {
        public BasicEffect(GraphicsDevice device, EffectPool effectPool)
            : base(device, Enumerable.Empty<string>())
        {
            World = View = Projection = Matrix.Identity;
            DiffuseColor = SpecularColor = new Vector3(1, 1, 1);
            SpecularPower = 16;
            FogEnd = 1;
            DirectionalLight0 = new BasicDirectionalLight();
            DirectionalLight1 = new BasicDirectionalLight();
            DirectionalLight2 = new BasicDirectionalLight();
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public Vector3 AmbientLightColor { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public Vector3 EmissiveColor { get; set; }
        public Vector3 SpecularColor { get; set; }
        public float SpecularPower { get; set; }
        public bool FogEnabled { get; set; }
        public float FogStart { get; set; }
        public float FogEnd { get; set; }
        public Vector3 FogColor { get; set; }
        public bool LightingEnabled { get; set; }
        public bool PreferPerPixelLighting { get; set; }
        public bool TextureEnabled { get; set; }
        public bool VertexColorEnabled { get; set; }
        public Texture2D Texture { get; set; }
        public BasicDirectionalLight DirectionalLight0 { get; private set; }
        public BasicDirectionalLight DirectionalLight1 { get; private set; }
        public BasicDirectionalLight DirectionalLight2 { get; private set; }

        /// <summary>XNA's standard three-light rig.</summary>
        public void EnableDefaultLighting()
        {
            LightingEnabled = true;
            AmbientLightColor = new Vector3(0.05333332f, 0.09882354f, 0.1819608f);
            SetLight(DirectionalLight0, new Vector3(-0.5265408f, -0.5735765f, -0.6275069f), new Vector3(1f, 0.9607844f, 0.8078432f), new Vector3(1f, 0.9607844f, 0.8078432f));
            SetLight(DirectionalLight1, new Vector3(0.7198464f, 0.3420201f, 0.6040227f), new Vector3(0.9647059f, 0.7607844f, 0.4078432f), Vector3.Zero);
            SetLight(DirectionalLight2, new Vector3(0.4545195f, -0.7660444f, 0.4545195f), new Vector3(0.3231373f, 0.3607844f, 0.3937255f), new Vector3(0.3231373f, 0.3607844f, 0.3937255f));
        }

        private static void SetLight(BasicDirectionalLight light, Vector3 direction, Vector3 diffuse, Vector3 specular)
        {
            light.Enabled = true;
            light.Direction = direction;
            light.DiffuseColor = diffuse;
            light.SpecularColor = specular;
        }
    }
}
