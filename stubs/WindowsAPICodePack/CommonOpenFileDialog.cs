// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (not served on NuGet): the members that
// ModelExplorer calls, handing the work to WPF's Microsoft.Win32.OpenFileDialog.
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult { None, Ok, Cancel }

    public class CommonFileDialogFilter
    {
        /// <summary>extensionList is a comma separated list such as "*.x,*.fx".</summary>
        public CommonFileDialogFilter(string rawDisplayName, string extensionList)
        {
            DisplayName = rawDisplayName;
            Extensions = extensionList;
        }

        public string DisplayName { get; private set; }
        public string Extensions { get; private set; }
    }

    public class CommonOpenFileDialog
    {
        public CommonOpenFileDialog() { Filters = new Collection<CommonFileDialogFilter>(); }

        public string Title { get; set; }
        public bool AddToMostRecentlyUsedList { get; set; }
        public bool EnsureFileExists { get; set; }
        public Collection<CommonFileDialogFilter> Filters { get; private set; }
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Title = Title,
                CheckFileExists = EnsureFileExists,
                Filter = string.Join("|", Filters.Select(f => f.DisplayName + "|" + f.Extensions.Replace(',', ';')))
            };
            if (dialog.ShowDialog() != true)
                return CommonFileDialogResult.Cancel;
            FileName = dialog.FileName;
            return CommonFileDialogResult.Ok;
        }
    }
}
