/*
 * Declares the SA service page view model over IMercuryInstrument. Commands cover single-point
 * temperature, venturi, makeup pulse, pump resets, table add and remove, and force calibration.
 * Auto calibrator members add temperature and mass start commands, mode and enable flags, status
 * text, force and voltage values, and magnet calibrations.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
 
using CalroVex.Common.PublicInterfaces.PrismUtility;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler;

namespace CalroVex.MercurySaViewModels.ViewModels
{
    public interface ISaServicePageViewModel : IViewModel<IMercuryInstrument>
    {
        //Common Commands
        ICommand SetSinglePointTempCommand { get; }
        ICommand GetSinglePointTempCommand { get; }
        
        ICommand VenturiStateCommand { get; }
        ICommand MakeupPulseCommand { get; }
        ICommand ResetDryingPumpCommand { get; }
        ICommand ResetMakeupPumpCommand { get; }        
        
        ICommand RemoveCommand { get; }
        ICommand AddCommand { get; }
        
        ICommand ForceCal { get; }
        ICommand GetForceCal { get; }

        //Auto Calibrator Properties
        ICommand StartTempCommand { get; set; }

        ICommand StartMassCalCommand { get; set; }

        ICommand GetTempCommand { get; set; }

        ICommand ApplyMagnetCal { get; set; }

        bool IsTempOnly { get; set; }

        bool IsVerifyOnly { get; set; }

        bool IsMassOnly { get; set; }

        bool IsMassVerifyOnly { get; set; }

        bool StartTempCalEnable { get; set; }

        bool StartMassCalEnable { get; set; }

        float ForceApplied { get; set; }

        float VoltageReading { get; set; }

        IMercuryCalibration ForceCalibration { get; set; }
        /// <summary>
        /// forceCal holds SAForceCalTable rows in an ObservableCollection, so bound views see rows
        /// as they are added or removed; Selected below has no setter.
        /// </summary>
        ObservableCollection<SAForceCalTable> forceCal { get; set; }

        SAForceCalTable Selected { get; }

        String TempCalStatus { get; set; }

        String MassCalStatus { get; set; }

        String TempApplied { get; }

        /// <summary>
        /// The magnet calibration read from the instrument and the one to send are held apart, and
        /// only the one to send has the binary readable and writable type.
        /// </summary>
        IMercuryCalibration MagnetCalOnInstrument { get; set; }

        IMercuryCalibrationBinaryReadableWritable MagnetCalToSend { get; set; }

        void ShowCounterWarning();
        
        
    }
}
