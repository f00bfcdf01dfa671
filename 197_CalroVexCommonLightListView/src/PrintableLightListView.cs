using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;

namespace CalroVex.Common.LightListView
{
    /// <summary>
    /// A Basic extension of the LightListViewControl to include print and print-preview abilities.
    /// </summary>
    public class PrintableLightListView : LightListViewControl
    {
        #region Printing Overrides

        PrintDocument _printDoc;

        /// <summary>
        /// Create the print document 
        /// </summary>
        void CreatePrintDocument()
        {
            // Reuses an existing document, so a second call before disposal does not attach the
            // handlers twice.
            if (_printDoc == null)
            {
                // Initializes a new instance of the PrintDocument class.
                _printDoc = new PrintDocument { };                                               // Document that prints a lightlist

                _printDoc.BeginPrint += OnBeginPrint;
                _printDoc.PrintPage += OnPrintPage;
            }
        }

        /// <summary>
        /// Dispose of the print document 
        /// </summary>
        void DisposePrintDocument()
        {
            if (_printDoc != null)
            {
                // Handlers are detached before disposal so a disposed document keeps no reference
                // back to this control.
                _printDoc.BeginPrint -= OnBeginPrint;
                _printDoc.PrintPage -= OnPrintPage;
                _printDoc.Dispose();
                _printDoc = null;
            }
        }

        /// <summary>
        /// Print the light list to the default printer
        /// </summary>
        /// <param name="showDialog">flag to show the print dialog before printing</param>
        public void Print(bool showDialog)
        {
            // Every entry point builds a fresh document and disposes it afterwards, so page
            // settings are not kept between calls.
            CreatePrintDocument();

            try
            {
                if (showDialog)
                {
                    using (var w = DialogWrapper.CreateFromCommonDialog(new PrintDialog()))
                    {
                        if (w.ShowDialog(this,
                                        // call Modifications() on the dialog before it's shown modally
                                        frm => 
                                        {
                                            frm.Document = _printDoc;
                                            // Only whole-list printing is offered, because page
                                            // ranges are not honoured by the paging in
                                            // OnPrintPage.
                                            frm.AllowSomePages = false;     // don't enable 'Pages' radiobutton on print dlg
                                        },
                                        // Production:  This throws a DialogResult, Test:  this returns the default
                                        //  ALWAYS use a lambda for this...freshness...and use the ModalDialogDefaultResultProviderLocator
                                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_LightListView_ModalDialogDefaultResultProvider>()
                                            .Common_LightListView_PrintableLightListView(_printDoc.PrinterSettings)) == DialogResult.OK)
                        {
                            // Printing happens only when the dialog returns OK; any other result
                            // leaves the printer untouched.
                            _printDoc.Print();
                        }
                    }
                }
                else
                {
                    _printDoc.Print();
                }
            }
            finally
            {
                // Runs even when the dialog or printer throws, so the document never outlives the
                // call.
                DisposePrintDocument();
            }
        }

        /// <summary>
        /// Print the light list to a PDF file
        /// </summary>
        /// <param name="fileName">fullpath to the file to create</param>
        /// <param name="pdfPrinter">IPDFPrinter instance to print to pdf</param>
        public void PrintToPDF(string fileName, IPdfPrinter pdfPrinter)
        {
            // A null printer makes this a silent no-op, with no document created.
            if (pdfPrinter != null)
            {
                CreatePrintDocument();
                pdfPrinter.PrintToPDF(fileName, (IPrintableView)null, _printDoc);
                // This is not in a finally block, so if the PDF call throws, the document stays
                // alive until the next call or until the control is disposed.
                DisposePrintDocument();
            }
        }

        //____________________________________________________________________________
        /// <summary>
        /// Configure the page layout
        /// </summary>
        public void PrintPageSetup()
        {
            CreatePrintDocument();
            try
            {
                using (var w = DialogWrapper.CreateFromCommonDialog(new PageSetupDialog()))
                {
                    // Settings chosen here go into a document that is disposed right after, so
                    // they do not carry over to a later Print or PrintPreview call.
                    w.ShowDialog(
                        // call Modifications() on the dialog before it's shown modally
                        frm => 
                        {
                            frm.Document = _printDoc;
                        },
                        () => DialogResult.OK);
                }
            }
            finally
            {
                DisposePrintDocument();
            }
        }

        //____________________________________________________________________________
        /// <summary>
        /// Preview the printing of the light list.
        /// </summary>
        public void PrintPreview()
        {
            CreatePrintDocument();
            try
            {
                using (var w = DialogWrapper.CreateFromForm(new PrintPreviewDialog()))
                {
                    w.ShowDialog(TopLevelControl,
                                 // call Modifications() on the dialog before it's shown modally
                                 previewDlg => 
                                 {
                                     previewDlg.Document = _printDoc;
                                     // An empty name makes OnPrintPage recompute the page count on
                                     // the first page of this preview.
                                     _printDoc.DocumentName = "";
                                     previewDlg.ShowIcon = false;

                                     var parentForm = TopLevelControl;
                                     // TopLevelControl is null when the control is not hosted in a
                                     // form; the dialog then keeps its default size and position.
                                     if (parentForm != null)
                                     {
                                         // Parent form
                                         previewDlg.ClientSize = new Size(parentForm.Width, parentForm.Height);

                                         // Parent form position
                                         previewDlg.Location = parentForm.PointToClient(this.PointToScreen(new Point(Location.X, Location.Y)));
                                     }
                                     // Dialog Details:
                                     previewDlg.Name = "PrintPreviewDialog1";                                    // obligatory name
                                     // The preview can never be smaller than the list control
                                     // itself.
                                     previewDlg.MinimumSize = new Size(Width, Height);                           // PrintPreviewDialog.Size.Width <-- DO NOT TRANSLATE
                                     previewDlg.UseAntiAlias = true;
                                 },
                                 () => DialogResult.OK);
                }
            }
            finally
            {
                DisposePrintDocument();
            }
        }

        //____________________________________________________________________________
        /// <summary>
        /// Initializes LightList data for printing.
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        void OnBeginPrint(object sender, PrintEventArgs e)
        {
            PrepareToPrint();
            // Cleared after PrepareToPrint so each print pass starts with no page count and the
            // first page computes it again.
            _printDoc.DocumentName = "";
        }

        //____________________________________________________________________________
        /// <summary>
        /// called to draw a page.  creates a page count on the first page.
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">e contains information used for printing.</param>
        void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            // The empty name acts as a first-page flag; the page count is computed once per pass
            // and stored as the document name.
            if (string.IsNullOrEmpty(_printDoc.DocumentName))
                _printDoc.DocumentName = PrintPageCount(e.Graphics);

            // PrintLightList reports whether rows remain, which drives the next PrintPage call.
            e.HasMorePages = PrintLightList(e.Graphics);
        }
        #endregion

        protected override void DisposeMain(bool disposing)
        {
            // The print document is released only on explicit disposal, not from the finalizer
            // path.
            if(disposing)
                DisposePrintDocument();
            base.DisposeMain(disposing);
        }
    }
}
