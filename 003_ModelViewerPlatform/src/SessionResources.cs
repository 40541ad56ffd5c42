using System;
using System.Drawing;
using System.Windows.Interop;

namespace ModelViewer.Platform
{
    public abstract partial class SessionResource
    {
        #region Construction and Properties

        public abstract Type Type { get; }

        #endregion
        #region Functions

        /// <summary>
        /// Maps a file extension, case-insensitively, to an XNA content type, or returns null. A
        /// filename with no '.' makes LastIndexOf return -1 and Substring throw.
        /// </summary>
        public static Type GetTypeFromFilename(string filename)
        {
            string[] modelExtensions = { ".fbx", ".x" };
            string[] textureExtensions = { ".bmp", ".dds", ".dib", ".hdr", ".jpg", ".pfm", ".png", ".ppm", ".tga" };
            string[] effectExtensions = { ".fx" };

            // For example, "Tank.FBX" gives ".fbx", which maps to Model.
            string newExt = filename.Substring(filename.LastIndexOf(".")).ToLower();

            if (Array.IndexOf(effectExtensions, newExt) != -1)
                return typeof(Microsoft.Xna.Framework.Graphics.Effect);
            else if (Array.IndexOf(modelExtensions, newExt) != -1)
                return typeof(Microsoft.Xna.Framework.Graphics.Model);
            else if (Array.IndexOf(textureExtensions, newExt) != -1)
                return typeof(Microsoft.Xna.Framework.Graphics.Texture2D);
            else
                return null;
        }

        #endregion
    }
}
