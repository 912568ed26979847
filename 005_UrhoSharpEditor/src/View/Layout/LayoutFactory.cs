/*
 * Turns an AvalonDock layout tree into a tree of plain serializable objects and rebuilds parts of
 * a layout from that tree. LayoutFactory only hands the work to SerializedLayoutRoot in both
 * directions. On the way out, each SerializedElements copies its own floating geometry and then
 * walks its children, wrapping each recognised child in the matching serialized type so that the
 * nesting is kept. On the way back, anchor sides, anchor groups and document panes each rebuild
 * their own children. Anchorables and documents are recreated from their saved DocumentContext
 * through the view registry.
 */
using System.Collections.Generic;
using System.Windows;
using Urho;
using Xceed.Wpf.AvalonDock.Layout;
using UrhoSharpEditor.ViewFactory;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace UrhoSharpEditor.View.Layout
{
    /// <summary>
    /// Static entry points that convert between a live LayoutRoot and its serialized form.
    /// </summary>
    public class LayoutFactory
    {

        /// <summary>
        /// A fresh SerializedLayoutRoot is filled from the live layout each time, so every call
        /// gives an independent snapshot.
        /// </summary>
        public static SerializedLayoutRoot Serialize(LayoutRoot layoutRoot)
        {
            var result = new SerializedLayoutRoot();
            result.Serialize(layoutRoot);
            return result;
        }

        /// <summary>
        /// The registry is passed down so that each restored anchorable or document can get its
        /// view from its saved context.
        /// </summary>
        public static void Deserialize(IDocumentViewRegistry registry, LayoutRoot layoutRoot, SerializedLayoutRoot serializedLayout)
        {
            serializedLayout.Deserialize(registry, layoutRoot);
        }

    }
    /// <summary>
    /// Keeps the floating geometry of a LayoutDocument plus the context that is later used to
    /// recreate that document in a pane.
    /// </summary>
    public class SerializedDocument : SerializedElement
    {
        public DocumentContext Context { get; set; }

        public void Serialize(LayoutDocument document)
        {
            base.Serialize(document);
            Context = document.GetDocumentContext();
        }
    }
    /// <summary>
    /// Base record holding the floating position, size and state that every serialized layout node
    /// carries.
    /// </summary>
    public class SerializedElement
    {
        public bool IsFloating { get; set; }
        public double FloatingLeft { get; set; }
        public double FloatingTop { get; set; }
        public double FloatingHeight { get; set; }
        public double FloatingWidth { get; set; }

        /// <summary>
        /// Only LayoutContent carries floating data, so containers such as panes and groups keep
        /// the default values (false and 0).
        /// </summary>
        public void Serialize(ILayoutElement element)
        {
            if (element is LayoutContent lc)
            {
                FloatingWidth = lc.FloatingWidth;
                FloatingHeight = lc.FloatingHeight;
                FloatingTop = lc.FloatingTop;
                FloatingLeft = lc.FloatingLeft;
                IsFloating = lc.IsFloating;
            }
        }
    }

    /// <summary>
    /// Base for serialized containers: holds the serialized form of each child, in the order of the
    /// live container's children.
    /// </summary>
    public class SerializedElements : SerializedElement
    {
        private List<SerializedElement> _elements;
        /// <summary>
        /// The list is created on first read, so it is never null even when the JSON omits it;
        /// setting null makes the next read start a new empty list.
        /// </summary>
        public List<SerializedElement> Elements { get { return _elements ?? (_elements = new List<SerializedElement>()); } set { _elements = value; } }

        /// <summary>
        /// The type checks run in order and only the first match is used; a child whose type
        /// matches none of them is not recorded.
        /// </summary>
        public void Serialize(ILayoutContainer layoutRoot)
        {
            base.Serialize(layoutRoot);
            // Each branch recurses through the child's own Serialize, so a panel inside a panel
            // becomes a nested SerializedElements tree.
            foreach (var element in layoutRoot.Children)
            {
                if (element is LayoutPanel panel)
                {
                    var serialized = new SerializedLayoutPanel();
                    serialized.Serialize(panel);
                    Elements.Add(serialized);
                }
                else if (element is LayoutAnchorSide las)
                {
                    var serialized = new SerializedLayoutAnchorSide();
                    serialized.Serialize(las);
                    Elements.Add(serialized);
                }
                else if (element is LayoutAnchorGroup lag)
                {
                    var serialized = new SerializedLayoutAnchorGroup();
                    serialized.Serialize(lag);
                    Elements.Add(serialized);
                }
                else if (element is LayoutDocumentFloatingWindow ldfw)
                {
                    var serialized = new SerializedLayoutDocumentFloatingWindow();
                    serialized.Serialize(ldfw);
                    Elements.Add(serialized);
                }
                else if (element is LayoutDocumentPane ldp)
                {
                    var serialized = new SerializedLayoutDocumentPane();
                    serialized.Serialize(ldp);
                    Elements.Add(serialized);
                }
                else if (element is LayoutAnchorablePane lap)
                {
                    var serialized = new SerializedLayoutAnchorablePane();
                    serialized.Serialize(lap);
                    Elements.Add(serialized);
                }
                else if (element is LayoutDocument ld)
                {
                    var serialized = new SerializedDocument();
                    serialized.Serialize(ld);
                    Elements.Add(serialized);
                }
                else if (element is LayoutAnchorable la)
                {
                    var serialized = new SerializedLayoutAnchorable();
                    serialized.Serialize(la);
                    Elements.Add(serialized);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the floating geometry of a LayoutAnchorable and the context used to recreate it inside
    /// an anchor group.
    /// </summary>
    public class SerializedLayoutAnchorable : SerializedElement
    {
        public DocumentContext Context { get; set; }

        public void Serialize(LayoutAnchorable anchorable)
        {
            base.Serialize(anchorable);
            Context = anchorable.GetDocumentContext();
        }
    }

    public class SerializedLayoutAnchorablePane: SerializedElements
    {
        public GridLength DockWidth { get; set; }
        public GridLength DockHeight { get; set; }

        /// <summary>
        /// Written as the enum member name rather than its number, both here and on
        /// SerializedLayoutAnchorSide.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public AnchorSide Side { get; set; }

        public void Serialize(LayoutAnchorablePane pane)
        {
            Side = pane.GetSide();
            base.Serialize(pane);
            DockHeight = pane.DockHeight;
            DockWidth = pane.DockWidth;
        }

        public void Deserialize(IDocumentViewRegistry registry, LayoutAnchorSide bottomSide)
        {
        }

    }

    /// <summary>
    /// Restores anchorables into a group that the caller has already created.
    /// </summary>
    public class SerializedLayoutAnchorGroup : SerializedElements
    {
        public void Deserialize(IDocumentViewRegistry registry, LayoutAnchorGroup group)
        {
            foreach (var element in Elements)
            {
                if (element is SerializedLayoutAnchorable sla)
                {
                    sla.Context.CreateAnchorable(registry,group);
                }
            }
        }
    }

    /// <summary>
    /// One edge of the dock manager; its children are the anchor groups collapsed against that
    /// edge.
    /// </summary>
    public class SerializedLayoutAnchorSide : SerializedElements
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public AnchorSide Side { get; set; }

        public void Serialize(LayoutAnchorSide side)
        {
            base.Serialize(side);
            Side = side.Side;
        }

        /// <summary>
        /// Only SerializedLayoutAnchorGroup entries are rebuilt here; any other kind of entry in
        /// Elements is passed over.
        /// </summary>
        public void Deserialize(IDocumentViewRegistry registry, LayoutAnchorSide side)
        {
            foreach (var element in Elements)
            {
                if (element is SerializedLayoutAnchorGroup slag)
                {
                    // The group is attached to the side before it is filled, so each anchorable is
                    // created inside a group that is already in the tree.
                    var grp = new LayoutAnchorGroup();
                    side.Children.Add(grp);
                    slag.Deserialize(registry,grp);
                }
            }
        }
    }

    /// <summary>
    /// Adds no data of its own and stores the floating window's children through the inherited
    /// Elements list.
    /// </summary>
    public class SerializedLayoutDocumentFloatingWindow : SerializedElements
    {

    }

    /// <summary>
    /// Restores documents into an existing pane in their saved order; any entry that is not a
    /// SerializedDocument is skipped.
    /// </summary>
    public class SerializedLayoutDocumentPane : SerializedElements
    {
        public void Deserialize(IDocumentViewRegistry registry, LayoutDocumentPane layoutDocumentPane)
        {
            foreach (var element in Elements)
            {
                if (element is SerializedDocument sd)
                {
                    sd.Context.CreateDocument(registry, layoutDocumentPane);
                }
            }
        }
    }

}
