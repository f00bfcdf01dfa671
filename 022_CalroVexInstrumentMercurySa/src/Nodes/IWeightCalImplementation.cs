/*
 * Contracts for weight calibration: two input sets of reference weights that announce their
 * changes, and the calibration object that owns one of each. In WeightCalImplementation, Start,
 * Continue and Stop return false when their command send does not succeed. The three Update
 * methods take instrument replies and statuses and refresh the stored parameters and states.
 */
using System.ComponentModel;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercurySa;
using CalroVex.InstrumentMercuryTypesSa.Statuses;
namespace CalroVex.InstrumentMercurySa.Nodes
{
    public interface IManualWeightCalInput : INotifyPropertyChanged
    {
        double ManualEmptyWeight { get; set; }
        double ManualLowWeight { get; set; }
        double ManualHighWeight { get; set; }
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

    /// <summary>
    /// ManualWeightInput and AutoWeightParameters are read-only here, though the class adds a
    /// setter for ManualWeightInput.
    /// </summary>
    public interface IWeightCalImplementation : INotifyPropertyChanged
    {
        bool StartWeightCal(WeightCalibrationModes calMode);
        bool ContinueWeightCal();
        bool StopWeightCal();

        WeightCalibrationModes CurrentCalMode { get; }
        WeightCalStep CurrentCalibrationPoint { get; }

        IManualWeightCalInput ManualWeightInput { get; }
        IAutoWeightCalInput AutoWeightParameters { get; }

        //-- Currently calibrated weight parameters
        MercuryTransducerGetWeightCalResponse AppliedCalibration { get; set; }
        /// <summary>
        /// UpdateParametersFromCalGet fills the inputs from a calibration read. The two status
        /// methods differ only in their message type.
        /// </summary>
        void UpdateParametersFromCalGet(MercuryTransducerGetWeightCalResponse response);
        void UpdateStatesFromGetStatus(SAFepGetWeightCalStatusResponse response);
        void UpdateStatesFromStatus(MercuryTransducerWeightCalStatus status);
    }
}
