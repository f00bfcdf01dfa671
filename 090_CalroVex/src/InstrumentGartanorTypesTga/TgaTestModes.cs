/*
 * Holds three fixed lists that pair test modes with their display strings, and picks among them.
 * GetModeList chooses a list by user level. GetModeName finds a mode's string in the list that
 * holds every mode.
 */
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
        /// Shown to Normal, Limited and Administrator users: it has HiRes but not Mfg.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> NormalTestModeList = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.HiRes, Resources.HiRes),
        };

        /// <summary>
        /// Shown to Service, Engineering and SuperUser users: it has Mfg, whose label is a literal
        /// rather than a resource, but not HiRes.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> ServiceTestModeList = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Mfg, "Mfg"),
        };

        /// <summary>
        /// The union of the two lists above, so GetModeName can name any mode either list offers.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> AllTestModeList = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.HiRes, Resources.HiRes),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Mfg, "Mfg"),
        };

        /// <summary>
        /// Get test mode list, depending on user type.
        /// </summary>
        /// <param name="userLevel">user level</param>
        /// <returns>list for comobox</returns>
        public static List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel)
        {
            // The shared static list itself is returned, not a copy, so a caller that changes it
            // changes what every later caller sees.
            switch (userLevel)
            {
                case ApplicationUserLevel.Service:
                case ApplicationUserLevel.Engineering:
                case ApplicationUserLevel.SuperUser:
                    return ServiceTestModeList;

                case ApplicationUserLevel.Normal:
                case ApplicationUserLevel.Limited:
                case ApplicationUserLevel.Administrator:
                    return NormalTestModeList;
            }
            // Reached only for a user level with no case above, such as an enum value added later.
            throw new Exception("Enum not handled");
        }

        public static string GetModeName(MercuryTestMode mode)
        {
            // Linear scan in list order; the first pair with a matching key wins.
            foreach (var pair in AllTestModeList)
            {
                if (pair.Key == mode)
                {
                    return pair.Value;
                }
            }
            // A mode absent from AllTestModeList yields null, not an empty string.
            return null;
        }
    }
}
