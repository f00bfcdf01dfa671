using System;
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Resources = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.InstrumentGartanorTypesTga
{
    /// <summary>
    /// This is a single source of truth for test modes in the TGA. The View Model
    /// and test reset read from this class to determine what modes are shown in the
    /// comboboxes.
    /// </summary>
    public static class TgaTestModes
    {
        /// <summary>
        /// End-user and lab levels get HiRes but not Mfg.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> NormalTestModeList = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_HiRes, Resources.HiRes),
        };

        /// <summary>
        /// Service, engineering and manufacturing levels get Mfg in place of HiRes.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> ServiceTestModeList = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_Mfg, "Mfg"),
        };

        /// <summary>
        /// GetModeName looks names up here, so it must hold every mode that appears in either list
        /// above.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> AllTestModeList = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_HiRes, Resources.HiRes),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.MTM_Mfg, "Mfg"),
        };

        /// <summary>
        /// Get test mode list, depending on user type.
        /// </summary>
        /// <param name="userLevel">user level</param>
        /// <returns>list for comobox</returns>
        public static List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel)
        {
            // The shared static lists are returned, not copies, so callers must not change them.
            switch (userLevel)
            {
                case ApplicationUserLevel.AUL_INSTRUMENT_SERVICE_ENGINEER:
                case ApplicationUserLevel.AUL_INSTRUMENT_ENGINEER:
                case ApplicationUserLevel.AUL_INSTRUMENT_MANUFACTURING:
                    return ServiceTestModeList;

                case ApplicationUserLevel.AUL_END_USER:
                case ApplicationUserLevel.AUL_INSTRUMENT_BASIC_LAB_USER:
                case ApplicationUserLevel.AUL_INSTRUMENT_ADVANCED_LAB_USER:
                    return NormalTestModeList;
            }
            // Any user level not listed above ends up here.
            throw new Exception("Enum not handled");
        }

        public static string GetModeName(MercuryTestMode mode)
        {
            foreach (var pair in AllTestModeList)
            {
                if (pair.Key == mode)
                {
                    return pair.Value;
                }
            }
            // An unknown mode yields null, unlike TgaTestTypes.GetName, which returns an empty
            // string.
            return null;
        }
    }
}
