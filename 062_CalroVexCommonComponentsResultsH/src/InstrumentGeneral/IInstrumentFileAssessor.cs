/*
 * Assesses a file path and returns a FileAssessment.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentFileAssessor
    {
        FileAssessment AssessFile(string filePath);
    }
}
