using System;
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System.ComponentModel;

namespace CalroVex.Mercury.General.CalibrationSummary
{
    /// <summary>
    /// Per-location version of the K-cell analysis: each heat flow type maps to values for every
    /// sample location.
    /// </summary>
    public interface IMultiTempCalKCellAnalysis : INotifyPropertyChanged, IWritable, ILegacyFormatReadable, IDisposable
    {
        Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> TempMeasured { get; set; }
        Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> KCellMeasured { get; set; }
        Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> OnsetSlope { get; set; }
        MercuryTemperatureKCellStandard Standard { get; set; }
        bool ApplyTempOffset { get; set; }
        bool ApplyKCell { get; set; }
        Guid ResultFileProcedureGuid { get; set; }
        float LowerTempRange { get; set; }
        float UpperTempRange { get; set; }
        /// <summary>
        /// Read-only view of the measured temperatures, keyed by sample location.
        /// </summary>
        Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper> FirstTempMeasured { get; }
    }

    /// <summary>
    /// Single-location temperature and K-cell analysis that is persisted through IWritable and
    /// legacy reading.
    /// </summary>
    public interface ITempCalKCellAnalysis : INotifyPropertyChanged, IWritable, ILegacyFormatReadable
    {
        /**
         * The temperature measured at the onset of each heat flow curve after calibration.
         */
        Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper> TempMeasured { get; set; }
        /// <summary>
        /// Measured K-cell value for each heat flow type.
        /// </summary>
        Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper> KCellMeasured { get; set; }
        /// <summary>
        /// Onset slope for each heat flow type, used when ApplyKCell is set.
        /// </summary>
        Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper> OnsetSlope { get; set; }

        MercuryTemperatureKCellStandard Standard { get; set; }
        /**
         * Indicates whether to use temperature measure data as an offset in the final indicated TempMeasured calue
         */
        bool ApplyTempOffset { get; set; }
        /**
         * Indicates whether to use the slope values measured to calculate a calNull value for use in the final KCell calculation
         */
        bool ApplyKCell { get; set; }
        /// <summary>
        /// Links the analysis to the procedure of the result file it came from.
        /// </summary>
        Guid ResultFileProcedureGuid { get; set; }
        float SampleSize { get; set; }
        float LowerTempRange { get; set; }
        float UpperTempRange { get; set; }
    }
}
