/*
 * Maps stored results object type IDs to RuboTGA results file objects and loads results files from
 * disk. CreateResultsFile only picks an empty results object to be filled later, while
 * LoadResultsFile creates and fills one in a single step.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentTriosRuboTGA;
using System;

using CalroVex.Utils;
using ResultsFileRuboTGALegacy = CalroVex.InstrumentTriosJalraRix.LegacyResults.ResultsFileJalraRixLegacy;
using ResultsFileRuboTGA = CalroVex.InstrumentTriosJalraRix.ResultsFileJalraRix;
namespace CalroVex.Instruments.RuboTga
{
	public class ResultsFileFactory : IResultsFileFactory, IResultsFileLoader
	{
		#region IResultsFileFactory Members

		public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

		/// <summary>
		/// Always reports RuboTGA as the instrument type and always says an instrument is needed
		/// for loading. An ID other than 13814, 13621 or 13813 returns null.
		/// </summary>
		public IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType )
		{
			IResultsFile retVal = null;
			instrumentType = InstrumentType.RuboTGA;
			requiresInstrumentForResultsLoad = true;

			if (objectTypeId == 13814)
			{
				retVal = new ResultsFileRuboTGALegacy();
			}
			if (objectTypeId == 13621)
			{
				retVal = new ResultsFileRuboTGACalAnalysis();
			}
			if (objectTypeId == 13813)
			{
				retVal = new ResultsFileRuboTGA();
			}
			
			return retVal;
		}
		#endregion

		#region IResultsFileLoader Members

		/// <summary>
		/// Every file is read with the legacy results class, whatever ID CreateResultsFile would
		/// give it.
		/// </summary>
		public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
		{
			ResultsFileRuboTGALegacy retVal = new ResultsFileRuboTGALegacy();

			retVal.Load(filename, log);
			return retVal;
		}
		private void loader_ProgressChanged(object sender, ProgressChangeEventArgs e)
		{
			if (LoadProgressChanged != null)
				LoadProgressChanged(sender, e);
		}
		#endregion
	}
}
