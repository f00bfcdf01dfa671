/*
 * Carries the number of points for an FT-to-transient transformation, alongside the results-log
 * text that TransformationDataBase handles.
 */
using CalroVex.Common.Analysis;

namespace CalroVex.Rheology.Common.RheologyGeneral.FTRheology
{
    public class FTToTransientTransformationData : TransformationDataBase
    {
        public readonly int NumberOfPoints;

        public FTToTransientTransformationData(string additionalTextForResultsLog, int numberOfPoints) : base(
            additionalTextForResultsLog)
        {
            NumberOfPoints = numberOfPoints;
        }
    }
}
