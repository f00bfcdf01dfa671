/*
 * Keeps the graph page setup (paper size, paper source, orientation and margins) in the
 * application settings and moves it to and from a PrintDocument's DefaultPageSettings. Each
 * property reads and writes a GraphPageSetup_ setting directly, but writes stay in memory until
 * Save persists the settings object. SavePageSetup copies all four values from a print document
 * and saves them, while LoadPageSetup applies the stored values back onto a document.
 */
using System.Drawing.Printing;
using CalroVex.Utils;

namespace Trios.DocTabs
{
    class GraphPageSetupSettings : IPageSetupSettings
    {
        public PaperSize PaperSize
        {
            get { return Properties.Settings.Default.GraphPageSetup_PaperSize; }
            set { Properties.Settings.Default.GraphPageSetup_PaperSize = value; }
        }

        public PaperSource PaperSource
        {
            get { return Properties.Settings.Default.GraphPageSetup_PaperSource; }
            set { Properties.Settings.Default.GraphPageSetup_PaperSource = value; }
        }

        public bool Landscape
        {
            get { return Properties.Settings.Default.GraphPageSetup_Landscape; }
            set { Properties.Settings.Default.GraphPageSetup_Landscape = value; }
        }

        public Margins Margins
        {
            get { return Properties.Settings.Default.GraphPageSetup_Margins; }
            set { Properties.Settings.Default.GraphPageSetup_Margins = value; }
        }

        public void Save()
        {
            Properties.Settings.Default.Save();
        }

        public void SavePageSetup(PrintDocument printDocument)
        {
            this.PaperSize = printDocument.DefaultPageSettings.PaperSize;
            this.PaperSource = printDocument.DefaultPageSettings.PaperSource;
            this.Landscape = printDocument.DefaultPageSettings.Landscape;
            this.Margins = printDocument.DefaultPageSettings.Margins;

            // Saving here means the captured setup persists at once, with no separate Save call
            // needed by the caller.
            Save();
        }

        public void LoadPageSetup(PrintDocument printDocument)
        {
            // A null stored value leaves the document's current paper size in place; paper source
            // and margins follow the same rule below.
            if (this.PaperSize != null)
            {
                printDocument.DefaultPageSettings.PaperSize = this.PaperSize;
            }

            if (this.PaperSource != null)
            {
                printDocument.DefaultPageSettings.PaperSource = this.PaperSource;
            }

            // Landscape is a bool with no null state, so it is applied without a check.
            printDocument.DefaultPageSettings.Landscape = this.Landscape;
            if (this.Margins != null)
            {
                printDocument.DefaultPageSettings.Margins = this.Margins;
            }
        }
    }
}
