/*
 * Adds an AR results file to the base calibration contract.
 */
using  CalroVex.CommonComponents.ResultsHandler;
namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface ICalibrationWithResults : ICalibrationBase
    {
        ResultsFileAr ResultsFile { get; }
    }
}
