/*
 * Maps each CalibrationTypes enum value to the matching CalibrationType keyword of the legacy tri
 * file format. A code value can then be written or looked up as a file keyword. The table is built
 * once, when the class is first used, and is exposed only through a read-only interface.
 */
using System.Collections.Generic;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Holds 31 pairs, one per listed enum member. A member without an entry has no keyword here.
    /// </summary>
    public static class CalibrationTypesToKeyword
    {

        /// <summary>
        /// The collection initializer calls Add, so a duplicated key would throw while the type
        /// initializes and make the class unusable. Indexing with an absent key throws
        /// KeyNotFoundException. Callers unsure of coverage should use TryGetValue.
        /// </summary>
        public static readonly IReadOnlyDictionary<CalibrationTypes, Keyword> Mapping = new Dictionary<CalibrationTypes, Keyword>()
        {
            {CalibrationTypes.Tzero, CalibrationType.Tzero},
            {CalibrationTypes.T1, CalibrationType.T1},
            {CalibrationTypes.KCell, CalibrationType.KCell},
            {CalibrationTypes.Temperature, CalibrationType.Temperature},
            {CalibrationTypes.DirectCp, CalibrationType.DirectCp},
            {CalibrationTypes.RevCp, CalibrationType.RevCp},
            {CalibrationTypes.Weight, CalibrationType.Weight},
            {CalibrationTypes.Curie, CalibrationType.Curie},
            {CalibrationTypes.HeatFlow, CalibrationType.HeatFlow},
            {CalibrationTypes.Baseline, CalibrationType.Baseline},
            {CalibrationTypes.None, CalibrationType.None},
            {CalibrationTypes.Ecal, CalibrationType.Ecal},
            {CalibrationTypes.RoomTemperature, CalibrationType.RoomTemperature},
            {CalibrationTypes.MagnetTemperature, CalibrationType.MagnetTemperature},
            {CalibrationTypes.GDM, CalibrationType.GDM},
            {CalibrationTypes.CalibrationTgaDta, CalibrationType.CalibrationTgaDta},
            {CalibrationTypes.DualWeight, CalibrationType.DualWeight},
            {CalibrationTypes.DualDeltaT, CalibrationType.DualDeltaT},
            {CalibrationTypes.PressureCell, CalibrationType.PressureCell},
            {CalibrationTypes.ExtEcal, CalibrationType.ExtEcal},
            {CalibrationTypes.ForceCal, CalibrationType.ForceCal},
            {CalibrationTypes.ProbeCal, CalibrationType.ProbeCal},
            {CalibrationTypes.PhaseCal, CalibrationType.PhaseCal},
            {CalibrationTypes.CTE, CalibrationType.CTE},
            {CalibrationTypes.OscillatoryCal, CalibrationType.OscillatoryCal},
            {CalibrationTypes.MTMACTE, CalibrationType.MTMACTE},
            {CalibrationTypes.StageMotor, CalibrationType.StageMotor},
            {CalibrationTypes.PurgeRingFlow, CalibrationType.PurgeRingFlow},
            {CalibrationTypes.TopPlateTemperature, CalibrationType.TopPlateTemperature},
            {CalibrationTypes.HumidityVerification, CalibrationType.HumidityVerification},
            {CalibrationTypes.IsothermalKCell, CalibrationType.IsothermalKCell}

        };
    }
}
