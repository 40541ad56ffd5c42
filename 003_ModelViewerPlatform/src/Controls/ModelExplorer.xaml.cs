/*
 * Code-behind for the explorer panel, which adds files to the shared session resources, starts
 * builds and forwards tree selections. Adding a file registers it by file name, builds that one
 * file at once and stores the result, while the build button rebuilds every buildable resource.
 * Two filter handlers split the same entries by type, one accepting only ModelMesh entries and the
 * other every other type, and selecting an entry hands its resource to the property pane.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.IO;

namespace ModelViewer.Platform.Controls
{
    /// <summary>
    /// Interaction logic for ModelExplorer.xaml
    /// </summary>
    public partial class ModelExplorer : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ModelExplorer class.
        /// </summary>
        public ModelExplorer()
        {
            InitializeComponent();
        }

        #region event-listeners

        /// <summary>Displays a FileOpen dialog box and allows the user to add content to our content builder.</summary>
        private void addResourceButton_Click(object sender, RoutedEventArgs e)
        {
            var ofd = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog();
            ofd.Title = "Add Resource";
            ofd.AddToMostRecentlyUsedList = true;
            ofd.EnsureFileExists = true;

            ofd.Filters.Add(new Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogFilter(
                "XNA Framework Resources",
                "*.fbx,*.x,*.fx,*.bmp,*.dds,*.dib,*.hdr,*.jpg,*.pfm,*.png,*.ppm,*.tga"));

            // Only an Ok result adds anything; a cancelled dialog leaves the session untouched.
            if (ofd.ShowDialog() == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
            {
                var fileInfo = new FileInfo(ofd.FileName);

                // Keyed by file name without its folder, so a file added again, or another with
                // the same name from a different folder, replaces the earlier entry.
                ModelManager.SessionResources.Remove(fileInfo.Name);
                // With a string path, Add creates a SessionResource whose generic type is taken
                // from the file name.
                ModelManager.SessionResources.Add(fileInfo.Name, fileInfo.FullName);
                // BuildResource compiles only this file; a texture or effect is loaded into Value
                // and returned, and any other type returns the Value it already held.
                var build = ModelManager.BuildResource(ModelManager.SessionResources[fileInfo.Name]);
                ModelManager.SessionResources[fileInfo.Name].Value = build;
            }
        }

        private void buildAllButton_Click(object sender, RoutedEventArgs e)
        {
            ModelManager.BuildContent();
        }

        private void modelNodeView_Filter(object sender, FilterEventArgs e)
        {
            // Entries arrive as key and resource pairs because the collection enumerates as a
            // dictionary; an entry whose resource is null keeps e.Accepted as it came in.
            var item = (KeyValuePair<string, SessionResource>)e.Item;

            if (item.Value != null)
            {
                if (item.Value.Type == typeof(Microsoft.Xna.Framework.Graphics.ModelMesh))
                    e.Accepted = true;
                else
                    e.Accepted = false;
            }
        }

        private void resNodeViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Mirror of modelNodeView_Filter over the same entries: ModelMesh is rejected and
            // every other type accepted.
            var item = (KeyValuePair<string, SessionResource>)e.Item;

            if (item.Value != null)
            {
                if (item.Value.Type != typeof(Microsoft.Xna.Framework.Graphics.ModelMesh))
                    e.Accepted = true;
                else
                    e.Accepted = false;
            }
        }

        private void explorerTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Only key and resource pairs are forwarded; any other selected object leaves the
            // property pane as it was.
            if (explorerTree.SelectedItem is KeyValuePair<string, SessionResource>)
            {
                var res = (KeyValuePair<string, SessionResource>)explorerTree.SelectedItem;
                ModelManager.PropertyPane.SelectResource(res.Value);
            }
        }

        #endregion
    }
}
