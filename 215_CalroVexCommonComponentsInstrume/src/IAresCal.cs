using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// ARESG2 specific items that are accessed generically through  the instrument control base
    /// </summary>
    public interface IAresCal : ITartInstrControlBase
    {
        /// <summary>
        /// tells the UI a calibration is available for the connected tool
        /// </summary>
        bool CanCalibrate { get;}
        /// <summary>
        /// Initializes the calibration procedure
        /// </summary>
        void InitCal();
        /// <summary>
        /// calibration procedure has sucessfully completed
        /// </summary>
        void EndCal();
        /// <summary>
        /// manually abort a calibration and return to previous settings
        /// </summary>
        void ResetCal();
        /// <summary>
        /// commits the calibration results
        /// </summary>
        void CommitCal();
    }
}
