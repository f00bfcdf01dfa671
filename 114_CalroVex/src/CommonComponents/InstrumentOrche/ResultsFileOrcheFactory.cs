/*
 * Loads Orche results files and reports load progress: LoadResultsFile raises a zero-percent
 * event, then constructs a ResultsFileOrche that calls back into UpdateProgress while it parses,
 * and UpdateProgress traces each value before raising LoadProgressChanged on a 0 to 100 scale.
 */
using System;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System.Diagnostics;
using System.Threading;

namespace CalroVex.CommonComponents.InstrumentOrche
{
	public class ResultsFileOrcheFactory : IResultsFileLoader, IResultsFileSaver
	{
		public IResultsFile LoadResultsFile(String filename, IFastSerializationLog log)
		{
			UpdateProgress(0);
			IResultsFile newResultsFile = new ResultsFileOrche(filename, this) as IResultsFile;
			return newResultsFile;
		}

		public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

		// a stub
		public bool SaveResultsFile(IResultsDoc document, String filename, IFastSerializationLog log)
		{
			throw new NotImplementedException();
		}

		public void UpdateProgress(Int32 percentLoad)
		{
			Trace.WriteLine("UpdateProgress: " + percentLoad.ToString()
				+ " Thread: " + Thread.CurrentThread.ManagedThreadId.ToString());

			// With no subscribers attached, progress is only written to the trace.
			if (LoadProgressChanged != null)
				LoadProgressChanged(this,
					new ProgressChangeEventArgs(0, 100, percentLoad));
		}
	}
}
