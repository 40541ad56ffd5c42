/*
 * A TreeView whose item containers are ListTreeItem instances and which carries a Columns
 * collection of grid view columns. The static constructor points the default style at ListTree,
 * and each new Columns value is copied onto the control's
 * GridViewRowPresenterBase.ColumnsProperty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ModelViewer.Platform.Controls
{
    public class ListTree : TreeView
    {
        private GridViewHeaderRowPresenter rowPresenter;

        public static readonly DependencyProperty
            ColumnsProperty = DependencyProperty.Register(
                "Columns",
                typeof(GridViewColumnCollection),
                typeof(ListTree),
                new FrameworkPropertyMetadata(
                        new PropertyChangedCallback(OnColumnsPropertyChanged)));

        static ListTree()
        {
            // Without this override the control would take TreeView's default style and template
            // rather than one keyed by ListTree.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ListTree),
                new FrameworkPropertyMetadata(typeof(ListTree)));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListTreeItem();
        }

        /// <summary>
        /// Items that are already ListTreeItem are shown as given; any other item gets a new one
        /// from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ListTreeItem;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as cast leaves the field null when the template has no part by that name or the
            // part is another type.
            rowPresenter = GetTemplateChild("rowPresenter") as GridViewHeaderRowPresenter; 
        }

        public GridViewColumnCollection Columns
        {
            get { return (GridViewColumnCollection)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public static void OnColumnsPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            o.SetValue(GridViewRowPresenterBase.ColumnsProperty, e.NewValue);
        }
    }
}
