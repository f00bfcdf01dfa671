// Stand-in for the Infragistics WinForms status bar (Infragistics.Win.UltraWinStatusBar): a
// StatusStrip whose panels are status labels, painted with the bar's Appearance.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
    public enum PanelSizingMode
    {
        Default,
        Fixed,
        Automatic,
        Spring
    }

    /// <summary>A panel of the status bar: a text that can take the room left (Spring).</summary>
    public class UltraStatusPanel : ToolStripStatusLabel
    {
        public UltraStatusPanel()
        {
            TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Setting Fixed or Automatic reads back as Default in this stub, since only Spring is
        /// kept, unlike Infragistics, where SizingMode keeps the value set.
        /// </summary>
        public PanelSizingMode SizingMode
        {
            get { return Spring ? PanelSizingMode.Spring : PanelSizingMode.Default; }
            set { Spring = value == PanelSizingMode.Spring; }
        }
    }

    public class UltraStatusPanelsCollection
    {
        private readonly UltraStatusBar _bar;

        internal UltraStatusPanelsCollection(UltraStatusBar bar)
        {
            _bar = bar;
        }

        public int Count
        {
            get { return _bar.Items.Count; }
        }

        public UltraStatusPanel this[int index]
        {
            get { return (UltraStatusPanel)_bar.Items[index]; }
        }

        public void AddRange(UltraStatusPanel[] panels)
        {
            _bar.Items.AddRange(panels);
        }
    }

    public class UltraStatusBar : StatusStrip, ISupportInitialize
    {
        private Appearance _appearance;

        public UltraStatusBar()
        {
            Panels = new UltraStatusPanelsCollection(this);
            SizingGrip = false;
        }

        public UltraStatusPanelsCollection Panels { get; private set; }

        public UIElementBorderStyle BorderStylePanel { get; set; }

        public Appearance Appearance
        {
            get { return _appearance ?? (_appearance = new Appearance()); }
            set { _appearance = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            _appearance?.PaintBackground(e.Graphics, ClientRectangle, BackColor);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
