/*
 * Prints, previews and sets up pages for a SpreadTab's results grid. Each public method builds an
 * UltraGridPrintDocument preloaded with page settings saved in application settings, shows a
 * dialog through DialogWrapper, and disposes the document in a finally block. Dialogs are
 * bracketed by tab.OnModalFormShown and OnModalFormClosed, with the closing call in a finally.
 * Print and preview switch the grid to a print appearance through PrepareToPrint and always undo
 * it through RestoreFromPrint, which restores the snapshot PrepareToPrint returns. Page setup
 * writes its settings back to application settings only when the user confirms.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Infragistics.Win.Printing;
using Infragistics.Win.UltraWinGrid;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;

namespace Trios.DocTabs
{
    /// <summary>
    /// Supports printing of results in SpreadTabs.
    /// </summary>
    internal class SpreadTabPrintSupport
    {
        /// <summary>
        /// Prints the Grid.
        /// </summary>
        public static void Print(
            UltraGrid resultsGrid,
            bool showPrintDialog,
            SpreadTab tab)
        {
            // Starts as Abort so that, when the dialog is shown, only an explicit OK leads to
            // printing.
            DialogResult printDialogResult = DialogResult.Abort;
            UltraGridPrintDocument printDocument = null;
            try
            {
                // Created before any dialog so the dialog edits the same document, with saved
                // paper, source, orientation and margins, that is then printed.
                printDocument = CreatePrintDocument(resultsGrid);

                if (showPrintDialog)
                {
                    using (var dialog = DialogWrapper.CreateFromCommonDialog(new PrintDialog()))
                    {
                        tab.OnModalFormShown();

                        try
                        {
                            printDialogResult = dialog.ShowDialog(
                                dlg =>
                                {
                                    // Attaching the document lets the print dialog apply the
                                    // chosen printer and options to its PrinterSettings.
                                    dlg.Document = printDocument;
                                }, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance
                                    .Get().Get<ITriosModalDialogDefaultResultProvider>()
                                    .DocTabs_SpreadTabPrintSupport_GetDialogResult(printDocument));
                        }
                        finally
                        {
                            tab.OnModalFormClosed();
                        }
                    }
                }

                // Example: showPrintDialog false prints at once with the saved page setup; true
                // with the dialog cancelled gives Cancel, which is not OK, so nothing prints.
                if (!showPrintDialog || printDialogResult == DialogResult.OK)
                {
                    TemporaryAppearanceSettings tempSettings = null;
                    try
                    {
                        // Inside the try so the grid is restored even if printing throws; if
                        // PrepareToPrint itself throws, tempSettings stays null and only the
                        // blank-column step is restored.
                        tempSettings = PrepareToPrint(resultsGrid, tab);
                        printDocument.Print();

                    }
                    finally
                    {
                        RestoreFromPrint(resultsGrid, tab, tempSettings);
                    }
                }
            }
            finally
            {
                // Runs on every path, including a cancelled dialog or a failed print; a null
                // document from a failed creation is skipped.
                DisposePrintDocument(printDocument);
            }
        }

        public static void PrintPreview(UltraGrid resultsGrid, SpreadTab tab, IContainer components)
        {
            UltraGridPrintDocument printDocument = null;
            try
            {
                printDocument = CreatePrintDocument(resultsGrid);

                using (var dialog = DialogWrapper.CreateFromForm(new UltraPrintPreviewDialog(components)))
                {
                    TemporaryAppearanceSettings tempSettings = null;
                    try
                    {
                        // Applied before the preview opens because the preview renders pages from
                        // the grid while the dialog is showing.
                        tempSettings = PrepareToPrint(resultsGrid, tab);

                        tab.OnModalFormShown();
                        try
                        {
                            // The tab is passed as the owner of the preview window; the components
                            // container was given to the preview dialog's constructor.
                            dialog.ShowDialog(tab,
                            dlg =>
                            {
                                dlg.Document = printDocument;
                                dlg.Name = "printPreviewDialog";

                            }, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance
                                .Get().Get<ITriosModalDialogDefaultResultProvider>()
                                .DocTabs_SpreadTabPrintSupport_GetPrintPreviewDialogResult(printDocument,
                                    components));
                        }
                        finally
                        {
                            tab.OnModalFormClosed();
                        }
                    }
                    finally
                    {
                        // Restores the on-screen appearance only after the preview has closed.
                        RestoreFromPrint(resultsGrid, tab, tempSettings);
                    }
                }
            }
            finally
            {
                DisposePrintDocument(printDocument);
            }
        }

        public static void PageSetup(UltraGrid resultsGrid, SpreadTab tab)
        {
            UltraGridPrintDocument printDocument = null;
            try
            {
                printDocument = CreatePrintDocument(resultsGrid);

                using (var dialog = DialogWrapper.CreateFromCommonDialog(new PageSetupDialog()))
                {
                    tab.OnModalFormShown();

                    try
                    {
                        if (dialog.ShowDialog(dlg =>
                            {
                                dlg.Document = printDocument;
                                // Lets margins shown in millimeters be converted to and from the
                                // hundredths of an inch the document stores.
                                dlg.EnableMetric = true;
                            }, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance
                                .Get().Get<ITriosModalDialogDefaultResultProvider>()
                                .DocTabs_SpreadTabPrintSupport_GetPageSetupDialogResult(printDocument)) == DialogResult.OK)
                        {
                            // Only an OK result persists the edited settings; otherwise the
                            // changes are dropped with the disposed document.
                            SavePageSetup(printDocument);
                        }
                    }
                    finally
                    {
                        tab.OnModalFormClosed();
                    }
                }
            }
            finally
            {
                DisposePrintDocument(printDocument);
            }
        }

        private static UltraGridPrintDocument CreatePrintDocument(UltraGrid resultsGrid)
        {
            // The grid reference is what UltraGridPrintDocument prints from.
            var printDocument = new UltraGridPrintDocument
            {
                Grid = resultsGrid,
            };

            LoadPageSetup(printDocument);
            
            return printDocument;
        }

        private static void DisposePrintDocument(UltraGridPrintDocument printDocument)
        {
            if (printDocument != null)
            {
                printDocument.Dispose();
            }
        }

        /// <summary>
        /// Copies the four page settings that LoadPageSetup reads, then saves them so later print
        /// documents start from them.
        /// </summary>
        private static void SavePageSetup(PrintDocument printDocument)
        {
            // Save new settings
            Properties.Settings.Default.SpreadsheetPageSetup_PaperSize = printDocument.DefaultPageSettings.PaperSize;
            Properties.Settings.Default.SpreadsheetPageSetup_PaperSource = printDocument.DefaultPageSettings.PaperSource;
            Properties.Settings.Default.SpreadsheetPageSetup_Landscape = printDocument.DefaultPageSettings.Landscape;
            Properties.Settings.Default.SpreadsheetPageSetup_Margins = printDocument.DefaultPageSettings.Margins;

            // Save properties
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Reference-type values are applied only when present, so without saved values the
        /// printer's default paper size, source and margins stay in place.
        /// </summary>
        private static void LoadPageSetup(PrintDocument printDocument)
        {
            // Restore saved settings if any are present.
            if (Properties.Settings.Default.SpreadsheetPageSetup_PaperSize != null)
            {
                printDocument.DefaultPageSettings.PaperSize = Properties.Settings.Default.SpreadsheetPageSetup_PaperSize;
            }

            if (Properties.Settings.Default.SpreadsheetPageSetup_PaperSource != null)
            {
                printDocument.DefaultPageSettings.PaperSource = Properties.Settings.Default.SpreadsheetPageSetup_PaperSource;
            }

            // Landscape is a bool with no null case and is applied unconditionally.
            printDocument.DefaultPageSettings.Landscape = Properties.Settings.Default.SpreadsheetPageSetup_Landscape;

            if (Properties.Settings.Default.SpreadsheetPageSetup_Margins != null)
            {
                printDocument.DefaultPageSettings.Margins = Properties.Settings.Default.SpreadsheetPageSetup_Margins;
            }
        }

        private static void RestoreFromPrint(UltraGrid resultsGrid, SpreadTab tab, TemporaryAppearanceSettings appearanceSettings)
        {
            if (appearanceSettings != null)
            {
                // Writes back the four values captured by PrepareToPrint, in any order since each
                // is independent.
                resultsGrid.DisplayLayout.EmptyRowSettings.ShowEmptyRows = appearanceSettings.ShowEmptyRows;
                resultsGrid.DisplayLayout.Appearance.BackColor = appearanceSettings.BackColor;
                resultsGrid.DisplayLayout.Appearance.BorderColor = appearanceSettings.BorderColor;
                resultsGrid.DisplayLayout.AutoFitStyle = appearanceSettings.AutoFitStyle;
            }

            // PrepareToPrint always calls BlankColumns(false); true is restored only when the tab
            // is set to show blank rows and columns.
            if (tab.ShowBlankRowsAndColumns)
            {
                tab.BlankColumns(true);
            }
        }

        private static TemporaryAppearanceSettings PrepareToPrint(UltraGrid resultsGrid, SpreadTab tab)
        {
            // Snapshot taken before any change so RestoreFromPrint can return the grid to its
            // on-screen state.
            var appearanceSettings =
                new TemporaryAppearanceSettings(
                    resultsGrid.DisplayLayout.AutoFitStyle,
                    resultsGrid.DisplayLayout.Appearance.BackColor,
                    resultsGrid.DisplayLayout.Appearance.BorderColor,
                    resultsGrid.DisplayLayout.EmptyRowSettings.ShowEmptyRows);

            // Print appearance: no auto-fit, white background and borders, no empty rows, and
            // BlankColumns(false) on the tab.
            resultsGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.None;
            resultsGrid.DisplayLayout.Appearance.BackColor = Color.White;
            resultsGrid.DisplayLayout.Appearance.BorderColor = Color.White;
            resultsGrid.DisplayLayout.EmptyRowSettings.ShowEmptyRows = false;
            tab.BlankColumns(false);

            return appearanceSettings;
        }

        /// <summary>
        /// Holds the grid layout values that PrepareToPrint overwrites; the private setters leave
        /// them fixed after construction.
        /// </summary>
        private class TemporaryAppearanceSettings
        {
            public TemporaryAppearanceSettings(
                AutoFitStyle autoFileStyle,
                Color backColor,
                Color borderColor,
                bool showEmptyRows)
            {
                this.AutoFitStyle = autoFileStyle;
                this.BackColor = backColor;
                this.BorderColor = borderColor;
                this.ShowEmptyRows = showEmptyRows;
            }

            public AutoFitStyle AutoFitStyle { get; private set; }
            public Color BackColor { get; private set; }
            public Color BorderColor { get; private set; }
            public bool ShowEmptyRows { get; private set; }
        }
    }
}
