/*
 * Holds the test modes offered for this instrument, each paired with its display label, and picks
 * which list a user sees from their access level. GetModeList returns one of two shared lists
 * depending on the level. GetModeName looks up a mode's label in AllTestModeList, which contains
 * every mode named in the other two lists. The labels are read from Resources once, when the
 * static fields are initialized, except the Mfg entry, which uses fixed text.
 */
using System;
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTypesTma
{
    public static class TmaTestModes
    {
        /// <summary>
        /// These fields are public and not readonly, and GetModeList returns them directly, so any
        /// change a caller makes to a returned list is seen by every later caller.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> NormalTestModeList = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.HiRes, Resources.HiRes)
        };

        public static List<KeyValuePair<MercuryTestMode, string>> ServiceTestModeList = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Mfg, "Mfg"),
        };

        public static List<KeyValuePair<MercuryTestMode, string>> AllTestModeList = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.HiRes, Resources.HiRes),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Mfg, "Mfg"),
        };


        /// <summary>
        /// Service, Engineering and SuperUser get ServiceTestModeList, which adds Mfg but leaves
        /// out HiRes. Administrator, Normal and Limited get NormalTestModeList. Any other level
        /// value throws.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel)
        {
            switch (userLevel)
            {
                case ApplicationUserLevel.SuperUser:
                case ApplicationUserLevel.Engineering:
                case ApplicationUserLevel.Service:
                    return ServiceTestModeList;
                case ApplicationUserLevel.Administrator:
                case ApplicationUserLevel.Normal:
                case ApplicationUserLevel.Limited:
                    return NormalTestModeList;
            }

            throw new Exception("Enum not handled");
        }
        /// <summary>
        /// Searches the list in order and returns the label of the first entry whose key matches,
        /// or null when the mode is not in AllTestModeList.
        /// </summary>
        public static string GetModeName(MercuryTestMode mode)
        {
            foreach (var item in AllTestModeList)
            {
                if (item.Key == mode)
                    return item.Value;
            }
            return null;
        }
    }
}
