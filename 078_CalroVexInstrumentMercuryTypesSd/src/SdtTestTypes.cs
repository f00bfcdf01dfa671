// The SDT test type catalogue, written from its caller (TriosMercurySdtInstrument) after the TGA and
// DSC test type catalogues: the procedure types SDTInstrument.GetProcedureOfType builds, grouped by
// the test modes of SdtTestModes, with their display names.
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTypesSdt
{
    /// <summary>
    /// Procedure types offered for each SDT test mode, with their display names. The lists are
    /// returned as shared instances, so callers must not change them.
    /// </summary>
    public static class SdtTestTypes
    {
        /// <summary>
        /// Static fields initialize in the order written, so the base lists must stay above the
        /// combined lists below. Moved after them, Concat would get null and the type would fail to
        /// initialize.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>> TestTypeStandardList =
            new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, Resources.Custom),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardRamp, Resources.Ramp),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardIsothermal, Resources.Isothermal),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCyclic, Resources.Cyclic),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardHeatCoolHeat, Resources.HeatCoolHeat),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardStepwiseIsothermal, Resources.StepwiseIsothermal),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyTemperature, Resources.TemperatureVerification),
            };

        /// <summary>
        /// A type listed here or in another base list also reaches TestTypeAllList, so GetName
        /// finds its display name.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>> TestTypeCalibrationList =
            new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationTemperature, Resources.TemperatureCalibration),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationWeightCalibration, Resources.WeightCalibration),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationDeltaTBaseline, Resources.Baseline),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationHeatFlow, Resources.HeatFlowCalibration),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationRevHeatCapacity, Resources.HeatCapacity),
            };

        private static readonly List<KeyValuePair<MercuryProcedureType, string>> TestTypeModulatedDscList =
            new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedConventional, Resources.ModulatedConventional),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedHeatOnly, Resources.ModulatedHeatOnly),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedQuasiIsothermal, Resources.ModulatedQuasiIsothermal),
            };

        /// <summary>
        /// SdtModulatedHiRes sits with the modulated TGA types, so it is offered under the
        /// Modulated and DSC modes but not under HiRes.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>> TestTypeModulatedTgaList =
            new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedTGConventional, Resources.ModulatedTGConventional),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedTGQuasiIsothermal, Resources.ModulatedTGQuasi),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.SdtModulatedHiRes, Resources.ModulatedHiResTGA),
            };

        /// <summary>
        /// Three modulated DSC types, then three modulated TGA types: six entries.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>> TestTypeModulatedList =
            TestTypeModulatedDscList.Concat(TestTypeModulatedTgaList).ToList();

        private static readonly List<KeyValuePair<MercuryProcedureType, string>> TestTypeHiResList =
            new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.HiResDynamic, Resources.HiResDynamic),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.HiResConstantReactionRate, Resources.HiResConstantReaction),
            };

        /// <summary>
        /// The tests of single sampling mode (DSC mode): every type but the modulated DSC ones.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>> TestTypeDscList =
            TestTypeStandardList.Concat(TestTypeCalibrationList).Concat(TestTypeModulatedTgaList).Concat(TestTypeHiResList).ToList();

        /// <summary>
        /// All twenty types in order: Standard 7, Calibration 5, modulated 6, HiRes 2. The DSC list
        /// holds no type missing here, so every type GetFilteredList offers has a name from
        /// GetName.
        /// </summary>
        private static readonly List<KeyValuePair<MercuryProcedureType, string>> TestTypeAllList =
            TestTypeStandardList.Concat(TestTypeCalibrationList).Concat(TestTypeModulatedList).Concat(TestTypeHiResList).ToList();

        /// <summary>
        /// The procedure choices offered for a test mode; the user level does not change them.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> GetFilteredList(MercuryTestMode mode, ApplicationUserLevel userLevel)
        {
            // Each of the eight handled modes returns a list instance, not a copy. Any other mode
            // value throws.
            switch (mode)
            {
                case MercuryTestMode.Standard:
                    return TestTypeStandardList;
                case MercuryTestMode.Calibration:
                    return TestTypeCalibrationList;
                case MercuryTestMode.Modulated:
                    return TestTypeModulatedList;
                case MercuryTestMode.HiRes:
                    return TestTypeHiResList;
                // DSC mode gives 17 types: everything except the three modulated DSC ones, which
                // MODULATED_DSC mode gets on its own.
                case MercuryTestMode.DSC:
                    return TestTypeDscList;
                case MercuryTestMode.MODULATED_DSC:
                    return TestTypeModulatedDscList;
                case MercuryTestMode.Mfg:
                case MercuryTestMode.None:
                    // Mfg and None get the same full list instance that GetAllTypes returns.
                    return TestTypeAllList;
                default:
                    throw new Exception("Enum not handled");
            }
        }

        public static List<KeyValuePair<MercuryProcedureType, string>> GetAllTypes()
        {
            return TestTypeAllList;
        }

        /// <summary>
        /// The display name of a type; an unknown type gives an empty string.
        /// </summary>
        public static string GetName(MercuryProcedureType procedure)
        {
            // Linear search of the 20 entries; no type appears twice, so the first match is the
            // only one.
            foreach (var item in TestTypeAllList)
            {
                if (item.Key == procedure)
                {
                    return item.Value;
                }
            }
            return "";
        }
    }
}
