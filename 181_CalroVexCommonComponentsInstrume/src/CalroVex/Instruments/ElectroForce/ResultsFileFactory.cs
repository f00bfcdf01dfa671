/*
 * Maps a stored results object type id to a new ElectroForce results file, or builds a default ELF
 * results file when no id is given; every path of the id-based overload reports the
 * RheologyElectroForce instrument type.
 */
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Instruments.ElectroForce
{
    /// <summary>
    /// ResultsFileFactory - implements IResultsFileFactory
    /// </summary>
    public class ResultsFileFactory : IResultsFileFactory
    {
        public IResultsFile CreateResultsFile()
        {
            return new global::CalroVex.CommonComponents.InstrumentElectroForce.ResultsFileELF(
                        (global::CalroVex.Utils.INotifyable2)global::CalroVex.Utils.MainApp.App);
        }

        /// <summary>
        /// Both out values are set before the switch so they are assigned on every path, including
        /// the null return; none of the listed types needs the instrument in order to load.
        /// </summary>
        public IResultsFile CreateResultsFile(
            short objectTypeId,
            out bool requiresInstrumentForResultsLoad,
            out global::CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType
                instrumentType)
        {
            requiresInstrumentForResultsLoad = false;

            instrumentType = CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.RheologyElectroForce;
            // ResultsFileELF and ResultsFileEsg get their own classes, while the import id gets a
            // generic data-import file tagged with the ElectroForce range, the ElectroForce type
            // and that same import id.
            switch (objectTypeId)
            {
                case (short)CommonComponents.InstrumentElectroForce.ObjectTypeIds.ResultsFileELF:
                    return new global::CalroVex.CommonComponents.InstrumentElectroForce.ResultsFileELF(
                        (global::CalroVex.Utils.INotifyable2)global::CalroVex.Utils.MainApp.App);
                case (short)CommonComponents.InstrumentElectroForce.ObjectTypeIds.ResultsFileELFImport:
                    return new CommonComponents.ResultsHandler.ResultsFileDataImport(
                        CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentRange.RheologyElectroForce,
                        CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.RheologyElectroForce,
                        (short)CommonComponents.InstrumentElectroForce.ObjectTypeIds.ResultsFileELFImport);
                case (short)CommonComponents.InstrumentElectroForce.ObjectTypeIds.ResultsFileEsg:
                    return new CommonComponents.InstrumentElectroForce.ResultsFileEsg();
                // Any other id returns null while still reporting the ElectroForce instrument
                // type.
                default:
                    return null;
            }
        }
    }
}
