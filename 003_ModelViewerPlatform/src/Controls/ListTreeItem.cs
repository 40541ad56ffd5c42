/*
 * Tree view items that know how deeply they are nested, plus a converter that turns that depth
 * into a left margin so that rows of a grid-style tree indent by level.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ModelViewer.Platform.Controls
{
    internal class ListTreeLevelToIndentConverter : IValueConverter
    {
        private const double c_IndentSize = 19.0;

        public object Convert(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // Each level adds 19 units of left margin, so Level 2 gives a left thickness of 38.
            // The cast throws unless the bound value is an int.
            return new Thickness((int)o * c_IndentSize, 0, 0, 0);
        }

        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class ListTreeItem : TreeViewItem
    {
        #region Fields.

        private GridViewRowPresenter rowPresenter;
        private int _level = -1;

        #endregion

        #region Properties.

        public int Level
        {
            get
            {
                // The value -1 marks the depth as not yet computed. The first read asks the parent
                // container for its own Level and caches the result plus one, so a read made
                // before the item is attached caches 0.
                if (_level == -1)
                {
                    ListTreeItem parent = ItemsControl.ItemsControlFromItemContainer(this) as ListTreeItem;
                    _level = (parent != null) ? parent.Level + 1 : 0;
                }

                return _level;
            }
        }

        #endregion

        #region Methods.

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Makes child containers ListTreeItem as well, so the parent lookup in Level finds a
            // ListTreeItem at every depth.
            return new ListTreeItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ListTreeItem;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            rowPresenter = GetTemplateChild("PART_Header") as GridViewRowPresenter;
        }

        #endregion
    }
}
