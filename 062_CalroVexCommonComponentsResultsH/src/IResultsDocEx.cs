using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Extended results document contract covering views, running state, zones and signing.
	/// </summary>
	public interface IResultsDocEx : 
		IAppDoc, IAppDocMain, ITransactionable, ILegacyFormatReadable, IWritable,
		IAppDocEx, IViewableDoc, ICmdConsumer, IUndoableDoc, IDirty, IAppViewFactory,
		IVariablesHandler,
		IHasGeometry, IHasOptions, IHasProcedure, IHasSample, IFormattable, IHasInstrument,
		IHasResultsLogExtended, IHasResultsLog, IHasMetadata,
		ISourceGeometry, IGuardianSignable
	{
		/// <summary>
		/// Determines whether experiment is online or not (different saving method used )
		/// </summary>
		bool IsOnline {get;set;}

		RunningState RunningState {get;set;}

		bool IsStartUpResults {get;set;}

		/// <summary>
		/// StartRun, EndRun and RunFailed bracket a run; EndRun's argument decides whether IsOnline
		/// is cleared as the run ends.
		/// </summary>
		void StartRun();
		void EndRun(bool clearIsOnline);
		/// <summary>
		/// Returns false when a run cannot be started.
		/// </summary>
		bool CheckCanRun();

		void RunFailed();

		bool HasResults {get;}

		/// <summary>
		/// Looks a zone up by its Guid; ContainsZone tests whether that Guid is present.
		/// </summary>
		IResultsZone GetZone(System.Guid zoneId);

		bool ContainsZone(System.Guid zoneId);

		void CreateDefaultViews(ResultsDocDefaultViewType defaultViewType);

		void SetRunningView(AppViewType viewType, IAppViewSettings view);

		IAppViewSettings GetRunningView(AppViewType viewType);

		/// <summary>
		/// This is used for UI code return a pretty string for display, and files that 
		/// otherwise unsigned can display a signed result.
		/// </summary>
		string DisplaySignedFileName {get;}

		/// <summary>
		/// Returns false when the modified step cannot run, with the reason given in message.
		/// </summary>
		bool CheckCanRunStepIfModified(IProcedure step, out string message);

        /// <summary>
        /// Typed as object, so callers must cast the value themselves.
        /// </summary>
        object TTSView { get; set; }

        /// <summary>
        /// Returns the total count of points of all results zones.
        /// </summary>
        int GetTotalPointCount();
	}
}
