/*
 * Window hosting a peek-and-poke panel over a tart database. The constructor stores the tart and
 * hands it to the panel, and ActiveTD only forwards to the panel. ShowTartPokeForm opens a new
 * non-modal window on each call.
 */
using System.Windows.Forms;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.AresLog.AresLogControls
{
    public partial class TartPokeForm : Form
    {
        public static void ShowTartPokeForm(ISuperTartDB tart, IWin32Window owner)
        {
            var f = new TartPokeForm(tart);
            f.ActiveTD = TocDef.TD_AIO_CAL_DATA;
            f.Show(owner);
        }

        /// <summary>
        /// Designer constructor; the panel's SuperTart stays null.
        /// </summary>
        public TartPokeForm()
        {
            InitializeComponent();
        }

        public TartPokeForm(ISuperTartDB tart)
        {
            InitializeComponent();

            this.SuperTart = tart;
            this.peekNPokePanel1.SuperTart = this.SuperTart;
        }

        public ISuperTartDB SuperTart { get; private set; }

        public TocDef ActiveTD { get { return this.peekNPokePanel1.ActiveTD; } set { this.peekNPokePanel1.ActiveTD = value; } }

        private void onFormClosing(object sender, FormClosingEventArgs e)
        {
        }
    }
}
