/*
 * Builds the ordered list of scalar ids to print for end-of-test settings, reading current values
 * from the ScalarPool given at construction. Clamp mode and temperature mode are always listed.
 * Further entries depend on the temperature mode and the chiller accessory read from the same
 * pool. Each call reads the pool afresh, so the list reflects the values at call time. The
 * interface properties expose raw pool values so shared visibility rules can query this helper as
 * an ITestSettingsValues.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    using General;
    using InstrumentAres;
    using RheologyGeneral;
    using Utils;
    using System.Collections.Generic;

    /// <summary>
    /// DMA procedures, those who are only needing PostTestSettingsUserControl and HiddenLoadSettingsUserControl
    /// have become smaller and smaller, this class would cater for the specific needs same as its name aha. 
    /// </summary>
    internal class PostTestSettingsPrintHelper : ITestSettingsValues, ITestSettingsPrintHelper
    {
        /// <summary>
        /// Every getter and GetVisibleParameters read from this pool on demand; nothing is cached.
        /// </summary>
        private ScalarPool ScalarPool { get; set; }

        public PostTestSettingsPrintHelper(ScalarPool scalarPool)
        {
            this.ScalarPool = scalarPool;
        }

        public List<ScalarExtracted> GetVisibleParameters(ITestSettings settings)
        {
            List<ScalarExtracted> scalars = new List<ScalarExtracted>();

            scalars.Add(new ScalarExtracted()
            {
                ScalarId = TartScalarIds.ProcedureEOTClampMode,
            });

            //if the temp mode is from a certain temp
            scalars.Add(new ScalarExtracted()
            {
                ScalarId = TartScalarIds.ProcedureEOTTempMode,
            });

            // Read once and reused by both the temperature entry and the purge condition below; a
            // value of 2 adds ProcedureEOTTemperature and allows the purge entry, while any other
            // value adds neither.
            int endTempModeValue = ScalarPool[TartScalarIds.ProcedureEOTTempMode].GetInt();
            if (endTempModeValue == 2)
            {
                scalars.Add(new ScalarExtracted()
                {
                    ScalarId = TartScalarIds.ProcedureEOTTemperature,
                });
            }

            //purges
            InstrumentAresG2.DMAChillerAccessory accessory = (InstrumentAresG2.DMAChillerAccessory)ScalarPool[TartScalarIds.ProcedureDMAChillerAccessory].GetInt();

            // The accessory is cast from the pool's int. GCA adds the auto-fill flag, and adds the
            // fill level only when that flag is true.
            if(accessory == InstrumentAresG2.DMAChillerAccessory.GCA)
            {
                scalars.Add(new ScalarExtracted()
                {
                    ScalarId = TartScalarIds.ProcedureEOTGCAAutoFill,
                });

                bool isAutoFill = ScalarPool[TartScalarIds.ProcedureEOTGCAAutoFill].GetBool();

                if (isAutoFill)
                {
                    scalars.Add(new ScalarExtracted()
                    {
                        ScalarId = TartScalarIds.ProcedureGCALn2FillLevel,
                    });
                }
            }

            // Purge is listed only when temperature mode is 2 and the accessory is None, Ln2ER or
            // Ln2OvenEF; for example, GCA with mode 2 gives no purge entry, so purge never appears
            // alongside the GCA entries.
            if(endTempModeValue == 2 && 
               (accessory == InstrumentAresG2.DMAChillerAccessory.None || accessory == InstrumentAresG2.DMAChillerAccessory.Ln2ER || accessory == InstrumentAresG2.DMAChillerAccessory.Ln2OvenEF))
            {
                scalars.Add(new ScalarExtracted()
                {
                    ScalarId = TartScalarIds.ProcedureEOTPurge,
                });
            }
            

            return scalars;
        }

        #region Interface
        public bool ControllingAmplitude
        {
            get
            {
                // Parameter index 0 or 1 counts as amplitude control; any other value, for example
                // 2, returns false.
                int index = ScalarPool[TartScalarIds.ProcedureOscCntrlParameter].GetInt();

                return (index == 0 || index == 1);
            }
        }

        /// <summary>
        /// These getters return raw pool ints with no range check, and the shared visibility
        /// predicates compare them against fixed codes.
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
