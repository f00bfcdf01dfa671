/*
 * Factories that plug the Orche instrument into the results framework: one creates the instrument
 * stub, one builds empty ResultsFileOrche objects, and the loader and saver factories each return
 * a new ResultsFileOrcheFactory, which serves both roles.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentOrche;
using CalroVex.Utils;
using CalroVex.XmlRpc;

namespace CalroVex.Instruments.Orche 
{
	public class InstrumentFactory : IInstrumentFactory
	{
		public IInstrument CreateInstrument( INST_ACCESS instAccess )
		{
			// use the "stub"
			return new OrcheInstrumentStub( instAccess );
		}
	}


	public class ResultsFileFactory : IResultsFileFactory
	{
		static public IResultsFile CreateResultsFile()
		{
			IResultsFile newRF = new ResultsFileOrche();
			return newRF;
		}

		public IResultsFile CreateResultsFile(short objectTypeId,
			out bool requiresInstrumentForResultsLoad,
			out InstrumentType instrumentType)
		{
			IResultsFile resultsFile = null;
			requiresInstrumentForResultsLoad = false;
			instrumentType = InstrumentType.Unassigned;
			// Any id other than ResultsFileOrche falls through and returns null, with
			// instrumentType left Unassigned and no instrument required for the load.
			switch (objectTypeId)
			{
				case (Int16)ObjectTypeIds.ResultsFileOrche:
					resultsFile = new ResultsFileOrche();
					break;
			}
			return resultsFile;
		}
	}

	public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
	{
		public ResultsFileLoaderFactory()
		{
			System.Diagnostics.Trace.WriteLine("ResultsFileLoaderFactory.ResultsFileLoaderFactory() ");
		}
		public IResultsFileLoader CreateResultsFileLoader()
		{
			return new ResultsFileOrcheFactory();	// acts as both loader and saver
		}
	}

	public class ResultsFileSaverFactory : IResultsFileSaverFactory
	{
		public IResultsFileSaver CreateResultsFileSaver()
		{
			// Saving through this factory throws NotImplementedException, because SaveResultsFile
			// is a stub.
			return new ResultsFileOrcheFactory();
		}
	}
}
