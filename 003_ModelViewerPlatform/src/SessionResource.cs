/*
 * Abstract base for a resource loaded into a viewing session. It exposes name, file, build flag
 * and loaded value as properties that raise PropertyChanged for WPF binding. Subclasses supply
 * Type, and the content processor name is derived from it. GetTypeFromFilename maps a file
 * extension to the XNA type it would load as.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace ModelViewer.Platform
{
    public abstract partial class SessionResource : INotifyPropertyChanged
    {
        #region Constructors / destructors.

        public SessionResource()
        {
            // New resources start named Resource and marked for build, with an empty filename
            // rather than null.
            name = "Resource";
            enableBuild = true;
            filename = string.Empty;
        }

        #endregion

        #region Properties.

        public string ContentImporter
        {
            get
            {
                if (Type == typeof(Microsoft.Xna.Framework.Graphics.Model))
                {
                    return null;
                }

                return null;
            }
        }

        public string ContentProcessor
        {
            get
            {
                // Maps Type to a content pipeline processor name. Texture2D and Texture3D share
                // ModelTextureProcessor, and unrecognised types give null.
                if (Type == typeof(Microsoft.Xna.Framework.Graphics.Model))
                {
                    return "ModelProcessor";
                }
                else if (Type == typeof(Microsoft.Xna.Framework.Graphics.Texture2D) || Type == typeof(Microsoft.Xna.Framework.Graphics.Texture3D))
                {
                    return "ModelTextureProcessor";
                }
                else if (Type == typeof(Microsoft.Xna.Framework.Graphics.Effect))
                {
                    return "EffectProcessor";
                }
                else
                {
                    return null;
                }
            }
        }

        public virtual bool EnableBuild
        {
            get
            {
                return enableBuild;
            }
            set
            {
                // The setters raise PropertyChanged on every assignment, even when the new value
                // equals the old one.
                enableBuild = value;
                OnPropertyChanged(new PropertyChangedEventArgs("EnableBuild"));
            }
        }

        public string Filename
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Filename"));
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        public abstract Type Type
        {
            get;
        }

        /// <summary>
        /// Holds the loaded object. Consumers cast it according to Type, so a subclass must keep
        /// the two consistent.
        /// </summary>
        public virtual object Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Value"));
            }
        }
        
        #endregion

        #region Methods.

        public static Type GetTypeFromFilename(string filename)
        {
            // Parse the input file, return NULL if we couldn't find anything we recognize.
            FileInfo parsedInput = new FileInfo(filename);
            // The extension is lowercased with the invariant culture, so Photo.PNG yields .png and
            // maps to Texture2D. A name with no extension gives an empty string and falls through
            // to null. FileInfo throws on a null or empty filename.
            string extension = parsedInput.Extension.ToLowerInvariant();

            if (extension == ".bmp" || extension == ".dds" || extension == ".dib" ||
                extension == ".hdr" || extension == ".jpg" || extension == ".pfm" || 
                extension == ".png" || extension == ".ppm" || extension == ".tga")
            {
                return typeof(Microsoft.Xna.Framework.Graphics.Texture2D);
            }
            else if (extension == ".fx")
            {
                return typeof(Microsoft.Xna.Framework.Graphics.Effect);
            }
            else if (extension == ".fbx" || extension == ".x")
            {
                return typeof(Microsoft.Xna.Framework.Graphics.Model);
            }

            // We couldn't recognize this type of file.
            return null;
        }

        /// <summary>
        /// Frees a GDI bitmap handle, such as one from Bitmap.GetHbitmap.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        internal static extern bool DeleteObject(IntPtr hObject);

        #endregion

        #region Event/event handlers.

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The check covers the case with no subscribers, where invoking the null delegate
            // would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        #endregion

        #region Fields.

        private string name;
        private bool enableBuild;
        private string filename;
        object _value;

        #endregion
    }
}
