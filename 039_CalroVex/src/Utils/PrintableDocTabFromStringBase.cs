/*
 * Prints and previews the text returned by PrintString as plain lines in 10-point Arial, splitting
 * it into pages that fit the printer's margin bounds. OnPrint and OnPrintPreview each build a
 * PrintDocument through CreatePrintDocument and show the matching dialog through a DialogWrapper.
 * Each then unhooks the document and frees the font in a finally block, and reports any exception
 * through the main notification channel instead of letting it escape. Shared fields carry the
 * state between calls: BeginPrint reloads PrintString into _streamToPrint at the start of each
 * job, and PrintPage uses up that reader one page at a time.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.RenmeDor;
using utilResources = CalroVex.Utils.Properties.Resources;

namespace CalroVex.Utils
{
    /// <summary>
    /// Derived classes supply only PrintString, which is read again at each OnPrint, OnPrintPreview
    /// and BeginPrint, so every job uses the current content.
    /// </summary>
    public abstract class PrintableDocTabFromStringBase : PrintableDocTabBase
    {
        #region fields
        /// <summary>
        /// Reader over the text still to print; PrintPage reads from it and may replace it with a
        /// new reader that starts at a line that did not fit.
        /// </summary>
        private StringReader _streamToPrint;
        /// <summary>
        /// Created in CreatePrintDocument and disposed by DisposePrintDocument or Dispose, so it is
        /// null outside a print or preview.
        /// </summary>
        private Font _printFont;
        #endregion

        #region properties
        protected abstract string PrintString { get; }
        #endregion

        #region constructors
        protected PrintableDocTabFromStringBase(IAppDoc document, IAppViewSettings settings)
            : base(document, settings)
        {
        }
        #endregion

        #region methods

        public override void OnPrint()
        {
            PrintDocument printDoc = null;

            try
            {
                _streamToPrint = new StringReader(PrintString);

                printDoc = CreatePrintDocument();

                PrintDialog printDialog = new PrintDialog();
                
                printDialog.Document = printDoc;
                // PrintPage ignores page numbers and always prints from the start of the text.
                printDialog.AllowSomePages = false;

                using (var printDialogWrapper = DialogWrapper.CreateFromCommonDialog(printDialog))
                    {
                        // The lambda goes to the wrapper along with the owner; it fetches a result
                        // for these printer settings from the registered default-result provider.
                        DialogResult result
                            = printDialogWrapper.ShowDialog(this,
                                                            () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                                                  .Get<ICommon_RenmeDor_ModalDialogDefaultResultProvider>()
                                                                  .Utils_PrintableDocTabFromStringBase_GetDialogResult(
                                                                      printDoc.PrinterSettings));
                        if (result == DialogResult.OK)
                        {
                            printDoc.Print();
                        }
                    }

                _streamToPrint.Close();
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                                             1000,
                                             utilResources.PrintableDocTabFromStringBase_OnPrint_Printing_Information_threw_exception,
                                             ex);
            }
            finally
            {
                DisposePrintDocument(printDoc);
            }
        }

        public override void OnPrintPreview()
        {
            PrintDocument printDoc = null;

            try
            {
                _streamToPrint = new StringReader(PrintString);

                printDoc = CreatePrintDocument();

                var printPreviewDialog = new PrintPreviewDialog();
                using (var printPreviewWrapper = DialogWrapper.CreateFromForm(printPreviewDialog)) {
                    // The preview renders its pages through the same BeginPrint and PrintPage
                    // handlers as a real print job.
                    printPreviewWrapper.ShowDialog(this,
                                                          (frm) =>
                                                          {
                                                              frm.Document = printDoc;
                                                              frm.Name = "printPreviewDialog";
                                                          },
                                                          () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                                            .Get<ICommon_RenmeDor_ModalDialogDefaultResultProvider>()
                                                            .Utils_PrintableDocTabFromStringBase_GetPrintPreviewDialogResult());
                }
                _streamToPrint.Close();
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                                             1000,
                                             utilResources.PrintableDocTabFromStringBase_OnPrint_Printing_Information_threw_exception,
                                             ex);
            }
            finally
            {
                DisposePrintDocument(printDoc);
            }
        }

        /// <summary>
        /// Creates one new document with both handlers attached, and creates the shared font; the
        /// caller must call DisposePrintDocument afterwards.
        /// </summary>
        private PrintDocument CreatePrintDocument()
        {
            var printDoc = new PrintDocument();

            _printFont = new Font("Arial", 10);
            // Refilling the reader at BeginPrint makes each job start at the first line, so a
            // second rendering does not find the reader already at its end.
            printDoc.BeginPrint += (s, e) => _streamToPrint = new StringReader(PrintString);
            printDoc.PrintPage += PrintPage;

            return printDoc;
        }

        /// <summary>
        /// Accepts a null document, which happens when an exception is thrown before
        /// CreatePrintDocument returns.
        /// </summary>
        private void DisposePrintDocument(PrintDocument printDoc)
        {
            if (printDoc != null)
            {
                printDoc.PrintPage -= PrintPage;
            }

            if (_printFont != null)
            {
                _printFont.Dispose();
                _printFont = null;
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs ev)
        {
            int lineCounter = 0;
            float leftMargin = ev.MarginBounds.Left;
            float topMargin = ev.MarginBounds.Top;
            var line = default(string);
            // Capacity is fractional: a margin height of 900 with a line height of 16 gives 56.25
            // lines.
            float maxLinesPerPage = ev.MarginBounds.Height / _printFont.GetHeight(ev.Graphics);

            // The count test comes first, so no line is read once the page is full; a null read
            // ends the text.
            while (lineCounter < maxLinesPerPage && ((line = _streamToPrint.ReadLine()) != null))
            {
                // Calculate the number of lines required to print the string, and then make
                // sure the amount of room is available on the page
                SizeF textSize = ev.Graphics.MeasureString(line, _printFont, ev.MarginBounds.Width);
                // At least one line, so an empty source line still takes up one line of space. The
                // count rounds up: a measured height of 29 with a line height of 15 counts as 2.
                int numLinesNeeded = Math.Max(1, (int)Math.Ceiling(textSize.Height / _printFont.GetHeight(ev.Graphics)));
                // With 56.25 lines per page and 55 already used, a 2-line entry would reach 57 and
                // moves to the next page. An empty page accepts any entry, however tall, so an
                // oversized entry cannot hold up printing forever.
                if ((numLinesNeeded + lineCounter) <= maxLinesPerPage || lineCounter == 0)
                { // if there is enough room or the page is still empty, print the line, and advance the lineCounter the number of used lines.
                    // A zero measured height skips the drawing, but the counter still advances by
                    // at least one line.
                    if (textSize.Height > 0)
                    {
                        float top = topMargin + (lineCounter * _printFont.GetHeight(ev.Graphics));
                        ev.Graphics.DrawString(line, _printFont, Brushes.Black, new RectangleF(leftMargin, top, textSize.Width, textSize.Height));
                    }
                    lineCounter += numLinesNeeded;
                }
                else
                { // This line puts us over the edge. Throw it back into the stream and stop.
                    // The new reader starts with the rejected line, followed by the unread rest,
                    // so the next PrintPage call prints that line first.
                    _streamToPrint = new StringReader(line + Environment.NewLine + _streamToPrint.ReadToEnd());
                    break;
                }
            }

            // If there's more to print, signal the PrintDocument to keep going.
            ev.HasMorePages = (_streamToPrint.Peek() != -1);
        }

        /// <summary>
        /// Releases the font if a print or preview ended before DisposePrintDocument ran.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_printFont != null)
            {
                _printFont.Dispose();
                _printFont = null;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
