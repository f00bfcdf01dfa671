using System;
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System.ComponentModel;

namespace CalroVex.Mercury.General.CalibrationSummary
{
    /**
     * The schema and supporting classes for persisting a temperature calibration.
     * This is the model that is traded while the left room Temp Cal UI is manipulated.
     */
    public interface ITempCalRuboAnalysis : INotifyPropertyChanged, IWritable, ILegacyFormatReadable
    {
        /**
         * Key: Pressure
         * Value: Curie zone results
         */
        Dictionary<float, CurieTransitionInfo> PressureSettingToMeasuredCurie { get; set; }
        /// <summary>
        /// Reference standard the measured Curie transitions are compared with.
        /// </summary>
        MercuryRuboTemperatureStandard Standard { get; set; }
        /// <summary>
        /// Whether the measured Curie offsets are applied to the temperature calibration.
        /// </summary>
        bool ApplyCurieOffset { get; set; }
        Guid ResultFileProcedureGuid { get; set; }
        float SampleSize { get; set; }
        float LowerTempRange { get; set; }
        float UpperTempRange { get; set; }
    }
}
