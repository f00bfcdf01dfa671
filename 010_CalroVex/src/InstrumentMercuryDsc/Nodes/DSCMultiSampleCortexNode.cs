/*
 * Specializes the DSC cortex node for an instrument with three sample sensors, A, B and C. The
 * constructor registers the commands that read and write which sensors are active, and maps each
 * calibration type to a multi-sample get/set command pair. Init reads the instrument's sensor
 * state on a background task between StartInit and EndInit. The sensor setters send all three
 * flags synchronously and roll back if the command fails. The HeatFlowType setter updates the
 * value at once and sends the command in the background.
 */
#region USING

using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

#endregion USING


namespace CalroVex.InstrumentMercuryDsc.Nodes
{
   /// <summary>
   /// Three private flags hold the sensor state; Init, the three UseSample setters and the commands
   /// they send all share them.
   /// </summary>
   public class DSCMultiSampleCortexNode:DSCCortexNode
   {
      #region CTOR
      public DSCMultiSampleCortexNode(IMercuryInstrument instrument) :
         base(instrument)
      {
         // All sensors start as active and keep this value unless Init reads a successful reply
         // from the instrument.
         _useSampleA = true;
         _useSampleB = true;
         _useSampleC = true;
         // The set command is registered without a response prototype, while the get command below
         // gets one so its reply can be read as a DSCCmdGetMultiSensorsActiveResponse in Init.
         this.Instrument.AddCommandDefinition(new DSCCmdSetMultiSensorsActiveCommand(),
                                              null,
                                              MercuryCommandsConstants.TIMEOUT_MILLI_TEN_SECONDS);
         
         this.Instrument.AddCommandDefinition(new DSCCmdGetMultiSensorsActiveCommand(),
                                              new DSCCmdGetMultiSensorsActiveResponse(),
                                              MercuryCommandsConstants.TIMEOUT_MILLI_TEN_SECONDS);

         // Each get request carries an IgnoreList holding 0x01, and each set request starts with a
         // null argument. Temperature uses the T1 command pair, while every other type uses a
         // multi-sample command pair.
         this.SupportedCalibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>
         {
            {CalibrationTypes.Temperature, new MercuryCalibrationCommand
            {
               GetRequest = new DSCCmdGetT1CalibrationCommand { IgnoreList = new List<uint> { 0x01 } },
               SetRequest = new DSCCmdSetT1CalibrationCommand(null)
            }},
            {CalibrationTypes.HeatCapacity, new MercuryCalibrationCommand
            {
               GetRequest = new DSCCmdGetMultiSampleHeatCapacityCalibrationCommand { IgnoreList = new List<uint> { 0x01 } },
               SetRequest = new DSCCmdSetMultiSampleHeatCapacityCalibrationCommand(null)
            }},
            {CalibrationTypes.RevHeatCapacity, new MercuryCalibrationCommand
            {
               GetRequest = new DSCCmdGetMultiSampleRevHeatCapacityCalibrationCommand { IgnoreList = new List<uint> { 0x01 } },
               SetRequest = new DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand(null)
            }},
            // delta T
            {CalibrationTypes.TZero, new MercuryCalibrationCommand
            {
               GetRequest =  new DSCCmdGetMultiTZeroCommand { IgnoreList = new List<uint> { 0x01 } },
               SetRequest = new DSCCmdSetMultiTZeroCommand(null)
            }},
            {CalibrationTypes.TimeConstant, new MercuryCalibrationCommand
            {
               GetRequest =  new DSCCmdGetMultiTemperatureCalibrationCommand { IgnoreList = new List<uint> { 0x01 } },
               SetRequest = new DSCCmdSetMultiTemperatureCalibrationCommand(null)
            }},
            // cell constant
            {CalibrationTypes.CellConstant, new MercuryCalibrationCommand
            {
               GetRequest =  new DSCCmdGetMultiCellConstantCalibrationCommand { IgnoreList = new List<uint> { 0x01 } },
               SetRequest = new DSCCmdSetMultiCellConstantCalibrationCommand(null)
            }}
         };
      }
      #endregion
      #region INITIALIZATION
      /// <summary>
      /// StartInit runs before base.Init, and EndInit runs at the end of the background query
      /// whether or not it succeeded. On failure the flags keep their constructor defaults.
      /// </summary>
      public override void Init()
      {
         StartInit();
         base.Init();
         
         Task.Factory.StartNew(() =>
         {
            var response = Instrument.SendCommand(new DSCCmdGetMultiSensorsActiveCommand());
            if (response.Result == InstrumentCommandResult.Success)
            {
               var getSensorsResponse = response.Response as DSCCmdGetMultiSensorsActiveResponse;
               // Only flags that differ raise a notification. For example, a reply of A=true,
               // B=false, C=true after the defaults raises only UseSampleB.
               if (_useSampleA != getSensorsResponse.UseSampleA)
               {
                  _useSampleA = getSensorsResponse.UseSampleA;
                  RaisePropertyChanged("UseSampleA");
               }
               if (_useSampleB != getSensorsResponse.UseSampleB)
               {
                  _useSampleB = getSensorsResponse.UseSampleB;
                  RaisePropertyChanged("UseSampleB");
               }
               if (_useSampleC != getSensorsResponse.UseSampleC)
               {
                  _useSampleC = getSensorsResponse.UseSampleC;
                  RaisePropertyChanged("UseSampleC");
               }
            }
            EndInit();
         });
      }
      
      /// <summary>
      /// Works in two modes. With a callback, it returns null at once and later calls
      /// onCompletion(true, procedure) or onCompletion(false, null) from a background task. Without
      /// a callback, it blocks and returns the procedure, or null if the command fails or the
      /// response is not an IMercuryProcedure.
      /// </summary>
      public override IMercuryProcedure GetInitialProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
      {
         IMercuryProcedure procedure = null;
         
         if (onCompletion != null)
         {
            Task.Factory.StartNew(() =>
            {
               var outputCmd = Instrument.SendCommand(new MercuryGenericGet(16777237u, "DSCCmdGetMultiSampleProcedureAction"));
               
               if (outputCmd.Result == InstrumentCommandResult.Success)
               {
                  var procedureRes = outputCmd.Response as IMercuryProcedure;
                  if (onCompletion != null)
                     onCompletion(true, procedureRes);
                  return;
               }
               
               if (onCompletion != null)
                  onCompletion(false, null);
            });
         }
         else
         {
            var outputCmd = Instrument.SendCommand(new MercuryGenericGet(16777237u, "DSCCmdGetMultiSampleProcedureAction"));
            if(outputCmd.Result == InstrumentCommandResult.Success)
               procedure = outputCmd.Response as IMercuryProcedure;
         }
         
         return procedure;
      }
      #endregion INITIALIZATION

      #region PROPERTIES
      /// <summary>
      /// Optimistic setter: the field changes and a notification goes out before the instrument
      /// answers. The command itself runs on a background task.
      /// </summary>
      public override MercuryHeatFlowType HeatFlowType
      {
         get { return _heatFlowType; }

         set
         {
            if (_heatFlowType == value)
               return;
            MercuryHeatFlowType pastOne = _heatFlowType;
            _heatFlowType = value;
            Task.Factory.StartNew(()=>
            {
               var result = Instrument.SendCommand(new DSCCmdSetHeatFlowTypeCommand { HeatFlowType = value });
               if (result.Result != InstrumentCommandResult.Success)
               {
                  // The value is reverted only if the field still holds the value this call set. A
                  // newer value assigned while this command was pending is therefore not
                  // overwritten.
                  if (_heatFlowType == value)
                     _heatFlowType = pastOne;
                  Instrument.Log.Debug("Heat flow failed to set: "+result.Result.ToString());
                  // The second notification lets bound views drop the value the instrument
                  // rejected.
                  RaisePropertyChanged("HeatFlowType");
               }
               else
               {
                  Instrument.Log.Debug("Heat flow set successfully to: " + _heatFlowType.ToString());
                  Instrument.Log.Info(2539,
                     string.Format(Resources.HeatFlowTypeChanged, value));
               }

            });
            RaisePropertyChanged("HeatFlowType");
         }
      }
      #endregion

      #region SENSORS SELECTION PROPERTIES

      /// <summary>
      /// Unlike HeatFlowType, the command is sent synchronously on the caller's thread. It always
      /// carries all three flags, taking the other two from the fields. For example, with B=false
      /// and C=true, setting A to false sends (false, false, true).
      /// </summary>
      public bool UseSampleA
      {
         get { return _useSampleA; }
         set
         {
            if (_useSampleA == value)
               return;
            bool temp = _useSampleA;
            _useSampleA = value;
            
               var response = Instrument.SendCommand(new DSCCmdSetMultiSensorsActiveCommand
               { 
                  UseSampleA = value,
                  UseSampleB = _useSampleB,
                  UseSampleC = _useSampleC
               });
               if (response.Result != InstrumentCommandResult.Success)
               {
                  _useSampleA = temp;
                  Instrument.Log.Debug("Set Multisample Sensor A failed to set: " + response.Result);
                  // A notification is raised on failure too, so views show the restored value
                  // instead of the rejected one.
                  RaisePropertyChanged("UseSampleA");
               }
               else
               {
                  Instrument.Log.Debug("UseSampleA set successfully to: " + _useSampleA);
                  RaisePropertyChanged("UseSampleA");
                  // The info entry fills the sensor-selection resource with a "SampleA=<value>"
                  // fragment.
                  Instrument.Log.Info(2547,
                                 string.Format(Resources.SensorSelectionModifiedChanged,string.Format("SampleA={0}",value)));
               }
         }
      }

      /// <summary>
      /// Same flow as UseSampleA. A and C come from the fields, and only B changes. The previous B
      /// is restored if the instrument rejects the command.
      /// </summary>
      public bool UseSampleB
      {
         get { return _useSampleB; }
         set
         {
            if (_useSampleB == value)
               return;
            bool temp = _useSampleB;
            _useSampleB = value;
               var response = Instrument.SendCommand(new DSCCmdSetMultiSensorsActiveCommand
               {
                  UseSampleA = _useSampleA,
                  UseSampleB = value,
                  UseSampleC = _useSampleC
               });
               if (response.Result != InstrumentCommandResult.Success)
               {
                  _useSampleB = temp;
                  Instrument.Log.Debug("Set Multisample Sensor B failed to set: " + response.Result);
                  RaisePropertyChanged("UseSampleB");
               }
               else
               {
                  Instrument.Log.Debug("UseSampleB set successfully to: " + _useSampleB);
                  RaisePropertyChanged("UseSampleB");
                  Instrument.Log.Info(2547,
                                 string.Format(Resources.SensorSelectionModifiedChanged,string.Format("SampleB={0}",value)));
               }
         }
      }

      /// <summary>
      /// Same flow as UseSampleA. A and B come from the fields, and only C changes. The previous C
      /// is restored if the instrument rejects the command.
      /// </summary>
      public bool UseSampleC
      {
         get { return _useSampleC; }
         set
         {
            if (_useSampleC == value)
               return;
            bool temp = _useSampleC;
            _useSampleC = value;
               var response = Instrument.SendCommand(new DSCCmdSetMultiSensorsActiveCommand
               {
                  UseSampleA = _useSampleA,
                  UseSampleB = _useSampleB,
                  UseSampleC = value
               });
               if (response.Result != InstrumentCommandResult.Success)
               {
                  _useSampleC = temp;
                  Instrument.Log.Debug("Set Multisample Sensor C failed to set: " + response.Result);
                  RaisePropertyChanged("UseSampleC");
               }
               else
               {
                  Instrument.Log.Debug("UseSampleC set successfully to: " + _useSampleC);
                  RaisePropertyChanged("UseSampleC");
                  Instrument.Log.Info(2547,
                                 string.Format(Resources.SensorSelectionModifiedChanged,string.Format("SampleC={0}",value)));
               }
         }
      }
      #endregion

      #region MEMBERS
      /// <summary>
      /// The last known sensor state. Each set command reads the two flags it is not changing from
      /// these fields, so they must stay in step with the instrument.
      /// </summary>
      private bool _useSampleA;
      private bool _useSampleB;
      private bool _useSampleC;
      #endregion
   }
}
