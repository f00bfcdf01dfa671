/*
 * Single-instance trace message window whose panel is bound to the tart given at creation.
 * ShowTartTraceForm keeps one static instance, recreates it after disposal, activates it when
 * visible and otherwise shows it owned by the caller's window.
 */
using System.Windows.Forms;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.AresLog.AresLogControls
{
    public partial class TartTraceForm : Form
    {
        private static TartTraceForm instance;
        public static TartTraceForm ShowTartTraceForm(ISuperTartDB tart, IWin32Window owner)
        {
            // Later calls with another tart still return the existing window bound to the first
            // tart.
            if (instance == null || instance.IsDisposed)
                instance = new TartTraceForm(tart);
            if (instance.Visible)
                instance.Activate();
            else
                instance.Show(owner);
            return instance;
        }

        public TartTraceForm()
        {
            InitializeComponent();
        }

        public TartTraceForm(ISuperTartDB tart)
        {
            InitializeComponent();

            this.SuperTart = tart;
            this.tartTracePanel1.SuperTart = tart;
        }

        public ISuperTartDB SuperTart { get; private set; }
    }
}
