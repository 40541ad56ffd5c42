/*
 * Window that shows source text as a single run in a document paragraph. LoadCode fills it after
 * construction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ModelViewer.Platform.Controls
{
    /// <summary>
    /// Interaction logic for CodeViewer.xaml
    /// </summary>
    public partial class CodeViewer : Window
    {
        public CodeViewer()
        {
            InitializeComponent();
        }

        public void LoadCode(string code, string language)
        {
            // Only the exact string "C#" replaces the text; any other language leaves the
            // paragraph unchanged.
            if (language == "C#")
            {
                docParagraph.Inlines.Clear();
                docParagraph.Inlines.Add(new Run(code));
            }
        }
    }
}
