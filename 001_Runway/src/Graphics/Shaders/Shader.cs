/*
 * Abstract base for shaders that holds a name, a shader file path and a list of ShaderParameter
 * values. It raises PropertyChanged when Name or ShaderFile is assigned, and subclasses must
 * implement ApplyChanges.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Runway.Graphics.Shaders
{
    public abstract class Shader : INotifyPropertyChanged
    {
        private string name;        
        private string shaderFile;

        #region INotifyPropertyChanged Event

        public event PropertyChangedEventHandler PropertyChanged; 

        public abstract void ApplyChanges();

        #endregion        

        public Shader(GraphicsDevice graphicsDevice)
        {            
            Parameters = new List<ShaderParameter>();
        }

        #region Methods
        protected void OnPropertyChanged(string info)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;

            if(handler != null)
                handler(this, new PropertyChangedEventArgs(info));
        }
        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public string ShaderFile
        {
            get { return shaderFile; }
            set
            {
                shaderFile = value;
                OnPropertyChanged("ShaderFile");
            }
        }
        #endregion

        /// <summary>
        /// Replacing this list raises no change notification, unlike Name and ShaderFile.
        /// </summary>
        public List<ShaderParameter> Parameters { get; set; }
    }
}
