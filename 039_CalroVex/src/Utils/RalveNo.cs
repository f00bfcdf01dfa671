using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.CommonComponents.General;
using CalroVex.Utils.Properties;

namespace CalroVex.Utils
{
    /// <summary>
    /// Prints text lines across pages. Main headers print at 14 pt, sub-headers at 12 pt and other
    /// lines at 10 pt Arial. A line marks itself as a header by starting with HeaderIndicator or
    /// SubHeaderIndicator, and the marker is stripped when drawn. Wrapping happens once in
    /// BeginPrint. Paging keeps _indexToStartPrint across PrintPage calls, and EndPrint resets it.
    /// </summary>
    public class RalveNo : IDisposable
    {
        public const string HeaderIndicator = "#HEADER";
        public const string SubHeaderIndicator = "#SUBHEADER";
        private string _stringToPrint;
        private const int LargestFontSize = 14;
        private int _indexToStartPrint;
        private readonly PrintDocument _docToPrint = new PrintDocument();
        private readonly List<string> _textToPrint = new List<string>();

        public RalveNo()
        {
            InitPrint();
        }

        private void InitPrint()
        {
            _docToPrint.BeginPrint += BeginPrint;
            _docToPrint.PrintPage += PrintDoc;
            _docToPrint.EndPrint += EndOfPrint;

            // Page settings are loaded here and again before every print and preview, so saved
            // setup changes take effect.
            InitDocumentPageSettings();
        }

        /// <summary>
        /// Initializes the document page settings based on a default printer.  For most paper sizes, they are based on the default printer.
        /// </summary>
        private void InitDocumentPageSettings()
        {
            // Saved settings take priority. Paper source and size fall back to the document
            // defaults only when a default printer name exists. If any step throws, the previous
            // DefaultPageSettings stay in place.
            try
            {
                var printerName = PrintHelper.GetDefaultPrinterName();
                var margins = Settings.Default.Print_Margins ?? _docToPrint.DefaultPageSettings.Margins;
                var paperSource = Settings.Default.Print_PaperSource;
                if (paperSource == null && !string.IsNullOrEmpty(printerName))
                {
                    paperSource = _docToPrint.DefaultPageSettings.PaperSource;
                }

                var paperSize = Settings.Default.Print_PaperSize;
                if (paperSize == null && !string.IsNullOrEmpty(printerName))
                {
                    paperSize = _docToPrint.DefaultPageSettings.PaperSize;
                }


                var defaultPageSettings = new PageSettings
                {
                    Margins = margins,
                    Landscape = Settings.Default.Print_Landscape,
                    PaperSource = paperSource,
                    PaperSize = (paperSize)
                };

                _docToPrint.DefaultPageSettings = defaultPageSettings;
            }
            catch (Exception)
            {
                // We need to ignore these errors, because we will just attempt to default to current windows settings if the Print Doc has changed to a point where these
                // items are no longer available or are not compatable.   
            }
        }

        /// <summary>
        /// numberOfCharacters receives how many characters fit on one line of printAreaWidth.
        /// Example: if 60 of 120 characters fit, it is 60. The height is limited to one line, so
        /// wrapped lines are not counted.
        /// </summary>
        private int CalculateWidthOfText(Graphics graphics, Font font, string textToMeasure, int printAreaWidth, out int numberOfCharacters)
        {
            int charactersToDisplay;
            // Calculate how much text will fit on a line
            var height = (int)graphics.MeasureString(textToMeasure, font).Height;
            var stringSizeToPrint = new SizeF(printAreaWidth, height);
            return (int)graphics.MeasureString(textToMeasure, font, stringSizeToPrint, StringFormat.GenericTypographic, out numberOfCharacters, out charactersToDisplay).Width;
        }

        /// <summary>
        /// Calculates the size to print.
        /// </summary>
        /// <param name="g">The Graphics Object printing will print onto.</param>
        /// <param name="fnt">The font that the string should be drawn in.</param>
        /// <param name="txt">The string that will be printed.</param>
        /// <param name="width">The width of the page.</param>
        /// <returns></returns>
        private SizeF CalculateSizeToPrint(Graphics g, Font fnt, string txt, int width)
        {
            return g.MeasureString(txt, fnt, width, StringFormat.GenericTypographic);
        }

        /// <summary>
        /// Each wrapped piece of a header gets its own marker, so continuation pieces keep the
        /// header font. An existing marker is not doubled. Unknown types add nothing.
        /// </summary>
        private void AddTextToList(PrintHeaderTypes printHeader, string textToAdd)
        {
            switch (printHeader)
            {
                case PrintHeaderTypes.MainHeader:
                    if (textToAdd.StartsWith(HeaderIndicator))
                    {
                        _textToPrint.Add(textToAdd);
                    }
                    else
                    {
                        _textToPrint.Add(HeaderIndicator + textToAdd);
                    }

                    break;
                case PrintHeaderTypes.SubHeader:
                    if (textToAdd.StartsWith(SubHeaderIndicator))
                    {
                        _textToPrint.Add(textToAdd);
                    }
                    else
                    {
                        _textToPrint.Add(SubHeaderIndicator + textToAdd);
                    }

                    break;
                case PrintHeaderTypes.Regular:
                    _textToPrint.Add(textToAdd);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Splits one line into pieces that each fit the print width. For headers the marker is
        /// part of the measured text, so it takes up width in the first piece.
        /// </summary>
        private void AddProcessedText(Graphics graphics, string rawText, Font font, int printAreaWidth, PrintHeaderTypes printHeader)
        {
            int numberOfCharacters;
            var textToMeasure = rawText;
            CalculateWidthOfText(graphics, font, textToMeasure, printAreaWidth, out numberOfCharacters);
            bool complete;
            // Calculate how much text will fit on a line
            do
            {
                var index = 0;
                // An empty line takes this branch and is kept as an empty entry, so blank lines
                // are preserved.
                if (textToMeasure.Count() <= numberOfCharacters)
                {

                    AddTextToList(printHeader, textToMeasure);
                    complete = true;

                }
                else
                {
                    // Save what fit on an individual line

                    AddTextToList(printHeader, textToMeasure.Substring(index, numberOfCharacters));

                    // Move textToMeasure up by the amount that fit.  If all of textToMeasure fit
                    // we won't get into this while loop.
                    textToMeasure = textToMeasure.Substring(numberOfCharacters);
                    CalculateWidthOfText(graphics, font, textToMeasure, printAreaWidth, out numberOfCharacters);
                    complete = false;
                }
            } while (!complete);
        }


        /// <summary>
        /// Goes through each line of the string to be printed and stores the line if it all fits on the page, if it doesn't it stores what will fit on 
        /// a page and adds the rest at the top of the page.
        /// </summary>
        private void GetTextToPrint()
        {

            // Cleared on every run so that repeated prints do not accumulate lines.
            _textToPrint.Clear();
            var splittedText = SplitTextToPrint(_stringToPrint);

            // Wrap points are measured on the main form's screen Graphics, not the printer's.
            using (var graphics = MainApp.App.MainForm.CreateGraphics())
            {
                graphics.PageUnit = GraphicsUnit.Inch;
                graphics.PageScale = 0.01f;
                using (var fontMainHeader = GetFontToPrint(PrintHeaderTypes.MainHeader))
                {
                    using (var fontSubHeader = GetFontToPrint(PrintHeaderTypes.SubHeader))
                    {
                        using (var fontRegular = GetFontToPrint(PrintHeaderTypes.Regular))
                        {
                            var margins = _docToPrint.DefaultPageSettings.Margins;
                            // Page width minus the side margins, in hundredths of an inch.
                            // Example: 850 - (100 + 100) = 650.
                            var printAreaWidth = _docToPrint.DefaultPageSettings.Bounds.Width - (margins.Right + margins.Left);

                            foreach (var line in splittedText)
                            {
                                if (line.StartsWith(HeaderIndicator))
                                {
                                    AddProcessedText(graphics, line, fontMainHeader, printAreaWidth, PrintHeaderTypes.MainHeader);
                                    continue;
                                }
                                if (line.StartsWith(SubHeaderIndicator))
                                {
                                    AddProcessedText(graphics, line, fontSubHeader, printAreaWidth, PrintHeaderTypes.SubHeader);
                                    continue;
                                }

                                AddProcessedText(graphics, line, fontRegular, printAreaWidth, PrintHeaderTypes.Regular);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits the text to print into its individual lines.
        /// </summary>
        /// <param name="stringToPrint">The string to print.</param>
        /// <returns></returns>
        public static IEnumerable<string> SplitTextToPrint(string stringToPrint)
        {
            var textLines = new List<string>();
            var stringReader = new StringReader(stringToPrint);

            string curString;

            while ((curString = stringReader.ReadLine()) != null)
            {
                textLines.Add(curString);
            }

            return textLines;
        }

        /// <summary>
        /// Returns a new Font on each call, and the caller must dispose it.
        /// </summary>
        private Font GetFontToPrint(PrintHeaderTypes printHeaderType)
        {
            Font fontToUse;
            switch (printHeaderType)
            {
                case PrintHeaderTypes.MainHeader:
                    fontToUse = new Font("Arial", LargestFontSize, FontStyle.Regular);
                    break;
                case PrintHeaderTypes.SubHeader:
                    fontToUse = new Font("Arial", LargestFontSize - 2, FontStyle.Regular);
                    break;
                case PrintHeaderTypes.Regular:
                    fontToUse = new Font("Arial", LargestFontSize - 4, FontStyle.Regular);
                    break;
                default:
                    fontToUse = new Font("Arial", LargestFontSize - 4, FontStyle.Regular);
                    break;
            }
            return fontToUse;
        }

        //Prepares the page to be printed
        private void BeginPrint(object sender, PrintEventArgs e)
        {
            //Format the text properly for printing.
            GetTextToPrint();
        }

        // Prints each page.
        private void PrintDoc(object sender, PrintPageEventArgs e)
        {
            // Draws from _indexToStartPrint until CheckNewPage asks for a new page. A line goes at
            // the margin top plus 10 per line already drawn, but never closer than 5 above
            // runningHeight. Example: top 100, third line: 120, raised to 165 if runningHeight is
            // 160.
            using (var fontMainHeader = GetFontToPrint(PrintHeaderTypes.MainHeader))
            {
                using (var fontSubHeader = GetFontToPrint(PrintHeaderTypes.SubHeader))
                {
                    using (var fontRegular = GetFontToPrint(PrintHeaderTypes.Regular))
                    {
                        var lineCounter = 0;
                        // Absolute page coordinate, starting at the top margin.
                        var runningHeight = (float)e.MarginBounds.Top;
                        var isNewPage = false;
                        for (var i = _indexToStartPrint; i < _textToPrint.Count && !isNewPage; i++)
                        {
                            // Start printing at the top of the page with 10 pixels in-between each line
                            var curY = e.MarginBounds.Top + lineCounter * 10;

                            // Keeps a line from overlapping taller text drawn above it.
                            if (curY < runningHeight + 5)
                            {
                                curY = ((int)runningHeight + 5);
                            }

                            var stringToDraw = _textToPrint[i];

                            if (stringToDraw.StartsWith(HeaderIndicator))
                            {
                                stringToDraw = DrawHeader(e, stringToDraw, fontMainHeader, curY, HeaderIndicator);
                                runningHeight = DrawLine(e, curY, i, HeaderIndicator, runningHeight);

                                // The running height will indicate the current height of the printed text on the page.  Using the font of the current
                                // text calculate the height of the text and continue by that amount.
                                runningHeight += CalculateSizeToPrint(e.Graphics, fontMainHeader, stringToDraw, e.MarginBounds.Width).Height;
                            }

                            else if (stringToDraw.StartsWith(SubHeaderIndicator))
                            {
                                // The indent lowers the sub-header. It is added to runningHeight
                                // as well, so the lines below clear it.
                                const int Indent = 25;
                                curY += Indent;
                                stringToDraw = DrawHeader(e, stringToDraw, fontSubHeader, curY, SubHeaderIndicator);
                                runningHeight = DrawLine(e, curY, i, SubHeaderIndicator, runningHeight);

                                // The running height will indicate the current height of the printed text on the page.  Using the font of the current
                                // text calculate the height of the text and continue by that amount.
                                var areaOfString = CalculateSizeToPrint(e.Graphics, fontSubHeader, stringToDraw, e.MarginBounds.Width);
                                runningHeight += Indent;
                                runningHeight += areaOfString.Height;
                            }
                            else
                            {
                                e.Graphics.DrawString(stringToDraw, fontRegular, Brushes.Black, e.MarginBounds.Left, curY + 5, StringFormat.GenericTypographic);
                                //increments the runningHeight by the amount of string that is printed.
                                runningHeight += CalculateSizeToPrint(e.Graphics, fontRegular, stringToDraw, e.MarginBounds.Right).Height + 5;

                            }

                            // Calculate if the line will be within the printable area.
                            runningHeight = CheckNewPage(e, runningHeight, ref i, ref lineCounter, ref isNewPage);
                        }
                    }
                }
            }
        }

        private float CheckNewPage(PrintPageEventArgs e, float runningHeight, ref int index, ref int lineCounter, ref bool isNewPage)
        {
            // Starts a new page once runningHeight reaches MarginBounds.Bottom, but never after
            // the last entry. The final page therefore always ends with HasMorePages false.
            if (runningHeight >= e.MarginBounds.Bottom && (index + 1 < _textToPrint.Count))
            {
                runningHeight = e.MarginBounds.Top;
                lineCounter = 0;
                // The next page resumes at the following entry. isNewPage ends the loop before the
                // loop's own increment is used.
                _indexToStartPrint = index = index + 1;
                isNewPage = true;
                e.HasMorePages = true;
                return runningHeight;
            }

            lineCounter++;
            // Every line that does not break resets this, so only a break leaves it true.
            e.HasMorePages = false;

            return runningHeight;
        }

        /// <summary>
        /// Replace removes every occurrence of the marker, not only the prefix. The stripped text
        /// is returned so the caller measures what was drawn.
        /// </summary>
        private string DrawHeader(PrintPageEventArgs e, string stringToDraw, Font printHeaderFont, int yCord, string headerIndicator)
        {
            stringToDraw = stringToDraw.Replace(headerIndicator, "");
            e.Graphics.DrawString(stringToDraw, printHeaderFont, Brushes.Black,
                e.MarginBounds.Left, yCord, StringFormat.GenericTypographic);
            return stringToDraw;
        }

        /// <summary>
        /// Draws a rule 25 below the header only when the next entry does not start with the same
        /// marker. A wrapped continuation, a repeated header and the last entry get no rule. Adds
        /// 10 to runningHeight when a rule is drawn.
        /// </summary>
        private float DrawLine(PrintPageEventArgs e, int yCord, int index, string headerIndicator, float runningHeight)
        {
            // This handles the case for when we have more text after the headers #HEADER #SUBHEADER.  Then we know that there is more data after the line and we should draw the line under the 
            // given text, see Spec 22.17.2 for more clarification.
            if ((index + 1) < (_textToPrint.Count))
            {
                if (!_textToPrint[index + 1].StartsWith(headerIndicator))
                {
                    // Calculate where the yCord should be placed using the regular font size and number of lines 
                    e.Graphics.DrawLine(Pens.Black, e.MarginBounds.Left, yCord + 25, e.MarginBounds.Right, yCord + 25);
                    // Setting this to 10 since that is how many pixels I am moving the cursor on the page.   
                    runningHeight += 10;
                }
            }

            return runningHeight;
        }

        //Cleans up Print Class.
        private void EndOfPrint(object sender, PrintEventArgs e)
        {
            // Reset so that the next print or preview starts at the first line.
            _indexToStartPrint = 0;
        }

        /// <summary>
        /// With the dialog, nothing is printed unless it returns OK. The printer chosen in the
        /// dialog stays in the document's PrinterSettings. Page settings are reloaded from the
        /// saved settings.
        /// </summary>
        public void PrintList(bool showPrintDialog, String stringToPrint)
        {
            if (showPrintDialog)
            {
                var framePrinterDlg = new System.Windows.Forms.PrintDialog
                {
                    Document = _docToPrint
                };

                using (var framePrinterDialog = DialogWrapper.CreateFromCommonDialog(framePrinterDlg))
                {

                    var result = framePrinterDialog.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Common.RenmeDor.ICommon_RenmeDor_ModalDialogDefaultResultProvider>().Utils_RalveNo_GetDialogResult(_docToPrint.PrinterSettings));

                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        InitDocumentPageSettings();
                        // Must be set before Print, because BeginPrint wraps this text.
                        _stringToPrint = stringToPrint;
                        _docToPrint.Print();
                    }
                }

            }
            else
            {
                InitDocumentPageSettings();
                _stringToPrint = stringToPrint;
                _docToPrint.Print();
            }
        }

        public void PrintPreview(String stringToPrint)
        {
            InitDocumentPageSettings();
            // Set before the preview opens, because the preview runs the print events, which read
            // this text.
            _stringToPrint = stringToPrint;

            var printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog
            {
                Document = _docToPrint,
                WindowState = System.Windows.Forms.FormWindowState.Maximized
            };

            using (var printPreviewDlg = DialogWrapper.CreateFromForm(printPreviewDialog))
            {

                //We are maximizing the print preview dialog.   Since we don't open the dialogs with this setting in our code (see too many dialogs to fix all of that), we are forcing the maximzation here.
                printPreviewDlg.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Common.RenmeDor.ICommon_RenmeDor_ModalDialogDefaultResultProvider>().Utils_RalveNo_GetPrintPreviewDialogResult());

            }
        }

        /// <summary>
        /// The dialog is prefilled from the saved settings. On OK the chosen page and printer
        /// settings go to the document, and the page settings are saved. On cancel neither changes.
        /// </summary>
        public void PageSetup()
        {

            var pageSetupDlg = new System.Windows.Forms.PageSetupDialog
            {
                Document = _docToPrint,
                AllowMargins = true,
                AllowOrientation = true,
                AllowPaper = true,
                AllowPrinter = true
            };


            pageSetupDlg.PageSettings.Margins = Settings.Default.Print_Margins ?? pageSetupDlg.PageSettings.Margins;
            pageSetupDlg.PageSettings.Landscape = Settings.Default.Print_Landscape;
            pageSetupDlg.PageSettings.PaperSource = Settings.Default.Print_PaperSource;
            pageSetupDlg.PageSettings.PaperSize = Settings.Default.Print_PaperSize;

            using (var pageSetupDialog = DialogWrapper.CreateFromCommonDialog(pageSetupDlg))
            {

                // Returns the dialog result together with the page and printer settings as the
                // dialog left them.
                var (dialogResult, (pageSettings, printerSettings)) = pageSetupDialog.ShowDialog((res, dlg) => (dlg.PageSettings, dlg.PrinterSettings), () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Common.RenmeDor.ICommon_RenmeDor_ModalDialogDefaultResultProvider>().Utils_RalveNo_GetPageAndPrinterSettings());


                if (dialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    _docToPrint.DefaultPageSettings = pageSettings;
                    _docToPrint.PrinterSettings = printerSettings;

                    Settings.Default.Print_Margins = pageSettings.Margins;
                    Settings.Default.Print_Landscape = pageSettings.Landscape;
                    Settings.Default.Print_PaperSource = pageSettings.PaperSource;
                    Settings.Default.Print_PaperSize = pageSettings.PaperSize;
                    Settings.Default.Save();
                }

            }

        }

        /// <summary>
        /// Only detaches the print event handlers added in InitPrint.
        /// </summary>
        public void Dispose()
        {
            _docToPrint.BeginPrint -= BeginPrint;
            _docToPrint.PrintPage -= PrintDoc;
            _docToPrint.EndPrint -= EndOfPrint;
        }
    }
}
