/*
 * Builds the ordered list of scalar ids to print for oscillation test settings, reading values
 * from the ScalarPool passed at construction. It asks TestSettingsEnableHelper which groups apply,
 * passing the control's ITestSettings for the show-flags and itself as the ITestSettingsValues
 * source, so the predicates read the same pool. Correlation mode, zero displacement at start,
 * measure again after equilibration and save waveform are always listed. Sampling, user data
 * acquisition and auto-range entries are conditional. The list order follows the order of the
 * checks.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    using General;
    using InstrumentAres;
    using RheologyGeneral;
    using System.Collections.Generic;
    using Utils;

    /// <summary>
    /// print helper for a template that has the same print layout
    /// </summary>
    internal class TestSettingsPrintHelper : ITestSettingsValues, ITestSettingsPrintHelper
    {
        /// <summary>
        /// Read on every call and by every getter; nothing is cached, so results follow the pool's
        /// current values.
        /// </summary>
        private ScalarPool ScalarPool {get; set;}

        public TestSettingsPrintHelper(ScalarPool scalarPool)
        {
            this.ScalarPool = scalarPool;
        }

        public List<ScalarExtracted> GetVisibleParameters(ITestSettings settings)
        {
            List<ScalarExtracted> scalars = new List<ScalarExtracted>();
            if (TestSettingsEnableHelper.DoShowEnableDirectStrain(settings, this))
            {
                scalars.Add(new ScalarExtracted()
                {
                    ScalarId = TartScalarIds.ProcedureDMADisplMode,
                });

            }

            // Assigned and read only inside the branch below.
            int dataSamplingIndex;
            if (TestSettingsEnableHelper.DoShowDataSamplingMode(settings))
            {
                // Index 0 picks seconds per sample, and any other value, not just 1, picks sample
                // points, so exactly one of the two is listed.
                dataSamplingIndex = ScalarPool[RheologyScalarIds.ProcedureSamplingRateType].GetInt();

                scalars.Add(
                    new ScalarExtracted { ScalarId = dataSamplingIndex == 0 ? RheologyScalarIds.ProcedureSecondsPerSample : RheologyScalarIds.ProcedureSamplePoints }
                    );
            }

            scalars.Add(new ScalarExtracted()
            {
                ScalarId = TartScalarIds.ProcedureOscCorrMode,
            });

            int correlationMode = ScalarPool[TartScalarIds.ProcedureOscCorrMode].GetInt();
            // Both conditions read the same pool scalar, so the two cycle entries are added only
            // when the correlation mode is 3.
            if (TestSettingsEnableHelper.DoShowUserDataAcquisition(this) && correlationMode == 3)
            {
                    scalars.Add(new ScalarExtracted()
                    {
                        ScalarId = TartScalarIds.ProcedureCorrelationDelayCyclesFull,
                    });
                    scalars.Add(new ScalarExtracted()
                    {
                        ScalarId = RheologyScalarIds.ProcedureSamplingCyclesFull,
                    });
            }

            scalars.Add(new ScalarExtracted()
            {
                ScalarId = TartScalarIds.ProcedureZeroDispAtStart,
            });

            scalars.Add(new ScalarExtracted()
            {
                ScalarId = TartScalarIds.ProcedureMeasureAgainAfterEquil,
            });

            scalars.Add(new ScalarExtracted()
            {
                ScalarId = RheologyScalarIds.ProcedureSaveWaveform,
            });


            // The sub-entries are nested under the mode's own entry, so none of them appear when
            // the control hides auto-range.
            if (TestSettingsEnableHelper.DoShowAutoRangeMode(settings))
            {
                scalars.Add(new ScalarExtracted()
                {
                    ScalarId = TartScalarIds.ProcedureAutoRangeMode,
                });

                // Because AutoRangeMode is a single int, at most one of the three branches runs.
                // For example, mode 1 with control parameter 0 adds min force and max
                // displacement, while mode 1 with parameter 2 adds min displacement and max force.
                if(TestSettingsEnableHelper.DoShowAutoRangeAmplitude(this))
                {
                    //amplitude
                    scalars.Add(new ScalarExtracted()
                    {
                        ScalarId = RheologyScalarIds.ProcedureMinForce,
                    });

                    scalars.Add(new ScalarExtracted()
                    {
                        ScalarId = TartScalarIds.ProcedureMaxDisplacement,
                    });
                }

                if (TestSettingsEnableHelper.DoShowAutoRangeForce(this))
                {
                    scalars.Add(new ScalarExtracted()
                    {
                        ScalarId = TartScalarIds.ProcedureMinDisplacement,
                    });
                    scalars.Add(new ScalarExtracted()
                    {
                        ScalarId = RheologyScalarIds.ProcedureMaxForce,
                    });
                }
                
                // Mode 2 lists all four limits regardless of the control parameter, forces first
                // and then displacements.
                if(TestSettingsEnableHelper.DoShowAutoRangeEnhanced(this))
                {
                    scalars.Add(new ScalarExtracted()
                    {
                        ScalarId = RheologyScalarIds.ProcedureMinForce
                    });

                    scalars.Add(new ScalarExtracted()
                    {
                        ScalarId = RheologyScalarIds.ProcedureMaxForce
                    });


                    scalars.Add(new ScalarExtracted()
                    {
                        ScalarId = TartScalarIds.ProcedureMinDisplacement,
                    });

                    scalars.Add(new ScalarExtracted()
                    {
                        ScalarId = TartScalarIds.ProcedureMaxDisplacement,
                    });
                }
            }

            return scalars;
        }

        #region Interface
        public bool ControllingAmplitude
        {
            get
            {
                // Parameter index 0 or 1 counts as amplitude control; anything else, for example
                // 2, selects the force branch of auto-range mode 1.
                int index = ScalarPool[TartScalarIds.ProcedureOscCntrlParameter].GetInt();

                return (index == 0 || index == 1);
            }
        }

        /// <summary>
        /// Raw pool ints with no range check; the enable helper compares them with fixed codes.
        /// </summary>
        public int AutoRangeMode
        {
            get
            {
                return this.ScalarPool[TartScalarIds.ProcedureAutoRangeMode].GetInt();
            }
        }

        public int OscillationCorrelationMode
        {
            get
            {
                return this.ScalarPool[TartScalarIds.ProcedureOscCorrMode].GetInt();
            }

        }

        public int SamplingRateType
        {
            get
            {
                return this.ScalarPool[RheologyScalarIds.ProcedureSamplingRateType].GetInt();
            }
        }
        #endregion
    }
}
