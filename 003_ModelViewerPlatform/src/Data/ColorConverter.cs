/*
 * Converts colours for data binding between WPF Color, XNA Color and XNA Vector3. Convert chooses
 * its path from the requested target type and then from the runtime type of the value. ConvertBack
 * just calls Convert, so one set of rules serves both directions. Vector3 input goes through XNA
 * Color in both branches.
 */
using System;
using System.Windows.Data;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ModelViewer.Platform.Data
{
    [ValueConversion(typeof(System.Windows.Media.Color), typeof(Color))]
    [ValueConversion(typeof(Vector3), typeof(System.Windows.Media.Color))]
    [ValueConversion(typeof(Color), typeof(System.Windows.Media.Color))]
    public class ColorConverter : IValueConverter
    {
        #region IValueConverter Members.

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Convert XNA color to WPF color.
            if (targetType == typeof(System.Windows.Media.Color))
            {
                if (value is Microsoft.Xna.Framework.Graphics.Color)
                {
                    Microsoft.Xna.Framework.Graphics.Color color = (Microsoft.Xna.Framework.Graphics.Color)value;
                    return ConvertXnaColorToWpfColor(color);
                }
                else if (value is Microsoft.Xna.Framework.Vector3)
                {
                    Microsoft.Xna.Framework.Vector3 v = (Microsoft.Xna.Framework.Vector3)value;
                    Microsoft.Xna.Framework.Graphics.Color color = ConvertVector3ToXnaColor(v);
                    return ConvertXnaColorToWpfColor(color);
                }
                else if (value is System.Windows.Media.Color)
                {
                    // A value that is already of the target type passes through unchanged.
                    return value;
                }
            }
            // Convert WPF color to XNA color.
            else if (targetType == typeof(Microsoft.Xna.Framework.Graphics.Color))
            {
                if (value is System.Windows.Media.Color)
                {
                    System.Windows.Media.Color color = (System.Windows.Media.Color)value;
                    return ConvertWpfColorToXnaColor(color);
                }
                else if (value is Microsoft.Xna.Framework.Vector3)
                {
                    Microsoft.Xna.Framework.Vector3 v = (Microsoft.Xna.Framework.Vector3)value;
                    return ConvertVector3ToXnaColor(v);
                }
                else if (value is Microsoft.Xna.Framework.Graphics.Color)
                {
                    return value;
                }
            }

            // Any other target type, or a value type not listed for it, yields null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This works because Convert picks its direction from targetType, and in the back
            // direction WPF passes the source property's type there.
            return Convert(value, targetType, parameter, culture);
        }
        
        #endregion
        
        private Microsoft.Xna.Framework.Graphics.Color ConvertWpfColorToXnaColor(System.Windows.Media.Color input)
        {
            return new Microsoft.Xna.Framework.Graphics.Color(input.R, input.G, input.B, input.A);
        }

        private System.Windows.Media.Color ConvertXnaColorToWpfColor(Microsoft.Xna.Framework.Graphics.Color input)
        {
            // The struct is built field by field from its default, so the XNA alpha is carried
            // over too.
            System.Windows.Media.Color output = new System.Windows.Media.Color();
            output.R = input.R;
            output.G = input.G;
            output.B = input.B;
            output.A = input.A;

            return output;
        }

        private Microsoft.Xna.Framework.Graphics.Color ConvertVector3ToXnaColor(Microsoft.Xna.Framework.Vector3 input)
        {
            // XNA scales each 0 to 1 component to a byte and makes the colour opaque, so (1, 0, 0)
            // becomes R 255, G 0, B 0, A 255.
            return new Microsoft.Xna.Framework.Graphics.Color(input);
        }
    }
}
