using System;
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTypesTga
{
    /// <summary>
    /// The main sets of test types. Each is a list of procedure keys and the
    /// corresponding user string.
    /// </summary>
    public static class TgaTestTypes
    {
        /// <summary>
        /// Gets a filtered list of test types based on mode and user level.
        /// </summary>
        /// <param name="mode">test mode</param>
        /// <param name="userLevel">user level</param>
        /// <returns>filtered list</returns>
        public static List<KeyValuePair<MercuryProcedureType, string>> GetFilteredList(MercuryTestMode mode, ApplicationUserLevel userLevel)
        {
            // userLevel is not read here, so every user level gets the same list for a given mode.
            switch (mode)
            {
                case MercuryTestMode.MTM_Standard:
                    // The shared static list itself is returned, so a caller that adds or removes
                    // items changes it for every later caller.
                    return TestTypeStandardList;
                case MercuryTestMode.MTM_Calibration:
                    return TestTypeCalibrationList;
                case MercuryTestMode.MTM_NO_Modes:
                    // Only the no-modes case hands back a copy, so callers may edit that result
                    // without touching TestTypeNoModes.
                    return new List<KeyValuePair<MercuryProcedureType, string>>(TestTypeNoModes);
            }

            // Modulated, HiRes, Mfg and any other mode not listed above end up here.
            throw new Exception("Enum not handled");
        }

        public static List<KeyValuePair<MercuryProcedureType, string>> GetAllTypes()
        {
            return AllTestTypesList;
        }

        public static string GetName(MercuryProcedureType procedure)
        {
            // A linear search over the five entries; the first match wins.
            foreach (KeyValuePair<MercuryProcedureType, string> p in AllTestTypesList)
            {
                if (p.Key == procedure)
                {
                    return p.Value;
                }
            }
            // An unknown procedure yields an empty string rather than null, unlike
            // TgaTestModes.GetModeName.
            return "";
        }

        /// <summary>
        /// This is the main list of modes for standard mode
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeStandardList = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_Custom, Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_Buoyancy, Resources.Buoyancy),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_BuoyancyBlank, Resources.BuoyancyBlank),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_TemperatureVerification, Resources.TemperatureVerification)
        };

        /// <summary>
        /// This is the main list of modes for calibration mode
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeCalibrationList = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_TemperatureCalibration, Resources.TemperatureCalibration)
        };

        /// <summary>
        /// All test types, regardless of mode.
        /// </summary>
        private static List<KeyValuePair<MercuryProcedureType, string>> AllTestTypesList = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_Custom, Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_Buoyancy, Resources.Buoyancy),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_BuoyancyBlank, Resources.BuoyancyBlank),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_TemperatureVerification, Resources.TemperatureVerification),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_TemperatureCalibration, Resources.TemperatureCalibration)
        };

        /// <summary>
        /// The list used when there are no test modes.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeNoModes = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_Custom, Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_Buoyancy, Resources.Buoyancy),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_BuoyancyBlank, Resources.BuoyancyBlank),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MPT_TemperatureVerification, Resources.TemperatureVerification)
        };
    }
}
