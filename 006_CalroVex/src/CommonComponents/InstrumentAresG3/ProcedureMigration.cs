using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;


namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// This class migrates procedures from earlier versions of Rheo to current version.
    /// For use, there is only one public function:  Migrate(InstrumentGeneral.IProcedure proc).
    /// Versioning is done via a ScalarID defined in RheologyGeneral.RheologyScalars.cs.
    /// </summary>
    internal class ProcedureMigration
    {

        /// <summary>
        /// Procedures stored with a lower ProcedureCreatedVersion are migrated once and then
        /// stamped with this value.
        /// </summary>
        public const int CurrVersion = 2;
        private enum samplingRateG2 { PtPerSec, SecPerPt, Points };
        private enum samplingRateG3 { SecPerPt, Points, Maximize };
        /// <summary>
        /// The old PtPerSec and SecPerPt choices both map to SecPerPt, because the rate is
        /// rewritten as seconds per point.
        /// </summary>
        private static Dictionary<samplingRateG2, samplingRateG3> sampleXref = new Dictionary<samplingRateG2, samplingRateG3>()
        {
            { samplingRateG2.PtPerSec, samplingRateG3.SecPerPt},
            { samplingRateG2.SecPerPt, samplingRateG3.SecPerPt},
            { samplingRateG2.Points, samplingRateG3.Points }
        };

        /// <summary>
        /// Main method to migrate procedures from earlier versions to current version.
        /// </summary>
        /// <param name="proc">An IProcedure interface that has at least one step.</param>
        /// <returns>bool</returns>
        internal static bool Migrate(IProcedure proc)
        {
            bool didMigrate = true;
            ScalarBucket mainBucket = proc.ScalarPool.MainBucket;

            // A procedure without the version scalar gets it added, which treats the procedure as
            // the oldest version.
            if (!mainBucket.Contains(RheologyScalarIds.ProcedureCreatedVersion))
                mainBucket.Add(RheologyScalarIds.ProcedureCreatedVersion);

            int instrumentVersion = mainBucket[RheologyScalarIds.ProcedureCreatedVersion].GetInt();
            if (instrumentVersion < CurrVersion)
            {
                try
                {
                    // Migration stops at the first step that reports failure.
                    for (int i = 0; i < proc.StepCount; i++)        //step through all the steps
                    {
                        if (!(didMigrate = migrateStep(proc.GetStep(i))))
                        {
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    didMigrate = false;
                }
                // The version is stamped even after a failure or exception, so a procedure that
                // failed is not migrated again.
                mainBucket[RheologyScalarIds.ProcedureCreatedVersion].SetValue(ProcedureMigration.CurrVersion);
            }
            return (didMigrate);
        }

        /// <summary>
        /// B/w compatibility interface to init "Created Version".
        /// </summary>
        /// <param name="proc">An IProcedure interface.</param>
        internal static void InitCurrVersion(IProcedure proc)
        {
            proc.ScalarPool.MainBucket.Add(RheologyScalarIds.ProcedureCreatedVersion);
            proc.ScalarPool.MainBucket[RheologyScalarIds.ProcedureCreatedVersion].SetValue(CurrVersion);
        }
        // Private functions below here
        #region criticalstep
        private static bool migrateStep(IProcedure step)
        {
            ScalarBucket sb = step.ScalarPool.MainBucket;

            switch (step.ProcedureType)
            {
                case ProcedureType.Oscillation:                 //Oscillation from v2-3 
                    return migrateOscillation(sb);
                default: // do nothing - createdVersion scalar was added at top
                    break;
            }
            return true;
        }

        #endregion

        #region oscillationstep
        /// <summary>
        /// The stored int is cast to the old enum without a range check. A value outside the map
        /// makes sampleXref throw, and Migrate catches that as a failure.
        /// </summary>
        private static bool migrateOscillation(ScalarBucket sb)
        {
            samplingRateG2 sampleRate = (samplingRateG2)sb[RheologyScalarIds.ProcedureSamplingRateType].GetInt();

            if (sampleRate == samplingRateG2.PtPerSec)                                    //Pt/Sec
            {
                double pointsPerSec = sb[RheologyScalarIds.ProcedureSamplesPerSecond].GetNumericValue();
                // For example, 4 points per second becomes 0.25 seconds per point. A rate of 0
                // gives infinity.
                sb[RheologyScalarIds.ProcedureSecondsPerSample].SetNumericValue(1/pointsPerSec);
            }
            sb[RheologyScalarIds.ProcedureSamplingRateType].SetValue((int)sampleXref[sampleRate]);                //Clean up

            sb[RheologyScalarIds.ProcedureCreatedVersion].SetValue(CurrVersion);                             //to current version
            return true;
        }
        /// <summary>
        /// Anything that is not an oscillation step is treated as a fast ramp.
        /// </summary>
        private static OscillationRampType GetOscRamp(IProcedure step)
        {
            if (step.ProcedureType == ProcedureType.Oscillation)
                return (OscillationRampType)step.RampType;
            return OscillationRampType.Fast;
        }
        #endregion
    }
}
