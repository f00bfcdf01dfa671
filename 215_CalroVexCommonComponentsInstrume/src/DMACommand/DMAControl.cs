/*
 * Declares the DMA status and float-constant enums and the IDMAControl contract, through which
 * callers read DMA instrument state (status, temperatures, chiller, purge, humidity, motor and
 * bearing state, position) and issue commands such as DoCmd, DoTareGap and DoAcqZero. The
 * interface only fixes member shapes and read/write access. Properties with only a getter report
 * state, while those with a setter (LCD status, temperature setpoint command, chiller mode and
 * device, manual flag, position command, LCD button handling) can also be driven by callers.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAresG2.DMACommand
{
    /// <summary>
    /// Idle through NoPosnCal take implicit values 0 to 8, so the explicit DS_CAL = 9 continues the
    /// sequence without a gap and TEST_COMPLETE ends at 16; Unknown sits at -1 below every real
    /// state.
    /// </summary>
    public enum DMAStatus : int
    {
        Unknown = -1,
        Idle = 0,
        Running,
        Initializing,
        Conditioning,
        Calibrating,
        Waiting,
        Measuring,
        WarmUp,
        NoPosnCal,
        DS_CAL = 9,
        DS_CAL_DONE = 10,
        DS_GAP_CHECKING = 11,
        DS_READY = 12,
        DmaCal = 13,
        NoDMAStatus = 14,
        None = 15,
        TEST_COMPLETE = 16,
    }

    /// <summary>
    /// ToolMass through PhaseCalStiffness are implicitly 0 to 8, and the explicit members continue
    /// from 9 to 17, so the whole set covers 0 to 17 with no holes or duplicates.
    /// </summary>
    public enum FloatConst : int
    {
        ToolMass = 0,
        ToolCompliance,
        InertiaPhaseResidual,
        InertiaPhaseRSqr,
        InertiaPhaseMaxDev,
        PhaseCalResidual,
        PhaseCalRSqr,
        PhaseCalMaxDev,
        PhaseCalStiffness,
        CONST_PHASE_AVERAGE_STIFFNESS = 9,
        CONST_PHASE_CHISQR = 10,
        CONST_PHASE_MAXDEV = 11,
        CONST_PHASE_RMSQR = 12,
        MassClampCompliance = 13,
        MassClampMass = 14,
        kfDmaInertiaChiSqr = 15,
        kfDmaInertiaDevMax = 16,
        kfDmaInertiaRSqr = 17,
    }

    public interface IDMAControl
    {
        bool IsDMAReady
        {
            get;
        }

        bool IsDMAFaultReady
        {
            get;
        }

        bool IsDMAReboot
        {
            get;
        }

        /// <summary>
        /// LCDStatus and LCDStatusLocal have the same type and both can be read and written, so
        /// assigning one does not change the other unless an implementation links them.
        /// </summary>
        DMAStatus LCDStatus
        {
            get;
            set;
        }

        DMAStatus LCDStatusLocal
        {
            get;
            set;
        }

        /// <summary>
        /// Returns a bool, so callers can tell whether the command was handled.
        /// </summary>
        bool DoCmd(DMAControlCmd cmd);
        bool DoTareGap(int optBits, double tareGap);

        double SampleTemp
        {
            get;
        }

        /// <summary>
        /// SetPtTemp can only be read, while SetPtCmd below can also be set; writing the command is
        /// the way to request a new setpoint.
        /// </summary>
        double SetPtTemp
        {
            get;
        }

        double SetPtCmd
        {
            get;
            set;
        }

        DMAChillerMode ChillerMode
        {
            get;
            set;
        }

        DMAChillerAccessory ChillerDevice
        {
            get;
            set;
        }

        bool IsTempOn
        {
            get;
        }

        bool IsPurgeOn
        {
            get;
        }

        bool IsNPCOn
        {
            get;
        }

        bool IsChillerConnected
        {
            get;
        }

        bool IsFurnaceClosed
        {
            get;
        }

        bool IsHumidityConnected
        {
            get;
        }

        bool IsHumidityOn
        {
            get;
        }

        DMAMotorMode MotorMode
        {
            get;
        }

        int BearingGas
        {
            get;
        }

        bool ManualFlag
        {
            get;
            set;
        }

        DMAManualScalar DMAManual
        {
            get;
        }

        CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.Preload InstrPreload
        {
            get;
        }

        List<Guid> SaveScalarSet
        {
            get;
        }

        bool IsGCAFill
        {
            get;
        }

        DMABandwidthMode BandWidth
        {
            get;
        }

        /// <summary>
        /// PosCmd can be read and written, while CurrPos and MotorMidPoint can only be read.
        /// </summary>
        double PosCmd
        {
            get;
            set;
        }

        double CurrPos
        {
            get;
        }

        double MotorMidPoint
        {
            get;
        }

        bool IsBearingLock
        {
            get;
        }

        int DMAEncoderCalState
        {
            get;
        }

        bool IsMotorMidPoint
        {
            get;
        }

        /// <summary>
        /// The options arrive as an unsigned bit set, and the result is reported as a bool.
        /// </summary>
        bool DoAcqZero(uint iOpts);

        ScalarBucket Bucket
        {
            get;
        }

        bool HandleStartUp();

        bool EquilibrationSkipEnabled
        {
            get;
        }

        void DoEquilibrationSkip();
        /// <summary>
        /// Pushes a given DMAStatus value into the controller from outside, instead of waiting for
        /// it to be read back.
        /// </summary>
        void PokeDMAStatus(DMAStatus dmaStat);

        bool HandleLCDButtons
        {
            get;
            set;
        }
    }
}
