/*
 * Declares what every calibration offers: setting up and updating its text, disconnecting, forced
 * reset, handling an expando close, and readiness, completion and timer flags.
 */
using System.Windows.Forms;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.TartUI.DMACalibration
{
    public interface ICalBase
    {
        void InitCalibrationText();
        void SetCalibrationText();
        void Disconnect();
        void ForceReset();
        void OnExpandoClose();
        bool IsDMAReady { get;  }
        bool CompletedFlag {get;set;}
        bool TimerOn {get;set;}
    }
}
