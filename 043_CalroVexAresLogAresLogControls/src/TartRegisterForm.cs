/*
 * Single-instance window for a register information panel, which a 500 ms timer refreshes by
 * calling UpdateUI. ShowTartRegisterForm keeps one static instance, recreates it once it has been
 * disposed, and brings it to the front when it is already visible.
 */
using System;
using System.Windows.Forms;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.AresLog.AresLogControls
{
    public partial class TartRegisterForm : Form
    {
        private static TartRegisterForm instance;
        public static TartRegisterForm ShowTartRegisterForm(ISuperTartDB tart, IWin32Window owner)
        {
            // A reused window keeps the tart it was created with, even if a different one is
            // passed later.
            if (instance == null || instance.IsDisposed)
                instance = new TartRegisterForm(tart);
            if (instance.Visible)
                instance.Activate();
            else
                instance.Show(owner);
            return instance;
        }

        public TartRegisterForm()
        {
            InitializeComponent();
        }

        public TartRegisterForm(ISuperTartDB tart)
        {
            InitializeComponent();

            this.SuperTart = tart;
            this.iseInfoPanel1.tart = tart;
        }

        public ISuperTartDB SuperTart { get; private set; }

        private void onUpdateUI(object sender, EventArgs e)
        {
            this.iseInfoPanel1.UpdateUI();
        }
    }
}
