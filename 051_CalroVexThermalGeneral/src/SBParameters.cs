/*
 * Holds a flat set of instrument status and control values. Device-enable and state flags are
 * booleans, buttons and counters are integers, the sampling interval and last update time are
 * doubles, and gas, identifier and status texts are strings. No field here has an initializer or
 * is assigned in a constructor.
 */
using System;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
[Serializable]
public class SBParameters : ExperimentBase
{
  public TABoolSet TransducerDeviceEnable;
  public TABoolSet GDMDeviceEnable;
  public TABoolSet HubDeviceEnable;
  public TABoolSet PowerSupplyDeviceEnable;
  public TABoolSet AutoSamplerDeviceEnable;
  public TABoolSet FurnaceOpen;
  public TABoolSet Event1State;
  public TABoolSet Event2State;
  public TABoolSet AirCoolState;
  public TABoolSet BasePurgeState;
  public TABoolSet DataStorageState;
  public TABoolSet SampleSequencingEnable;
  public TABoolSet HeatExchangerEnable;
  /// <summary>
  /// The button fields are integers rather than booleans, and this class does not limit the range
  /// of values they take.
  /// </summary>
  public TAIntSet StartButton;
  public TAIntSet StopButton;
  public TAIntSet RejectButton;
  public TAIntSet HoldButton;
  public TAIntSet ResumeButton;
  public TAIntSet AutosamplerResetButton;
  public TAIntSet AutosamplerHaltButton;
  public TAIntSet AutosamplerResumeButton;
  public TAIntSet AutosamplerCalPoint;
  public TAIntSet SamplePanNumber;
  public TAIntSet AutosamplerCycleTestCount;
  public TAIntSet NumberOfSegments;
  public TAIntSet MasterControllerPort;
  public TAIntSet USBUpgradeStatus;
  public TADoubleSet SamplingInterval;
  public TADoubleSet LastStatusUpdateTime;
  public TAStringSet Gas1;
  public TAStringSet Gas2;
  public TAStringSet Gas3;
  public TAStringSet Gas4;
  public TAStringSet GasSelectChannel2;
  public TAStringSet GasSelectChannel3;
  public TAStringSet InstrumentMode;
  /// <summary>
  /// These identifiers are held as plain strings, the same form as the Id properties of Sequence
  /// and Procedure.
  /// </summary>
  public TAStringSet CurrentSequenceId;
  public TAStringSet CurrentProcedureId;
  public TAStringSet CurrentSegmentId;
  public TAStringSet MasterControllerIPAddress;
  public TAStringSet ShortStatus;
  public TAStringSet ProcedureStatus;
  public TAStringSet DiagnosticsStatus;
  public TAStringSet ControlPanelStatus;
  public TAStringSet UserMode;
  public TAStringSet InstrumentState;
  public TAStringSet BalanceStatus;
  public TAStringSet TarePreWeighStatus;
  public TAStringSet WeighingStatus;
  public TAStringSet WeightCalStatus;
}
}
