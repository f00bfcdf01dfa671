/*
 * Shows a virtual-mode list view of instrument communications, with a context menu whose Clear and
 * Copy items empty the list view or copy its contents to the clipboard. Assigning Instrument
 * passes the instrument on to the list view.
 */
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.InstrumentARComms;

// ReSharper disable once CheckNamespace
namespace CalroVex.Asphalt.Panels
{
    public partial class CommsDisplayForm : Form
    {
        private IInstrumentAr _instrument;

        public CommsDisplayForm()
        {
            InitializeComponent();
        }

        public IInstrumentAr Instrument
        {
            get { return _instrument; }
            set
            {
                _instrument = value;                
                // The "as" cast gives null when the instrument does not implement
                // IInstrumentArComms, and the list view is then left with no comms source.
                _commsDisplayListView.InstrumentComms = _instrument as IInstrumentArComms;
            }
        }

        private void clearToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            _commsDisplayListView.ClearDisplay();
        }

        private void copyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            _commsDisplayListView.CopyCommsToClipboard();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
