#region Using Directives

#endregion  //using Directives

namespace CalroVex.Common.RenmeDor.PyThunk
{
    #region Public Types

    /// <summary>
    /// Defines an object that can expose an IPyThunkInterfaceFactory.
    /// </summary>
    public interface IHasPyThunkInterfaceFactory
    {

    #region Public Properties

    /// <summary>
    /// The IPyThunkInterfaceFactory
    /// </summary>
    /// <value>
    /// Get the current IPyThunkInterfaceFactory object. 
    /// </value>
    IPyThunkInterfaceFactory PyThunkInterfaceFactory
    {
        // The single entry point a host exposes. Scripts reach every other helper through the
        // returned factory.
        get; 
    }

    #endregion  //Public PropertieSet
    }

    /// <summary>
    /// Defines the basic IPyThunkInterfaceFactory interface.  IPyThunkInterfaceFactory provides a singe point of
    /// indirection for the ADP TEST scripting system.
    /// <remarks> This interface is returned from IHasPyThunkInterfaceFactory object and is supposed to be 
    /// exposed on a IWarehouse object.  ADP TEST will resolve this interface from IWarehouse.  </remarks>
    /// </summary>
    public interface IPyThunkInterfaceFactory
    {
        /// <summary>
        /// The IProcedureHelper
        /// </summary>
        /// <value>
        /// Get the IProcedureHelper object. 
        /// </value>
        IProcedureHelper ProcHelper
        {
            // Every property here is get-only, so the host decides which implementation each
            // helper uses. Scripts cannot replace one.
            get;
        }

        /// <summary>
        /// The IDataHelper
        /// </summary>
        /// <value>
        /// Get the IDataHelper object. 
        /// </value>
        IDataHelper DataHelper
        {
            // Document loading, export and lookup of variable names.
            get;
        }

        /// <summary>
        /// The ITextOutSinkHelper
        /// </summary>
        /// <value>
        /// Get the ITextOutSinkHelper object. 
        /// </value>
        ITextOutSinkHelper TextOutHelper
        {
            // Destination for script stdout and stderr text.
            get;
        }

        /// <summary>
        /// The IFormHandler
        /// </summary>
        /// <value>
        /// Get the IFormHandler object. 
        /// </value>
        IFormHandler FormHandler
        {
            // Modal and modeless dialogs, sounds, video and images shown to the user.
            get;
        }

        /// <summary>
        /// The IAppHelper
        /// </summary>
        /// <value>
        /// Get the IAppHelper object. 
        /// </value>
        IAppHelper AppHelper
        {
            // Helper for application-level operations.
            get;
        }

        /// <summary>
        /// The IGraphHelper
        /// </summary>
        /// <value>
        /// Get the IGraphHelper object. 
        /// </value>
        IGraphHelper GraphHelper
        {
            // Manipulation of the active graph view and its overlays.
            get;
        }

        /// <summary>
        /// The ISpreadsheetHelper
        /// </summary>
        /// <value>
        /// Get the ISpreadsheetHelper object. 
        /// </value>
        ISpreadsheetHelper SpreadsheetHelper
        {
            // Queries on the active spreadsheet view.
            get;
        }


        /// <summary>
        /// /// The IAnalysisHelper
        /// </summary>
        /// <value>
        /// Get the IAnalysisHelper object. 
        /// </value>
        IAnalysisHandler AnalysisHelper
        {
            // Its type is IAnalysisHandler, the same type TransformationHelper returns. The two
            // are kept apart by their property names.
            get;
        }

        /// <summary>
        /// /// The IAnalysisFormHandler
        /// </summary>
        /// <value>
        /// Get the IAnalysisFormHandler object. 
        /// </value>
        IAnalysisFormHandler AnalysisFormHelper
        {
            // Dialogs that belong to the analysis features.
            get;
        }

        /// <summary>
        /// /// The IAnalysisHandler of Transformer type
        /// </summary>
        /// <value>
        /// Get the IAnalysisHandler object. 
        /// </value>
        IAnalysisHandler TransformationHelper
        {
            // Returns IAnalysisHandler, like AnalysisHelper, but for transformations.
            get;
        }

        /// <summary>
        /// The IAnalysisDocBaseHandler
        /// </summary>
        /// <value>
        /// Get the IAnalysisHandler object. 
        /// </value>
        IAnalysisDocBaseHandler AnalysisDocHandler
        {
            // Handler for analysis documents.
            get;
        }

        /// <summary>
        /// The IBatchAnalysis
        /// </summary>
        /// <value>
        /// Get the IBatchAnalysis object. 
        /// </value>
        IBatchAnalysis BatchAnalysisHandler
        {
            // Entry point for batch analysis.
            get;
        }

    }

    #endregion  //Public Types
}
