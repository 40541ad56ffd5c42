/*
 * Editor for an XNA Vector3, shown as three text boxes kept in step with the Vector dependency
 * property. A change to Vector rewrites the boxes through the property-changed callback. Leaving a
 * box parses all three back into Vector, which runs the callback again whenever the value differs.
 */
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

        public Vector3 Vector
        {
            get { return (Vector3)GetValue(VectorProperty); }
            set { SetValue(VectorProperty, value); }
        }

        public static void OnVectorPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            Vector3Editor editor = (Vector3Editor)o;
            Vector3 vector = (Vector3)e.NewValue;
            editor.xBox.Text = vector.X.ToString();
            editor.yBox.Text = vector.Y.ToString();
            editor.zBox.Text = vector.Z.ToString();
        }

        /// <summary>
        /// Sets Vector from the three boxes once each holds a number.
        /// </summary>
        private void box_LostFocus(object sender, RoutedEventArgs e)
        {
            float x, y, z;
            // If any box fails to parse, Vector is kept and that box keeps its text. Both parsing
            // and ToString use the current culture.
            if (float.TryParse(xBox.Text, out x) && float.TryParse(yBox.Text, out y) && float.TryParse(zBox.Text, out z))
                Vector = new Vector3(x, y, z);
        }
    }
}
