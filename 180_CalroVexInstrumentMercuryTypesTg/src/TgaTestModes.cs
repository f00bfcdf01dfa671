/*
 * Holds three tables that pair TGA test modes with display names, and chooses one by user level.
 * Service-level users get a table that has Mfg but no HiRes. The other levels get one with HiRes
 * but no Mfg. GetModeName looks up a mode's name in the full table.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTypesTga
{
    using System;
    using CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga;
    using ThermalResources.Properties;

    /// <summary>
    /// Test modes for the TGA
    /// </summary>
    static public class TgaTestModes
    {
        static public List<KeyValuePair<MercuryTestMode, string>> NormalTestModeList =
            new List<KeyValuePair<MercuryTestMode, string>>
            {
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.HiRes, Resources.HiRes),
            };

        /// <summary>
        /// The Mfg label is the literal "Mfg" and is not read from the resources.
        /// </summary>
        static public List<KeyValuePair<MercuryTestMode, string>> ServiceTestModeList =
            new List<KeyValuePair<MercuryTestMode, string>>
            {
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Mfg, "Mfg"),
            };

        /// <summary>
        /// This is the union of the other two tables: all five modes, each listed once.
        /// </summary>
        static public List<KeyValuePair<MercuryTestMode, string>> AllTestModeList =
            new List<KeyValuePair<MercuryTestMode, string>>
            {
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Standard, Resources.Standard),
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Calibration, Resources.Calibration),
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Modulated, Resources.Modulated),
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.HiRes, Resources.HiRes),
                new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.Mfg, "Mfg"),
            };

        /// <summary>
        /// Each listed user level is named explicitly, so a new ApplicationUserLevel value falls
        /// through to the exception until a case is added for it.
        /// </summary>
        static public List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel)
        {
            switch (userLevel)
            {
                case (ApplicationUserLevel.SuperUser):
                case (ApplicationUserLevel.Engineering):
                case (ApplicationUserLevel.Service):
                    // Returned by reference, like NormalTestModeList below, so callers share and
                    // can change the static table.
                    return ServiceTestModeList;
                case (ApplicationUserLevel.Administrator):
                case (ApplicationUserLevel.Normal):
                case (ApplicationUserLevel.Limited):
                    return NormalTestModeList;
            }

            throw new Exception("Enum not handled");
        }

        /// <summary>
        /// A linear search of AllTestModeList. Unlike TgaTestTypes.GetName, it returns null, not an
        /// empty string, when the mode is not listed.
        /// </summary>
        static public string GetModeName(MercuryTestMode mode)
        {
            // see if this is something we support
            foreach (var keysValue in AllTestModeList)
            {
                if (keysValue.Key == mode)
                {
                    return keysValue.Value;
                }
            }

            // not valid
            return null;
        }
    }
}
