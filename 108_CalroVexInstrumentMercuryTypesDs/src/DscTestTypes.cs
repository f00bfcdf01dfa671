/*
 * Maps instrument test modes to lists of procedure types paired with display names, and answers
 * name and category lookups over those lists. GetFilteredList picks one static list by mode, or
 * for mode None builds a larger list when the user level allows it. GetAllTypes and GetName work
 * over the private full list, and GetName also falls back to the coin-cell additions.
 * IsCalibrationOrVerficiation combines membership in the calibration list with a fixed set of
 * extra types. The lists are static fields built once by their initializers, and every list handed
 * out is that shared instance, except the one built for mode None at Engineering level or below.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc
{
    public static class DscTestTypes
    {
        /// <summary>
        /// Returns the procedure list for a test mode; for None the result also depends on
        /// userLevel. Except for the list built under None, the returned object is the shared
        /// static field itself, so adding to or removing from it changes what every later call and
        /// every other reader of that field sees.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> GetFilteredList
        (
            MercuryTestMode mode,
            ApplicationUserLevel userLevel
        )
        {
            switch ( mode )
            {
                case MercuryTestMode.Standard:
                    return TestTypeStandardList;

                case MercuryTestMode.Calibration:
                    return TestTypeCalibrationList;

                case MercuryTestMode.T1Calibration:
                    return TestTypeT1CalibrationList;

                case MercuryTestMode.Modulated:
                    return TestTypeModulatedList;

                case MercuryTestMode.Mfg:
                    return TestTypeMfgList;

                case MercuryTestMode.None:
                    // The test compares enum values, so any level whose value is at most
                    // Engineering's gets the extended list; higher values get only
                    // TestTypeNoModes.
                    if ( userLevel <= ApplicationUserLevel.Engineering )
                    {
                        // Copying first keeps the shared TestTypeNoModes untouched by the AddRange
                        // and Add below. The result holds 12 + 2 + 1 = 15 entries in that order:
                        // the no-mode types, the two Mfg types, then CalibrationTemperature.
                        List<KeyValuePair<MercuryProcedureType, string>> list = new List<KeyValuePair<MercuryProcedureType, string>>(TestTypeNoModes);
                        list.AddRange(TestTypeMfgList);
                        // Within this method CalibrationTemperature is the only calibration type
                        // added to the None list; the other calibration types come back only for
                        // the Calibration and T1Calibration modes.
                        list.Add(new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationTemperature, Resources.Temperature));
                        return list;
                    }
                    else
                    {
                        return TestTypeNoModes;
                    }

                // Any mode value not listed above, such as an integer cast to the enum, ends in
                // this exception rather than an empty list.
                default:
                    throw new Exception("Enum not handled");
            }
        }

        /// <summary>
        /// Hands out the private full list itself, so callers get the same instance on each call
        /// and share any change made to it.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> GetAllTypes()
        {
            return TestTypeUserList;
        }

        /// <summary>
        /// Finds a display name by first match in a fixed order: the IsothermalCoinCell special
        /// case, then TestTypeUserList, then TestTypeStandardCoinCellAdditions, ending with an
        /// empty string when nothing matches. Because TestTypeUserList lists CalibrationT1 twice,
        /// the first entry wins and CalibrationT1 yields Resources.T1HeatFlow, never
        /// Resources.T1Calibration; StandardVerifyHeatFlow yields Resources.Baseline.
        /// </summary>
        public static string GetName(MercuryProcedureType procedure)
        {
            // This check runs before either list is searched, so IsothermalCoinCell yields
            // Resources.Isothermal even though TestTypeStandardCoinCellAdditions pairs it with
            // Resources.IsothermalCoinCell.
            if (procedure == MercuryProcedureType.IsothermalCoinCell) return Resources.Isothermal;

            foreach (var item in TestTypeUserList)
            {
                if (item.Key == procedure)
                {
                    return item.Value;
                }
            }

            // Only types absent from TestTypeUserList reach this loop, which leaves
            // TemperatureRamp and IsothermalToRamp, since IsothermalCoinCell already returned
            // above.
            foreach (var item in TestTypeStandardCoinCellAdditions)
            {
                if (item.Key == procedure)
                {
                    return item.Value;
                }
            }

            // Callers get an empty string, not null or an exception, for a type with no entry in
            // either list.
            return "";
        }

        /// <summary>
        /// Returns true when the type is in TestTypeCalibrationList or is one of the five types
        /// named below. For example CalibrationTzero is true through the list, MfgBaselineCycle is
        /// true through the explicit check, and StandardRamp is false.
        /// </summary>
        public static bool IsCalibrationOrVerficiation(MercuryProcedureType type)
        {
            // The lookup scans the public TestTypeCalibrationList field, so any change made to
            // that list also changes what counts as calibration here.
            if (TestTypeCalibrationList.Any(x => x.Key == type))
            {
                return true;
            }

            if (type == MercuryProcedureType.StandardVerifyTemperature
            || type == MercuryProcedureType.StandardVerifyCellConstant
            || type == MercuryProcedureType.StandardVerifyHeatFlow
            || type == MercuryProcedureType.MfgBaselineCycle
            || type == MercuryProcedureType.CalibrationIsothermalKCell)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Standard-mode choices, eight entries; unlike TestTypeNoModes it has no
        /// StandardIsothermal entry.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeStandardList
        = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCellConditioning, Resources.CellConditioning),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCyclic, Resources.Cyclic),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardHeatCoolHeat, Resources.HeatCoolHeat),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardRamp, Resources.Ramp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyCellConstant, Resources.VerifyCellConstant),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyTemperature, Resources.VerifyTemperature),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyHeatFlow, Resources.VerifyHeatFlow)
        };

        /// <summary>
        /// Within this class only GetName reads it; GetFilteredList never returns these types.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeStandardCoinCellAdditions
        = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.TemperatureRamp, Resources.TemperatureRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsothermalToRamp, Resources.IsothermalToRamp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.IsothermalCoinCell, Resources.IsothermalCoinCell),
        };
        /// <summary>
        /// Returned for Calibration mode and also consulted by IsCalibrationOrVerficiation, so
        /// editing it changes both the offered list and that classification.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeCalibrationList
        = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationTzero, Resources.Tzero),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationTemperature, Resources.Temperature),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationCellConstant, Resources.CellConstant),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationStdHeatCapacity, Resources.HeatCapacity),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationRevHeatCapacity, Resources.RevHeatCapacity),
        };

        /// <summary>
        /// Returned for T1Calibration mode; compared with TestTypeCalibrationList it has
        /// CalibrationT1 in place of CalibrationTzero and no CalibrationStdHeatCapacity.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeT1CalibrationList
        = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationT1, Resources.T1Calibration),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationTemperature, Resources.Temperature),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationCellConstant, Resources.CellConstant),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationRevHeatCapacity, Resources.RevHeatCapacity),
        };

        /// <summary>
        /// Returned for Modulated mode; ModulatedCustom appears here but not in TestTypeNoModes.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeModulatedList
        = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedCustom, Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedConventional, Resources.ModulatedConventional),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedHeatOnly, Resources.ModulatedHeatOnly),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedQuasiIsothermal, Resources.ModulatedQuasiIsothermal),
        };

        /// <summary>
        /// Names here are literal strings rather than resource lookups, so they stay the same
        /// whatever resources are loaded. Returned for Mfg mode and appended to the extended None
        /// list.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeMfgList
        = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MfgBaselineCycle, @"MfgBaselineCycle"),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MfgStabilization, @"MfgStabilization"),
        };

        /// <summary>
        /// Returned as is for mode None at user levels above Engineering, and copied as the first
        /// twelve entries of the extended list at or below it.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeNoModes
        = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCellConditioning, Resources.CellConditioning),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCyclic, Resources.Cyclic),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardHeatCoolHeat, Resources.HeatCoolHeat),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardIsothermal, Resources.Isothermal),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardRamp, Resources.Ramp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyCellConstant, Resources.VerifyCellConstant),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyTemperature, Resources.VerifyTemperature),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyHeatFlow, Resources.VerifyHeatFlow),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedConventional, Resources.ModulatedConventional),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedHeatOnly, Resources.ModulatedHeatOnly),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedQuasiIsothermal, Resources.ModulatedQuasiIsothermal),
        };

        /// <summary>
        /// The full set behind GetAllTypes and GetName; order matters because GetName returns the
        /// first match. It holds 23 entries, with CalibrationT1 appearing twice under different
        /// names.
        /// </summary>
        private static List<KeyValuePair<MercuryProcedureType, string>> TestTypeUserList
        = new List<KeyValuePair<MercuryProcedureType, string>>()
        {
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCellConditioning, Resources.CellConditioning),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCyclic, Resources.Cyclic),

            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MfgBaselineCycle, @"MfgBaselineCycle"),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.MfgStabilization, @"MfgStabilization"),

            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardHeatCoolHeat, Resources.HeatCoolHeat),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardIsothermal, Resources.Isothermal),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardRamp, Resources.Ramp),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyCellConstant, Resources.VerifyCellConstant),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyTemperature, Resources.VerifyTemperature),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyHeatFlow, Resources.Baseline),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationTzero, Resources.Tzero),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationT1, Resources.T1HeatFlow),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationTemperature, Resources.Temperature),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationCellConstant, Resources.CellConstant),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationStdHeatCapacity, Resources.HeatCapacity),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationRevHeatCapacity, Resources.RevHeatCapacity),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationIsothermalKCell, Resources.IsothermalCellConstant),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationT1, Resources.T1Calibration),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedCustom, Resources.Custom),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedConventional, Resources.ModulatedConventional),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedHeatOnly, Resources.ModulatedHeatOnly),
            new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedQuasiIsothermal, Resources.ModulatedQuasiIsothermal),
        };
    }
}
