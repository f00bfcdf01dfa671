/*
 * Hosts the SA results experiment view inside a Windows Forms document tab. It sends the tab's
 * print, preview and page setup commands to an SA print helper built for the same document.
 */
namespace MercurySaContainerUI.ResultsFile
{
    using System.Drawing;
    using System.Windows;
    using CalroVex.InstrumentTriosSa;
    using CalroVex.Mercury.General;
    using CalroVex.Mercury.SAUI.ResultsFile;
    using CalroVex.Utils;

    public partial class MercurySAResultsExperimentViewDocTab : DocTabBase
    {
        private readonly MercuryPrintHelper _printHelper;

        public MercurySAResultsExperimentViewDocTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings)
        {
            Title = CalroVex.ThermalResources.Properties.Resources.Run;
            Image = CalroVex.ThermalResources.Properties.Resources.RunView16;

            // This must run before Child is assigned, because it creates elementHost1 and leaves
            // its Child null.
            InitializeComponent();

            // The WPF view for the document becomes the element host's only child and fills the
            // tab.
            var inlineTestTimeView = new MercurySAResultsExperimentView(doc);
            elementHost1.Child = inlineTestTimeView;

            _printHelper = new SaPrintHelper(doc);
        }

        #region Printing

        public override void Print(bool showPrintDialog)
        {
            _printHelper.PrintTest(showPrintDialog);
        }

        public override void PrintPreview()
        {
            _printHelper.PreviewTest();
        }

        /// <summary>
        /// Printing is offered only when the helper reports a current test.
        /// </summary>
        public override bool CanPrint => _printHelper.GetCurrentTest();

        public override void PageSetup()
        {
            _printHelper.TestPageSetup();
        }

        #endregion
    }
}
