/*
 * Declares the contracts for the DSC component nodes: the autosampler, the cortex controller, LNP,
 * PCA and a multi-sample autosampler. IDSCInstrument exposes the cortex, LNP and PCA nodes through
 * these interfaces. Each interface extends a shared Mercury node or autosampler contract and adds
 * DSC-specific settings, status reads and commands. IMultiDSCAutoSampler builds on
 * IDSCAutoSampler, so it carries every single-pan calibration and status member and adds pan
 * loading and unloading by location. Arm positions are reported through the AutosamplerArmPosition
 * enum.
 */
using System;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Common.ThermalResources;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;

using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.Internal;
namespace CalroVex.InstrumentMercuryDsc.Nodes
{
    // Autosampler arm positions
    public enum AutosamplerArmPosition
    {
        /// <summary>
        /// Zero, so an AutosamplerArmPosition field that was never assigned reads as Unknown.
        /// </summary>
        Unknown = 0,
        CellSide = 1,
        TraySide = 2,
        OverCell = 3,
        OverTray = 4,
        InTransit = 5
    }

    public interface IDSCAutoSampler : IMercuryReferenceAutoSampler
    {
        /// <summary>
        /// Based on last move or a scan, what did AS determine lid was like.
        /// </summary>
        MercuryMoveLidState LidStatus { get; set; }
        AutoSamplerPositionData UserCalibrationPoints { get; }
        bool ApplyMfgDefaultsToUserCalibration();
        bool ApplyCalPointsToUserCalibration(AutoSamplerPositionData points);

        /// <summary>
        /// User calibrated multi sample back/forward locations in sensor.
        /// </summary>
        DscMultiSampleAutoSamplerPositionData UserMultiSampleCalibrationPoints { get; }
        /// <summary>
        /// Overload of the call above that takes multi-sample points; the argument's type decides
        /// which overload runs.
        /// </summary>
        bool ApplyCalPointsToUserCalibration(DscMultiSampleAutoSamplerPositionData points);

        DscASExtendedStatus ExtendedStatus { get; }
        MercuryASStatus AsStatus { get; }
        DscASamplerServiceStatus ServiceStatus { get; set; }

        bool ParkArm(bool cellSide);
        /// <summary>
        /// Read-only here; the interface has ParkArm but no setter, so only the implementation
        /// changes this value.
        /// </summary>
        AutosamplerArmPosition LastKnownArmPosition { get; }       
    }

    public interface IDSCCortexNode : IMercuryCortex, ICortexSignalSelection
    {
        MercuryExothermDirectionEnum ExothermDirection { get; set; }
        MercurySecondaryPurgeWhenLidOpenEnum SecondaryPurgeWhenLidOpen { get; set; }
        MercuryLeaveCoolerOnBetweenRunsEnum LeaveCoolerOnBetweenRuns { get; set; }        
        bool CoolerOn { get; set; }
        MercuryHeatFlowType HeatFlowType { get; set; }
        /// <summary>
        /// Read-only, unlike HeatFlowType, which callers can set.
        /// </summary>
        MercuryHeatFlowType LicensedHeatFlowType { get; }
        bool TurnOffCoolerOnExperimentEndInError { get; set; }
        T1CorrectionModeEnum T1CorrectionMode { get; set; }
        bool WaitForCoolerReadiness { get; set; }
        DscPressureGasTypesEnum SelectedPressureCellGasType { get; set; }
        bool CameraEnabled { get; set; }

        /// <summary>
        /// Takes a whole command object and returns a bool, while the matching getter needs only a
        /// DSCSignalIds value.
        /// </summary>
        bool SetFilterConstants(DSCCmdSetDeltaTFilterSignalCommand command);
        DSCCmdGetDeltaTFilterSignalResponse GetFilterConstants(DSCSignalIds signal);
    }

    public interface IDscLnpNode : IMercuryNode
    {
        bool AutoFillEnabled { get; }
        float AutoFillTriggerPercent { get; }
        bool PumpOn { get; }
        bool PumpFilling { get; }
        float TankLevel { get; }
        DSCLNPStatus Status { get; }
        bool PreventRunIfLessThan5Percent { get; set; }
        void SetTankLevelAsEmpty();
        void SetTankLevelAsFull();
        void SetPumpFill(bool fill);
        void TurnOnOffPump(bool on);
        /// <summary>
        /// Sets the enable flag and the threshold in one call; the threshold is read back through
        /// AutoFillTriggerPercent.
        /// </summary>
        void SetAutoFill(bool on, float percentTrigger);
        void InitiateFullCalibration();
        /// <summary>
        /// Takes raw integer counts, separate from the float TankLevel reported above.
        /// </summary>
        void SetFullCounts(int counts);
        void SetEmptyCounts(int counts);
    }

    public interface IDscPcaNode : IMercuryNode
    {
        void ToggleShutter();
        bool IsEnabled { get; set; }
        bool IsAlarmOn { get; }
        bool IsLampOn { get; }
        bool IsShutterOpen { get; }
        bool IsShutterHome { get; }
        bool IsLampReady { get; }
        bool IsFrontPanelLocked { get; }
        bool IsInCalibration { get; }
        bool IsExposureInFault { get; }
        bool IsAvailable { get; }
        void ManuallyInitialize();
        bool UseThirdPartyPCA { get; set; }
    }

    public interface IMultiDSCAutoSampler : IDSCAutoSampler
    {
        int SampleBReturnLocation { get; }
        int SampleCReturnLocation { get; }
        /// <summary>
        /// Location order here is tray then sensor, but UnloadPan takes sensor then tray;
        /// onCompletion may be omitted and defaults to null.
        /// </summary>
        bool LoadPan(int trayLocation, int sensorLocation, bool closeLidAtEnd, Action<bool> onCompletion = null);
        /// <summary>
        /// Unlike LoadPan, the lid flag comes last and is optional, defaulting to true.
        /// </summary>
        bool UnloadPan(int sensorLocation, int trayLocation, Action<bool> onCompletion = null, bool closeLid = true);
    }
}
