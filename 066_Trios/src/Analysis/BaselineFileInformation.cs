using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace Trios.Analysis
{
    /// <summary>
    /// BaselineFileInformation is used to store baseline data
    /// </summary>
    public class BaselineFileInformation
    {
        /// <summary>
        /// Both arguments are stored as given, without null checks, so the caller's list stays
        /// shared with this object.
        /// </summary>
        public BaselineFileInformation(IResultsFile file, List<IVariableDisplay> availableVariables)
        {
            File = file;
            AvailableVariables = availableVariables;
        }

        #region File
        /// <summary>
        /// the Results File for the Baseline
        /// </summary>
        public IResultsFile File { get; set; }
        #endregion
        #region AvailableVariables
        /// <summary>
        /// the list of Variables available for the Baseline
        /// </summary>
        public List<IVariableDisplay> AvailableVariables { get; set; }
        #endregion
    }
}
