/*
 * Lists graph layout choices during a run, implicitly numbered 0 to 5.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum GraphViewsDuringRun
    {
        OneGraphOnly,
        OneGraphPerStep,
        OneGraphPerProcedureType,
        OneGraphPerStepType,
        GraphsFromCurrentTestInAllRunningGraphViews,
        ViewsCreatedByUser,
        /// <summary>
        /// These four reuse the values 0 to 3 of the first four members, so a value alone cannot
        /// tell which name was used.
        /// </summary>
        OneGraphMode = OneGraphOnly,
        GraphPerZone = OneGraphPerStep,
        GraphPerProcedure = OneGraphPerProcedureType,
        GraphPerSequence = OneGraphPerStepType,
    }
}
