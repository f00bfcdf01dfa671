/*
 * Declares the contract a TMA FEP node exposes on top of IMercuryFEP and INotifyPropertyChanged.
 * It has bool-returning command methods grouped into calibration, mode-changing and RH regions.
 * Its properties report applied calibration responses, state enums, calibration coefficients,
 * weights and purge tables. Since it extends INotifyPropertyChanged, consumers can watch property
 * changes through the PropertyChanged event. The interface itself fixes no call order and holds no
 * state.
 */
#region Using Statements

using System;
using System.ComponentModel;

using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal;
using CalroVex.InstrumentMercuryTypesTma.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal;
using CalroVex.InstrumentMercuryTypesTma.Statuses.TmaRHStatus;

using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PurgeRingFlowCal;
using System.Collections.Generic;

#endregion

namespace CalroVex.InstrumentMercuryTma.Nodes
{
    #region TMAFEP

    /// <summary>
    /// Defines the public interface for a TMA FEP node of Mercury Instrument.
    /// </summary>
    public interface IMercuryTMAFEP : 
        IMercuryFEP,
        INotifyPropertyChanged
    {
        #region Methods

        /// <summary>
        /// Takes no arguments and reports only a bool; PreLoadForceUI is exposed separately as a
        /// settable float, and nothing here ties the two together.
        /// </summary>
        bool OnPreLoadForce();
        #region Calibration Related
        bool ForceCalNode();

        bool OnMeasureLength();

        bool OnProbeLength();

        bool OnContinueForceCal();

        bool OnContinuePhaseCal();

        bool OnStopDTMAPhaseCal();

        bool OnStopDTMAOscillatoryCal();
        #endregion
        #region Changing Modes
        /// <summary>
        /// The completion callback is optional and defaults to null, so callers may invoke this
        /// without receiving the bool handed to the callback.
        /// </summary>
        bool OnProbeUp(Action<bool> onCompletion = null);

        /// <summary>
        /// Same optional Action&lt;bool&gt; callback shape as OnProbeUp.
        /// </summary>
        bool OnProbeDown(Action<bool> onCompletion = null);

        bool OnFurnaceOpen();

        bool OnFurnaceClose();

        bool OnClearSinglePoint();
        #endregion

        #region RH
        bool OnSetPurgeTable();

        bool OnTopPlateTempSetPoint();

        /// <summary>
        /// Returns a bool, not a table, so no table contents come back through this call.
        /// </summary>
        bool GetPurgeTable();

        bool OnStartPurgeRingCal();
        bool OnGetPurgeFlowCalTable();
        bool OnClearForceCalNode();
        #endregion

        #endregion //Methods
        // Properties
        #region Properties

        TMAFEPGetForceCalResponse AppliedForceCalibration { get; }
        TmaCmdGetProbeCalResponse AppliedProbeCalibration { get; }
        TMACmdGetPhaseCalResponse AppliedPhaseCalibration { get; }
        TMACmdGetOscillatoryCalResponse AppliedOscillatoryCalibration { get; }
        /// <summary>
        /// Force, phase and oscillatory calibration each report a separate status enum; the
        /// oscillatory one is nested inside TMAOscillatoryComplianceCalStatus.
        /// </summary>
        ForceStateEnum ForceCalStatus { get; }// Force Calibration
        PhaseCalStateEnum PhaseCalStatus { get; }
        TMAOscillatoryComplianceCalStatus.OscillatoryCalStateEnum OscillatoryCalStatus { get; }
        ForceWeightPhaseEnum ForceWeightPhase { get; }
        ProbeControlStateEnum ControlStateEnum { get; }
        ProbeCalibrationStateEnum CalibrationStateEnum { get; }
        ProbePositionStateEnum PositionStateEnum { get; }
        CloseProbeStateEnum CloseProbeState { get; }        
        OpenProbeStateEnum OpenProbeState { get; }
        /// <summary>
        /// Unlike the read-only FurnaceState and PreviousFurnaceState, this also has a setter, so
        /// implementers must accept writes from callers.
        /// </summary>
        FurnaceDownStateEnum FurnacePositionState { get; set; }
        FurnaceMotionStateEnum FurnaceState { get; }
        PurgeRingMassFlowStateEnum PurgeRingMassFlowState { get; }
        FurnaceMotionStateEnum PreviousFurnaceState { get; }
        DoneStateEnum Done { get; set; }
        /// <summary>
        /// SlopeLow/OffsetLow and SlopeHigh/OffsetHigh are read-only pairs, with no setter in this
        /// contract.
        /// </summary>
        double SlopeLow { get; }
        double OffsetLow { get; }
        double SlopeHigh { get; }
        double OffsetHigh { get; }
        uint FailedStateSyslog { get; }
        uint AutoOffset { get; }
        double FFGaugeBlockLength { get;  }
        double AutoCellConstant { get; }
        double SlopeSpecLowerRange { get;  }
        double SlopeSpecUpperRange { get;}
        double AutoCellConstantLowerRange { get; }
        double AutoCellConstantUpperRange { get;  }
         float PreLoadForceUI { get; set; }
        float Weight0 { get; set; }
        float Weight1 { get; set; }
        float Weight2 { get; set; }
        ProbeTypeEnum ProbeType { get; set; }
        /// <summary>
        /// Typed as MercuryMotionState, a different type from the FurnaceMotionStateEnum used by
        /// FurnaceState and PreviousFurnaceState.
        /// </summary>
        MercuryMotionState FurnaceMotionState { get;  }
        MercuryTMACoolerTypeEnum CoolerType { get; set; }
        bool GotoStandbyTemperatureWhenIdle { get; set; }
        /// <summary>
        /// CalCoeff1 to CalCoeff3 and OCalCoeff1 to OCalCoeff3 form two independent, settable
        /// triples of doubles.
        /// </summary>
        double CalCoeff1 { get; set; }
        double CalCoeff2 { get; set; }
        double CalCoeff3 { get; set; }

        double OCalCoeff1 { get; set; }
        double OCalCoeff2 { get; set; }
        double OCalCoeff3 { get; set; }

        string StatusText { get; }
        string PhaseStatusText { get;  }
        uint FailedSyslog { get; }

        float InitialLength_um { get; }
        /// <summary>
        /// Both calibration Guids are settable, so callers can replace them.
        /// </summary>
        Guid ForceCalGUID { get; set; }
        Guid ProbeCalGUID { get; set; }
        uint ProbeZeroed { get; set; }
        /// <summary>
        /// The setter replaces the whole list reference, and the getter hands out a
        /// List&lt;float&gt; that callers can also modify in place.
        /// </summary>
        List<float> PurgeValues { get; set; }

        TestMethodEnum TestMethod { get; set; }

        float Criteria { get; set; }
        DateTime PurgeRingCalTimeApplied { get; set; }

        //Purge Ring Cal
        List<TmaRHPurgeRingFlowTable> PurgeRingFlowCalTable { get; set; }
        /// <summary>
        /// Shares its element type with PurgeRingFlowCalTable, so both tables use the same row
        /// shape.
        /// </summary>
        List<TmaRHPurgeRingFlowTable> PurgeRingFlowVerTable { get; set; }
        float TopPlateSinglePointTemperature { get; set; }
        #endregion //Properties		
    }
    #endregion //TMAFEP
}
