/*
 * Decides whether the newest results zone needs a real-time transform and runs it. Only a
 * frequency sweep with ramp type 13 qualifies, and for it the factory builds an
 * OWCh_OscDFTTransFreqCorrTransformation. DoAnalysis asks that transform whether it can process
 * the last zone, creates a new step from it, runs the transform and reports the outcome and
 * elapsed time through MainAppNotify.
 */
using System;
using System.Diagnostics;

using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.Common.RheologyGeneral.FTRheology;
using CalroVex.Utils;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    class DataHandlerTransform
    {
        internal DataHandlerTransform()
        {
        }

        /// <summary>
        /// This repeats the test in transformFactory, so a true result here means DoAnalysis will
        /// get a transform object; an empty file returns false.
        /// </summary>
        internal static bool NeedAnalysis(IResultsFile rf)
        {
            if (rf.Count == 0)
                return false;

            var RZ = rf[rf.Count - 1];
            switch (RZ.ProcedureType)
            {
                case InstrumentGeneral.ProcedureType.Frequency_Sweep:
                    if (RZ.RampType == 13)
                        return true;
                    break;
            }

            return false;
        }

        internal static bool DoAnalysis(IResultsFile rf)
        {
            var transformObj = transformFactory(rf);
            int ndxLastRZ = rf.Count - 1;

            // A null factory result or a refusal from CanTransform returns false before any new
            // step is created.
            if (transformObj == null || !transformObj.CanTransform(rf, ndxLastRZ))
                return false;

            var fromRZ = rf[ndxLastRZ];
            var toRZ = transformObj.CreateNewStep(rf, fromRZ);

            Stopwatch timer = Stopwatch.StartNew();
            try
            {
                bool ok = transformObj.DoTransform(fromRZ, toRZ);

                string str = string.Format("DoAnalysis() {0} Transformed: {1} Elapsed: {2:F4}\n",
                    (transformObj as ResultsTransformation).TransformationName, ok, timer.Elapsed.TotalSeconds);
                MainAppNotify.NotifyNoDialog(NotificationLevel.InfoLevel, 0x72d8, str);

                return ok;
            }
            catch (Exception e)
            {
                // Exceptions from the transform are reported at error level and turned into a
                // false result, so callers only ever see the boolean.
                MainAppNotify.NotifyNoDialog(NotificationLevel.ErrorLevel, 0x72d9, "DoAnalysis " + (transformObj as ResultsTransformation).TransformationName + " exception", e);
                return false;
            }
        }

        private static IRealTimeTransform transformFactory(IResultsFile rf)
        {
            if (rf.Count == 0)
                return null;

            var RZ = rf[rf.Count - 1];
            switch (RZ.ProcedureType)
            {
                case InstrumentGeneral.ProcedureType.Frequency_Sweep:
                    if (RZ.RampType == 13)
                        return new OWCh_OscDFTTransFreqCorrTransformation();
                    break;
            }

            return null;
        }

    } // class DataHandlerTransform
}
