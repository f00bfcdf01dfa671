/*
 * Extends IArAccessory with the hooks that a run drives: checks against a procedure type and ramp
 * type, storing values for each data point given by pointIndex, and end-of-run calls that report
 * an ActualCommsError. BeforeEndRun receives the results file, while OnEndRun gets only the run
 * trail.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    using System;

    using CalroVex.CommonComponents.InstrumentAR.CommonStep;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARComms;

    public interface IArAccessoryInternal : IArAccessory
    {
        bool StepNeedsAccessory(ProcedureType procedureType, int rampType);

        /// <summary>
        /// Both step checks return their explanation through an out message and an out notification
        /// code.
        /// </summary>
        bool AllowMultipleSteps(ProcedureType procedureType, int rampType, out string message, out ushort notificationCode);

        bool CanPerformStep(IProcedure step, ArInstrument instrument, out string message, out ushort notificationCode);

        /// <summary>
        /// doConvertInstrumentValues defaults to true, so a caller that omits it passes true.
        /// </summary>
        void StoreValuesIfRequired(
            ResultsMatrix results,
            int pointIndex,
            double elapsedTime,
            DateTime stepStartTime,
            ArInstrumentRunTrail runTrail,
            IArBlockData dataRecord,
            bool doConvertInstrumentValues = true);

        ActualCommsError BeforeEndRun(IResultsFile resultsFile, ArInstrumentRunTrail runTrail);

        ActualCommsError OnEndRun(ArInstrumentRunTrail runTrail);

        void EndBackgroundThread();
    }
}
