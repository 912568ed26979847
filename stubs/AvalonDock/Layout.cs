// Stand-in of AvalonDock's layout model (AvalonDock is not served). Plain state only: a tree of panels, panes and
// contents whose collections set each child's Parent and tell the LayoutRoot (Updated) when they change; the
// editor's layout code builds, walks, saves and restores it. Members are those the editor calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock.Layout")]

namespace Xceed.Wpf.AvalonDock.Layout
{
    public enum AnchorSide
    {
        Left,
        Top,
        Right,
        Bottom
    }

    public interface ILayoutElement
    {
        ILayoutContainer Parent { get; }
    }

    public interface ILayoutContainer : ILayoutElement
    {
        IEnumerable<ILayoutElement> Children { get; }
    }

    public abstract class LayoutElement : DependencyObject, ILayoutElement
    {
        public ILayoutContainer Parent { get; internal set; }

        /// <summary>
        /// Passes a change up to the root, which raises Updated.
        /// </summary>
        internal virtual void RaiseUpdated()
        {
            (Parent as LayoutElement)?.RaiseUpdated();
        }
    }

    /// <summary>
    /// Children of a layout element: adding sets the child's Parent, removing clears it.
    /// </summary>
    public class LayoutElementCollection<T> : ObservableCollection<T> where T : class, ILayoutElement
    {
        private readonly LayoutElement _owner;

        public LayoutElementCollection(LayoutElement owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            ((LayoutElement)(ILayoutElement)item).Parent = (ILayoutContainer)_owner;
            base.InsertItem(index, item);
            _owner.RaiseUpdated();
        }

        protected override void RemoveItem(int index)
        {
            ((LayoutElement)(ILayoutElement)this[index]).Parent = null;
            base.RemoveItem(index);
            _owner.RaiseUpdated();
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                ((LayoutElement)(ILayoutElement)item).Parent = null;
            }
            base.ClearItems();
            _owner.RaiseUpdated();
        }
    }

    [ContentProperty("Children")]
    public abstract class LayoutGroup<T> : LayoutElement, ILayoutContainer where T : class, ILayoutElement
    {
        protected LayoutGroup()
        {
            Children = new LayoutElementCollection<T>(this);
        }

        public LayoutElementCollection<T> Children { get; }

        IEnumerable<ILayoutElement> ILayoutContainer.Children => Children;

        public void RemoveChildAt(int index)
        {
            Children.RemoveAt(index);
        }
    }

    public class LayoutPanel : LayoutGroup<ILayoutElement>
    {
        public Orientation Orientation { get; set; }

        public GridLength DockWidth { get; set; } = new GridLength(1, GridUnitType.Star);

        public GridLength DockHeight { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class LayoutDocumentPane : LayoutGroup<LayoutContent>
    {
    }

    public class LayoutAnchorablePane : LayoutGroup<LayoutAnchorable>
    {
        public GridLength DockWidth { get; set; } = new GridLength(1, GridUnitType.Star);

        public GridLength DockHeight { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class LayoutAnchorGroup : LayoutGroup<LayoutAnchorable>
    {
    }

    public class LayoutAnchorSide : LayoutGroup<LayoutAnchorGroup>
    {
        public LayoutAnchorSide(AnchorSide side)
        {
            Side = side;
        }

        public AnchorSide Side { get; }
    }

    public class LayoutDocumentFloatingWindow : LayoutGroup<LayoutDocumentPane>
    {
    }

    public abstract class LayoutContent : LayoutElement
    {
        public string Title { get; set; }

        public object Content { get; set; }

        public double FloatingLeft { get; set; }

        public double FloatingTop { get; set; }

        public double FloatingWidth { get; set; }

        public double FloatingHeight { get; set; }

        /// <summary>
        /// True inside a floating window.
        /// </summary>
        public bool IsFloating
        {
            get
            {
                for (var parent = Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is LayoutDocumentFloatingWindow)
                        return true;
                }
                return false;
            }
        }
    }

    public class LayoutDocument : LayoutContent
    {
    }

    public class LayoutAnchorable : LayoutContent
    {
    }

    /// <summary>
    /// The root: the main panel and the four sides that auto-hidden groups sit on.
    /// </summary>
    [ContentProperty("RootPanel")]
    public class LayoutRoot : LayoutElement, ILayoutContainer
    {
        private LayoutPanel _rootPanel;

        public LayoutRoot()
        {
            LeftSide = CreateSide(AnchorSide.Left);
            TopSide = CreateSide(AnchorSide.Top);
            RightSide = CreateSide(AnchorSide.Right);
            BottomSide = CreateSide(AnchorSide.Bottom);
            RootPanel = new LayoutPanel();
        }

        /// <summary>
        /// Raised after any collection in the tree changed.
        /// </summary>
        public event EventHandler Updated;

        public LayoutPanel RootPanel
        {
            get => _rootPanel;
            set
            {
                if (_rootPanel != null)
                    _rootPanel.Parent = null;
                _rootPanel = value;
                if (_rootPanel != null)
                    _rootPanel.Parent = this;
                RaiseUpdated();
            }
        }

        public LayoutAnchorSide LeftSide { get; }

        public LayoutAnchorSide TopSide { get; }

        public LayoutAnchorSide RightSide { get; }

        public LayoutAnchorSide BottomSide { get; }

        public IEnumerable<ILayoutElement> Children
        {
            get
            {
                yield return RootPanel;
                yield return LeftSide;
                yield return TopSide;
                yield return RightSide;
                yield return BottomSide;
            }
        }

        internal override void RaiseUpdated()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }

        private LayoutAnchorSide CreateSide(AnchorSide side)
        {
            return new LayoutAnchorSide(side) { Parent = this };
        }
    }

    public static class LayoutElementExtensions
    {
        /// <summary>
        /// The side an element is docked to: the side it hangs on, else where it sits in its panel relative to the
        /// panel's document pane (before it: left or top; after it: right or bottom).
        /// </summary>
        public static AnchorSide GetSide(this ILayoutElement element)
        {
            for (var parent = element.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is LayoutAnchorSide side)
                    return side.Side;
            }

            var panel = element.Parent as LayoutPanel;
            if (panel == null)
                return AnchorSide.Right;
            var children = panel.Children.ToList();
            var documents = children.FindIndex(child => child is LayoutDocumentPane);
            var before = documents >= 0 && children.IndexOf(element) < documents;
            if (panel.Orientation == Orientation.Horizontal)
                return before ? AnchorSide.Left : AnchorSide.Right;
            return before ? AnchorSide.Top : AnchorSide.Bottom;
        }
    }
}
