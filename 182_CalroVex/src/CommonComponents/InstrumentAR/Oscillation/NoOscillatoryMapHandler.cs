namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
	using System.Collections.ObjectModel;
	using System.ComponentModel;

	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.InstrumentARComms;

	#region no oscillatory map handler
	/// <summary>
	/// This class handles mapping.
	/// </summary>
	internal class NoOscillatoryMapHandler : OscillatoryMapHandler
	{
		#region construction
		/// <summary>
		/// Handler for instruments without maps: every call does nothing, sends nothing and reports
		/// success.
		/// </summary>
		public NoOscillatoryMapHandler(ArInstrument instrument) : base(instrument)
		{
		}
		#endregion construction

		#region public properties
		/// <summary>
		/// A new empty list is returned on each access, so anything added to it is discarded.
		/// </summary>
		public override BindingList<OscillatoryMap> Maps => new BindingList<OscillatoryMap>();

		public override bool SupportsOscillatoryMapping => false;

		#endregion public properties

		#region public methods
		public override ActualCommsError SendMapToInstrument(OscillatoryMap map)
		{
			return ActualCommsError.NoError;
		} // public override ActualCommsError SendMapToInstrument (OscillatoryMap map)

		public override ActualCommsError ClearMapInInstrument()
		{
			return ActualCommsError.NoError;
		} // public override ActualCommsError ClearMapInInstrument ()

		public override void ClearMaps()
		{
		} // public override void ClearMaps ()

		public override OscillatoryMap FindMatchingOscillatoryMap(OscillatoryMap.MapTestType testType, double constantValue, double startValue, double endValue)
		{
			return null; // nothing supported here, so nothing stored
		} // public override OscillatoryMap FindMatchingOscillatoryMap (...)

		public override void StoreMapToResults(ReadOnlyCollection<IResultsZone> results, OscillatoryMap map)
		{
			// nothing supported here, so nothing stored
		} // public override void StoreMapToResults(ReadOnlyCollection<IResultsZone> results, OscillatoryMap map)

		public override void AddMap(OscillatoryMap map)
		{
			// nothing supported here, so nothing stored
		} // public override void AddMap(OscillatoryMap map)

		public override void StoreMaps()
		{
			// nothing supported here, so nothing stored
		} // public override void StoreMaps()

		public override void GoToReferencePosition()
		{
			// nothing supported here
		} // public override void GoToReferencePosition ()
		#endregion public methods
	} // public class NoOscillatoryMapHandler
	#endregion no oscillatory map handler
}
