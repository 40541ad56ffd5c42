using System.Windows;
using System.Windows.Controls;

using Microsoft.Xna.Framework;

namespace ModelViewer.Platform.Controls
{
    public partial class Vector3Editor
    {
        public static readonly DependencyProperty VectorProperty
        = DependencyProperty.Register("Vector", typeof(Vector3), typeof(Vector3Editor), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnVectorPropertyChanged)));

        public Vector3Editor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Vector3 is a value type, so to change one component, assign a whole new Vector3.
        /// </summary>
        public Vector3 Vector
        {
            get { return (Vector3)GetValue(VectorProperty); }
            set { SetValue(VectorProperty, value); }
        }

        public static void OnVectorPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {

        }
    }
}
