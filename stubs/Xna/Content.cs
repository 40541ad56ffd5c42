// Stand-in for XNA 3.1's ContentManager. The stand-in content pipeline (ContentPipeline.targets)
// writes each source file to NAME.xnb unchanged, and what is loaded is computed from it here:
// a Model from DirectX .x text, a Texture2D from an image, an Effect from .fx text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
        public ContentLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class ContentManager
    {
        private readonly Dictionary<string, object> loadedAssets = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            ServiceProvider = serviceProvider;
            RootDirectory = rootDirectory;
        }

        public IServiceProvider ServiceProvider { get; private set; }
        public string RootDirectory { get; set; }

        public virtual T Load<T>(string assetName)
        {
            object asset;
            if (!loadedAssets.TryGetValue(assetName, out asset))
            {
                var service = (IGraphicsDeviceService)ServiceProvider.GetService(typeof(IGraphicsDeviceService));
                if (service == null)
                    throw new InvalidOperationException("No Graphics Device Service");
                string path = Path.Combine(RootDirectory, assetName + ".xnb");
                if (!File.Exists(path))
                    throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.");
                asset = Read(typeof(T), File.ReadAllBytes(path), service.GraphicsDevice, assetName);
                loadedAssets.Add(assetName, asset);
            }
            if (!(asset is T))
                throw new ContentLoadException("Error loading \"" + assetName + "\". It is not a " + typeof(T).Name + ".");
            return (T)asset;
        }

        private static object Read(Type type, byte[] data, GraphicsDevice device, string assetName)
        {
            string text = Encoding.UTF8.GetString(data);
            try
            {
                if (type == typeof(Model) && text.StartsWith("xof ") && text.Substring(8, 3) == "txt")
                    return XFileReader.Read(text.Substring(16), device);
                if (type == typeof(Effect) && Regex.IsMatch(text, @"\btechnique\w*\s"))
                    return new Effect(device, data, CompilerOptions.None, null);
                if (type == typeof(Texture2D))
                    using (var image = System.Drawing.Image.FromStream(new MemoryStream(data)))
                        return new Texture2D(image.Width, image.Height);
            }
            catch (Exception e)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\". " + e.Message, e);
            }
            throw new ContentLoadException("Error loading \"" + assetName + "\". The stand-in cannot read it as a " + type.Name + ".");
        }
    }

    /// <summary>Reads DirectX .x text: frames become bones, each Mesh a ModelMesh with one BasicEffect part.</summary>
    internal class XFileReader
    {
        private readonly string[] tokens;
        private readonly GraphicsDevice device;
        private readonly List<ModelBone> bones = new List<ModelBone>();
        private readonly List<ModelMesh> meshes = new List<ModelMesh>();
        private int position;

        private XFileReader(string body, GraphicsDevice device)
        {
            body = Regex.Replace(body, @"//[^\n]*|#[^\n]*", "");
            tokens = Regex.Matches(body, @"[{}]|""[^""]*""|[^\s{};,""]+").Cast<Match>().Select(m => m.Value).ToArray();
            this.device = device;
        }

        public static Model Read(string body, GraphicsDevice device)
        {
            var reader = new XFileReader(body, device);
            var root = new ModelBone(null, 0, null);
            reader.bones.Add(root);
            reader.ReadObjects(root);
            return new Model(reader.bones, reader.meshes);
        }

        /// <summary>Reads data objects up to the closing brace of the enclosing one, or the end.</summary>
        private void ReadObjects(ModelBone parent)
        {
            while (position < tokens.Length && tokens[position] != "}")
            {
                string type = tokens[position++];
                if (type == "{") { SkipObject(); continue; }
                string name = tokens[position] == "{" ? null : tokens[position++];
                if (tokens[position++] != "{")
                    throw new FormatException("Expected '{' after " + type + ".");

                if (type == "Frame")
                {
                    var bone = new ModelBone(name, bones.Count, parent);
                    bones.Add(bone);
                    ReadObjects(bone);
                    position++;
                }
                else if (type == "FrameTransformMatrix")
                {
                    float[] m = Enumerable.Range(0, 16).Select(i => ReadFloat()).ToArray();
                    parent.Transform = new Matrix(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7], m[8], m[9], m[10], m[11], m[12], m[13], m[14], m[15]);
                    SkipObject();
                }
                else if (type == "Mesh")
                {
                    ReadMesh(name ?? parent.Name, parent);
                    SkipObject();
                }
                else
                    SkipObject();
            }
        }

        private void ReadMesh(string name, ModelBone parent)
        {
            var positions = new Vector3[ReadInt()];
            for (int i = 0; i < positions.Length; i++)
                positions[i] = new Vector3(ReadFloat(), ReadFloat(), ReadFloat());

            var indices = new List<int>();
            int faceCount = ReadInt();
            for (int f = 0; f < faceCount; f++)
            {
                int[] face = Enumerable.Range(0, ReadInt()).Select(i => ReadInt()).ToArray();
                for (int j = 1; j + 1 < face.Length; j++)
                    indices.AddRange(new[] { face[0], face[j], face[j + 1] });
            }

            Vector3 min = positions.Aggregate(positions[0], Vector3.Min), max = positions.Aggregate(positions[0], Vector3.Max);
            Vector3 center = (min + max) / 2;
            var sphere = new BoundingSphere(center, positions.Max(p => (p - center).Length()));

            var part = new ModelMeshPart
            {
                Effect = new BasicEffect(device, null),
                VertexDeclaration = new VertexDeclaration(device, new VertexElement[1]),
                VertexStride = 12,
                NumVertices = positions.Length,
                PrimitiveCount = indices.Count / 3
            };
            meshes.Add(new ModelMesh(name, parent, sphere, new VertexBuffer(positions), new IndexBuffer(indices.ToArray()), new[] { part }));
        }

        /// <summary>Skips the rest of an object whose opening brace is read, its closing brace included.</summary>
        private void SkipObject()
        {
            for (int depth = 1; depth > 0; position++)
                depth += tokens[position] == "{" ? 1 : tokens[position] == "}" ? -1 : 0;
        }

        private float ReadFloat() { return float.Parse(tokens[position++], CultureInfo.InvariantCulture); }
        private int ReadInt() { return int.Parse(tokens[position++], CultureInfo.InvariantCulture); }
    }
}
