/*
 * Windows Forms document tab that hosts the WPF experiment view for a document inside an element
 * host. Printing, print preview, page setup and the CanPrint query are all forwarded to an SDT
 * print helper built for the same document.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.Mercury.General;
using CalroVex.Utils;
using System.Drawing;

namespace CalroVex.Mercury.SDTUI.ResultsFile
{
    public partial class MercurySDTResultsExperimentViewDocTab : DocTabBase
    {
        private readonly MercuryPrintHelper _printHelper;

        public MercurySDTResultsExperimentViewDocTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings)
        {
            Title = ThermalResources.Properties.Resources.Run;
            var viewIcon = ThermalResources.Properties.Resources.RunView16;
            Image = viewIcon;

            // elementHost1 is created in InitializeComponent, so the WPF child can only be
            // attached after this call.
            InitializeComponent();

            var sdtView = new MercurySDTResultsExperimentView(doc);
            elementHost1.Child = sdtView;
            _printHelper = new MercurySdtPrintHelper(doc);
        }

        public override void Print(bool showPrintDialog)
        {
            _printHelper.PrintTest(showPrintDialog);
        }

        public override void PrintPreview()
        {
            _printHelper.PreviewTest();
        }

        /// <summary>
        /// Printing is offered exactly when the helper's GetCurrentTest returns true.
        /// </summary>
        public override bool CanPrint => _printHelper.GetCurrentTest();

        public override void PageSetup()
        {
            _printHelper.TestPageSetup();
        }
    }
}
