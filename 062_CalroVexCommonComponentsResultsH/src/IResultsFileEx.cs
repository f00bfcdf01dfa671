using System.Collections.Generic;
using CalroVex.Common.ResultsHandler;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
//
using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Extended results file contract covering parameters, instrument details, defaults and
	/// backups.
	/// </summary>
	public interface IResultsFileEx : 
        IResultsMatrixCalculatorFactory,
        IAttachableTo,
        ICommentable, IHasGeometry, IHasOptions, IHasProcedure, IHasSample,
        IGraphTextItems, ISummaryScalars        
	{
        /// <summary>
        /// A null excludedSections is the default value of that parameter.
        /// </summary>
        IParameterInformationList GetListOfParameters(IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null);

        IParameterInformationList GetFileParameters(ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null);

		/// <summary>
		/// Each Has property pairs with the string property that follows it.
		/// </summary>
		bool HasInstrumentName {get;}

		string InstrumentName {get;set;}

        bool HasInstrumentSerialNumber { get; }
        
        string InstrumentSerialNumber { get;set;}

		bool HasCompanyName {get;}

		string CompanyName {get;set;}

		bool HasTriosVersionNumber {get;}

		string TriosVersionNumber {get;set;}

		/// <summary>
		/// Full path and filename with .tri extension.
		/// </summary>
		string FullFileName {get;set;}

		/// <summary>
		/// Run date and time.
		/// Was called "Creator" before and in file format.
		/// </summary>
		DateTime RunDateTime {get;set;}

		bool IsFromQSeriesInstrument { get;}
        
        bool IsFromNativeFileFormat { get;}
        
        InstrumentType InstrumentType { get;set;}
        
        /// <summary>
        /// BackupSample and BackupGeometry are compared against the current objects to set
        /// SampleChanged and GeometryChanged.
        /// </summary>
        Sample BackupSample { get;}

		bool SampleChanged {get;}

        bool GeometryChanged { get; }

        IGeometry BackupGeometry {get;}

        bool PreventEndRun { get;set;}

		InstrumentRange InstrumentRange {get;}

        bool IsThermalResultsFile { get; }

        #region Create a default file

        void Clear();

		void ClearData();

		void CreateDefault();

		void SetDefaults();

		void CreateDefaultObjects();

		void CreateDefaultObjects(IInstrument instr);

		void CreateDefaultSample();

		Sample GetDefaultSample();

		void CreateDefaultProcedure();

		void CreateDefaultOptions();

        #endregion

        /// <summary>
        /// Returns a map whose keys and values are both zone Guids.
        /// </summary>
        Dictionary<Guid, Guid> AdjustZoneIds();

        IResultsZone GetZoneFromProcedureId(Guid procedureStepId);

        void RemoveBackups();

        /// <summary>
        /// Tells us whether or not a results file that we are trying to load should load the given zone.
        /// We do not want to load any zone that is associated with an experiment delay, or with a ramp that
        /// is under a max of zero.
        /// </summary>
        bool ShouldAddView(IResultsZone zone);

        bool ShouldAddExperimentView();

        bool DataUnloaded { get; set; }

        void BackupObjects();

        /// <summary>
        /// Variant of BackupObjects that creates backups only when none exist yet.
        /// </summary>
        void BackupObjectsIfNotAlready();

        void ReloadSample();

        void ReloadGeometry();

        void OnSaveSuccessful();

        /// <summary>
        /// A running state derived from the file contents, separate from the document's
        /// RunningState.
        /// </summary>
        RunningState InferredRunningState { get; }
    }
}
