/*
 * Holds fixed tables that pair TGA procedure types with display names from the resource strings,
 * one table per test mode plus a combined table. GetFilteredList chooses a table from the test
 * mode and, for the None mode only, the user level. GetName finds a procedure's name in the
 * combined table. A second class keeps a pan type list that starts empty and is filled elsewhere,
 * and looks up a pan's description in it.
 */
namespace CalroVex.InstrumentMercuryTypesTga
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
    using CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga;
    using CalroVex.ThermalResources.Properties;

    /// <summary>
    /// All tables are public or private static lists built once when the type is first used, and
    /// every caller reads the same instances.
    /// </summary>
    public static class TgaTestTypes
    {
        #region Static Fields

        /// <summary>
        /// Standard mode has six entries, ending with the bulb check procedure.
        /// </summary>
        static public List<KeyValuePair<MercuryProcedureType, string>> TestTypeStandardList =
            new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom,
                    Resources.Custom),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardTGRamp,
                    Resources.Ramp),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardHeatHold,
                    Resources.HeatAndHold),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyCurie,
                    Resources.TemperatureVerification),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardStepwiseIsothermal,
                    Resources.StepwiseIsothermal),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.BulbCheck,
                    Resources.IRBulbCheckTabName),
            };


        /// <summary>
        /// Calibration mode offers only the Curie temperature calibration and the DTA signal setup.
        /// </summary>
        static public List<KeyValuePair<MercuryProcedureType, string>> TestTypeCalibrationList =
            new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationCurie,
                    Resources.TemperatureCalibration),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationTgaDta,
                    Resources.DTASignalSetup),
            };

        static public List<KeyValuePair<MercuryProcedureType, string>> TestTypeModulatedList =
            new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedStandard,
                    Resources.StandardModulation),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedHiRes,
                    Resources.ModulatedHiRes),
            };

        static public List<KeyValuePair<MercuryProcedureType, string>> TestTypeHiResList =
            new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(
                    MercuryProcedureType.HiResConstantReactionRate, Resources.HiResConstantReaction),
                new KeyValuePair<MercuryProcedureType, string>(
                    MercuryProcedureType.HiResDynamic, Resources.HiResDynamic),
            };

        /// <summary>
        /// Only the magnet calibration is in the manufacturing table. GetFilteredList also appends
        /// it to the None-mode list for users at Service level or below.
        /// </summary>
        static public List<KeyValuePair<MercuryProcedureType, string>> TestTypeMfgList =
            new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(
                    MercuryProcedureType.CalibrationMagnet, Resources.MagnetTemperatureCalibration)
            };

        /// <summary>
        /// Used by GetName and GetAllTypes. It holds the 13 entries of the five mode tables (6 + 2
        /// + 2 + 2 + 1), so every procedure offered in any mode has a name here.
        /// </summary>
        private static List<KeyValuePair<MercuryProcedureType, string>> AllTestTypesList =
            new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom, Resources.Custom),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardTGRamp,
                    Resources.Ramp),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardHeatHold,
                    Resources.HeatAndHold),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyCurie,
                    Resources.TemperatureVerification),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardStepwiseIsothermal,
                    Resources.StepwiseIsothermal),
                new KeyValuePair<MercuryProcedureType, string>(
                    MercuryProcedureType.HiResConstantReactionRate, Resources.HiResConstantReaction),
                new KeyValuePair<MercuryProcedureType, string>(
                    MercuryProcedureType.HiResDynamic, Resources.HiResDynamic),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationCurie,
                    Resources.TemperatureCalibration),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.CalibrationTgaDta,
                    Resources.DTASignalSetup),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedStandard,
                    Resources.StandardModulation),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedHiRes,
                    Resources.ModulatedHiRes),
                new KeyValuePair<MercuryProcedureType, string>(
                    MercuryProcedureType.CalibrationMagnet, Resources.MagnetTemperatureCalibration),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.BulbCheck,
                    Resources.IRBulbCheckTabName),
            };

        /// <summary>
        /// Ten entries used when no mode is chosen. It covers the standard, HiRes and modulated
        /// procedures but not the two calibration procedures or the magnet calibration.
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypeNoModes =
            new List<KeyValuePair<MercuryProcedureType, string>>
            {
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardCustom,
                    Resources.Custom),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardVerifyCurie,
                    Resources.TemperatureVerification),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardHeatHold,
                    Resources.HeatAndHold),
                new KeyValuePair<MercuryProcedureType, string>(
                    MercuryProcedureType.HiResConstantReactionRate, Resources.HiResConstantReaction),
                new KeyValuePair<MercuryProcedureType, string>(
                    MercuryProcedureType.HiResDynamic, Resources.HiResDynamic),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardTGRamp,
                    Resources.Ramp),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.StandardStepwiseIsothermal,
                    Resources.StepwiseIsothermal),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedStandard,
                    Resources.StandardModulation),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.ModulatedHiRes,
                    Resources.ModulatedHiRes),
                new KeyValuePair<MercuryProcedureType, string>(MercuryProcedureType.BulbCheck,
                     Resources.IRBulbCheckTabName),
            };

        #endregion  Static Fields

        #region Public Methods

        //Getting the mode will decide what list you get
        static public List<KeyValuePair<MercuryProcedureType, string>> GetFilteredList(MercuryTestMode mode, ApplicationUserLevel userLevel)
        {
            // For every mode except None, the shared static table is returned itself, not a copy,
            // so a caller that changes it changes what later calls see.
            switch (mode)
            {
                case (MercuryTestMode.Standard):
                    return TestTypeStandardList;
                case (MercuryTestMode.Calibration):
                    return TestTypeCalibrationList;
                case (MercuryTestMode.Modulated):
                    return TestTypeModulatedList;
                case (MercuryTestMode.Mfg):
                    return TestTypeMfgList;
                case (MercuryTestMode.HiRes):
                    return TestTypeHiResList;
                case (MercuryTestMode.None):
                    // This compares the enum's underlying values, so it depends on how
                    // ApplicationUserLevel is ordered. Levels at or below Service get the ten
                    // no-mode entries plus the magnet calibration, 11 in all.
                    if (userLevel <= ApplicationUserLevel.Service)
                    {
                        // all the Tga Modes & the Tga Manufacturing
                        var list = new List<KeyValuePair<MercuryProcedureType, string>>(TestTypeNoModes);
                        // The copy made just above is what gets extended, so TestTypeNoModes
                        // itself keeps its ten entries.
                        list.AddRange(TestTypeMfgList);
                        return list;
                    }

                    // filter out items that would not be available for all modes (like Heat and Hold)
                    return new List<KeyValuePair<MercuryProcedureType, string>>(TestTypeNoModes);
            }

            // Reached for any MercuryTestMode value that has no case above.
            throw new Exception("Enum not handled");
        }
        /// <summary>
        /// Returns all of the types
        /// </summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> GetAllTypes()
        {
            // This returns the private table itself, so a change made through the returned list
            // also changes what GetName finds.
            return AllTestTypesList;
        }

        /// <summary>
        /// This is a linear search of the combined table. If a procedure appeared twice, the first
        /// name would be returned.
        /// </summary>
        static public string GetName(MercuryProcedureType procedure)
        {
            // see if this is something we support
            foreach (var keysValue in AllTestTypesList)
            {
                // Enum equality, so only procedures listed in AllTestTypesList ever match.
                if (keysValue.Key == procedure)
                {
                    return keysValue.Value;
                }
            }

            // not valid
            return string.Empty;
        }
    }

    #endregion Public Methods
    
    /// <summary>
    /// Lookups depend on TgaPanTypeList having been filled first, because nothing here adds to it.
    /// </summary>
    public static class TgaPanTypes
    {
        #region Static Fields

        /// <summary>
        /// Starts empty, so GetName returns null until pan types are added.
        /// </summary>
        public static List<MercuryPanType> TgaPanTypeList = new List<MercuryPanType>();
        #endregion  Static Fields

        #region Public Methods

        public static string GetName(MercuryPanTypesEnum panType)
        {
            // Returns the first match's UserDescription. If no pan has that type, FirstOrDefault
            // gives null, not an empty string.
            return TgaPanTypeList.Where(pan => pan.PanType == panType)
                .Select(pan => pan.UserDescription)
                .FirstOrDefault();
        }

        #endregion Public Methods
    }
}
