/*
 * Abstract base for instrument-specific oscillatory map handlers: it keeps the instrument given at
 * construction and leaves map storage, matching, sending to and clearing in the instrument, and
 * storing to results to derived classes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
	public abstract class OscillatoryMapHandler : IArOscillatoryMapHandler
	{
		protected OscillatoryMapHandler(ArInstrument instrument)
		{
			Instrument = instrument;
		}

		/// <summary>
		/// Set only by the constructor; the private setter keeps derived classes from replacing it.
		/// </summary>
		public ArInstrument Instrument { get; private set; }

		public abstract BindingList<OscillatoryMap> Maps { get; }

		public abstract bool SupportsOscillatoryMapping { get; }

		public abstract ActualCommsError SendMapToInstrument(OscillatoryMap map);

		public abstract ActualCommsError ClearMapInInstrument();

		/// <summary>
		/// Publicly read-only; only derived handlers can change it.
		/// </summary>
		public bool MappingActiveInInstrument { get; protected set; }

		public abstract void ClearMaps();

		public abstract OscillatoryMap FindMatchingOscillatoryMap(OscillatoryMap.MapTestType testType, double constantValue, double startValue, double endValue);

		public abstract void StoreMapToResults(ReadOnlyCollection<IResultsZone> results, OscillatoryMap map);

		public abstract void AddMap(OscillatoryMap map);
		
		public abstract void StoreMaps();

		public abstract void GoToReferencePosition();

	}
}
