/*
 * Holds the default view choices for a results document: an experiment view flag, a spreadsheet
 * and graph layout type, extra view types, and view settings per results file.
 */
using System.Collections.Generic;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsDocDefaultViews
    {
        /*******************************************************************/

        public bool DisplayExperimentView { get; private set; }


        /*******************************************************************/

        public ResultsDocDefaultViewType SpreadsheetAndGraphViewsType { get; private set; }


        /*******************************************************************/

        public List<AppViewType> AdditionalViews { get; private set; }


        /*******************************************************************/

        public Dictionary<IResultsFile, List<IAppViewSettings>> AdditionalViewSettings { get; private set; }

        /*******************************************************************/

        public bool AddViewsForTransformationsWithNoNewDocument { get; set; }


        /// <summary>
        /// Defaults to showing the experiment view with the all-zones spreadsheet and graph layout;
        /// AddViewsForTransformationsWithNoNewDocument starts false.
        /// </summary>
        public ResultsDocDefaultViews() 
            : this(
                true,
                ResultsDocDefaultViewType.AllZonesSpreadsheetAndGraph)
        {
        }

        public ResultsDocDefaultViews(bool displayExperimentView, ResultsDocDefaultViewType spreadsheetAndGraphViewsType = ResultsDocDefaultViewType.AllZonesSpreadsheetAndGraph)
        {
            this.DisplayExperimentView = displayExperimentView;
            this.SpreadsheetAndGraphViewsType = spreadsheetAndGraphViewsType;
            // Both collections start empty rather than null, and their setters are private, so
            // callers add to these instances instead of replacing them.
            this.AdditionalViews = new List<AppViewType>();
            this.AdditionalViewSettings = new Dictionary<IResultsFile, List<IAppViewSettings>>();
        }
       
        /*******************************************************************/
    }
}
