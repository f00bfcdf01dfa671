namespace CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI
{
    /// <summary>
    /// View model of a calibration analysis document.
    /// </summary>
    public interface ICalibrationAnalysisBaseViewModel
    {
    }
}
