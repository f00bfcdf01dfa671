/*
 * Declares the DSC service page contract over IMercuryInstrument, a large surface for calibration
 * and instrument data. Most data comes in ToSend and OnInstrument pairs: electrical calibrations,
 * Einstein constants, pan factors, and isothermal and ramp Kcell tables. It also covers cell and
 * thermocouple choice, LN2P tank commands, delta-T filter constants, pan types and a REST API
 * verification run. Two methods relate to the page becoming visible or not, and one refreshes
 * verification availability.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using System.Windows.Input;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.Thermal.Mercury.Dsc.MercuryDscViewModels.ViewModels.Calibrations.PanType;
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public interface IDscServicePageViewModel : IViewModel<IMercuryInstrument>
    {
        ICommand Apply { get; }
        ICalibrationService CalibrationService { get; }
        IMercuryCalibrationBinaryReadableWritable EcalToSend { get; set; }
        IMercuryCalibration EcalOnInstrument { get; set; }

        IMercuryCalibrationBinaryReadableWritable ExtEcalToSend { get; set; }

        IMercuryCalibration ExtEcalOnInstrument { get; set; }

        DSCCmdGetEinsteinConstantsResponse EinsteinConstantsToSend { get; set; }

        DSCCmdGetEinsteinConstantsResponse EinsteinConstantsOnInstrument { get; set; }


        DSCCmdGetPanFactorsResponse PanFactorsToSend { get; set; }

        DSCCmdGetPanFactorsResponse PanFactorsOnInstrument { get; set; }
        /// <summary>
        /// The editable side is an ObservableCollection, which raises change notifications as rows
        /// are added or removed, while the instrument side is a plain List. The ramp Kcell table
        /// below follows the same split.
        /// </summary>
        ObservableCollection<IsoKcellFirmwareEntry> IsoKcellEntriesToSend { get; set; }
        List<IsoKcellFirmwareEntry> IsoKcellEntriesOnInstrument { get; set; }
        IsoKcellFirmwareEntry SelectedIsoKcellEntry { get; set; }

        ICommand RemoveIsoKcellRow { get; }
        ICommand ApplyIsoKcell { get; }
        ObservableCollection<KCellPoint> RampKcellEntriesToSend { get; set; }
        List<KCellPoint> RampKcellEntriesOnInstrument { get; set; }
        KCellPoint SelectedRampKcellEntry { get; set; }
        ICommand RemoveRampKcellRow { get; }
        ICommand ApplyRampKcell { get; }

        DSCPressureCellCalImplementation PressureCal { get; set; }

        string CellSerialNumber { get; set; }

        Dictionary<ThermocoupleType, string> ThermocoupleTypes { get; }
        /// <summary>
        /// This property shares its name with the enum type CellTypes, and C# resolves each use of
        /// the name from context.
        /// </summary>
        Dictionary<CellTypes, string> CellTypes { get; }
        CellTypes SelectedCellType { get; set; }


        ThermocoupleType SelectedThermocoupleType { get; set; }
        ThermocoupleType SelectedHeaterThermocoupleType { get; set; }
        void InitializeOnVisible();
        bool ShowAutoSamplerServiceSection { get; }

        void UnInitializeOnNonVisible();
        ICommand PerformFullLn2pCalibration { get; }
        ICommand SetLn2pTankEmpty { get; }
        ICommand SetLn2pTankFull { get; }
        ICommand ToggleLn2pPumpOnOff { get; }
        ICommand FillToggleLn2pTank { get; }
        ICommand SetEmptyCounts { get; }
        ICommand SetFullCounts { get; }

        /// <summary>
        /// These are plain ints, so any int value, negative ones included, can be bound here.
        /// </summary>
        int EmptyCountsToSet { get; set; }
        int FullCountsToSet { get; set; }

        /// <summary>
        /// A read-only list of signal ids from which SelectedDeltaTFilterSignal is chosen;
        /// MessageToSend and InstrumentValue hold the outgoing constants and the constants read
        /// back.
        /// </summary>
        List<DSCSignalIds> DeltaTFilterConstantSignals { get; }

        DSCSignalIds SelectedDeltaTFilterSignal { get; set; }
        DeltaTFilterConstantBindable MessageToSend { get; set; }
        DSCCmdGetDeltaTFilterSignalResponse InstrumentValue { get; set; }
        bool IsLatestFEPFW { get; set; }

        IPanTypeViewModel PanTypeViewModel { get; set; }

        bool DSC25isJpnModel { get; set; }

        ICommand RunDscRestApiVerification { get; }
        ICommand RunDscRestApiVerificationConfigurationOnly { get; }
        ICommand OpenDscRestApiVerificationReport { get; }
        string DscRestApiVerificationInstrumentUrl { get; }
        string DscRestApiVerificationStatusMessage { get; }
        string DscRestApiVerificationLastReportPath { get; }
        /// <summary>
        /// Only the procedure and sequence file paths are settable; the instrument URL, status
        /// message and last report path are read-only.
        /// </summary>
        string DscRestApiVerificationProcedureFilePath { get; set; }
        string DscRestApiVerificationSequenceFilePath { get; set; }
        ICommand BrowseDscRestApiVerificationProcedureFile { get; }
        ICommand BrowseDscRestApiVerificationSequenceFile { get; }
        void RefreshDscRestApiVerificationAvailability();
    }
}
