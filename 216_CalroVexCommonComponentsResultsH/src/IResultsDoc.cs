using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// IResultsDocMain type interface
    /// </summary>
    public interface IResultsDocMain : IAppDocMain, ITransactionable, IVeryFastSerializable, IDeepCopyableFrom,
                                       IResults, ICloneable
    {
        /// <summary>
        /// Determines if the document is a OverLay document
        /// </summary>
        bool IsOverlayDoc { get; }

        /// <summary>
        /// Determine if this document is a Experiment Doc
        /// </summary>
        bool IsExperimentDoc { get; }

        /// <summary>
        /// Determine if this document represents an analysis doc
        /// </summary>
        bool IsAnalysisDoc { get; }

        /// <summary>
        /// Determine if this document represents a Report Doc
        /// </summary>
        bool IsReportDoc { get; }
    }


    /// <summary>
    /// IResultsDoc type interface
    /// </summary>
    public interface IResultsDoc : IResultsDocMain, IResultsDocEx
    {
        /// <summary>
        /// This flag is used to indicate that the next save, which ever one it is
        /// will be marked as a backup rather than a regular save operation.
        /// </summary>
        /// <remarks>The flag is cleared once it is used. There is no added cost to this approach
        /// since the existing doc model does not have a processual operation for assessing
        /// document status (like saving) before performing the operation.</remarks>
        bool NextSaveAutoSave { get; set; }


        /// <summary>
        /// Connect SampleChanged event.
        /// </summary>
        void ConnectSampleEvents();
    }


    /// <summary>
    /// Type used by the document in a TTS - context
    /// </summary>
    public interface IResultsDocEx : IAppDoc, IAppDocMain, ITransactionable, IVeryFastSerializable, IAppDocEx,
                                     IViewableDoc, ICmdConsumer, IUndoableDoc, IDirty, IAppViewFactory, IVariablesHandler,
                                     IHasGeometry, IHasOptions, IHasProcedure, IHasSample, IFormattable, IHasInstrument, IHasResultsLogExtended,
                                     IHasResultsLog, IHasMetadata, ISourceGeometry, IGuardianSignable
    {
        #region Signing

        /// <summary>
        /// Signed FileName for display purpose only 
        /// </summary>
        string DisplaySignedFileName { get; }


        /// <summary>
        /// IsOnline flag indicates that is the current active experiment file, documents that
        /// are online cannot be released from memory because they are the ones bound to the controls
        /// and the device drivers. Offline documents are documents that are not bound to the driver
        /// but are only views into the actual data.
        /// </summary>
        bool IsOnline { get; set; }

        /// <summary>
        /// Indicates the RunningState of the Doc. If IsOnline is 'false', then the Doc is not Running
        /// and then RunningState should be 'NotRunning'. If IsOnline is 'true', RunningState can be
        /// 'Running' or 'NotRunning'.
        /// </summary>
        RunningState RunningState { get; set; }


        /// <summary>
        /// To identify whether this Results Doc is last run results of
        /// an experiment. The property will be set automatically after
        /// loading the doc. By default it'll be 'false'.
        /// </summary>
        bool IsStartUpResults { get; set; }


        /// <summary>
        /// Start Run
        /// <para> Starts the Execution of the Document </para>
        /// </summary>
        void StartRun();


        /// <summary>
        /// End Run
        /// </summary>
        /// <param name="clearIsOnline">An indicator that the doc should be made to be offline.</param>
        void EndRun(bool clearIsOnline);


        /// <summary>
        /// Check for user can not run before run.
        /// </summary>
        /// <returns>true if can't run</returns>
        bool CheckCanRun();


        /// <summary>
        /// Run Failed.
        /// </summary>
        void RunFailed();

        #endregion Signing


        /// <summary>
        /// Check, if any results are present.
        /// </summary>
        bool HasResults { get; }


        /// <summary>
        /// Gets the Results zone with id
        /// </summary>
        /// <param name="zoneId">Zone Id for which the ResultsZone has to be retrieved</param>
        /// <returns>ResultsZone Object</returns>
        ResultsZone GetZone(Guid zoneId);


        /// <summary>
        /// Does this file contain a results zone with the specified zoneId.
        /// </summary>
        /// <param name="zoneId">The id of the zone.</param>
        /// <returns>True if the named zone is found.</returns>
        bool ContainsZone(Guid zoneId);


        /// <summary>
        /// Create default views according to TTSState.
        /// </summary>
        /// <param name="defaultViewType">Default type of the view.</param>
        void CreateDefaultViews(ResultsDocDefaultViewType defaultViewType);


        /// <summary>
        /// Set running views for the experiment view.
        /// </summary>
        /// <param name="viewType">Type of the view</param>
        /// <param name="view">A view properties set</param>
        void SetRunningView(AppViewType viewType, IAppViewSettings view);


        /// <summary>
        /// Gets the running view by <see cref="AppViewType"/>.
        /// </summary>
        /// <param name="viewType"></param>
        /// <returns></returns>
        IAppViewSettings GetRunningView(AppViewType viewType);


        /// <summary>
        /// Determines if the selected step can be run -if it has been modified- and show a message
        /// containing the relevant information.
        /// </summary>
        /// <param name="step">Procedure step</param>
        /// <param name="message">String containing the reason for not allowing the test to be run</param>
        /// <returns>True if the test can be run.</returns>
        bool CheckCanRunStepIfModified(Procedure step, out string message);


        /// <summary>
        /// TTs Results View, used by the runSequence to determine when a zone has been
        /// displayed in the RTime view.
        /// </summary>
        object TTSView { get; set; }
    }


    /// <summary>
    /// CIC IResults interface.
    /// </summary>
    public interface IResults
    {
        /// <summary>
        /// Get the ResultsFile object
        /// </summary>
        ResultsFile Results { get; }
    }
}
