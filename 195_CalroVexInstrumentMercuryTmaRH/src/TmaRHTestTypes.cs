using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTmaRH
{
    /// <summary>
    /// Catalogue of procedure types paired with their display names from Resources. The names are
    /// read once, when the class initializes, so a later change of culture does not alter them.
    /// </summary>
    public static class TmaRHTestTypes
    {
        /// <summary>
        /// Holds only the Custom entry. GetStandardTypes returns StandardTypesList, not this list.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeStandardList =
             new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.AdvancedCx, Resources.Custom)
            };

        /// <summary>
        /// Holds only the CTE calibration type, the one template here whose IsCalibration is true.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeCalibrationList =
             new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaCteCalibration, Resources.CTECalibration),
            };

        /// <summary>
        /// Master list that GetName searches. Every type offered by the other lists must also
        /// appear here, or GetName returns an empty string for it. MfgMotorCycle and StaticDrift
        /// appear only in this list.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>>
            AllTestTypesList =
                new List<KeyValuePair<MercuryProcedureType, string>>
                {
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.AdvancedCx, Resources.Custom),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaTemperatureRamp, Resources.TempRamp),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaForceRamp, Resources.ForceRamp),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaStrainRamp, Resources.StrainRamp),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaStressRamp, Resources.StressRamp),

                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaIsoStrainTemperatureRamp, Resources.IsoStrainTempRamp),

                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaStressCreep, Resources.StressCreep),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaForceCreep, Resources.ForceCreep),
                     new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaStressRelaxation, Resources.StressRelaxation),
                    
                     new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaMfgMotorCycle, Resources.MfgMotorCycle),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaProbeMotion, Resources.ProbeMotion),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaShuttleMotion, Resources.ProbeShuttleMotion),

                   new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaHumidityRamp, Resources.HumidityRamp),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaSorptionIsotherm, Resources.SorptionIsotherm),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaIsothermalSteps, Resources.Isohume),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaAdsorptionDesorption, Resources.AdsorptionDesorption),
                    
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaStaticDrift, Resources.StaticDrift),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaDynamicTemperatureRamp, Resources.TmaDynamicTempRamp),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaCteCalibration, Resources.CTECalibration),


                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaTemperatureStep, Resources.TempStep),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaDynamicStep, Resources.DynamicStep),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaIsoStrainStepForce, Resources.IsoStrainStep),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaDynamicIsoStrainStepForce, Resources.DynamicIsoStep),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaIsoStrainIsoForce, Resources.IsoStrainIso)
                };

       
          /// <summary>
          /// Has 19 of the 24 types in AllTestTypesList. Left out are MfgMotorCycle, the two motion
          /// types, StaticDrift and CTE calibration.
          /// </summary>
          private static readonly List<KeyValuePair<MercuryProcedureType, string>> StandardTypesList =
             new List<KeyValuePair<MercuryProcedureType, string>>
         {
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.AdvancedCx, Resources.Custom),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaTemperatureRamp, Resources.TempRamp),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaForceRamp, Resources.ForceRamp),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaStrainRamp, Resources.StrainRamp),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaStressRamp, Resources.StressRamp),

               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaStressCreep, Resources.StressCreep),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaForceCreep, Resources.ForceCreep),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaStressRelaxation, Resources.StressRelaxation),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaIsoStrainTemperatureRamp, Resources.IsoStrainTempRamp),

               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaHumidityRamp, Resources.HumidityRamp),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaSorptionIsotherm, Resources.SorptionIsotherm),

               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaDynamicTemperatureRamp, Resources.TmaDynamicTempRamp),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaIsothermalSteps, Resources.Isohume),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaAdsorptionDesorption, Resources.AdsorptionDesorption),

               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaTemperatureStep, Resources.TempStep),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaDynamicStep, Resources.DynamicStep),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaIsoStrainStepForce, Resources.IsoStrainStep),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaDynamicIsoStrainStepForce, Resources.DynamicIsoStep),
               new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaIsoStrainIsoForce, Resources.IsoStrainIso)
         };

        /// <summary>
        /// Probe and shuttle motion only. Both also appear in AllTestTypesList, so GetName resolves
        /// them.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>>
           ServiceTestTypesList =
               new List<KeyValuePair<MercuryProcedureType, string>>
               {
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaProbeMotion, Resources.ProbeMotion),
                    new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TmaShuttleMotion, Resources.ProbeShuttleMotion)
                 };

        /// <summary>
        /// These getters return the stored list itself, not a copy, so a change made by one caller
        /// is seen by every later caller.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>>
           GetAllTypes()
        {
            return AllTestTypesList;
        }

        public static List<KeyValuePair<MercuryProcedureType, string>>
           GetStandardTypes()
        {
            return StandardTypesList;
        }

        public static List<KeyValuePair<MercuryProcedureType, string>>
         GetServiceTypes()
        {
            return ServiceTestTypesList;
        }
        

        /// <summary>
        /// Linear search over AllTestTypesList. If a type were listed twice, the first entry's name
        /// would be returned.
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

            // A type missing from AllTestTypesList yields an empty string, not null or an
            // exception.
            return "";
        }

    }

}
