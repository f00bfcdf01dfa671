/*
 * Describes a magneto calibration that keeps results and holds a bindable list of stored
 * calibrations, addressed by index, with a current calibration name and an event raised when it
 * changes.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using MagnetoCalibrationSubState = CalroVex.CommonComponents.InstrumentAR.Calibrations.MagnetoCalibrationSubState;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IMagnetoCalibration : ICalibrationWithResults
    {
        /// <summary>
        /// SubState resolves to the Calibrations namespace type through the using alias.
        /// </summary>
        MagnetoCalibrationSubState SubState { get; }
        BindingList<MagnetoCalibration> Calibrations { get; }
        string CurrentCalibrationName { get; }

        event System.EventHandler CurrentCalibrationNameChanged;

        void SendCalibration(int index);
        void DeleteCalibration(int index);
        void ClearAllCalibrations();
        void SaveCalibration(string name);
    }
}
