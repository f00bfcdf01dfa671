using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace Trios.ToolWindows
{
    /// <summary>
    /// Displays the user defined variables
    /// </summary>
    public partial class UserVariablePanel : System.Windows.Forms.UserControl
    {
        #region Fields

        //data grid column indices
        private const int NameColumn = 1;
        /// <summary>
        /// Grid column positions must match the order the designer adds columns: image, name,
        /// units, equation. Column 0 is the global icon, so row value arrays start with null.
        /// </summary>
        private const int UnitsColumn = 2;
        /// <summary>
        /// The equation column is set to fill, so it takes whatever width the other three columns
        /// leave.
        /// </summary>
        private const int EquationColumn = 3;
        /// <summary>
        /// Each row value array passed to SetValues holds exactly this many entries.
        /// </summary>
        private const int ColumnCount = 4;

        /// <summary>
        /// Used ignore user variable changes triggered from this pane when changes were made
        /// internal and known.
        /// </summary>
        private bool _ignoreChangesToVariables;

        /// <summary>
        /// Used to check if save is failed
        /// </summary>
        private static bool _failToSaveNotified;

        /// <summary>
        /// The selected rows to perform actions on
        /// </summary>
        private readonly List<DataGridViewRow> _rowsToActOn = new List<DataGridViewRow>();

        #endregion

        /// <summary>
        /// Called when user variables in the full app change, so that the User Variables pane can update appropriately
        /// If the object must set properties in the UI, then it must get
        /// marshaled onto the UI thread.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="multipleEventArgs">The multiple event args.</param>
        private delegate void ThreadSafeOnVariablesChanged( object sender, CalroVex.CommonComponents.General.MultipleEventArgs multipleEventArgs );

    }
}
