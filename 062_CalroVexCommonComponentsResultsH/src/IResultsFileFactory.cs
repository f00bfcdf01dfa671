using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Builds an empty results file from a short type id.
	/// </summary>
	public interface IResultsFileFactory
	{
		/// <summary>
		/// Creates a "blank" results file based on what type
		/// of results it is.  Also tells us whether we need
		/// an instrument to be created in order to find the
		/// results file's data during loading, as well as
		/// what kind of instrument it corresponds to
		/// </summary>
		/// <param name="objectTypeId"></param>
		/// <param name="requiresInstrumentForResultsLoad"></param>
		/// <param name="instrumentType"></param>
		/// <returns></returns>
		IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType);
	}
}
