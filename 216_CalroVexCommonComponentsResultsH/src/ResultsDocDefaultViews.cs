using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ResultsHandler
{
    using General.RemoteViewing;
    using InstrumentGeneral;
    using Utils;

    /// <summary>
    /// This class serves to collect the default views for a given results doc.  These may be specified by
    /// several different instruments.  Not all are needed to be present, but this class can hold up to
    /// 5 different file types at any given time (DMA, TMA, STD Modulated, STD Non-Modulated, and Thermal).
    /// If a given result file does not exist in the results doc, but the defaults contain its type then a 
    /// request for it will fail gracefully - it simply won't be present.  This is a great usage for these from a 
    /// software maintenance perspective since we don't have to worry about all the cases.  The results doc
    /// simply tries to create them based on what's been requested.
    /// </summary>
    public class ResultsDocDefaultViews
    {
        #region Public Ctors
        /// <summary>
        /// This new ctor simply allows the user to request an experiment view (of whatever type is appropriate for their file
        /// type).  This isn't an option for all file types though, so the framework will continue to get clever and not request an 
        /// experiment view if there isn't one specified for the file type.
        /// </summary>
        /// <param name="displayExperimentView">Whether to request an Experiment View to go with this results doc or not</param>
        /// <param name="spreadsheetAndGraphViewsType">Which spreadsheet and graph versions to request with this results doc</param>
        public ResultsDocDefaultViews(Boolean displayExperimentView, ResultsDocDefaultViewType spreadsheetAndGraphViewsType)
        {
            // The dictionaries and lists start empty but are never null, so callers can add
            // entries to them directly.
            DisplayExperimentView = displayExperimentView;
            SpreadsheetAndGraphViewsType = spreadsheetAndGraphViewsType;
            AdditionalViews = new List<AppViewType>();
            AdditionalViewSettings = new Dictionary<ResultsFile, List<IAppViewSettings>>();
        }

        /// <summary>
        /// This is the default behavior as close as we are able to effectively replciate it, given that the original 
        /// spreadsheet and graph setting came from a command line version of this dll and were not programmatic.( with
        /// most of the logic picking the correct version of each embedded into the dll itself and the rest based on the
        /// results doc type).  That default behavior would always give all views whenever a file of that
        /// instrument type was encountered.
        /// </summary>
        public ResultsDocDefaultViews()
            :this(true, ResultsDocDefaultViewType.AllZonesSpreadsheetAndGraph)
        {            
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets whether to request an appropriate Experiment view or not
        /// </summary>
        public Boolean DisplayExperimentView
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets which spreadsheet and graph type the user wants to be created.
        /// </summary>
        public ResultsDocDefaultViewType SpreadsheetAndGraphViewsType
        {
            get;
            private set;
        }

        /// <summary>
        /// This allows you to specify additional app views that your group of ITA programs wants always to appear
        /// </summary>
        public List<AppViewType> AdditionalViews
        {
            get; private set;
        }

        /// <summary>
        /// Extra view settings keyed by results file instance; keys are compared using
        /// ResultsFile's equality.
        /// </summary>
        public Dictionary<ResultsFile, List<IAppViewSettings>> AdditionalViewSettings
        {
            get;
            private set;
        }

        /// <summary>
        /// On occasion there is no new doc created for a transition, because the transition was delta calibration (or something similar), so
        /// in that case we actually do not want to create any additional views for those instances because the user has seen what they come from within
        /// a TA doc before, and are only looking to see what application was run (which is recorded in the variable set and annotated).  Setting this property 
        /// allows you to prevent it.
        /// </summary>
        public Boolean AddViewsForTransformationsWithNoNewDocument
        {
            // Defaults to false.
            get; set;
        }
        #endregion
    }
}
