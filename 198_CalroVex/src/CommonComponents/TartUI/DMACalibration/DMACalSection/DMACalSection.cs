/*
 * Declares the calibration modes and run states of a DMA calibration section. A panel manager
 * grants one section ownership at a time. The section interface is updated from an instrument and
 * clamp, is driven through its run state, and raises an event when that state changes.
 */
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection
{
    public enum DMACalMode { None, ToolMass, Compliance, FilmCompliance }
    public enum CalRunState
    {
        /// <summary>
        /// The values run from None = 0 to CalComplete = 9. Because the aliases below share values,
        /// CalRunState.Error == CalRunState.CalFailed is true, and a switch cannot have case labels
        /// for both.
        /// </summary>
        None, Idle, CalStart, Calibrate, CalDone, CalWaiting, CalCommit, CalFailed, CalReset, CalComplete,
        // Other names the calibrations use: a failure, an abort or re-initialisation (back through
        // a reset to Idle) and the end of a run.
        CalError = CalFailed, Error = CalFailed, CalAbort = CalReset, CalReInit = CalReset, CalEnd = CalComplete
    };

    public interface ICalPanelMgr
    {
        /// <summary>
        /// Through CalOwner the manager tracks which single section is the owner.
        /// </summary>
        bool TakeOwnership(IDMACalSection calSection);
        IDMACalSection CalOwner { get; set; }
    }

    public interface IDMACalSection
    {
        void UpdateFromClamp(AresG2Instrument dmaInstr, DMAClampGeometry dmaClamp);
        CalibrationRequiredState CalState { set; }
        CalRunState RunState { get; set; }
        bool LockFlag { get; set; }
        void ShowCurrentValueInHeader();
        void ForceReset();
        void ZapTestType();
        AresG2Instrument DmaInstr { get; set; }
        DMAClampGeometry DmaClamp { get; set; }
        bool ShowCalibration { get; set; }
        /// <summary>
        /// Unlike the RunState setter, this returns a bool, so a caller can tell whether the state
        /// was taken.
        /// </summary>
        bool PushCalState(CalRunState runState);
        event DMACalSectionBase.CalRunStateChange OnCalRunStateChange;
        void Disconnect();
    }
}
