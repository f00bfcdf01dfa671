/*
 * Stores the spreadsheet page setup in the application settings under SpreadsheetPageSetup_ keys,
 * separate from the GraphPageSetup_ keys, and transfers it to and from a PrintDocument's
 * DefaultPageSettings. The four properties pass straight through to those settings, and assigning
 * them changes only the in-memory settings until Save is called. SavePageSetup captures a
 * document's current choices and saves them, while LoadPageSetup pushes the stored choices back
 * onto a document.
 */
using System.Drawing.Printing;
using CalroVex.Utils;

namespace Trios.DocTabs
{
    class SpreadsheetPageSetupSettings : IPageSetupSettings
    {

        public PaperSize PaperSize
        {
            get { return Properties.Settings.Default.SpreadsheetPageSetup_PaperSize; }
            set { Properties.Settings.Default.SpreadsheetPageSetup_PaperSize = value; }
        }

        public PaperSource PaperSource
        {
            get { return Properties.Settings.Default.SpreadsheetPageSetup_PaperSource; }
            set { Properties.Settings.Default.SpreadsheetPageSetup_PaperSource = value; }
        }

        public bool Landscape
        {
            get { return Properties.Settings.Default.SpreadsheetPageSetup_Landscape; }
            set { Properties.Settings.Default.SpreadsheetPageSetup_Landscape = value; }
        }

        public Margins Margins
        {
            get { return Properties.Settings.Default.SpreadsheetPageSetup_Margins; }
            set { Properties.Settings.Default.SpreadsheetPageSetup_Margins = value; }
        }

        public void Save()
        {
            // Saves the whole settings object, so any other pending setting changes are written
            // too.
            Properties.Settings.Default.Save();
        }

        public void SavePageSetup(PrintDocument printDocument)
        {
            // All four values are copied before the single Save, so the stored setup is written as
            // one set.
            this.PaperSize = printDocument.DefaultPageSettings.PaperSize;
            this.PaperSource = printDocument.DefaultPageSettings.PaperSource;
            this.Landscape = printDocument.DefaultPageSettings.Landscape;
            this.Margins = printDocument.DefaultPageSettings.Margins;

            Save();
        }

        public void LoadPageSetup(PrintDocument printDocument)
        {
            // Skips a null stored size so the document keeps its current one; source and margins
            // follow the same rule.
            if (this.PaperSize != null)
            {
                printDocument.DefaultPageSettings.PaperSize = this.PaperSize;
            }

            if (this.PaperSource != null)
            {
                printDocument.DefaultPageSettings.PaperSource = this.PaperSource;
            }

            // Applied without a check because a bool always holds a value.
            printDocument.DefaultPageSettings.Landscape = this.Landscape;
            if (this.Margins != null)
            {
                printDocument.DefaultPageSettings.Margins = this.Margins;
            }
        }
    }
}
