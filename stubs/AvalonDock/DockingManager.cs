// Stand-in of AvalonDock's DockingManager (AvalonDock is not served). No docking, dragging or floating: it shows its
// layout plainly, the root panel split into rows or columns, each pane as tabs of its contents, and the groups of
// the four sides as tabs around it, rebuilt whenever the layout changes.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    [ContentProperty("Layout")]
    public class DockingManager : ContentControl
    {
        private readonly List<TabItem> _tabs = new List<TabItem>();
        private LayoutRoot _layout;

        public LayoutRoot Layout
        {
            get => _layout;
            set
            {
                if (_layout != null)
                    _layout.Updated -= HandleLayoutUpdated;
                _layout = value;
                if (_layout != null)
                    _layout.Updated += HandleLayoutUpdated;
                Refresh();
            }
        }

        private void HandleLayoutUpdated(object sender, System.EventArgs e)
        {
            Refresh();
        }

        private void Refresh()
        {
            // A view can have one parent only, so the old tabs let go of the contents first.
            foreach (var tab in _tabs)
            {
                tab.Content = null;
            }
            _tabs.Clear();

            if (_layout == null)
            {
                Content = null;
                return;
            }

            var dock = new DockPanel();
            AddSide(dock, _layout.LeftSide, Dock.Left);
            AddSide(dock, _layout.TopSide, Dock.Top);
            AddSide(dock, _layout.RightSide, Dock.Right);
            AddSide(dock, _layout.BottomSide, Dock.Bottom);
            if (_layout.RootPanel != null)
            {
                dock.Children.Add(CreateView(_layout.RootPanel));
            }
            Content = dock;
        }

        private void AddSide(DockPanel dock, LayoutAnchorSide side, Dock position)
        {
            if (side.Children.Count == 0)
                return;
            var view = CreateTabs(side);
            DockPanel.SetDock(view, position);
            dock.Children.Add(view);
        }

        private UIElement CreateView(ILayoutElement element)
        {
            if (element is LayoutPanel panel)
            {
                var grid = new Grid();
                var index = 0;
                foreach (var child in panel.Children)
                {
                    // Every row or column here is sized by the panel's own DockWidth or
                    // DockHeight, not by the child it holds. AvalonDock sizes each one from its
                    // child and puts splitters between them; this stub has no splitters.
                    if (panel.Orientation == Orientation.Horizontal)
                    {
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = panel.DockWidth });
                    }
                    else
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = panel.DockHeight });
                    }
                    var view = CreateView(child);
                    Grid.SetColumn(view, panel.Orientation == Orientation.Horizontal ? index : 0);
                    Grid.SetRow(view, panel.Orientation == Orientation.Horizontal ? 0 : index);
                    grid.Children.Add(view);
                    index++;
                }
                return grid;
            }
            return CreateTabs(element);
        }

        private TabControl CreateTabs(ILayoutElement element)
        {
            var tabs = new TabControl();
            foreach (var content in Contents(element))
            {
                var tab = new TabItem { Header = content.Title, Content = content.Content };
                _tabs.Add(tab);
                tabs.Items.Add(tab);
            }
            return tabs;
        }

        private static IEnumerable<LayoutContent> Contents(ILayoutElement element)
        {
            if (element is LayoutContent content)
                return new[] { content };
            if (element is ILayoutContainer container)
                return container.Children.SelectMany(Contents);
            return Enumerable.Empty<LayoutContent>();
        }
    }
}
