/*
 * Factories the results handler uses to obtain RAD objects. The loader and saver factories both
 * return a ResultsFileRADFactory, and ResultsFileFactory creates ResultsFileRAD instances, either
 * directly or from a stored object type id.
 */
using CalroVex.CommonComponents.ResultsHandler;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Instruments.InstrumentRAD
{
    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        public IResultsFileLoader CreateResultsFileLoader()
        {
            return new CommonComponents.InstrumentRAD.ResultsFileRADFactory();
        }
    }

    public class ResultsFileSaverFactory : IResultsFileSaverFactory
    {
        public IResultsFileSaver CreateResultsFileSaver()
        {
            return new CommonComponents.InstrumentRAD.ResultsFileRADFactory();
        }
    }
    public class ResultsFileFactory : IResultsFileFactory
    {
        public IResultsFile CreateResultsFile()
        {
            return new CommonComponents.InstrumentRAD.ResultsFileRAD();
        }

        /// <summary>
        /// Returns a ResultsFileRAD only for 0x2C00, the ObjectTypeId ResultsFileRAD writes. Any
        /// other id returns null. requiresInstrumentForResultsLoad is false and instrumentType is
        /// left at its default.
        /// </summary>
        public IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentGeneral.InstrumentType instrumentType)
        {
            IResultsFile resultsFile = null;
            requiresInstrumentForResultsLoad = false;
            instrumentType = default(InstrumentGeneral.InstrumentType);

            switch (objectTypeId)
            {
                case 0x2C00:
                    {
                        resultsFile = new CommonComponents.InstrumentRAD.ResultsFileRAD();
                        break;
                    }

                default:
                    {
                        break;
                    }
            }

            return resultsFile;
        }
    }

}
