// Stand-in for the Infragistics WinForms element model (Infragistics.Win.UIElement and friends).
// The stand-in grid builds a small element tree on demand: each element has a rectangle,
// children and a context object (a cell, row, header ...); creation filters can add children and
// draw filters can draw over elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public class UIElementsCollection : IEnumerable<UIElement>
    {
        private readonly List<UIElement> _items = new List<UIElement>();

        public int Count
        {
            get { return _items.Count; }
        }

        public UIElement this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(UIElement element)
        {
            _items.Add(element);
        }

        public void Insert(int index, UIElement element)
        {
            _items.Insert(index, element);
        }

        public int IndexOf(UIElement element)
        {
            return _items.IndexOf(element);
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        internal void Clear()
        {
            _items.Clear();
        }

        public IEnumerator<UIElement> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    /// <summary>A rectangle of a control with its children and the object it shows.</summary>
    public class UIElement
    {
        private readonly UIElementsCollection _childElements = new UIElementsCollection();
        private Control _control;

        public UIElement(UIElement parent)
        {
            Parent = parent;
        }

        internal UIElement(Control control)
        {
            _control = control;
        }

        public UIElement Parent { get; private set; }

        public Rectangle Rect { get; set; }

        public virtual Rectangle RectInsideBorders
        {
            get { return Rectangle.Inflate(Rect, -1, -1); }
        }

        public UIElementsCollection ChildElements
        {
            get { return _childElements; }
        }

        /// <summary>The control the element belongs to.</summary>
        public Control Control
        {
            get { return _control ?? Parent?.Control; }
        }

        /// <summary>The object the element shows (a cell, a row, a header ...).</summary>
        internal object Context { get; set; }

        public object GetContext()
        {
            for (UIElement e = this; e != null; e = e.Parent)
            {
                if (e.Context != null) return e.Context;
            }
            return null;
        }

        /// <summary>The nearest context of this element or its ancestors that is a <paramref name="type"/>.</summary>
        public object GetContext(Type type)
        {
            for (UIElement e = this; e != null; e = e.Parent)
            {
                object found = e.FindContext(type);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>The context of <paramref name="type"/> of this element, or (with <paramref name="searchAncestors"/>) of the nearest ancestor that has one.</summary>
        public object GetContext(Type type, bool searchAncestors)
        {
            return searchAncestors ? GetContext(type) : FindContext(type);
        }

        /// <summary>The context, or an object reachable from it (the row of a cell ...), of <paramref name="type"/>.</summary>
        internal virtual object FindContext(Type type)
        {
            return Context != null && type.IsInstanceOfType(Context) ? Context : null;
        }

        public UIElement GetAncestor(Type type)
        {
            for (UIElement e = this; e != null; e = e.Parent)
            {
                if (type.IsInstanceOfType(e)) return e;
            }
            return null;
        }

        /// <summary>The deepest element under <paramref name="point"/> (client coordinates).</summary>
        public virtual UIElement ElementFromPoint(Point point)
        {
            if (!Rect.Contains(point)) return null;
            for (int i = _childElements.Count - 1; i >= 0; i--)
            {
                UIElement hit = _childElements[i].ElementFromPoint(point);
                if (hit != null) return hit;
            }
            return this;
        }

        /// <summary>Repaints the element, so its children are built again.</summary>
        public void DirtyChildElements()
        {
            Control control = Control;
            if (control != null && !Rect.IsEmpty) control.Invalidate(Rect);
        }

        /// <summary>Draws the element: background, foreground, then the children.</summary>
        internal void Draw(ref UIElementDrawParams drawParams, IUIElementDrawFilter filter)
        {
            drawParams.Element = this;
            DrawPhase phases = filter != null ? filter.GetPhasesToFilter(ref drawParams) : DrawPhase.None;
            if ((phases & DrawPhase.BeforeDrawElement) != 0 && filter.DrawElement(DrawPhase.BeforeDrawElement, ref drawParams)) return;
            if ((phases & DrawPhase.BeforeDrawForeground) == 0 || !filter.DrawElement(DrawPhase.BeforeDrawForeground, ref drawParams))
            {
                DrawForeground(ref drawParams);
            }
            DrawChildElements(ref drawParams, filter);
            drawParams.Element = this;
            if ((phases & DrawPhase.AfterDrawElement) != 0) filter.DrawElement(DrawPhase.AfterDrawElement, ref drawParams);
        }

        protected virtual void DrawForeground(ref UIElementDrawParams drawParams)
        {
        }

        internal void DrawChildElements(ref UIElementDrawParams drawParams, IUIElementDrawFilter filter)
        {
            foreach (UIElement child in _childElements)
            {
                child.Draw(ref drawParams, filter);
            }
        }
    }

    /// <summary>An element that shows a text.</summary>
    public class TextUIElement : UIElement
    {
        public TextUIElement(UIElement parent, string text) : base(parent)
        {
            Text = text;
        }

        public string Text { get; set; }

        protected override void DrawForeground(ref UIElementDrawParams drawParams)
        {
            TextRenderer.DrawText(drawParams.Graphics, Text, drawParams.Font, Rect, drawParams.AppearanceData.ForeColor.IsEmpty ? SystemColors.ControlText : drawParams.AppearanceData.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }

    /// <summary>An element that shows an image.</summary>
    public class ImageUIElement : UIElement
    {
        public ImageUIElement(UIElement parent, Image image) : base(parent)
        {
            Image = image;
        }

        public Image Image { get; set; }

        protected override void DrawForeground(ref UIElementDrawParams drawParams)
        {
            if (Image != null) drawParams.Graphics.DrawImage(Image, Rect.Location);
        }
    }

    [Flags]
    public enum DrawPhase
    {
        None = 0,
        BeforeDrawElement = 1,
        BeforeDrawForeground = 2,
        AfterDrawElement = 4
    }

    /// <summary>What a draw filter gets: the element, the graphics and the resolved look.</summary>
    public struct UIElementDrawParams
    {
        public UIElement Element { get; internal set; }
        public Graphics Graphics { get; internal set; }
        public Font Font { get; internal set; }
        public AppearanceData AppearanceData { get; internal set; }

        /// <summary>Draws a small arrow pointing to <paramref name="direction"/> inside <paramref name="rect"/>.</summary>
        public void DrawArrowIndicator(ScrollButton direction, Rectangle rect, UIElementButtonState state)
        {
            if (Graphics == null || rect.Width <= 0 || rect.Height <= 0) return;
            int cx = rect.Left + rect.Width / 2, cy = rect.Top + rect.Height / 2;
            int r = Math.Max(2, Math.Min(rect.Width, rect.Height) / 3);
            Point[] points;
            switch (direction)
            {
                case ScrollButton.Up:
                    points = new[] { new Point(cx - r, cy + r / 2), new Point(cx + r, cy + r / 2), new Point(cx, cy - r / 2) };
                    break;
                case ScrollButton.Down:
                    points = new[] { new Point(cx - r, cy - r / 2), new Point(cx + r, cy - r / 2), new Point(cx, cy + r / 2) };
                    break;
                case ScrollButton.Left:
                    points = new[] { new Point(cx + r / 2, cy - r), new Point(cx + r / 2, cy + r), new Point(cx - r / 2, cy) };
                    break;
                default:
                    points = new[] { new Point(cx - r / 2, cy - r), new Point(cx - r / 2, cy + r), new Point(cx + r / 2, cy) };
                    break;
            }
            using (var brush = new SolidBrush(state == UIElementButtonState.Default ? SystemColors.ControlText : SystemColors.Highlight))
            {
                Graphics.FillPolygon(brush, points);
            }
        }
    }

    public enum UIElementButtonState
    {
        Default,
        Pushed,
        Checked
    }

    public interface IUIElementDrawFilter
    {
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
    }

    public interface IUIElementCreationFilter
    {
        /// <summary>Returns true when the filter built the children itself.</summary>
        bool BeforeCreateChildElements(UIElement parent);
        void AfterCreateChildElements(UIElement parent);
    }

    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element)
        {
            Element = element;
        }

        public UIElement Element { get; private set; }
    }

    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);
}
