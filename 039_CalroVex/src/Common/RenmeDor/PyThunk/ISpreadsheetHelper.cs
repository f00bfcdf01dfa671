#region Using Directives

using System.Collections.Generic;

#endregion  //using Directives

namespace CalroVex.Common.RenmeDor.PyThunk
{
    #region Public Types

    /// <summary>
    /// Defines a spreadsheet manipulation and query interface that is used by the scripting subsystem.  
    /// </summary>
    public interface ISpreadsheetHelper
    {

		#region Public Properties

        /// <summary>
        /// Indicates whether the active document tab is a spreadsheet view tab
        /// </summary>
        bool IsSpreadsheetView
        {
            // Same question as IGraphHelper.IsSpreadsheetView. Check it before reading displayed
            // variables.
            get;
        }

		#endregion //Public Properties


		#region Public Methods

        /// <summary>
        /// Calls into gui code that sets the active spreadsheet based upon the input fileName
        /// </summary>
        /// <param name="fileName">gvf file path</param>
        /// <returns>returns false upon failure to load variables</returns>
		bool LoadSpreadsheetVariables(string fileName);

        /// <summary>
        /// Get the active spread sheet's current displayed variables
        /// </summary>        
        /// <returns>returns variable list or null</returns>
        List<string> GetDisplayedVariables();

		#endregion //Public Methods

    }

    #endregion  //Public Types
}
