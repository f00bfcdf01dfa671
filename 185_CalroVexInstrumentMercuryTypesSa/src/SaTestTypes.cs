/*
 * Pairs the SA procedure types with their display names. Three static lists are built once, at
 * type initialization: a standard list, an empty calibration list, and a private list of all types
 * that holds the same eight pairs as the standard list. GetAllTypes hands out that private list
 * itself, and GetName searches it. Anything a caller adds to or removes from the returned list
 * therefore changes what GetName finds.
 */
using System.Collections.Generic;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSa
{
    /// <summary>
    /// The display strings are read from Resources once, when the class is first initialized, and
    /// stored in the lists. Later changes to what those resource properties return do not reach the
    /// existing pairs. The lists are public static fields without readonly, so any code can replace
    /// or edit them.
    /// </summary>
    public static class SaTestTypes
    {
        /// <summary>
        /// The standard test types
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeStandardList = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.HumidityRamp, Resources.HumidityRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsohumeStep, Resources.IsohumeStepTemplate),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsohumeRamp, Resources.IsohumeRampTemplate),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.SorptionIsothermSA, Resources.SorptionIsotherm),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.AdsorptionDesorptionSA, Resources.AdsorptionDesorption),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.SaltDeliquescence, Resources.SaltDeliquescence),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.HumidityVerificationSA, Resources.HumidityVerification)
        };

        /// <summary>
        /// The calibration test types
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeCalibrationList = new List<KeyValuePair<MercuryProcedureType, string>>()
        {

        };

        /// <summary>
        /// A list of all known test types
        /// </summary>
        private static List<KeyValuePair<MercuryProcedureType, string>> AllTestTypesList = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.HumidityRamp, Resources.HumidityRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsohumeStep, Resources.IsohumeStepTemplate),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsohumeRamp, Resources.IsohumeRampTemplate),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.SorptionIsothermSA, Resources.SorptionIsotherm),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.AdsorptionDesorptionSA, Resources.AdsorptionDesorption),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.SaltDeliquescence, Resources.SaltDeliquescence),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.HumidityVerificationSA, Resources.HumidityVerification)
        };

        public static List<KeyValuePair<MercuryProcedureType, string>> GetAllTypes()
        {
            return AllTestTypesList;
        }

        public static string GetName(MercuryProcedureType procedure)
        {
            // The scan runs in list order, so with duplicate keys the first pair wins; for
            // example, HumidityRamp returns Resources.HumidityRamp.
            foreach (KeyValuePair<MercuryProcedureType, string> kvp in AllTestTypesList)
            {
                if (kvp.Key == procedure)
                {
                    return kvp.Value;
                }
            }

            // Reached only when no pair has the procedure as its key, such as any
            // MercuryProcedureType outside the eight listed.
            return "";
        }
    }
}
