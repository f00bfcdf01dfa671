/*
 * Declares the calibration state enumeration and a main weight calibration view model that exposes
 * only a read-only balance control.
 */
using System.ComponentModel;

using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal
{
    /// <summary>
    /// Each manual weighing or taring state is followed by its completion state, except
    /// ManualWeight2Weighing, which has no completion value.
    /// </summary>
    public enum CalibrationStates
    {
        Idle,
        ManualEmptyTaring,
        ManualEmptyComplete,
        ManualWeight1Weighing,
        ManualWeight1Complete,
        ManualWeight2Weighing,
        AutoInProcess
    }

    public interface IWeightCalMainViewModel : IViewModel<IMercuryInstrument> , INotifyPropertyChanged
    {
        BalanceControl BalanceUiControl { get; }
    }
}
