/*
 * Prints, previews, and runs page setup for an ElteVan graph. Each entry point builds a fresh
 * GraphPrintDocument: landscape by default, with aspect-ratio matching taken from the results
 * manager settings when available, and then passed to LoadPageSetup. It shows a wrapped modal
 * dialog for that document and disposes the document in a finally block. Each wrapper also gets a
 * callback that asks the registered ITriosModalDialogDefaultResultProvider for a result for that
 * document. Only an OK from the page setup dialog writes settings back.
 */
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using System.Drawing.Printing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph;
using Trios.DocumentManagers;

namespace Trios.DocTabs
{
    internal class GraphTabPrintSupport
    {
        /// <summary>
        /// With showPrintDialog false the document prints at once. Otherwise any result but OK
        /// returns early without printing, and the finally block still disposes the document.
        /// </summary>
        public static void Print(ElteVan graph, bool showPrintDialog)
        {
            GraphPrintDocument printDocument = null;
            try
            {
                printDocument = CreatePrintDocument(graph);

                if (showPrintDialog)
                {
                    using (var printDialogWrapper = DialogWrapper.CreateFromCommonDialog(new PrintDialog()))
                    {
                        // Attaching the document lets the dialog write the chosen printer into the
                        // document's PrinterSettings before Print.
                        var result = printDialogWrapper.ShowDialog(frm => { frm.Document = printDocument; },
                                                                   () => ModalDialogDefaultResultProviderLocatorSingleton.Instance
                                                                                                                         .Get()
                                                                                                                         .Get<ITriosModalDialogDefaultResultProvider>()
                                                                                                                         .DocTabs_GraphTabPrintSupport_GetDialogResult(printDocument));

                        if (result != DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
                printDocument.Print();
            }
            finally
            {
                DisposePrintDocument(printDocument);
            }
        }

        /// <summary>
        /// The preview's result is not used. Previewing is set on the document inside the same
        /// configuring callback that attaches it.
        /// </summary>
        public static void PrintPreview(ElteVan graph, IWin32Window owner)
        {
            GraphPrintDocument printDocument = null;
            try
            {
                printDocument = CreatePrintDocument(graph);

                using (var printPreviewWrapper = DialogWrapper.CreateFromForm(new PrintPreviewDialog()))
                {
                    printPreviewWrapper.ShowDialog(owner,
                                                   printPreviewDialog =>
                                                   {
                                                       printPreviewDialog.Document = printDocument;
                                                       printPreviewDialog.Name = "printPreviewDialog";
                                                       printDocument.Previewing = true;
                                                   },
                                                   () => ModalDialogDefaultResultProviderLocatorSingleton.Instance
                                                                                                         .Get()
                                                                                                         .Get<ITriosModalDialogDefaultResultProvider>()
                                                                                                         .DocTabs_GraphTabPrintSupport_GetPrintPreviewDialogResult(printDocument));
                }
            }
            finally
            {
                DisposePrintDocument(printDocument);
            }
        }

        /// <summary>
        /// Dialog changes are saved only on OK. The document is discarded either way, so only the
        /// saved setup reaches later documents through LoadPageSetup.
        /// </summary>
        public static void PageSetup(ElteVan graph)
        {
            GraphPrintDocument printDocument = null;
            try
            {
                printDocument = CreatePrintDocument(graph);

                using (var setupDialogWrapper = DialogWrapper.CreateFromCommonDialog(new PageSetupDialog()))
                {
                    var result = setupDialogWrapper.ShowDialog(setupDialog1 =>
                                                               {
                                                                   setupDialog1.Document = printDocument;
                                                                   // EnableMetric lets the dialog show margins in
                                                                   // metric units when the system uses them.
                                                                   setupDialog1.EnableMetric = true;
                                                               },
                                                               () => ModalDialogDefaultResultProviderLocatorSingleton.Instance
                                                                                                                     .Get()
                                                                                                                     .Get<ITriosModalDialogDefaultResultProvider>()
                                                                                                                     .DocTabs_GraphTabPrintSupport_GetPageSetupDialogResult(printDocument));

                    if (result == DialogResult.OK)
                    {
                        SavePageSetup(printDocument);
                    }
                }
            }
            finally
            {
                DisposePrintDocument(printDocument);
            }
        }

        /// <summary>
        /// Starts from matching the aspect ratio, and overrides that only when the settings object
        /// is a ResultsManagerSettings.
        /// </summary>
        private static GraphPrintDocument CreatePrintDocument(ElteVan graph )
        {
            // default is to match aspect ratio
            bool matchAspectRadio = true;
            // if the result manager settings are resultsmanagersettings object, and the value is read,
            // override the setting.
            if (EuphylliaAppWrap.Instance.ResultsManager.Settings is ResultsManagerSettings settings)
            {
                matchAspectRadio = settings.GraphPrintMatchAspectRatio;
            }

            var graphPrintDocument = new GraphPrintDocument
                                     {
                                         Graph = graph,
                                         DefaultPageSettings = {Landscape = true},
                                         MatchAspectRatio = matchAspectRadio
                                     };
            // Runs after the landscape default is set, so the saved setup is applied on top of it.
            LoadPageSetup(graphPrintDocument);
            return graphPrintDocument;
        }

        private static void DisposePrintDocument(GraphPrintDocument printDocument)
        {
            // Accepts null, so the finally blocks still work when CreatePrintDocument throws
            // before assigning the document.
            if (printDocument != null)
            {
                printDocument.Dispose();
            }
        }

        private static void SavePageSetup(PrintDocument printDocument)
        {
            // A new GraphPageSetupSettings is created for each save, and likewise for each load.
            var printer = new GraphPageSetupSettings();
            printer.SavePageSetup(printDocument);
        }

        private static void LoadPageSetup(PrintDocument printDocument)
        {
            var printer = new GraphPageSetupSettings();
            printer.LoadPageSetup(printDocument);
        }
    }
}
