// Stand-in for the Infragistics WinForms misc controls (Infragistics.Win.Misc): a label, a button,
// a group box and an expandable group box, each the matching WinForms control that paints its
// Appearance (background, gradient, colours, font) where one is set.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public enum GroupBoxBorderStyle
    {
        Default,
        Rectangular,
        RectangularSolid,
        BoxWithHeader,
        HeaderSolid
    }

    public enum GroupBoxHeaderClickAction
    {
        Default,
        None,
        ToggleExpansion
    }

    /// <summary>A label that paints its text with its Appearance and knows whether the mouse is over it.</summary>
    public class UltraLabel : Control
    {
        private Appearance _appearance;

        public UltraLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Selectable, false);
        }

        public Appearance Appearance
        {
            get { return _appearance ?? (_appearance = new Appearance()); }
            set { _appearance = value; Invalidate(); }
        }

        public TextRenderingMode TextRenderingMode { get; set; }

        /// <summary>Whether the mouse is over the label.</summary>
        protected bool IsOverHotTrackArea { get; private set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            IsOverHotTrackArea = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            IsOverHotTrackArea = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            _appearance?.PaintBackground(pevent.Graphics, ClientRectangle, Color.Empty);
        }

        /// <summary>Draws the text (aligned as the Appearance says, centred left by default), then raises Paint.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Appearance appearance = Appearance;
            Font font = appearance.FontData.CreateFont(Font);
            Color color = appearance.ForeColor.IsEmpty ? ForeColor : appearance.ForeColor;
            TextFormatFlags flags = TextFormatFlags.WordBreak;
            HAlign h = appearance.TextHAlign;
            VAlign v = appearance.TextVAlign;
            flags |= h == HAlign.Center ? TextFormatFlags.HorizontalCenter : h == HAlign.Right ? TextFormatFlags.Right : TextFormatFlags.Left;
            flags |= v == VAlign.Top ? TextFormatFlags.Top : v == VAlign.Bottom ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter;
            TextRenderer.DrawText(e.Graphics, Text, font, ClientRectangle, color, flags);
            if (font != Font) font.Dispose();
            base.OnPaint(e);
        }
    }

    public class UltraButton : Button
    {
    }

    /// <summary>A group box whose header border style can be set.</summary>
    public class UltraGroupBox : GroupBox, ISupportInitialize
    {
        public UIElementBorderStyle HeaderBorderStyle { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>A group box that collapses to its header and expands again when the header is clicked.</summary>
    public class UltraExpandableGroupBox : GroupBox, ISupportInitialize
    {
        private bool _expanded = true;
        private Appearance _headerAppearance;
        private Appearance _headerExpandedAppearance;

        public GroupBoxBorderStyle BorderStyle { get; set; }
        public Size ExpandedSize { get; set; }
        public GroupBoxHeaderClickAction HeaderClickAction { get; set; }

        public Appearance HeaderAppearance
        {
            get { return _headerAppearance ?? (_headerAppearance = new Appearance()); }
            set { _headerAppearance = value; Invalidate(); }
        }

        public Appearance HeaderExpandedAppearance
        {
            get { return _headerExpandedAppearance ?? (_headerExpandedAppearance = new Appearance()); }
            set { _headerExpandedAppearance = value; Invalidate(); }
        }

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                if (_expanded == value) return;
                _expanded = value;
                foreach (Control child in Controls)
                {
                    child.Visible = value;
                }
                if (Dock != DockStyle.Fill)
                {
                    Height = value ? (ExpandedSize.Height > 0 ? ExpandedSize.Height : Height) : HeaderHeight;
                }
                Invalidate();
            }
        }

        private int HeaderHeight
        {
            get { return Font.Height + 6; }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (HeaderClickAction != GroupBoxHeaderClickAction.None && e.Y < HeaderHeight) Expanded = !Expanded;
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>The panel of an expandable group box that holds its controls.</summary>
    public class UltraExpandableGroupBoxPanel : Panel
    {
    }
}
