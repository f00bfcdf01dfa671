/*
 * Declares the data contracts for TMA calibration summaries. ITmaCalData adds the probe type to
 * the shared summary base. ITmaCTECalData and ITmaTempCalData extend it with their input analyses
 * and a FillResponseWithAverageApplied method that returns an analysis list. ITMATempCalAnalysis
 * and ICTECalAnalysis describe single analysis entries that raise property-change notifications,
 * and IMTMACTECalAnalysis adds a further measured CTE value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using ICloneable = System.ICloneable;

namespace CalroVex.InstrumentTriosTma.CalibrationSummaryTma
{
    public interface ITmaCalData : ICalibrationSummaryBase
    {
        ProbeTypeEnum ProbeType { get; }
    }

    public interface ITmaCTECalData : ITmaCalData
    {
        List<CTECalAnalysis> CTEInputAnalysis { get; }

        List<CTECalAnalysis> FillResponseWithAverageApplied();

        float Amplitude { get; }
        float Period { get; }
    }

    public interface ITmaTempCalData : ITmaCalData
    {
        /// <summary>
        /// Temperature analyses grouped by standard. One standard can hold several analyses, and
        /// the setter lets the whole map be replaced.
        /// </summary>
        Dictionary<DefaultStandardsEnum, List<TMATempCalAnalysis>> TemperatureInputAnalysis { get; set; }
        List<TMATempCalAnalysis> FillResponseWithAverageApplied();
    }


    public interface ITMATempCalAnalysis : INotifyPropertyChanged, IWritable, ILegacyFormatReadable
    {
        // Generic members
        float TempMeasured { get; set; }
        float OnsetSlope { get; set; }
        MercuryTemperatureKCellStandard Standard { get; set; }
        bool ApplyTempOffset { get; set; }
        /// <summary>
        /// Ties the entry to a results-file procedure by its Guid.
        /// </summary>
        System.Guid ResultFileProcedureGuid { get; set; }
        float LowerTempRange { get; set; }
        float UpperTempRange { get; set; }
     }

    public interface ICTECalAnalysis : INotifyPropertyChanged, IWritable, ILegacyFormatReadable
    {
        // Generic members
        double CTEConstant { get; set; }
        double MeasuredCTE { get; set; }
        MercuryCTEStandard Standard { get; set; }
        bool ApplyCTEConstant { get; set; }
        System.Guid ResultFileProcedureGuid { get; set; }
        float LowerAnalysisLimit { get; set; }
        float UpperAnalysisLimit { get; set; }
        float SingleAnalysisLimit { get; set; }

    }

    public interface IMTMACTECalAnalysis : ICTECalAnalysis
    {
        double MeasuredMTMACte { get; set; }

    }

    public enum AnalysisType
    {
        AlphaAtX1,
        AlphaAtX1ToX2,
        AlphaFitAtX1ToX2
    }
}
