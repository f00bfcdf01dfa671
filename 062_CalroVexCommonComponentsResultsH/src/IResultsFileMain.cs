/*
 * The core contract of a results file: an indexable collection of results zones that can be added,
 * inserted, removed, found and cloned. It also carries the file's identity and names, a
 * transaction manager and events, and data export support. Zones are reached by position, by Guid
 * id, or by procedure type and ramp type. Most AddZone and InsertZone overloads end with the same
 * four optional bools, each defaulting to false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography.X509Certificates;
//
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.Common.General.DataExport;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Enumerating the file yields its zones as IResultsZone values, and because it is IDisposable,
	/// its owner should dispose it when finished with it.
	/// </summary>
	public interface IResultsFileMain : 
        ICloneable, 
        IDeepCopyableFrom,
        IEnumerable<IResultsZone>, 
        IWritable, ILegacyFormatReadable, 
        IHasScalars, IHasMetadata,
		ITransactionable,
        IDisposable,
        IDataExportFieldByScalarIdByBucketIdContainer
	{
		#region Attributes and properties

        IResultsDoc Doc { get; set; }
        
        Guid Id { get; set; }
        
        bool InstrumentTypeFixedDuringLoad {get;}
        
        int Count { get;}
        
        IResultsZone this[int index] { get;}
        
        List<string> ZoneNames { get;}
        
        List<Guid> ZoneIds { get;}
		
		#endregion

		#region Operations
		
		/// <summary>
		/// Removal finds the zone by position, by instance or by Guid id; RemoveAllZones drops
		/// every zone.
		/// </summary>
		void RemoveZone(int index);

        void RemoveZone(IResultsZone zone);

        void RemoveZone(Guid id);

        void RemoveAllZones();
		
		/// <summary>
		/// IndexOf turns a zone instance or a Guid id into the position used by the indexer and by
		/// the insert and remove calls that take an index.
		/// </summary>
		int IndexOf(IResultsZone zone);

        int IndexOf(Guid id);

        IResultsZone GetZone(Guid zoneId);

        IResultsZone LastZone();

		void CopyFromNoZones(object o);

		/// <summary>
		/// Takes a list of zone indexes and returns the clone typed as object, so the caller must
		/// cast it.
		/// </summary>
		object CloneSelectedZones(List<int> zoneIndices);
		
		IResultsZone GetZone(ProcedureType type, int rampType);

        /// <summary>
        /// Inserts an existing zone at index. The four trailing bools default to false, so a call
        /// that gives only index, zone and fromExperiment leaves all suppress and skip behaviour
        /// off.
        /// </summary>
        IResultsZone InsertZone(int index, IResultsZone zone, FromExperiment fromExperiment, 
			bool suppressActiveViewSwitch=false, bool includeScalarsInSpreadsheet=false, bool skipAggregation=false, bool skipDataDisplay=false);

		// user friendly
		string Name {get;set;}

		string OriginalFileName {get;set;}

        /// <summary>
        /// Each AddZone overload adds one more argument in turn: ProcedureType, then
        /// ResultsFile.AddDefaultVariables, then a FromExperiment code. All of them except this one
        /// share the four optional bools.
        /// </summary>
        IResultsZone AddZone();

		IResultsZone AddZone(ProcedureType procedureType, bool suppressActiveViewSwitch=false, bool includeScalarsInSpreadsheet=false, bool skipAggregation=false, bool skipDataDisplay=false);
		
		IResultsZone AddZone(ProcedureType procedureType, ResultsFile.AddDefaultVariables addDefaultVariables, 
			bool suppressActiveViewSwitch=false, bool includeScalarsInSpreadsheet=false, bool skipAggregation=false, bool skipDataDisplay = false);
		
		IResultsZone AddZone(ProcedureType procedureType, ResultsFile.AddDefaultVariables addDefaultVariables, FromExperiment fromExperiment, 
			bool suppressActiveViewSwitch=false, bool includeScalarsInSpreadsheet=false, bool skipAggregation=false, bool skipDataDisplay=false);

        /// <summary>
        /// The InsertZone overloads follow the same sequence as AddZone, with a leading index, and
        /// the longest one also takes an int ramp type.
        /// </summary>
        IResultsZone InsertZone(int index, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false, bool skipAggregation = false, bool skipDataDisplay = false);
		
		IResultsZone InsertZone(int index, ProcedureType procedureType, 
			bool suppressActiveViewSwitch=false, bool includeScalarsInSpreadsheet=false, bool skipAggregation=false, bool skipDataDisplay=false);
		
		IResultsZone InsertZone(int index, ProcedureType procedureType, ResultsFile.AddDefaultVariables addDefaultVariables, 
			bool suppressActiveViewSwitch=false, bool includeScalarsInSpreadsheet=false, bool skipAggregation=false, bool skipDataDisplay=false);
		
		IResultsZone InsertZone(int index, ProcedureType procedureType, ResultsFile.AddDefaultVariables addDefaultVariables, FromExperiment fromExperiment,
			bool suppressActiveViewSwitch=false, bool includeScalarsInSpreadsheet=false, bool skipAggregation=false, bool skipDataDisplay=false);
		
		IResultsZone InsertZone(int index, ProcedureType procedureType, int rampType, ResultsFile.AddDefaultVariables addDefaultVariables, FromExperiment fromExperiment,
			bool suppressActiveViewSwitch=false, bool includeScalarsInSpreadsheet=false, bool skipAggregation=false, bool skipDataDisplay=false);

        /// <summary>
        /// Builds a zone without inserting it. InsertPreviouslyCreatedZoneForThisFile then places
        /// it at an index, and its parameter name expects a zone created for this same file.
        /// </summary>
        IResultsZone CreateZoneForLaterInsertion(ProcedureType procedureType, int rampType, ResultsFile.AddDefaultVariables addDefaultVariables);

        void InsertPreviouslyCreatedZoneForThisFile(int index, IResultsZone previouslyCreatedZoneForThisFile, FromExperiment fromExperiment, 
			bool suppressActiveViewSwitch=false, bool includeScalarsInSpreadsheet=false, bool skipAggregation=false, bool skipDataDisplay=false);

        void SetOriginalFileName(string value);

        object CloneOverrideCheck();
		
		ITransactionManager TransactionManager { get;set;}

        TransactedEventsManager Events { get;}

		string LoggedInUserAtRunStart {get;set;}

		string RunDateAndTimeString {get;}
		
		/// <summary>
		/// excludedSections is optional and defaults to null.
		/// </summary>
		IParameterInformationList GetListOfParametersWithId(IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null);

        void SetGeometry(IGeometry geometry);

        void SetProcedure(IProcedure procedure);

        bool CanSaveAsOMN { get;}

        CalroVex.CommonComponents.ResultsIcon.IStateIcons StateIcons { get;}

        bool HasParametersToShow { get;}
        
        bool CanSaveAsUA { get;}

		string InstrumentLocation {get;set;}
        
		/// <summary>
		/// Because AttachmentType has aliases, asking for Png or JpegAttachment is the same as
		/// asking for Image, which is value 2.
		/// </summary>
		bool HasPointAttachmentsOfType(AttachmentType type);

		string InstrumentTypeName { get;}

        CalroVex.CommonComponents.General.Scalar GetGraphTextItem (Guid scalarId);

        List<Guid> GetGraphTextItemScalarIds(Guid scalarId, CalroVex.CommonComponents.General.ScalarPool scalarPool);

        bool IsThermalResultsZone(IResultsZone zone);

        /// <summary>
        /// Returns a read-only map from Guid keys to int sample indexes.
        /// </summary>
        IReadOnlyDictionary<Guid,int> CreateZoneVariableIdToSampleIndexMappingForMultiSampleInstrument();

        Guid GetSourceStepIdFromZone(IResultsZone zone);

        #endregion
	}
}
