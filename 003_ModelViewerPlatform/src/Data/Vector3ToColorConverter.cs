/*
 * Binds an XNA Vector3 colour to a WPF Color and back, using XNA Color as the intermediate in both
 * directions.
 */
using System;
using System.Windows.Data;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ModelViewer.Platform.Data
{
    [ValueConversion(typeof(Vector3), typeof(System.Windows.Media.Color))]
    public class Vector3ToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Vector3 v = (Vector3)value;
            Color c = new Color(v);

            System.Windows.Media.Color color = new System.Windows.Media.Color();
            color.R = c.R;
            color.G = c.G;
            color.B = c.B;
            color.A = c.A;

            return color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Windows.Media.Color c = (System.Windows.Media.Color)value;
            Color result = new Color(c.R, c.G, c.B, c.A);
            
            // ToVector3 drops alpha and returns byte values divided by 255, so a component of 0.5
            // can come back slightly different after a round trip.
            return result.ToVector3();
        }
    }
}
