/*
 * Holds fixed tables that pair each MercuryProcedureType with its display string from Resources,
 * grouped as standard, calibration, service and complete lists. The getters hand back the stored
 * list objects themselves, not copies, so anything a caller adds or removes shows up for every
 * later caller. GetName finds a display string by scanning only the complete list, so a type gets
 * a name only if it appears there.
 */
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTmaRH
{
    public static class TmaRHTestTypes
    {
        /// <summary>
        /// This public static field is not readonly and holds a single Custom entry. None of the
        /// getters returns it, and reassigning or editing it is visible to every reader.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeStandardList =
             new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, Resources.Custom)
            };

        /// <summary>
        /// Holds the single CTE calibration entry. CalibrationCTE also appears in the complete
        /// list, so GetName resolves it.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeCalibrationList =
             new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationCTE, Resources.CTECalibration),
            };

        /// <summary>
        /// Complete table of 24 entries, and the only list GetName searches. Its keys include
        /// TmaStaticDrift and TmaMfgMotorCycle but not TmaAdsorptionDesorption, TmaDynamicStep,
        /// TmaIsoStrainIsoForce, TmaIsoStrainStepForce or TmaCteCalibration, which are the template
        /// types the procedure classes report, so GetName returns an empty string for those.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>>
            AllTestTypesList =
                new List<KeyValuePair<MercuryProcedureType, string>>
                {
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, Resources.Custom),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TempRamp, Resources.TempRamp),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ForceRamp, Resources.ForceRamp),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StrainRamp, Resources.StrainRamp),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StressRamp, Resources.StressRamp),

                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsoStrainTempRamp, Resources.IsoStrainTempRamp),

                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StressCreep, Resources.StressCreep),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ForceCreep, Resources.ForceCreep),
                     new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StressRelaxation, Resources.StressRelaxation),
                    
                     new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaMfgMotorCycle, Resources.MfgMotorCycle),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ProbeMotion, Resources.ProbeMotion),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ProbeShuttleMotion, Resources.ProbeShuttleMotion),

                   new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.HumidityRamp, Resources.HumidityRamp),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.SorptionIsothermTmaRH, Resources.SorptionIsotherm),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.Isohume, Resources.Isohume),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.AdsorptionDesorptionTmaRH, Resources.AdsorptionDesorption),
                    
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaStaticDrift, Resources.StaticDrift),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.DynamicTempRamp, Resources.TmaDynamicTempRamp),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationCTE, Resources.CTECalibration),


                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TempStep, Resources.TempStep),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.DynamicStep, Resources.DynamicStep),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsoStrainStep, Resources.IsoStrainStep),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.DynamicIso, Resources.DynamicIsoStep),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsoStrainIso, Resources.IsoStrainIso)
                };

       
          /// <summary>
          /// Holds 19 entries: the complete list minus TmaMfgMotorCycle, ProbeMotion,
          /// ProbeShuttleMotion, TmaStaticDrift and CalibrationCTE. IsoStrainTempRamp sits after
          /// StressRelaxation and DynamicTempRamp sits before Isohume, so its order does not follow
          /// the complete list.
          /// </summary>
          private static readonly List<KeyValuePair<MercuryProcedureType, string>> StandardTypesList =
             new List<KeyValuePair<MercuryProcedureType, string>>
         {
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, Resources.Custom),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TempRamp, Resources.TempRamp),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ForceRamp, Resources.ForceRamp),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StrainRamp, Resources.StrainRamp),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StressRamp, Resources.StressRamp),

               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StressCreep, Resources.StressCreep),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ForceCreep, Resources.ForceCreep),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StressRelaxation, Resources.StressRelaxation),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsoStrainTempRamp, Resources.IsoStrainTempRamp),

               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.HumidityRamp, Resources.HumidityRamp),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.SorptionIsothermTmaRH, Resources.SorptionIsotherm),

               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.DynamicTempRamp, Resources.TmaDynamicTempRamp),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.Isohume, Resources.Isohume),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.AdsorptionDesorptionTmaRH, Resources.AdsorptionDesorption),

               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TempStep, Resources.TempStep),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.DynamicStep, Resources.DynamicStep),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsoStrainStep, Resources.IsoStrainStep),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.DynamicIso, Resources.DynamicIsoStep),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsoStrainIso, Resources.IsoStrainIso)
         };

        /// <summary>
        /// Both service entries also appear in the complete list, so GetName can name them.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>>
           ServiceTestTypesList =
               new List<KeyValuePair<MercuryProcedureType, string>>
               {
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ProbeMotion, Resources.ProbeMotion),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ProbeShuttleMotion, Resources.ProbeShuttleMotion)
                 };

        /// <summary>
        /// Returns the stored list itself, so a caller that adds or removes entries changes what
        /// GetName can find.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>>
           GetAllTypes()
        {
            return AllTestTypesList;
        }

        /// <summary>
        /// Returns the stored standard list instance, so edits by one caller persist for all later
        /// callers.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>>
           GetStandardTypes()
        {
            return StandardTypesList;
        }

        /// <summary>
        /// Returns the two-entry service list instance, not a copy.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>>
         GetServiceTypes()
        {
            return ServiceTestTypesList;
        }
        

        /// <summary>
        /// Scans the complete list in order and returns the display string of the first entry whose
        /// key equals procedure. No key appears twice at present, so the first match is the only
        /// match.
        /// </summary>
        public static string GetName(MercuryProcedureType procedure)
        {
            foreach (var item in AllTestTypesList)
            {
                if (item.Key == procedure)
                {
                    return item.Value;
                }
            }

            // An unlisted type yields an empty string rather than null or an exception, so callers
            // cannot tell an unknown type from an entry whose resource text is empty.
            return "";
        }

    }

}
