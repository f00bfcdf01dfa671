using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySdtViewModels.ViewModels
{
    /// <summary>
    /// Contract for the service page: calibration objects, real-time signals, furnace life, the
    /// K-cell spline and REST API verification.
    /// </summary>
    public interface IServicePageViewModel : IViewModel<IMercuryInstrument>, IDisposable
    {
        #region COMMANDS

        /// <summary>
        /// General apply command, kept separate from ApplyEcalCommand and
        /// ApplyRoomTemperatureCommand.
        /// </summary>
        ICommand Apply { get; }

        #endregion
        #region ECAL OBJECT/COMMAND

        /// <summary>
        /// Editable calibration object; changes reach the instrument only through ApplyEcalCommand.
        /// </summary>
        IMercuryCalibrationBinaryReadableWritable Ecal { get; set; }

        /// <summary>
        /// Applies user changeable UI items to Ecal and Room Temperature
        /// </summary>
        ICommand ApplyEcalCommand { get; }

        #endregion

        #region ECAL SIGNALS COMMAND

        /// <summary>
        /// Gets Ecal signals from instrument
        /// </summary>
        ICommand ApplyEcalSignalsCommand { get; }

        #endregion

        #region ROOM TEMPERATURE OBJECT/COMMAND

        /// <summary>
        /// Editable copy; RoomTemperatureOnInstrument holds what the instrument currently reports.
        /// </summary>
        IMercuryCalibrationBinaryReadableWritable RoomTemperature { get; set; }

        IMercuryCalibration RoomTemperatureOnInstrument { get; set; }

        /// <summary>
        /// Read-only furnace room temperature response as reported by the instrument.
        /// </summary>
        SDTCmdGetFurnaceRoomTempResponse FurnaceRoomTemperatureOnInstrument { get; }

        /// <summary>
        /// Applies user changeable UI items to Room Temperature
        /// </summary>
        ICommand ApplyRoomTemperatureCommand { get; }
        #endregion

        #region FORCE TARE

        /// <summary>
        /// Toggles system parameter "ForceTare" (getter = IMercuryInstrument.GetValue(SystemParameter.ForceTare); setter = IMercuryInstrument.SetValue(SystemParameter.ForceTare, bool))
        /// </summary>
        ICommand ForceTareCommand { get; }

        #endregion

        /// <summary>
        /// Signal data updated every x seconds (Default = 0.2 seconds)
        /// </summary>
        List<float> RealTimeSignals { get; }

        /// <summary>
        /// Paired with ViewUnloaded so work tied to the visible page can start and stop with the
        /// view.
        /// </summary>
        ICommand ViewLoaded { get; }
        ICommand ViewUnloaded { get; }

        ICommand ResetFurnaceLife { get; }


        // Refresh KCELLS Spline
        ICommand RefreshKCellSpline { get; }

        /// <summary>
        /// Spline points shown for the K-cell constants; refreshed through RefreshKCellSpline.
        /// </summary>
        KCellConstantsSpline KCellSplinePoints { get; }
        ICommand RunSdtRestApiVerification { get; }
        /// <summary>
        /// Runs the REST API verification limited to configuration checks.
        /// </summary>
        ICommand RunSdtRestApiVerificationConfigurationOnly { get; }
        ICommand OpenSdtRestApiVerificationReport { get; }
        string SdtRestApiVerificationInstrumentUrl { get; }
        string SdtRestApiVerificationStatusMessage { get; }
        string SdtRestApiVerificationLastReportPath { get; }
        /// <summary>
        /// Re-evaluates whether the verification commands can run, for example after the instrument
        /// URL changes.
        /// </summary>
        void RefreshSdtRestApiVerificationAvailability();
    }
}
