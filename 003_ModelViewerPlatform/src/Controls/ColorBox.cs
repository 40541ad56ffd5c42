/*
 * Templated control that shows a colour swatch and lets a click on it pick a new colour.
 * OnApplyTemplate finds the border part and hooks its left mouse button. The click opens a modal
 * picker seeded with the current Color. The result is written back to the Color dependency
 * property only when the dialog is confirmed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ModelViewer.Platform.Controls
{
    public class ColorBox : Control
    {
        private Border PART_Border;

        public static readonly DependencyProperty ColorProperty
         = DependencyProperty.Register("Color", typeof(Color), typeof(ColorBox), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnColorPropertyChanged)));

        static ColorBox()
        {
            // Makes WPF look up the style keyed by ColorBox for this control's template instead of
            // the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorBox), new FrameworkPropertyMetadata(typeof(ColorBox)));
        }

        public ColorBox()
        {
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public static void OnColorPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {

        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            PART_Border = GetTemplateChild("PART_Border") as Border;
            // Lets the template bind directly to this control's own properties, while the control
            // keeps the DataContext it inherits for the page's bindings.
            PART_Border.DataContext = this;
            PART_Border.MouseLeftButtonDown += new MouseButtonEventHandler(PART_Border_MouseLeftButtonDown);

        }

        /// <summary>
        /// Runs on each left-button press on the border part. The dialog blocks until it is closed.
        /// </summary>
        private void PART_Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            QUAVELIX.Windows.Presentation.ColorPickerDialog dlg = new QUAVELIX.Windows.Presentation.ColorPickerDialog();
            dlg.StartingColor = Color;
            dlg.ShowDialog();
            // Cancelling or closing the picker leaves Color as it was.
            if (dlg.DialogResult == true)
            {
                Color = dlg.SelectedColor;
            }
        }
    }
}
