// Stand-in of the Urho engine binding: the UI tree. Elements keep children, enabled state, colours, sizes,
// positions, alignment, texts and events; screen rectangles follow position and alignment in the parent.
// Nothing is drawn. Button.Press() is the host's tap (see Application.cs).
namespace Urho.Gui
{
    using System;
    using System.Collections.Generic;
    using Urho.Resources;

    /// <summary>
    /// Holds a tree of UI elements in which each element has at most one parent. AddChild first
    /// detaches an element from its old parent, and the Create helpers and ScrollView's scroll bar
    /// and content all go through it. ScreenPosition and CombinedScreenRect walk the tree on every
    /// read, so they reflect later moves, resizes and re-parenting. Press and Slider value changes
    /// raise their events synchronously.
    /// </summary>
    public enum Corner { TopLeft, TopRight, BottomLeft, BottomRight }

    public enum LayoutMode { Free, Horizontal, Vertical }

    public enum HorizontalAlignment { Left, Center, Right }

    public enum VerticalAlignment { Top, Center, Bottom }

    public class UI
    {
        public UI(Graphics graphics)
        {
            Root = new UIElement();
            Root.SetSize(graphics.Width, graphics.Height);
        }

        public UIElement Root { get; }
        public UIElement FocusElement { get; set; }
    }

    public class UIElement : IDisposable
    {
        readonly List<UIElement> children = new List<UIElement>();
        readonly Color[] colors = { Color.White, Color.White, Color.White, Color.White };

        public IReadOnlyList<UIElement> Children => children;
        public UIElement Parent { get; private set; }
        public bool IsDisposed { get; private set; }
        public bool Enabled { get; set; } = true;
        public string StyleName { get; private set; }
        public XmlFile DefaultStyle { get; private set; }
        public IntVector2 Position { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>
        /// This value is only stored. Urho arranges the children of a horizontal or vertical
        /// layout, but this stub never moves or resizes children because of it.
        /// </summary>
        public LayoutMode LayoutMode { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public float Opacity { get; set; } = 1f;
        public BlendMode BlendMode { get; set; }

        public void AddChild(UIElement element)
        {
            element.Parent?.children.Remove(element);
            children.Add(element);
            element.Parent = this;
        }

        public void RemoveChild(UIElement element)
        {
            if (children.Remove(element))
                element.Parent = null;
        }

        public void Remove() => Parent?.RemoveChild(this);

        public void Dispose()
        {
            Remove();
            IsDisposed = true;
        }

        public void SetColor(Color color)
        {
            for (int i = 0; i < colors.Length; i++)
                colors[i] = color;
        }

        public Color GetColor(Corner corner) => colors[(int)corner];

        /// <summary>
        /// This only records the type name. Urho applies the matching style from the default style
        /// file, so no size, colour or font comes from it here.
        /// </summary>
        public void SetStyleAuto() => StyleName = GetType().Name;

        public void SetDefaultStyle(XmlFile style) => DefaultStyle = style;

        public void SetSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public void SetFixedWidth(int width) => Width = width;

        public void SetFixedHeight(int height) => Height = height;

        public void SetFixedSize(int width, int height) => SetSize(width, height);

        public void SetPosition(int x, int y) => Position = new IntVector2(x, y);

        public void SetAlignment(HorizontalAlignment horizontal, VerticalAlignment vertical)
        {
            HorizontalAlignment = horizontal;
            VerticalAlignment = vertical;
        }

        /// <summary>Top-left corner on the screen: the parent's corner, the alignment inside the parent, the position.</summary>
        public IntVector2 ScreenPosition
        {
            get
            {
                if (Parent == null)
                    return Position;
                IntVector2 p = Parent.ScreenPosition;
                int x = HorizontalAlignment == HorizontalAlignment.Center ? (Parent.Width - Width) / 2 : HorizontalAlignment == HorizontalAlignment.Right ? Parent.Width - Width : 0;
                int y = VerticalAlignment == VerticalAlignment.Center ? (Parent.Height - Height) / 2 : VerticalAlignment == VerticalAlignment.Bottom ? Parent.Height - Height : 0;
                return new IntVector2(p.X + x + Position.X, p.Y + y + Position.Y);
            }
        }

        /// <summary>The screen rectangle of the element joined with those of its children.</summary>
        public IntRect CombinedScreenRect
        {
            get
            {
                IntVector2 p = ScreenPosition;
                var rect = new IntRect(p.X, p.Y, p.X + Width, p.Y + Height);
                foreach (UIElement child in children)
                {
                    IntRect c = child.CombinedScreenRect;
                    rect = new IntRect(Math.Min(rect.Left, c.Left), Math.Min(rect.Top, c.Top), Math.Max(rect.Right, c.Right), Math.Max(rect.Bottom, c.Bottom));
                }
                return rect;
            }
        }

        public Window CreateWindow() => Create(new Window());

        public ScrollView CreateScrollView() => Create(new ScrollView());

        public Text CreateText() => Create(new Text());

        T Create<T>(T element) where T : UIElement
        {
            AddChild(element);
            return element;
        }
    }

    public class Window : UIElement { }

    public class ScrollBar : UIElement { }

    public class ScrollView : UIElement
    {
        UIElement contentElement;

        public ScrollView()
        {
            VerticalScrollBar = new ScrollBar();
            AddChild(VerticalScrollBar);
        }

        public ScrollBar VerticalScrollBar { get; }
        public bool ScrollBarsAutoVisible { get; set; }

        /// <summary>The scrolled content, kept as a child of the view.</summary>
        public UIElement ContentElement
        {
            get => contentElement;
            set
            {
                if (contentElement != null)
                    RemoveChild(contentElement);
                contentElement = value;
                if (value != null)
                    AddChild(value);
            }
        }
    }

    public class Font : Resource { }

    public class Text : UIElement
    {
        string value = "";

        public string Value
        {
            get => value;
            set => this.value = value ?? "";
        }

        public Font Font { get; private set; }
        public float FontSize { get; set; }
        public float RowSpacing { get; set; } = 1f;
        public float RowHeight => FontSize;
        public uint NumRows => (uint)value.Split('\n').Length;

        public void SetFont(Font font, float size)
        {
            Font = font;
            FontSize = size;
        }

        public void SetFontSize(float size) => FontSize = size;
    }

    public class PressedEventArgs
    {
        public UIElement Element { get; set; }
    }

    public class Button : UIElement
    {
        public event Action<PressedEventArgs> Pressed;

        public void SubscribeToPressed(Action<PressedEventArgs> handler) => Pressed += handler;

        public void Press()
        {
            if (Enabled && !IsDisposed)
                Pressed?.Invoke(new PressedEventArgs { Element = this });
        }
    }

    public class SliderChangedEventArgs
    {
        public UIElement Element { get; set; }
        public float Value { get; set; }
    }

    public class Slider : UIElement
    {
        float value;

        public event Action<SliderChangedEventArgs> SliderChanged;

        public float Range { get; set; } = 1f;

        public float Value
        {
            get => value;
            set
            {
                float clamped = MathHelper.Clamp(value, 0, Range);
                if (clamped == this.value)
                    return;
                this.value = clamped;
                SliderChanged?.Invoke(new SliderChangedEventArgs { Element = this, Value = clamped });
            }
        }
    }
}
