using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Win.UltraWinGrid;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// Base class for all comamnds for the ultraspreadsheet.  Performs basic setting and getting of undo 
    /// dependencies to facilitate using undo/redo.
    /// </summary>
    public abstract class BaseSpreadsheetCommand
    {
        #region Public Methods
        /// <summary>
        /// Apply all the undo attributes that are part of this command.
        /// </summary>
        /// <param name="theGrid">The spreadsheet.</param>
        /// <param name="data">The data.</param>
        /// <param name="before">if set to <see langword="true"/> [before].</param>
        public abstract void ApplyState(UltraGrid theGrid, TASpreadsheetTextData data, bool before);

        /// <summary>
        /// Initializes a new instance of the BaseSpreadsheetCommand class
        /// </summary>
        protected BaseSpreadsheetCommand()
        {
            // Each entry is an UndoAttribute that subclasses read back in ApplyState.
            UndoAttributes = new ArrayList();
        }
        #endregion

        /// <summary>
        /// Gets or sets the undo attributes.
        /// </summary>
        /// <value>The undo attributes.</value>
        public ArrayList UndoAttributes { get; set; }
    }
}
