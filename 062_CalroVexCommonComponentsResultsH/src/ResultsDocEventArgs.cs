/*
 * Defines the event-argument classes raised for results-document and results-file changes (running
 * state, online state, new results, display name, zones, geometry), plus a set of fixed Guids.
 * Each class derives from SingleEventArgs and passes its own fixed integer code to the base
 * constructor. That code, together with the runtime type, is what sets one event kind apart from
 * another. Every field is readonly and assigned only in its constructor, so the values an event
 * carries cannot be reassigned after it is raised.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.Common.RenmeDor;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public class ResultsDocRunningStateChangedEventArgs : SingleEventArgs
	{
		private readonly RunningState _oldRunningState;
		private readonly RunningState _newRunningState;

		/// <summary>
		/// Stores the old and new states exactly as given, with no check that they differ, and tags
		/// the event with code 12288.
		/// </summary>
		public ResultsDocRunningStateChangedEventArgs (RunningState oldRunningState, RunningState newRunningState)
			: base (12288)
		{ _oldRunningState = oldRunningState; _newRunningState = newRunningState; }
		public RunningState OldRunningState { get { return _oldRunningState; } }
		public RunningState NewRunningState { get { return _newRunningState; } }
	}

	public class ResultsDocOnlineStateChangedEventArgs : SingleEventArgs
	{
		private readonly bool _isOnline;

		/// <summary>
		/// Carries only the state after the change; the previous online state is not recorded.
		/// </summary>
		public ResultsDocOnlineStateChangedEventArgs (bool isOnline)
			: base (12289)
		{ _isOnline = isOnline; }
		public bool IsOnline { get { return _isOnline; } }
	}
	
	public class ResultsDocNewResultsEventArgs : SingleEventArgs
	{
		private readonly IResultsFile _old;
		private readonly IResultsFile _current;

		public IResultsFile Old { get { return _old; } }
		public IResultsFile Current { get { return _current; } }

		/// <summary>
		/// Arguments come in the order current, then old, which is the reverse of the property
		/// order, so callers must not swap them. The current file must be a concrete ResultsFile,
		/// but it is exposed only through IResultsFile.
		/// </summary>
		public ResultsDocNewResultsEventArgs (ResultsFile current, IResultsFile old)
			: base (12290)
		{ _current = current; _old = old; }
	}

	// Can not derive from DisplayNameChangedEventArgs because it's in both TAUtils and General
	public class ResultsDocNameChangedEventArgs : SingleEventArgs, IAppDocDisplayNameChangedEventArgs
	{
		private readonly string _shortName;
		private readonly string _longName;

		public ResultsDocNameChangedEventArgs (string shortName, string longName) 
			: base (12291)
		{ _shortName = shortName; _longName = longName; }

		public string ShortName { get { return _shortName; } }
		public string LongName { get { return _longName; } }
	}

	public class DocPropertySet : SingleEventArgs
	{
		/// <summary>
		/// Passes code 0 and carries no data, so handlers learn only that the event occurred.
		/// </summary>
		public DocPropertySet() : base (0) { }
	}

	public class ZoneAddedEventArgs : SingleEventArgs
	{
		private readonly int _index;
		private readonly FromExperiment _fromExperiment;
		private readonly bool _suppressActiveViewSwitch;
		private readonly bool _includeScalarsInSpreadsheet;
		private readonly Boolean _skipAggregation;
		private readonly bool _skipDataDisplay;

		public int Index { get { return _index; } }
		public FromExperiment FromExperiment { get { return _fromExperiment; } }
		public bool SuppressActiveViewSwitch { get { return _suppressActiveViewSwitch; } }
		public bool IncludeScalarsInSpreadsheet { get { return _includeScalarsInSpreadsheet; } }
		public bool SkipAggregation { get { return _skipAggregation; } }
		public bool SkipDataDisplay { get { return _skipDataDisplay; } }


		/// <summary>
		/// Stores all six values unchanged and uses code 8192.
		/// </summary>
		public ZoneAddedEventArgs (
			int index, FromExperiment fromExperiment, bool suppressActiveViewSwitch, 
			bool includeScalarsInSpreadsheet, Boolean skipAggregation, bool skipDataDisplay)
			: base (8192)
		{ _index = index; _fromExperiment = fromExperiment; _suppressActiveViewSwitch = suppressActiveViewSwitch; _includeScalarsInSpreadsheet = includeScalarsInSpreadsheet; _skipAggregation = skipAggregation; 
			_skipDataDisplay = skipDataDisplay; }
	}

	public class ZoneInsertedEventArgs : ZoneAddedEventArgs
	{
		/// <summary>
		/// Forwards every argument to ZoneAddedEventArgs, so an insertion carries the same code
		/// 8192 as an addition. Handlers can tell the two apart only by the runtime type.
		/// </summary>
		public ZoneInsertedEventArgs (
			int index, FromExperiment fromExperiment, bool suppressActiveViewSwitch, 
			bool includeScalarsInSpreadsheet, bool skipAggregation, bool skipDataDisplay)
			: base (index, fromExperiment, suppressActiveViewSwitch, includeScalarsInSpreadsheet, skipAggregation, skipDataDisplay)
		{ }
	}

	public class ZoneRemovedEventArgs : SingleEventArgs
	{
		private readonly int _index;
		private readonly Guid _id;
		private readonly IResultsZone _zone;

		public int Index { get { return _index; } }
		public Guid Id { get { return _id; } }
		public IResultsZone Zone { get { return _zone; } }

		/// <summary>
		/// Keeps the index, id and zone object side by side under code 8193, so handlers receive
		/// the removed zone itself as well as its identifiers.
		/// </summary>
		public ZoneRemovedEventArgs (int index, Guid id, IResultsZone zone)
			: base (8193)
		{ _index = index; _id = id; _zone = zone; }
	}

	public class ResultsFileNewGeometryEventArgs : SingleEventArgs
	{
		private readonly InstrumentGeneral.IGeometry _old;
		private readonly InstrumentGeneral.IGeometry _current;

		public InstrumentGeneral.IGeometry Old { get { return _old; } }
		public InstrumentGeneral.IGeometry Current { get { return _current; } }

		/// <summary>
		/// Like the new-results event, the arguments come current first, then old.
		/// </summary>
		public ResultsFileNewGeometryEventArgs (InstrumentGeneral.IGeometry current, InstrumentGeneral.IGeometry old)
			: base (8194)
		{ _current = current; _old = old; }
	}

	public sealed class ResultsFileMonitorableObjects
	{
		public ResultsFileMonitorableObjects() {}

		public static readonly Guid Sample = new Guid("81687F12-2AAE-43DE-A77C-BBC6C792C42B");
		public static readonly Guid Procedure = new Guid("6DD9D475-7ED5-4036-9686-CAECFD90B1B1");
		public static readonly Guid Geometry = new Guid("C8848FD6-C4F9-4EB9-8F87-607EDB33E17F");
		public static readonly Guid Options = new Guid("5DF70000-EB39-4928-BF68-4E713F0D86FB");
		public static readonly Guid ZoneScalars = new Guid("06863B17-9F70-40C2-9C35-D638F86DCF00");
		public static readonly Guid FileScalars = new Guid("F3E2A907-29C7-4156-9A17-9825C40B6126");

		/// <summary>
		/// Returns true only when id equals one of the six Guids declared above; any other value
		/// returns false.
		/// </summary>
		public static bool Contains (Guid id)
		{ return id == Sample || id == Procedure || id == Geometry || id == Options || id == ZoneScalars || id == FileScalars; }
	}
}
