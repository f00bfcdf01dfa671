/*
 * Maps stored object type ids to empty SDT results-file objects, and loads text files for import.
 * A separate loader factory hands out new instances of this class as loaders. CreateResultsFile
 * always sets the out values to "instrument required" and MercurySDT before matching, even for ids
 * it does not know, which yield null.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.TextImport;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Instruments.MercurySdt
{
	public class ResultsFileFactory: IResultsFileLoader, IResultsFileFactory
	{
		#region IResultsFileFactory implementation

		public IResultsFile CreateResultsFile (short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType)
		{
			IResultsFile iResultsFile = null;
			requiresInstrumentForResultsLoad = true;
			instrumentType = InstrumentType.MercurySDT;

			// These checks are independent ifs rather than else-ifs. Id 13811 returns immediately
			// with a data-import results file built for low force.
			if (objectTypeId == 13808)
				iResultsFile = new ResultsFileMercurySDT ();

			if (objectTypeId == (short)ThermalCommon.ObjectTypeIds.ResultsFileMercurySdtCalAnalysis)
				iResultsFile = new ResultsFileMercurySdtCalAnalysis ();

			if (objectTypeId == 13811)
				return new ResultsFileDataImport (InstrumentRange.LOW_FORCE, InstrumentType.MercurySDT, 13811);

			return iResultsFile;
		}

		public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
		{
			// we only know how to import text
			if (ResultsFileLoaderText.IsTextFile (filename))
				return ResultsFileLoaderText.LoadFile (filename, log);

			// Files that are not text give null, so callers must handle a null result.
			return null;
		}

		/// <summary>
		/// Progress reporting
		/// </summary>
		public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;
		/// <summary>
		/// Copying the event to a local before the null check avoids invoking null if the last
		/// handler is removed between the check and the call.
		/// </summary>
		void loader_ProgressChanged(object sender, ProgressChangeEventArgs e)
		{
			// Fire our event from outselves
			var prog = LoadProgressChanged;
			if (prog != null)
				prog (sender, e);
		} 

		#endregion
	}
	public class ResultsFileLoaderFactory: IResultsFileLoaderFactory
	{
		#region IResultsFileLoaderFactory implementation
		/// <summary>
		/// Each call returns a fresh ResultsFileFactory, so loaders share no state.
		/// </summary>
		public IResultsFileLoader CreateResultsFileLoader ()
		{
			return new ResultsFileFactory();
		}
		#endregion
	}
}
