/*
 * Hosts the magnet temperature calibration WPF view in a printable WinForms document tab. The
 * constructor creates a MagnetCalView for the document, shows its view model's title in the header
 * control and puts the view into the element host. PrintString then takes its text from the view
 * model of whatever view the host holds.
 */
using System.Windows.Forms;
using CalroVex.InstrumentGeneralUI;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.MagnetCal
{
    public partial class MagnetCalTab : PrintableDocTabFromStringBase
    {
        public MagnetCalTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            Title = Resources.CalibrationResultsTabName;

            // InitializeComponent creates the header and host controls that the following lines
            // use, so it has to come first.
            InitializeComponent();
            VisibleChanged += onVisibleChng;
            var view = new MagnetCalView(doc);
            triosHeaderControl1.HeaderText = view.ViewModel.Title;

            elementHost1.Child = view;
        }

        protected override string PrintString
        {
            get
            {
                // If the host child is not a MagnetCalView, the print text is empty.
                if (elementHost1.Child is MagnetCalView ccaView)
                {
                    return ccaView.ViewModel.PrintString;
                }

                return "";
            }
        }

        private void onVisibleChng(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Creates a fresh TgaMagnetCalSettings on each call.
        /// </summary>
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new TgaMagnetCalSettings();
        }

        public void SpecialDispose(bool disposing)
        {    
        }

        /// <summary>
        /// Components are released only on an explicit dispose; SpecialDispose runs before the base
        /// class disposes the tab.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            SpecialDispose(disposing);
            base.Dispose(disposing);
        }
    }
}
