/*
 * Contract for the TMA service page over an IMercuryInstrument model. It gathers probe and furnace
 * motion commands and Set and Clear commands for several calibration kinds. It also holds paired
 * Applied and Modified responses for seven calibration kinds, temperature and purge ring
 * calibration inputs, CSV import and export, and a REST API verification block. Every member
 * except RefreshTmaRestApiVerificationAvailability is a property, and most of them are get-only
 * commands.
 */
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.MTMACTECal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.StageMotorCal;
using CalroVex.InstrumentMercuryTypesTma.Statuses;

namespace CalroVex.TmaViewModels.ViewModels
{
    /// <summary>
    /// Interface for the TmaServicePageViewModel class.
    /// </summary>
    public interface ITmaServicePageViewModel : IViewModel<IMercuryInstrument>
    {
        #region Using partial-class locations defined as Includes.

        /// <summary>
        /// Measuring and zeroing are exposed only as commands. No length reading comes back through
        /// this interface.
        /// </summary>
        ICommand                        MeasureSampleLength                  { get; }
        ICommand                        ZeroProbeLength                      { get; }
        /// <summary>
        /// ForceCalStatus is get-only, so bindings can watch the force calibration state but cannot
        /// set it. SetForceCal and ClearForceCal are the commands beside it.
        /// </summary>
        ForceStateEnum                  ForceCalStatus                       { get; }
        ICommand                        SetForceCal                          { get; }
        /// <summary>
        /// The values these two commands deal with appear below as the AppliedCTECal/ModifiedCTECal
        /// and AppliedMTMACTECal/ModifiedMTMACTECal pairs.
        /// </summary>
        ICommand                        CTECalConstant                       { get; }
        ICommand                        MTMACTECalConstant                   { get; }
        /// <summary>
        /// Each direction of probe and furnace movement is its own command, unlike the single
        /// ToggleFurnace command on IGeneralViewModel.
        /// </summary>
        ICommand                        ProbeUpMotion                        { get; }
        ICommand                        ProbeDownMotion                      { get; }
        ICommand                        FurnaceOpenAction                    { get; }
        ICommand                        FurnaceCloseAction                   { get; }
        /// <summary>
        /// These five IMercuryCalibration slots are settable, so a binding can replace the whole
        /// object. The response pairs further down are get-only.
        /// </summary>
        IMercuryCalibration             SinglePointOnTempCal                 { get; set; }
        IMercuryCalibration             SinglePointTemp                      { get; set; }
        IMercuryCalibration             ProbeCalibration                     { get; set; }
        IMercuryCalibration             TempCalibration                      { get; set; }
        IMercuryCalibration             TopPlateTempCalibration              { get; set; }
        ICommand                        SetPhaseCal                          { get; }
        ICommand                        ClearPhaseCal                        { get; }
        /// <summary>
        /// SetStageMotorCal has no matching Clear command here. Phase, oscillatory, force and probe
        /// calibrations each do.
        /// </summary>
        ICommand                        SetStageMotorCal                     { get; }
        /// <summary>
        /// IThermal_Mercury_Tma_TmaViewModels_ModalDialogDefaultResultProvider declares
        /// PromptSaveFileDialogOnExportCsv and PromptOpenFileDialogOnImportCsv under
        /// TmaServicePageViewModel's name. Each returns a DialogResult with a file path.
        /// </summary>
        ICommand                        ExportToCsv                          { get; }
        ICommand                        ImportFromCsv                        { get; }
        ICommand                        SetProbeCal                          { get; }
        ICommand                        SetOscillatoryCal                    { get; }
        ICommand                        ClearOscillatoryCal                  { get; }
        float                           ObservedTemp                         { get; set; }
        ICommand                        ClearSp                              { get; }
        ICommand                        ClearForceCal                        { get; }
        ICommand                        ClearProbeCal                        { get; }
        TransitionTypeEnum              TransitionTypeViewModel              { get; set; }
        ICommand                        StandByTempCB                        { get; }
        ICommand                        PreLoadForce                         { get; }
        ICommand                        TempCal                              { get; }
        ICommand                        TopPlateTempCal                      { get; }
        ICommand                        TopPlateTempSetPoint                 { get; }
        /// <summary>
        /// StartPurgeRingCalEnable is settable, so whoever holds the view model can switch
        /// StartPurgeRingCal's enabled state directly.
        /// </summary>
        ICommand                        PurgeRingCal                         { get; }
        ICommand                        GetPurgeRingCal                      { get; }
        ICommand                        StartPurgeRingCal                    { get; }
        /// <summary>
        /// IsTempOnly and IsVerifyOnly are independent flags. Nothing in this contract stops both
        /// being true at once.
        /// </summary>
        bool                            IsTempOnly                           { get; set; }
        bool                            IsVerifyOnly                         { get; set; }
        bool                            StartPurgeRingCalEnable              { get; set; }
        ICommand                        AddCommand                           { get; }
        ICommand                        RemoveCommand                        { get; }
        ICommand                        SetPurgeCommand                      { get; }
        ICommand                        GetPurgeCommand                      { get; }
        TMATemperatureCalTable          Selected                             { get; }
        /// <summary>
        /// Each calibration response type appears twice, once as Applied and once as Modified. Both
        /// are get-only, so bindings can read and compare them but cannot replace either.
        /// </summary>
        TmaCmdGetStageMotorCalResponse  AppliedStageMotorCal                 { get; }
        TmaCmdGetStageMotorCalResponse  ModifiedStageMotorCal                { get; }
        TMAFEPGetForceCalResponse       ModifiedForceCal                     { get; }
        TMAFEPGetForceCalResponse       AppliedForceCal                      { get; }
        TmaCmdGetProbeCalResponse       ModifiedProbeCal                     { get; }
        TmaCmdGetProbeCalResponse       AppliedProbeCal                      { get; }
        TMACmdGetPhaseCalResponse       ModifiedPhaseCal                     { get; }
        TMACmdGetPhaseCalResponse       AppliedPhaseCal                      { get; }
        TMACmdGetOscillatoryCalResponse ModifiedOscillatoryCal               { get; }
        TMACmdGetOscillatoryCalResponse AppliedOscillatoryCal                { get; }
        TmaCmdGetCTECalConstantResponse ModifiedCTECal                       { get; }
        TmaCmdGetCTECalConstantResponse AppliedCTECal                        { get; }
        TmaCmdGetMTMACTECalConstantResponse ModifiedMTMACTECal               { get; }
        TmaCmdGetMTMACTECalConstantResponse AppliedMTMACTECal                { get; }
        /// <summary>
        /// TopPlateReferenceTemp, like ObservedTemp, is a plain float rather than an
        /// IValidatableProperty, so this interface puts no range on it.
        /// </summary>
        float                           TopPlateReferenceTemp                { get; set; }
        string                          MovementHeaderText                   { get; set; }
        bool                            ProgressVisibility                   { get; set; }
        /// <summary>
        /// REST API verification has two run commands, one with ConfigurationOnly in its name, plus
        /// an open-report command. The instrument URL, status message and last report path strings
        /// are read-only.
        /// </summary>
        ICommand RunTmaRestApiVerification { get; }
        ICommand RunTmaRestApiVerificationConfigurationOnly { get; }
        ICommand OpenTmaRestApiVerificationReport { get; }
        string TmaRestApiVerificationInstrumentUrl { get; }
        string TmaRestApiVerificationStatusMessage { get; }
        string TmaRestApiVerificationLastReportPath { get; }
        /// <summary>
        /// Because this is a method rather than a command, code can call it directly, with no
        /// command parameter or CanExecute check.
        /// </summary>
        void RefreshTmaRestApiVerificationAvailability();
        #endregion
    }
}
