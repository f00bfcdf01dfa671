/*
 * Defines the TGA transducer contract and the weight-calibration model behind it. The transducer
 * exposes a calibration object, a pre-weigh object and furnace hours. The calibration interface
 * drives start, continue and stop, and keeps mode, current step, user inputs and the applied
 * calibration in step with instrument responses. The auto and manual input interfaces raise change
 * notifications, so a listener can react to each edit.
 */
using System.ComponentModel;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    public interface ITGATransducer : IMercuryTransducer
    {
        WeightCalImplementation WeightCal { get; }
        PreWeighImplementation PreWeigh { get; }
        float Hours { get; }
        void ResetFurnaceLifespan();

        bool RefreshFurnaceHours();
    }

    public interface IWeightCalImplementation : INotifyPropertyChanged
    {
        bool StartWeightCal(WeightCalibrationModes calMode);

        bool ContinueWeightCal();

        bool StopWeightCal();

        WeightCalibrationModes CurrentCalMode { get; }

        WeightCalStep CurrentCalibrationPoint { get; }

        IManualWeightCalInput ManualWeightInput { get; }

        IAutoWeightCalInput AutoWeightParameters { get; }

        /// <summary>
        /// Settable from outside, so the holder of a fetched calibration response can publish it
        /// here for binding.
        /// </summary>
        TGATransducerGetWeightCalResponse AppliedCalibration { get; set; }

        void UpdateParametersFromCalGet(TGATransducerGetWeightCalResponse response);

        void UpdateStatesFromGetStatus(TGATransducerGetWeightCalStatusResponse response);

        void UpdateStatesFromStatus(MercuryTransducerWeightCalStatus status);
    }

    public interface IAutoWeightCalInput : INotifyPropertyChanged
    {
        uint AutoEmptyLocation { get; set; }
        double AutoEmptyWeight { get; set; }
        uint AutoLowLocation { get; set; }
        double AutoLowWeight { get; set; }
        uint AutoHighLocation { get; set; }
        double AutoHighWeight { get; set; }
        float ValidationCriteria { get; set; }
    }

    public interface IManualWeightCalInput : INotifyPropertyChanged
    {
        double ManualEmptyWeight { get; set; }
        double ManualLowWeight { get; set; }
        double ManualHighWeight { get; set; }
    }

    /// <summary>
    /// WeightCalImplementation only assigns Empty, Lower and Upper, which take 0, 1 and 2
    /// implicitly; the remaining members carry explicit numbers 3 to 7.
    /// </summary>
    public enum WeightCalStep
    {
        Empty = 0,
        Lower,
        Upper,
        BOTTOM = 3,
        MIDDLE = 4,
        TOP = 5,
        WaitingForHighWeight = 6,
        WaitingForLowWeight = 7,
    }
}
