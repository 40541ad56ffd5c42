using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace QUAVELIX.Windows.Presentation
{
    /// <summary>
    /// Interaction logic for ColorPickerDialog.xaml
    /// </summary>
    public partial class ColorPickerDialog : Window
    {
        #region Fields (2) 

        Color selectedColor;
        Color startingColor;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Default contructor, do not edit
        /// </summary>
        public ColorPickerDialog ()
        {
            InitializeComponent ();
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// gets the color the user selected (could be the startincolor)
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                return selectedColor;
            }
        }

        /// <summary>
        /// get/set the starting color
        /// </summary>
        public Color StartingColor
        {
            get
            {
                return startingColor;
            }

            set
            {
                startingColor = value;
                selectedColor = value;
                cPicker.SelectedColor = value;
                okButton.IsEnabled = false;
            }
        }

        #endregion Properties 

        #region Methods (4) 

        // Protected Methods (1) 

        /// <summary>
        /// Called Closing.
        /// </summary>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        protected override void OnClosing ( CancelEventArgs e )
        {
            okButton.IsEnabled = false;
            base.OnClosing ( e );  
        }

        // Private Methods (3) 

        private void cancelButton_Click ( object sender, RoutedEventArgs e )
        {
            okButton.IsEnabled = false;
            DialogResult = false;
        }

        private void cPicker_SelectedColorChanged ( object sender, RoutedPropertyChangedEventArgs<Color> e )
        {
            if ( e.NewValue != selectedColor )
            {
                okButton.IsEnabled = true;
            }
        }

        private void okButton_Click ( object sender, RoutedEventArgs e )
        {
            okButton.IsEnabled = false;
            selectedColor = cPicker.SelectedColor;
            DialogResult = true;
            Hide ();
        }

        #endregion Methods 
    }
}
