/*
 * Defines the service page view model for the Mercury instrument. Calibrations mostly come in
 * pairs: the value read from the instrument and the value to send. They cover Curie, DTA, magnet,
 * room temperature and pan punch settings, each with an apply command, and only Curie and DTA also
 * have get commands. A separate group drives a TGA REST API verification run: commands to run it
 * fully or for configuration only, to browse for procedure and sequence files, and to open the
 * report. Read-only URL, status and report path strings go with that group.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using System.Timers;
using RequestCenter;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.MercuryDeviceSupport;
using System.Runtime.CompilerServices;
using CalroVex.InstrumentMercuryTga;
using CalroVex.Common.RenmeDor;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryTgaViewModels.ViewModels
{
    /// <summary>
    /// Defines the <see cref="ITgaServicePageViewModel" />.
    /// </summary>
    public interface ITgaServicePageViewModel : IViewModel<IMercuryInstrument>
    {
        IMercuryCalibration CurieCalOnInstrument { get; }

        /// <summary>
        /// The value to send uses the binary readable/writable calibration type, while the
        /// on-instrument value is a plain IMercuryCalibration.
        /// </summary>
        IMercuryCalibrationBinaryReadableWritable CurieCalToSet { get; set; }
        
        ICommand ApplyCurieCalibration { get; }

        ICommand GetCurieCalibration { get; }

        ICommand AddCurieCalibrationRow { get; }

        ICommand ApplyMagnetCal { get; }

        ICommand ApplyRoomTemp { get; }

        ICommand ApplyPanPunchCal { get; }

        ICommand ResetFurnaceTime { get; }

        ICommand RefreshTime { get; }

        IMercuryCalibrationBinaryReadableWritable RoomTemperature { get; set; }

        IMercuryCalibration RoomTemperatureOnInstrument { get; set; }

        IMercuryCalibrationBinaryReadableWritable MagnetCalToSend { get; set; }

        IMercuryCalibration MagnetCalOnInstrument { get; set; }

        /// <summary>
        /// Pan punch values use MercuryResponse rather than a calibration interface.
        /// </summary>
        MercuryResponse PanPunchCalibrationOnInstrument { get; }

        MercuryResponse PanPunchCalibrationToSend { get; set; }


        IMercuryCalibration DtaCalOnInstrument { get; }

        /// <summary>
        /// Unlike the Curie, magnet and room temperature values to send, the DTA value to set is a
        /// plain IMercuryCalibration.
        /// </summary>
        IMercuryCalibration DtaCalToSet { get; set; }

        ICommand ApplyDtaCalibration { get; }

        ICommand GetDtaCalibration { get; }

        ICommand RunTgaRestApiVerification { get; }
        ICommand RunTgaRestApiVerificationConfigurationOnly { get; }
        ICommand OpenTgaRestApiVerificationReport { get; }
        string TgaRestApiVerificationInstrumentUrl { get; }
        string TgaRestApiVerificationStatusMessage { get; }
        string TgaRestApiVerificationLastReportPath { get; }
        string TgaRestApiVerificationProcedureFilePath { get; set; }
        string TgaRestApiVerificationSequenceFilePath { get; set; }
        ICommand BrowseTgaRestApiVerificationProcedureFile { get; }
        ICommand BrowseTgaRestApiVerificationSequenceFile { get; }
        /// <summary>
        /// A method rather than a property, so callers request a refresh of the verification
        /// availability explicitly.
        /// </summary>
        void RefreshTgaRestApiVerificationAvailability();
    }
}
