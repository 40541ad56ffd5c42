/*
 * Dialog for choosing a shader type. The radio buttons write the choice into ShaderType, and OK or
 * Cancel sets DialogResult and closes the window, so the caller reads ShaderType once ShowDialog
 * returns true.
 */
using System.Windows;
using System.Windows.Controls;

namespace ModelViewer.Platform.Controls
{
    /// <summary>
    /// Interaction logic for AddNewShaderType.xaml
    /// </summary>
    public partial class AddNewShaderType : Window
    {
        #region Constructors / destructors.

        public AddNewShaderType()
        {
            InitializeComponent();

            // Starts at BasicEffect so the property holds a valid choice even if no radio button
            // ever raises Checked.
            ShaderType = ShaderType.BasicEffect;
        }

        #endregion

        #region Properties.

        public Controls.ShaderType ShaderType { get; set; }

        #endregion
        
        #region Methods.

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        
        #endregion
        
        private void radioButton1_Checked(object sender, RoutedEventArgs e)
        {
            ShaderType = ShaderType.BasicEffect;
        }

        private void radioButton2_Checked(object sender, RoutedEventArgs e)
        {
            ShaderType = ShaderType.Custom;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult needs the window to have been opened with ShowDialog; the value
            // becomes that call's return value.
            DialogResult = true;
            Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
