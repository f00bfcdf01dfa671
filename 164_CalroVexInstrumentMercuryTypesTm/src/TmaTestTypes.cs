/*
 * Lists the procedure types offered for this instrument, each paired with a display label, grouped
 * into sets for different uses, and maps a procedure type back to its label. AllTestTypesList
 * holds all twenty-one entries, and every entry in the other lists also appears there with the
 * same label, so GetName can resolve any type the other lists hand out. The getter methods return
 * the stored list objects themselves, not copies. The labels come from Resources and are read
 * once, when the static fields are initialized, so later changes to what those properties return
 * are not picked up.
 */
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTypesTma
{
    public static class TmaTestTypes
    {
        /// <summary>
        /// A public field with no getter method; this one holds only the custom procedure.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeStandardList = new List<KeyValuePair<MercuryProcedureType, string>>
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, CalroVex.ThermalResources.Properties.Resources.Custom),
        };

        /// <summary>
        /// The three calibration procedures; none of them appears in EmTypesList, StandardTypesList
        /// or ServiceTestTypesList.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeCalibrationList = new List<KeyValuePair<MercuryProcedureType, string>>
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationTemperature, CalroVex.ThermalResources.Properties.Resources.TemperatureCalibration),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationCTE, CalroVex.ThermalResources.Properties.Resources.CTECalibration),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationMTMACTE, CalroVex.ThermalResources.Properties.Resources.MTMACTECalibration)
        };

        /// <summary>
        /// Private and readonly, but readonly only stops the field from being reassigned.
        /// GetAllTypes hands out this same list, so an Add or Remove by a caller also changes what
        /// GetName searches. GetName stops at the first match, so the order of entries matters, and
        /// any new procedure type needs an entry here for GetName to find its label.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>> AllTestTypesList = new List<KeyValuePair<MercuryProcedureType, string>>
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, CalroVex.ThermalResources.Properties.Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationTemperature, CalroVex.ThermalResources.Properties.Resources.TemperatureCalibration),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationCTE, CalroVex.ThermalResources.Properties.Resources.CTECalibration),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationMTMACTE, CalroVex.ThermalResources.Properties.Resources.MTMACTECalibration),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyTemperature, CalroVex.ThermalResources.Properties.Resources.TemperatureVerification),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TempRamp, CalroVex.ThermalResources.Properties.Resources.TempRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ForceRamp, CalroVex.ThermalResources.Properties.Resources.ForceRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StrainRamp, CalroVex.ThermalResources.Properties.Resources.StrainRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StressRamp, CalroVex.ThermalResources.Properties.Resources.StressRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsoStrainTempRamp, CalroVex.ThermalResources.Properties.Resources.IsoStrainTempRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StressCreep, CalroVex.ThermalResources.Properties.Resources.StressCreep),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ForceCreep, CalroVex.ThermalResources.Properties.Resources.ForceCreep),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StressRelaxation, CalroVex.ThermalResources.Properties.Resources.StressRelaxation),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MfgMotorCycle, CalroVex.ThermalResources.Properties.Resources.MfgMotorCycle),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ProbeMotion, CalroVex.ThermalResources.Properties.Resources.ProbeMotion),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ProbeShuttleMotion, CalroVex.ThermalResources.Properties.Resources.ProbeShuttleMotion),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.FurnaceMotion, CalroVex.ThermalResources.Properties.Resources.FurnaceMotion),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.AllMotion, CalroVex.ThermalResources.Properties.Resources.AllMotion),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StaticDrift, CalroVex.ThermalResources.Properties.Resources.StaticDrift),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedTempRamp, CalroVex.ThermalResources.Properties.Resources.TmaModulateTempRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.DynamicTempRamp, CalroVex.ThermalResources.Properties.Resources.TmaDynamicTempRamp),
        };

        /// <summary>
        /// Twelve entries: every entry of AllTestTypesList except the three calibration types, the
        /// manufacturing type, the four motion types and static drift. It contains all five entries
        /// of StandardTypesList.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>> EmTypesList = new List<KeyValuePair<MercuryProcedureType, string>>
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, CalroVex.ThermalResources.Properties.Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyTemperature, CalroVex.ThermalResources.Properties.Resources.TemperatureVerification),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TempRamp, CalroVex.ThermalResources.Properties.Resources.TempRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ForceRamp, CalroVex.ThermalResources.Properties.Resources.ForceRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StrainRamp, CalroVex.ThermalResources.Properties.Resources.StrainRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StressRamp, CalroVex.ThermalResources.Properties.Resources.StressRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsoStrainTempRamp, CalroVex.ThermalResources.Properties.Resources.IsoStrainTempRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StressCreep, CalroVex.ThermalResources.Properties.Resources.StressCreep),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ForceCreep, CalroVex.ThermalResources.Properties.Resources.ForceCreep),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StressRelaxation, CalroVex.ThermalResources.Properties.Resources.StressRelaxation),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedTempRamp, CalroVex.ThermalResources.Properties.Resources.TmaModulateTempRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.DynamicTempRamp, CalroVex.ThermalResources.Properties.Resources.TmaDynamicTempRamp),

        };

        /// <summary>
        /// Five entries, all of which are also in EmTypesList, so this set adds no type that
        /// EmTypesList lacks.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>> StandardTypesList = new List<KeyValuePair<MercuryProcedureType, string>>
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, CalroVex.ThermalResources.Properties.Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyTemperature, CalroVex.ThermalResources.Properties.Resources.TemperatureVerification),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TempRamp, CalroVex.ThermalResources.Properties.Resources.TempRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ForceRamp, CalroVex.ThermalResources.Properties.Resources.ForceRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsoStrainTempRamp, CalroVex.ThermalResources.Properties.Resources.IsoStrainTempRamp),

        };

        /// <summary>
        /// Only the four motion procedures; unlike the other sets, it has no custom entry.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>> ServiceTestTypesList = new List<KeyValuePair<MercuryProcedureType, string>>
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ProbeMotion, CalroVex.ThermalResources.Properties.Resources.ProbeMotion),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ProbeShuttleMotion, CalroVex.ThermalResources.Properties.Resources.ProbeShuttleMotion),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.FurnaceMotion, CalroVex.ThermalResources.Properties.Resources.FurnaceMotion),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.AllMotion, CalroVex.ThermalResources.Properties.Resources.AllMotion),
        };

        /// <summary>
        /// Returns the shared list, not a copy, so editing the result changes the list for every
        /// caller and for GetName.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> GetAllTypes()
        {
            return AllTestTypesList;
        }

        /// <summary>
        /// The broadest set apart from GetAllTypes; for example, it offers StressCreep, which
        /// GetStandardTypes does not.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> GetEMTypes()
        {
            return EmTypesList;
        }

        /// <summary>
        /// Returns the five-entry set that runs from the custom procedure to IsoStrainTempRamp.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> GetStandardTypes()
        {
            return StandardTypesList;
        }

        /// <summary>
        /// Returns the motion procedures only.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> GetServiceTypes()
        {
            return ServiceTestTypesList;
        }

        /// <summary>
        /// Scans AllTestTypesList in order and returns the first matching label; for ForceRamp that
        /// is Resources.ForceRamp. A type not in the list yields an empty string, unlike
        /// TmaTestModes.GetModeName, which returns null when nothing matches, so a caller that
        /// checks for null will not detect a missing entry here.
        /// </summary>
        public static string GetName(MercuryProcedureType procedure)
        {
            foreach (var item in AllTestTypesList)
            {
                if (item.Key == procedure)
                    return item.Value;
            }

            return "";
        }
    }
}
