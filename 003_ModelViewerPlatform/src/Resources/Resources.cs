using System.Drawing;

namespace ModelViewer.Resources.Properties
{
    /// <summary>
    /// The viewer's icons. Picture.png and GenericFile.png are blank placeholders for the missing art.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Picture
        {
            get { return Load("Picture.png"); }
        }

        internal static Bitmap GenericFile
        {
            get { return Load("GenericFile.png"); }
        }

        private static Bitmap Load(string name)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream(name));
        }
    }
}
