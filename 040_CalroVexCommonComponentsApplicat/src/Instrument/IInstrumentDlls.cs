using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ApplicationSupport.Instrument
{
	/// <summary>
	/// This is the specific functionality required to load instruments
	///
	/// Functionality to be extracted from InstrumentFactory for the data manager
	/// </summary>
	public interface IInstrumentDlls
	{
		string LastError { get; }

		/// <summary>
		/// Null when no module handles the given name.
		/// </summary>
		IInstrumentFactory GetInstrumentFactory(string instrumentName);

		List<string> GetLegacyExtensions();

		IResultsFileFactory GetResultsFileFactory(short objectTypeId);
		
		/// <summary>
		/// Null when no module accepts the file name.
		/// </summary>
		IResultsFileLoaderFactory GetResultsFileLoader(string fileName);

		IResultsFileSaverFactory GetResultsFileSaver(string filter);

		List<string> GetResultsOpenFilters();

		List<string> GetResultsSaveAsFilters();



		/// <summary>
		/// InstrumentFactory calls this before almost every operation, so it must be safe to
		/// repeat.
		/// </summary>
		void EnsureInitialized();

		bool UseMainThreadOnStartup(string instrumentName);
	}
}
