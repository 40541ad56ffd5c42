/*
 * Typed resource entry whose Type is the generic argument, which lets the session collection tell
 * models, meshes, textures and effects apart. Its property change event forwards to the base
 * class, and Icon converts a GDI bitmap chosen by that type into a WPF image source on each read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Media;

namespace ModelViewer.Platform
{
    public class SessionResource<T> : SessionResource, INotifyPropertyChanged
    {
        #region Member Variables

        bool enableBuild;
        object compiledValue;
        string filename;
        string name;

        #endregion

        public override Type Type
        {
            get { return typeof(T); }
        }


        public SessionResource()
        {
            // SessionResourceCollection creates instances through this constructor, so resources
            // added from a file path start with enableBuild set.
            enableBuild = true;
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one leaves enableBuild at false, its field
        /// default.
        /// </summary>
        public SessionResource(string name, string filename)
        {
            Name = name;
            Filename = filename;
        }

        // The interface, implemented again here, is given the base class's event, which the
        // setters raise.
        public new event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { base.PropertyChanged += value; }
            remove { base.PropertyChanged -= value; }
        }

        public ImageSource Icon
        {
            get
            {
                Bitmap resIcon = null;

                // Type names are compared as strings; only Texture2D gets the picture icon, and
                // Model and every other type get the generic one.
                if (Type.ToString() == "Microsoft.Xna.Framework.Graphics.Texture2D")
                    resIcon = ModelViewer.Resources.Properties.Resources.Picture;
                else if (Type.ToString() == "Microsoft.Xna.Framework.Graphics.Model")
                    resIcon = ModelViewer.Resources.Properties.Resources.GenericFile;
                else
                    resIcon = ModelViewer.Resources.Properties.Resources.GenericFile;

                // GetHbitmap allocates a new GDI bitmap on every get; it is deleted once copied.
                IntPtr hBitmap = resIcon.GetHbitmap();
                try
                {
                    return Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        System.Windows.Int32Rect.Empty,
                        System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    // Runs whether or not the conversion throws, so the handle is released on both
                    // paths.
                    DeleteObject(hBitmap);
                }
            }
        }
    }
}
