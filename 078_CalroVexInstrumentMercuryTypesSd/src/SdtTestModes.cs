using System;
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTypesSdt
{
    /// <summary>
    /// SDT test modes paired with display names, and the list each user level may choose from.
    /// The same modes and levels as the other Mercury instruments (TmaTestModes).
    /// </summary>
    public static class SdtTestModes
    {
        private static readonly List<KeyValuePair<MercuryTestMode, string>> NormalTestModeList = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.HiRes, Resources.HiRes)
        };

        private static readonly List<KeyValuePair<MercuryTestMode, string>> ServiceTestModeList = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.HiRes, Resources.HiRes),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Mfg, "Mfg"),
        };

        /// <summary>
        /// Every mode either list holds.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> AllTestModeList = new List<KeyValuePair<MercuryTestMode, string>>(ServiceTestModeList);

        /// <summary>
        /// Service level and above get the service list (with Mfg); the other known levels get
        /// the normal list.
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
    }
}
