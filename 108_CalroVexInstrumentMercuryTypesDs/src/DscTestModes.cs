/*
 * Keeps fixed lists that pair each test mode with its display text. GetModeList picks a list based
 * on the user level. GetModeName looks up a mode's text in the complete list.
 */
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTypesDsc
{
    public static class DscTestModes
    {
        /// <summary>
        /// Standard, Calibration and Modulated. These are returned for the Administrator, Normal
        /// and Limited levels.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> NormalTestModeList = new List<KeyValuePair<MercuryTestMode, string>> 
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated)
        };

        /// <summary>
        /// Adds Mfg to the normal modes. Its text is the literal "Mfg", not a resource string.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> ServiceTestModeList = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Mfg, "Mfg")
        };

        /// <summary>
        /// Holds the same four pairs as the service list. It is the list GetModeName searches.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> AllTestModeList = new List<KeyValuePair<MercuryTestMode, string>> 
        {      
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Mfg, "Mfg")
        };

        /// <summary>
        /// Contains Standard and Calibration only, without Modulated.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> NormalNonModulated = new List<KeyValuePair<MercuryTestMode, string>>
        {     
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration)
        };

        /// <summary>
        /// Returns the shared static list objects themselves, so a caller that modifies the
        /// returned list changes it for every later caller. The result depends only on userLevel.
        /// </summary>
        public static List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel, MercuryHeatFlowType heatFlow)
        {
            switch (userLevel)
            {
                case ApplicationUserLevel.SuperUser:
                case ApplicationUserLevel.Service:
                case ApplicationUserLevel.Engineering:
                    return ServiceTestModeList;

                case ApplicationUserLevel.Administrator:
                case ApplicationUserLevel.Normal:
                case ApplicationUserLevel.Limited:
                    {
                        return NormalTestModeList;
                    }

                default:
                    break;
            }

            // Reached only when userLevel is not one of the six levels listed above.
            throw new System.Exception("Enum not handled");
        }

        public static string GetModeName(MercuryTestMode mode)
        {
            // Linear scan in which the first matching key wins. For example, Mfg yields "Mfg" and
            // Modulated yields Resources.Modulated.
            foreach (KeyValuePair<MercuryTestMode, string> var in AllTestModeList)
            {
                if (var.Key == mode)
                {
                    return var.Value;
                }
            }

            // Returned for any mode that is not in AllTestModeList.
            return null;
        }
    }
}
