/*
 * Maps a results-file object type id to a new results object: creep files get an empty
 * ResultsFileAr, and raw rheology import files get a DHR standard-range ResultsFileDataImport.
 */
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using IResultsFile = CalroVex.CommonComponents.ResultsHandler.IResultsFile;
using IResultsFileFactory = CalroVex.CommonComponents.ResultsHandler.IResultsFileFactory;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;


namespace CalroVex.Instruments.AR
{
    public class ResultsFileFactory: IResultsFileFactory
    {
        public IResultsFile CreateResultsFile(short objectTypeId, 
                                                        out bool requiresInstrumentForResultsLoad,
                                                        out InstrumentType instrumentType)
        {
            IResultsFile     file = null;
            requiresInstrumentForResultsLoad = false;
            // Both out values keep these defaults on every path, so callers are never told that an
            // instrument is needed.
            instrumentType = InstrumentType.NOTSET;

            if (objectTypeId == (short)ResultsFileObjectIds.CreepFile)
            {
                
                // There is no return here: control falls through the import check, which cannot
                // match, and returns this file.
                file = new ResultsFileAr(true, "");
            }

            if (objectTypeId == (short) ResultsFileObjectIds.RheologyRawDataImportFile)
            {
                return new ResultsFileDataImport(InstrumentRange.Standard, InstrumentType.DHR, (short) ResultsFileObjectIds.RheologyRawDataImportFile);
            }

            // Null for any id other than the two handled above.
            return file;
        }

    }
}
