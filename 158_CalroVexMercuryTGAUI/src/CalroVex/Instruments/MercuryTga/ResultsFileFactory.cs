/*
 * Maps stored object type ids to empty Mercury TGA results objects and loads text results files.
 * CreateResultsFile picks a results class by id and reports through its out parameters that an
 * instrument is needed to load the results and that the type is TRIOS_TGA; an unknown id gives
 * null. LoadResultsFile hands text files to the text loader and returns null for anything else.
 */
using System;
using CalroVex;
using CalroVex.Instruments;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentTriosMercuryTGA;
using CalroVex.TextImport;
using CalroVex.Utils;
using CalroVex.Mercury.TGAUI;

namespace CalroVex.Instruments.MercuryTga
{
	public class ResultsFileFactory : IResultsFileFactory, IResultsFileLoader
	{

		public IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType)
		{
			IResultsFile results = null;
			requiresInstrumentForResultsLoad = true;
			instrumentType = InstrumentType.TRIOS_TGA;

			switch ((short)objectTypeId)
			{
				case (short)APPLICATION_OBJECT_TYPE.RESULTS_MERCURY_TGA:
					results = new ResultsFileMercuryTGA();
					break;

				case (short)APPLICATION_OBJECT_TYPE.RESULTS_MERCURY_TGA_CAL_ANALYSIS:
					results = new ResultsFileMercuryTgaCalAnalysis();
					break;

				// The data-import case returns at once with its own range, type and id, while the
				// out values set above still apply to it.
				case (short)APPLICATION_OBJECT_TYPE.RESULTS_DATA_IMPORT:
					return new ResultsFileDataImport(InstrumentRange.TRIOS, InstrumentType.TRIOS_TGA, (short)APPLICATION_OBJECT_TYPE.RESULTS_DATA_IMPORT);
			}

			return results;
		}

		public event EventHandler<Utils.ProgressChangeEventArgs> LoadProgressChanged;


		public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
		{
			if (ResultsFileLoaderText.IsTextFile(filename))
			{
				return ResultsFileLoaderText.LoadFile(filename, log);
			}

			return null;
		}

		private void loader_ProgressChanged(object sender, CalroVex.Utils.ProgressChangeEventArgs e)
		{
			// The null check keeps the relay from failing when nobody has subscribed.
			if (LoadProgressChanged != null)
			{
				LoadProgressChanged(sender, e);
			}

		}
	}
}
