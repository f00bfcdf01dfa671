/*
 * Holds a read-only string, set once in the constructor, as extra text for the results log.
 */
namespace CalroVex.Common.Analysis
{
    public class TransformationDataBase
    {
        public readonly string AdditionalTextForResultsLog;

        public TransformationDataBase(string additionalTextForResultsLog)
        {
            AdditionalTextForResultsLog = additionalTextForResultsLog;
        }
    }
}
