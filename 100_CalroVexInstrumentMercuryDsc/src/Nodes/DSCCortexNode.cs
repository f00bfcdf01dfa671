/*
 * Adapts the generic Mercury cortex node to a DSC instrument. The constructor registers the DSC
 * command and status definitions and a table of calibration get and set requests. The properties
 * mirror instrument settings such as lid type, heat flow type, cooler behaviour, pressure gas and
 * camera. Init and GetAuthorizedOptions read those settings back on background tasks and raise a
 * property change only when the instrument's value differs from the cached field. Most setters
 * update the cache and notify first, then send the set command on a background task and restore
 * the old value if the instrument rejects it. Procedure and signal-list methods pick single-sample
 * or multi-sample commands or lists, and the signal lists also depend on heat flow type and model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.Internal;

namespace CalroVex.InstrumentMercuryDsc.Nodes
{
	/// <summary>
	/// Each private field caches the last value read from or sent to the instrument, and the
	/// property getters return that cache without querying the instrument.
	/// </summary>
	public class DSCCortexNode : MercuryCortexNode, IDSCCortexNode
	{
		#region Private members

		/// <summary>
		/// Cached camera setting; it stays false until Init reads the instrument's value or
		/// CameraEnabled changes it.
		/// </summary>
		private bool _cameraEnabled;

		/// <summary>
		/// Enum for determining the lid type
		/// </summary>
		private MercuryLidTypeEnum _lidType = MercuryLidTypeEnum.StandardBolted;

		/// <summary>
		/// Enum for determing whether the exotherm is up or down
		/// </summary>
		private MercuryExothermDirectionEnum _exothermDirection = MercuryExothermDirectionEnum.Unknown;

		/// <summary>
		/// Enum for turning the secondary purge on when the lid is open
		/// </summary>
		private MercurySecondaryPurgeWhenLidOpenEnum _secondardPurgeWhenLidOpen = MercurySecondaryPurgeWhenLidOpenEnum.Off;

		/// <summary>
		/// Enum for turning on leaving the cooler on between runs
		/// </summary>
		private MercuryLeaveCoolerOnBetweenRunsEnum _leaveCoolerOnBetweenRuns = MercuryLeaveCoolerOnBetweenRunsEnum.On;

		/// <summary>
		/// Enum for the selected heat flow
		/// </summary>
		protected MercuryHeatFlowType _heatFlowType;

		/// <summary>
		/// Turns the instrument cooler off on an experiment end in error
		/// </summary>
		private bool _turnOffCoolerOnError = false;

		/// <summary>
		/// The T1 Correction method set on the instrument
		/// </summary>
		private T1CorrectionModeEnum _t1CorrectionMode;

		/// <summary>
		/// True / False if analysis waits for cell re-condition to start
		/// </summary>
		private bool _waitForCoolerReadiness = false;

		/// <summary>
		/// The type of gas selected for the pressure cell
		/// </summary>
		private DscPressureGasTypesEnum _selectedPressureCellGasType;		

		#endregion Private members

		#region Ctor
		/// <summary>
		/// Constructor - Creates commands for CORTEX DSC.
		/// 
		/// CAUTION: Always call base.Instrument.AddCommandDefinition(...) to list the 
		///			 instrument commands that are recognized by this class.
		/// </summary>
		public DSCCortexNode(IMercuryInstrument instrument)
			: base(instrument)
		{
            #region Setting command id's specific to the DSC type instrument

            // Each get command is paired with its response type so its reply can be parsed, while
            // set commands are registered with a null response type.
            base.Instrument.AddCommandDefinition(new DSCCmdGetExothermDownCommand(), new DSCCmdGetExothermDownResponse());
            base.Instrument.AddCommandDefinition(new DSCCmdSetExothermDownCommand(), null);
            base.Instrument.AddCommandDefinition(new DSCCmdGetLidTypeCommand(), new DSCCmdGetLidTypeResponse());
            base.Instrument.AddCommandDefinition(new DSCCmdSetLidTypeCommand(), null);
            base.Instrument.AddCommandDefinition(new DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand(), null);
            base.Instrument.AddCommandDefinition(new DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommand(), new DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponse());
            base.Instrument.AddCommandDefinition(new DSCCmdGetLicensedHeatFlowTypeCommand(), new DSCCmdGetHeatFlowTypeResponse());
            base.Instrument.AddCommandDefinition(new DSCCmdSetT1CorrectionMethod(), null);
            base.Instrument.AddCommandDefinition(new DSCCmdGetT1CorrectionMethod(), new DSCCmdGetT1CorrectionMethodResponse());
			base.Instrument.AddCommandDefinition(new DSCCmdSetCameraEnabled(), null);
			base.Instrument.AddCommandDefinition(new DSCCmdGetCameraEnabled(), new DSCCmdGetCameraEnabledResponse());
            base.Instrument.AddCommandDefinition(new DSCCmdSetWaitForCoolerReadiness(), null);
            base.Instrument.AddCommandDefinition(new DSCCmdGetWaitForCoolerReadiness(), new DSCCmdGetWaitForCoolerReadinessResponse());

            // The modify-procedure commands are registered through CommandDefinition directly
            // rather than AddCommandDefinition, so each gets its own name, the multi-sample flag
            // passed to DSCCmdModifyProcedureCommand, and a response timeout of 10000.
            CommandDefinition cmdDef = new CommandDefinition(InstrumentCommandType.Set,
                                                             "DSCCmdModifyProcedureCommand",
                                                             new DSCCmdModifyProcedureCommand(false),
                                                             null,
                                                             uint.MaxValue,
                                                             int.MaxValue);
            cmdDef.ResponseTimeout = 10000;
            Instrument.CommandDefinitions.Add(cmdDef);

            // The matching get sends a generic get with a fixed id and parses the reply as a
            // DSCCmdModifyProcedureCommand, so a read-back procedure has the same type as the one
            // sent; GetModifiedProcedure builds its request with this same name.
            cmdDef = new CommandDefinition(InstrumentCommandType.Get,
                                                             "DSCCmdGetModifyProcedureCommand",
                                                             new MercuryGenericGet(0x0100000C, "DSCCmdGetModifyProcedureCommand"),
                                                             new DSCCmdModifyProcedureCommand(false),
                                                             uint.MaxValue,
                                                             int.MaxValue);
            cmdDef.ResponseTimeout = 10000;
            Instrument.CommandDefinitions.Add(cmdDef);

            // The same set and get pair again, built with true for the multi-sample variant;
            // ModifyProcedure and GetModifiedProcedure choose between the two pairs from the FEP
            // cell type.
            cmdDef = new CommandDefinition(InstrumentCommandType.Set,
                                                             "DSCCmdModifyMultiSampleProcedureCommand",
                                                             new DSCCmdModifyProcedureCommand(true),
                                                             null,
                                                             uint.MaxValue,
                                                             int.MaxValue);
            cmdDef.ResponseTimeout = 10000;
            Instrument.CommandDefinitions.Add(cmdDef);

            cmdDef = new CommandDefinition(InstrumentCommandType.Get,
                                                             "DSCCmdGetModifyMultiSampleProcedureCommand",
                                                             new MercuryGenericGet(0x01000016, "DSCCmdGetModifyMultiSampleProcedureCommand"),
                                                             new DSCCmdModifyProcedureCommand(true),
                                                             uint.MaxValue,
                                                             int.MaxValue);
            cmdDef.ResponseTimeout = 10000;
            Instrument.CommandDefinitions.Add(cmdDef);

            base.Instrument.AddCommandDefinition(new DSCCmdSetTurnCoolerOffIfEndInError(), null);
            base.Instrument.AddCommandDefinition(new DSCCmdGetTurnCoolerOffIfEndInError(), new DSCCmdGetTurnCoolerOffIfEndInErrorResponse());
			base.Instrument.AddCommandDefinition(new DSCCmdSetPressureGasTypeCommand(), null);
			base.Instrument.AddCommandDefinition(new DSCCmdGetPressureGasTypeCommand(), new DSCCmdGetPressureGasTypeResponse());
			base.Instrument.AddCommandDefinition(new DSCCmdSetDeltaTFilterSignalCommand(), null);
			base.Instrument.AddCommandDefinition(new DSCCmdGetDeltaTFilterSignalCommand(), new DSCCmdGetDeltaTFilterSignalResponse());
            // CameraStatus is added to the instrument's status definitions with this node passed
            // as the first argument.
            base.Instrument.AddStatusDefinition(this,new CameraStatus());
			#endregion

			//calibration commands specific to the DSC type instrument
			SupportedCalibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>()
			{
				{CalibrationTypes.T1, new MercuryCalibrationCommand() 
					{GetRequest = new DSCCmdGetT1CalibrationCommand() {IgnoreList = new List<uint>(){1}}, 
					SetRequest = new DSCCmdSetT1CalibrationCommand((IMercuryCalibration)null) }},
				{CalibrationTypes.HeatCapacity, new MercuryCalibrationCommand() 
					{GetRequest = new DSCCmdGetHeatCapacityCalibrationCommand() {IgnoreList = new List<uint>(){1}}, 
					SetRequest = new DSCCmdSetHeatCapacityCalibrationCommand((IMercuryCalibration)null) }},
				{CalibrationTypes.RevHeatCapacity, new MercuryCalibrationCommand() 
					{GetRequest = new DSCCmdGetRevHeatCapacityCalibrationCommand() {IgnoreList = new List<uint>(){1}}, 
					SetRequest = new DSCCmdSetRevHeatCapacityCalibrationCommand((IMercuryCalibration)null) }},
				{CalibrationTypes.Tzero, new MercuryCalibrationCommand() 
					{GetRequest = new DSCCmdGetTZeroCalibrationCommand() {IgnoreList = new List<uint>(){1}}, 
					SetRequest = new DSCCmdSetTZeroCalibrationCommand((IMercuryCalibration)null) }},
				{CalibrationTypes.Temperature, new MercuryCalibrationCommand() 
					{GetRequest = new DSCCmdGetTemperatureCalibrationCommand() {IgnoreList = new List<uint>(){1}}, 
					SetRequest = new DSCCmdSetTemperatureCalibrationCommand((IMercuryCalibration)null) }},
				{CalibrationTypes.CellConstant, new MercuryCalibrationCommand() 
					{GetRequest = new DSCCmdGetCellConstantCalibrationCommand() {IgnoreList = new List<uint>(){1}}, 
					SetRequest = new DSCCmdSetCellConstantCalibrationCommand((IMercuryCalibration)null) }},
				{CalibrationTypes.IsothermalKCell, new MercuryCalibrationCommand() 
					{GetRequest = new DSCCmdGetIsoKcellCalibrationCommand() {IgnoreList = new List<uint>(){1}}, 
					SetRequest = new DSCCmdSetIsoKcellCalibrationCommand((IMercuryCalibration)null) }}
			};

            // CoolerOn has no field of its own and reads base Event1On, so each Event1On change
            // notification is echoed as a CoolerOn change; other property names are ignored by
            // this handler.
            PropertyChanged += (sender, args) =>
            {
                switch (args.PropertyName)
                {
                    case "Event1On":
                        RaisePropertyChanged("CoolerOn");
                        break;
                }
            };
		}
		#endregion Ctor


		/// <summary>
		/// Lid type defaults to StandardBolted until Init reads the instrument's value.
		/// </summary>
		public MercuryLidTypeEnum LidType
		{
			get { return _lidType; }
			set
			{
				// Unlike most setters here, this one sends synchronously on the caller's thread;
				// the cache, notification and info log change only when the instrument reports
				// success and the value differs, and on failure nothing is raised and the old
				// value stays.
				var command = new DSCCmdSetLidTypeCommand { LidType = value };
				var response = Instrument.SendCommand(command, null);
				if (response.Result == InstrumentCommandResult.Success && _lidType != value)
				{
					_lidType = value;
					RaisePropertyChanged("LidType");
                    Instrument.Log.Info(2541, string.Format(ThermalResources.Properties.Resources.LidTypeChanged, value));
				}
			}
		}

		/// <summary>
		/// Starts as Unknown until Init reads the instrument; the setter follows the same
		/// synchronous send-then-update pattern as LidType.
		/// </summary>
		public MercuryExothermDirectionEnum ExothermDirection
		{
			get { return _exothermDirection; }
			set
			{
				var cmd = new DSCCmdSetExothermDownCommand();
				cmd.ExothermDirection = value;
				var response = Instrument.SendCommand(cmd, null);
				if (response.Result == InstrumentCommandResult.Success && _exothermDirection != value)
				{
					_exothermDirection = value;
					RaisePropertyChanged("ExothermDirection");
                    Instrument.Log.Info(2538, string.Format(ThermalResources.Properties.Resources.ExothermDirectionChanged, value));
				}
			}
		}

		public MercurySecondaryPurgeWhenLidOpenEnum SecondaryPurgeWhenLidOpen
		{
			get { return _secondardPurgeWhenLidOpen; }
			set
			{
                // Optimistic update: the cache, notification and info log happen before the
                // instrument answers. With no equality check, assigning the current value still
                // notifies and sends. temp holds the old value for the background task to restore.
                MercurySecondaryPurgeWhenLidOpenEnum temp = _secondardPurgeWhenLidOpen;
				_secondardPurgeWhenLidOpen = value;
				RaisePropertyChanged("SecondaryPurgeWhenLidOpen");
                Instrument.Log.Info(2521, string.Format(ThermalResources.Properties.Resources.SecondaryPurgeWhenLidOpen, value));

				// If the send fails, the field goes back to temp and a second change is raised
				// from the task's thread, so listeners can see the new value followed by the old
				// one.
				Task.Factory.StartNew(() =>
				{
					var command = new DSCCmdSetSecondaryPurgeOnWhenLidIsOpenCommand { SecondaryPurgeWhenLidOpen = value };
					var response = Instrument.SendCommand(command, null);
					if (response.Result != InstrumentCommandResult.Success)
					{
                        Instrument.Log.Debug("Failed to set the Secondary Purge when lid open to: " + value.ToString() +
							" Result: " + response.Result.ToString());
						_secondardPurgeWhenLidOpen = temp;
						RaisePropertyChanged("SecondaryPurgeWhenLidOpen");
					}
				});
			}
		}

        public MercuryLeaveCoolerOnBetweenRunsEnum LeaveCoolerOnBetweenRuns
		{
			get { return _leaveCoolerOnBetweenRuns; }
			set
			{
                // Same optimistic pattern as SecondaryPurgeWhenLidOpen, with no equality check; a
                // failed send restores the old value and notifies but writes no debug log.
                MercuryLeaveCoolerOnBetweenRunsEnum temp = _leaveCoolerOnBetweenRuns;
				_leaveCoolerOnBetweenRuns = value;
				RaisePropertyChanged("LeaveCoolerOnBetweenRuns");
                Instrument.Log.Info(2523, string.Format(ThermalResources.Properties.Resources.LeaveCoolerOnBetweenRuns, value));

				Task.Factory.StartNew(() =>
				{
                    var command = new DSCCmdSetLeaveCoolerOnBetweenRunsCommand() { LeaveCoolerOnBetweenRuns = value };
					var response = Instrument.SendCommand(command, null);
					if (response.Result != InstrumentCommandResult.Success)
					{
                        _leaveCoolerOnBetweenRuns = temp;
                        RaisePropertyChanged("LeaveCoolerOnBetweenRuns");
					}
				});
            }
		}

		/// <summary>
		/// Virtual, so a derived node can replace the license gate and send logic.
		/// </summary>
		public virtual MercuryHeatFlowType HeatFlowType
		{
			get { return _heatFlowType; }
			set
			{
				//setting heat flow type down below, no need to do it
				//twice in this method.
				if (_heatFlowType != value)
				{

					// License gate. A T4 license rejects T4P, and a T1 license rejects both T4 and
					// T4P. A rejected value is logged at debug level and dropped without any
					// notification. Example: licensed T1 and value T4 returns here and
					// _heatFlowType is unchanged. Any licensed value other than T4 or T1 lets
					// every choice through.
					if (this.LicensedHeatFlowType == MercuryHeatFlowType.T4 &&
						value == MercuryHeatFlowType.T4P)
					{
						Instrument.Log.Debug("Invalid heat flow selection for license.  Failed to set heat flow type to: " +
						   value.ToString());
						return;
					}
					else if (this.LicensedHeatFlowType == MercuryHeatFlowType.T1)
					{
						if(value == MercuryHeatFlowType.T4P || value == MercuryHeatFlowType.T4)
						{
							Instrument.Log.Debug("Invalid heat flow selection for license.  Failed to set heat flow type to: " +
						   value.ToString());
							return;
						}
					}

					// The cache changes before the send, and the notification after the task start
					// is raised at once; on failure the task restores temp and raises a second
					// HeatFlowType change.
					MercuryHeatFlowType temp = _heatFlowType;
					_heatFlowType = value;
					Task.Factory.StartNew(() =>
					{
						var command = new DSCCmdSetHeatFlowTypeCommand() { HeatFlowType = value };
						var response = Instrument.SendCommand(command, null);
						if (response.Result != InstrumentCommandResult.Success)
						{
							_heatFlowType = temp;
							Instrument.Log.Debug("Heat flow failed to set: " + response.Result.ToString());
							RaisePropertyChanged("HeatFlowType");
						}
						else
						{
							// Logged from the task after success, so the value shown is whatever
							// the field holds at that moment.
							Instrument.Log.Debug("Heat flow set successfully to: " + _heatFlowType.ToString());
                            Instrument.Log.Info(2539, string.Format(ThermalResources.Properties.Resources.HeatFlowTypeChanged, value));
						}
					});

					RaisePropertyChanged("HeatFlowType");
				}
			}
		}

		/// <summary>
		/// Stored in the instrument, this is the license key given to the instrument.
		/// These can only be release by cold-starting the instrument from its basic shell
		/// </summary>
		public MercuryHeatFlowType LicensedHeatFlowType
		{
			// Written only by Init and GetAuthorizedOptions from the licensed heat flow reply,
			// which raise the change themselves; HeatFlowType checks new selections against it.
			get;
			private set;
		}


		#region IDSCCortexNode
		/// <summary>
		/// Indicates to this implementation that the app wants to turn
		/// off the instrument cooler when an experiment ends in error
		/// </summary>
		public bool TurnOffCoolerOnExperimentEndInError
		{
			get
			{
				return _turnOffCoolerOnError;
			}
			set
			{
				// No equality check, so every assignment notifies and sends even when the value is
				// unchanged; temp is restored by the task if the send fails.
				bool temp = _turnOffCoolerOnError;
				_turnOffCoolerOnError = value;
				RaisePropertyChanged("TurnOffCoolerOnExperimentEndInError");
				Task.Factory.StartNew(() =>
				{
					var command = new DSCCmdSetTurnCoolerOffIfEndInError
					{
						TurnCoolerOff = value
					};
					// Sent on a background task; the setter returns before the instrument answers.
					var response = Instrument.SendCommand(command, null);

					if (response.Result != InstrumentCommandResult.Success)
					{
                        Instrument.Log.Debug("Failed to send TurnCoolerOffOnExperimentEndInError (" +
							command.Id.ToString("X") + ") Result: " + response.Result.ToString());
						_turnOffCoolerOnError = temp;
						RaisePropertyChanged("TurnOffCoolerOnExperimentEndInError");
					}
					else
					{
                        Instrument.Log.Debug("Successfully sent TurnCoolerOffOnExperimentEndInError (" +
							command.Id.ToString("X") + ")");
					}
                    // Logged after any revert, so it shows the value the node now holds rather
                    // than the value requested.
                    Instrument.Log.Debug("TurnCoolerOffOnExperimentEndInError set to: " +
						_turnOffCoolerOnError.ToString());
				});
			}
		}

		/// <summary>
		/// Gets / Sets the T1 Correction method set on the instrument
		/// </summary>
		public T1CorrectionModeEnum T1CorrectionMode
		{
			get
			{
				return _t1CorrectionMode;
			}
			set
			{
				// Only a real change notifies and sends; the cache is updated first and restored
				// from temp by the task if the instrument rejects it.
				if (_t1CorrectionMode != value)
				{
					var temp = _t1CorrectionMode;
					_t1CorrectionMode = value;
					RaisePropertyChanged("T1CorrectionMode");

					Task.Factory.StartNew(() =>
					{
						//Set the new method on the instrument                       
						var cmd = new DSCCmdSetT1CorrectionMethod { Mode = value };
						var response = Instrument.SendCommand(cmd, null);

						if (response.Result != InstrumentCommandResult.Success)
						{
                            Instrument.Log.Debug("Failed to Set T1 Correction mode: " + response.Result.ToString());
							//not a critical error, just revert
							_t1CorrectionMode = temp;
							RaisePropertyChanged("T1CorrectionMode");
						}
					});
				}
				
			}
		}

		/// <summary>
		/// True / False if analysis waits for cell re-condition to start
		/// </summary>
		public bool WaitForCoolerReadiness
		{
			get
			{
				return _waitForCoolerReadiness;
			}
			set
			{
				bool temp;
				// Only a real change sends. Init relies on this by priming the field to true
				// before assigning false, which forces the setter to send.
				if (_waitForCoolerReadiness != value)
				{
					temp = _waitForCoolerReadiness;
					_waitForCoolerReadiness = value;
					//report the property change regardless of setting it 
					// on the instrument success or failure to prevent locking up UI
					RaisePropertyChanged("WaitForCoolerReadiness");

					Task.Factory.StartNew(() =>
					{
						//Set the value on the instrument                       
						var cmd = new DSCCmdSetWaitForCoolerReadiness { WaitForCooler = value };
						var response = Instrument.SendCommand(cmd, null);

						if (response.Result != InstrumentCommandResult.Success)
						{
                            Instrument.Log.Debug("Failed to Set Wait For Cooler Readiness: " + response.Result.ToString());
							//not a critical error, just revert
							_waitForCoolerReadiness = temp;
							RaisePropertyChanged("WaitForCoolerReadiness");
						}
					});
				}

			}
		}		

		/// <summary>
		/// The type of gas selected for the pressure cell
		/// </summary>
		public DscPressureGasTypesEnum SelectedPressureCellGasType
		{
			get
			{
				return _selectedPressureCellGasType;
			}
			set
			{
				// Same optimistic pattern: the cache changes at once and the instrument is updated
				// on a background task, with an info log only after success.
				if (_selectedPressureCellGasType != value)
				{
					var temp = _selectedPressureCellGasType;
					_selectedPressureCellGasType = value;
					//report the property change regardless of setting it 
					// on the instrument success or failure to prevent locking up UI
					RaisePropertyChanged("SelectedPressureCellGasType");

					Task.Factory.StartNew(() =>
					{
						//Set the value on the instrument                       
						var cmd = new DSCCmdSetPressureGasTypeCommand { PressureGasType = value };
						var response = Instrument.SendCommand(cmd, null);

						if (response.Result != InstrumentCommandResult.Success)
						{
                            Instrument.Log.Debug("Failed to Set Pressure Gas Type Command: " + response.Result.ToString());
							//not a critical error, just revert
							_selectedPressureCellGasType = temp;
							RaisePropertyChanged("SelectedPressureCellGasType");
						}
						else
						{
                            Instrument.Log.Info(2544, string.Format(ThermalResources.Properties.Resources.SelectedPressureCellGasTypeChanged,value));
						}
					});
				}

			}
		}		

        /// <summary>
        /// Reads and writes the base Event1On flag. The setter raises CoolerOn itself, and the
        /// constructor's handler raises it again if the base also raises Event1On.
        /// </summary>
        public bool CoolerOn
        {
            get
            {
                return base.Event1On;
            }
            set
            {
                base.Event1On = value;
                RaisePropertyChanged("CoolerOn");
            }
        }

		#endregion

		#region IMercuryCortex implementation
		/// <summary>
		/// Sends the procedure object itself as the modify command by overwriting its Id with the
		/// single- or multi-sample modify id, chosen from the FEP cell type, then restores the
		/// caller's Id after the send. The cast requires Instrument.FEP to be a DSCFEPNode. The
		/// method returns true at once; the real outcome reaches onCompletion, if one is given, as
		/// a success flag plus the response.
		/// </summary>
		public override bool ModifyProcedure(IMercuryProcedure procedure, Action<bool, InstrumentCommand> onCompletion = null)
		{
			uint id = procedure.Id;
			bool isSingleSample = ((DSCFEPNode)Instrument.FEP).CellType != CellTypes.MultiSample;
			procedure.Id = (uint)(isSingleSample ? (int)CommandIds.ModifyProcedure : (int)CommandIds.ModifyMultiSampleProcedure);
			Task.Factory.StartNew(() =>
			{
				// The Id is set again just before sending and restored only after the send
				// returns, so the caller's procedure carries the modify id for as long as the task
				// runs.
				procedure.Id = (uint)(isSingleSample ? (int)CommandIds.ModifyProcedure : (int)CommandIds.ModifyMultiSampleProcedure);
				var response = Instrument.SendCommand(procedure, null);
				if (onCompletion != null)
				{
					onCompletion(response.Result == InstrumentCommandResult.Success, response);
				}
				procedure.Id = id;
			});

			return true;
		}

		/// <summary>
		/// With a callback, the request runs on a background task, the method returns null at once
		/// and the callback receives (true, procedure) or (false, null). Without a callback, it
		/// blocks and returns the procedure, or null on failure. NotifyCommunicationsFailure is
		/// turned off on both requests.
		/// </summary>
		public override IMercuryProcedure GetModifiedProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
		{
			IMercuryProcedure getProcedure = null;
			bool isSingleSample = ((DSCFEPNode)Instrument.FEP).CellType != CellTypes.MultiSample;
			if (onCompletion != null)
			{
				//Perform an non-blocking action in another task
				Task.Factory.StartNew(() =>
				{
					InstrumentCommand response = Instrument.SendCommand(new MercuryGenericGet(
						  isSingleSample ? (uint)CommandIds.GetModifyProcedure : (uint)CommandIds.GetModifyMultiSampleProcedure,
						  isSingleSample ? "DSCCmdGetModifyProcedureCommand" : "DSCCmdGetModifyMultiSampleProcedureCommand")
					{ NotifyCommunicationsFailure = false }, null);

					if (response.Result == InstrumentCommandResult.Success)
					{
						// The as cast yields null if the reply is not a
						// DSCCmdModifyProcedureCommand, so a successful send can still pass null
						// to the callback.
						var result = response.Response as DSCCmdModifyProcedureCommand;
                        onCompletion(true, result);
					}
					else
					{
						onCompletion(false, null);
					}
				});
			}
			else
			{
				InstrumentCommand response = Instrument.SendCommand(new MercuryGenericGet(
					  isSingleSample ? (uint)CommandIds.GetModifyProcedure : (uint)CommandIds.GetModifyMultiSampleProcedure,
					  isSingleSample ? "DSCCmdGetModifyProcedureCommand" : "DSCCmdGetModifyMultiSampleProcedureCommand")
					{ NotifyCommunicationsFailure = false }, null);

				if (response.Result == InstrumentCommandResult.Success)
				{
					getProcedure = response.Response as DSCCmdModifyProcedureCommand;
				}
			}
			return getProcedure;
		}

		/// <summary>
		/// Same callback-or-blocking split as GetModifiedProcedure. Single-sample cells use the
		/// CreateInitialProcedure id and multi-sample cells the GetInitialMultiSampleProcedure id.
		/// Here NotifyCommunicationsFailure is left at the request's default.
		/// </summary>
		public override IMercuryProcedure GetInitialProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
		{
			IMercuryProcedure getProcedure = null;
			bool isSingleSample = ((DSCFEPNode)Instrument.FEP).CellType != CellTypes.MultiSample;
			if (onCompletion != null)
			{
				//Perform an non-blocking action in another task
				Task.Factory.StartNew(() =>
				{
					InstrumentCommand response;
					if (isSingleSample)
					{
						response = Instrument.SendCommand(new MercuryGenericGet((uint)CommandIds.CreateInitialProcedure, "DSCCmdGetProcedureAction"), null);
					}
					else
					{
						response = Instrument.SendCommand(new MercuryGenericGet((uint)CommandIds.GetInitialMultiSampleProcedure, "DSCCmdGetMultiSampleProcedureAction"), null);
					}

					if (response.Result == InstrumentCommandResult.Success)
					{
                        var result = response.Response as IMercuryProcedure;
						onCompletion(true, result);
					}
					else
					{
						onCompletion(false, null);
					}
				});
			}
			else
			{
				InstrumentCommand response;
				if (isSingleSample)
				{
					response = Instrument.SendCommand(new MercuryGenericGet((uint)CommandIds.CreateInitialProcedure, "DSCCmdGetProcedureAction"), null);
				}
				else
				{
					response = Instrument.SendCommand(new MercuryGenericGet((uint)CommandIds.GetInitialMultiSampleProcedure, "DSCCmdGetMultiSampleProcedureAction"), null);
				}

				if (response.Result == InstrumentCommandResult.Success)
				{
					getProcedure = response.Response as IMercuryProcedure;
				}
			}
			return getProcedure;
		}

		/// <summary>
		/// Get or set the model of the instrument.  Only certain models can be
		/// changed through software while online.
		/// </summary>
		public override MercuryInstrumentModels Model
		{
			get { return _model; }
			set
			{
				// Assigning the current model does nothing; offline, the new value is only cached
				// and announced, with no command sent.
				if (_model == value)
				{
					return;
				}

				if (IsOnline == false)
				{
					_model = value;
					RaisePropertyChanged("Model");
					return;
				}
				//we know only certain models are able to change
				//via software, this is a occurence outlined in the
				//release notes of 3.1.0
                if (_model == MercuryInstrumentModels.Q200DSC ||
                    _model == MercuryInstrumentModels.Q2KDSC ||
                    _model == MercuryInstrumentModels.Q20DSC)
				{
					// Online, only a node whose cached model is Q200DSC, Q2KDSC or Q20DSC sends
					// the change; for any other cached model an online assignment leaves _model
					// unchanged. After the set, even a failed one, the model is read back and the
					// cache takes what the instrument reports, so _model can end up different from
					// the assigned value.
					MercurySetInstrumentModelCommand setModel = new MercurySetInstrumentModelCommand() { Model = value };
					InstrumentCommand commandResponse = Instrument.SendCommand(setModel, null);
					if (commandResponse.Result != InstrumentCommandResult.Success)
					{
                        Instrument.Log.Error(11005, "Failed to set the instrument model to: " + value.ToString());
					}

                    MercuryGetInstrumentModelCommand getModel = new MercuryGetInstrumentModelCommand();
					commandResponse = Instrument.SendCommand(getModel, null);
					if (commandResponse.Result == InstrumentCommandResult.Success)
					{
						var result = commandResponse.Response as MercuryGetInstrumentModelCommandResponse;
						_model = result.Model;
						RaisePropertyChanged("Model");
					}
				}
				//if model is a Q500, make the gdm optional
                if (_model == MercuryInstrumentModels.Q500)
				{
					// Reached only online, since the offline branch returns earlier; it runs
					// whenever the cache holds Q500 after the steps above, including an online
					// assignment that left the cache unchanged.
					Instrument.GDM.SetOptional(true);
				}
			}
		}

		/// <summary>
		/// Multi-sample is judged here from DSCInstrument.IsMultiSample, not from the FEP cell type
		/// the procedure methods use; each call returns a fresh copy, so callers can edit the list
		/// without touching the shared SignalLists.
		/// </summary>
		public override List<int> GetModulatedBasicSignals()
		{
			if (((DSCInstrument)Instrument).IsMultiSample)
			{
				return new List<int>(SignalLists.MsModulatedBasicSignals);
			}
			return new List<int>(SignalLists.ModulatedBasicSignals);
		}

		public override List<int> GetModulatedExtendedSignals()
		{
			if (((DSCInstrument)Instrument).IsMultiSample)
			{
				return new List<int>(SignalLists.MsModulatedExtendedSignals);
			}
			return new List<int>(SignalLists.ModulatedExtendedSignals);
		}

		/// <summary>
		/// Multi-sample gets its own common list. Single-sample with T4P appends T4PFundamental
		/// after the common list, and every other heat flow type gets the common list alone.
		/// </summary>
		public override List<int> GetBasicSignals()
		{
			if (((DSCInstrument)Instrument).IsMultiSample)
			{
				return SignalLists.FundamentalMultiListCommon.ToList();
			}
			else
			{
				if (this.HeatFlowType == MercuryHeatFlowType.T4P)
				{
					List<int> result = new List<int>(SignalLists.FundamentalListCommon);
					result.AddRange(new List<int>(SignalLists.T4PFundamental));
					return result;
				}
				return SignalLists.FundamentalListCommon.ToList();
			}
		}

		/// <summary>
		/// Starts from the base list for these segments and appends signals 219 and 220 when any
		/// segment is a shutter or PCA exposure segment and the model is none of Q200DSC, Q2KDSC or
		/// Q20DSC. Example: one shutter segment on a Q500 adds both ids, while the same procedure
		/// on a Q20DSC keeps the base list only. The model is read through Instrument.Cortex.
		/// </summary>
		public override List<int> GetProcedureSegmentSignals(List<IMercurySegment> segments)
		{
			List<int> result = base.GetProcedureSegmentSignals(segments);
			if (segments.Any(x => x is MercuryShutterSegment) ||
				segments.Any(x => x is MercuryPcaExposureSegment))
			{
				if (
					Instrument.Cortex.Model != MercuryInstrumentModels.Q200DSC &&
					Instrument.Cortex.Model != MercuryInstrumentModels.Q2KDSC &&
					Instrument.Cortex.Model != MercuryInstrumentModels.Q20DSC)
				{
					result.AddRange(new List<int>()
					{
						219,
						220
					});
				}
			}
			return result;
		}

		public override List<int> GetExtendedSignals()
		{
			if (((DSCInstrument)Instrument).IsMultiSample)
			{
				return new List<int>(SignalLists.MsExtendedSignalsCommon);
			}
			else
			{
				List<int> result = new List<int>(SignalLists.ExtendedSignalsCommon);
				switch (this.HeatFlowType)
				{
					// The default branch covers T1 and every value other than T4 and T4P, so an
					// unset or unrecognised heat flow type still gets the T1 extended signals.
					default:
						{
							result.AddRange(SignalLists.ExtendedT1Signals);
							break;
						}
					case MercuryHeatFlowType.T4:
						{
							result.AddRange(SignalLists.ExtendedT4Signals);
							break;
						}
					case MercuryHeatFlowType.T4P:
						{
							result.AddRange(SignalLists.ExtendedT4PSignals);
							break;
						}
				}
				return result;
			}
		}

		/// <summary>
		/// This node always reports hi-res as disabled, and the setter ignores any value.
		/// </summary>
		public override bool IsHiResEnabled
		{
			get { return false; }
			protected set { }
		}

		/// <summary>
		/// DTA is likewise always reported as disabled, with a setter that ignores its value.
		/// </summary>
		public override bool IsDtaEnabled
		{
			get { return false; }
			protected set { }
		}

		public bool CameraEnabled
		{
			get { return _cameraEnabled; }
			set
			{
				// Only a real change notifies and sends; the send runs on a background task, which
				// restores the old value on failure and logs an info message on success.
				if (_cameraEnabled != value)
				{

					bool temp = _cameraEnabled;
					_cameraEnabled = value;
					RaisePropertyChanged("CameraEnabled");

					Task.Factory.StartNew(() =>
					{
						//Set the value on the instrument                       
						var cmd = new DSCCmdSetCameraEnabled { CameraIsEnabled = value };
						var response = Instrument.SendCommand(cmd, null);

						if (response.Result != InstrumentCommandResult.Success)
						{
							Instrument.Log.Debug("Failed to Set Camera Enabled Command: " + response.Result.ToString());
							//not a critical error, just revert
							_cameraEnabled = temp;
							RaisePropertyChanged("CameraEnabled");
						}
                        else
                        {
                            Instrument.Log.Info(2543, string.Format(ThermalResources.Properties.Resources.CameraEnabledChanged, value));
                        }
					});
				}
			}
		}

		/// <summary>
		/// StartInit runs before base.Init, and the matching EndInit runs at the end of the
		/// background task after every setting has been read, so initialization stays open until
		/// the last read finishes even though Init returns at once. Each read overwrites the cache
		/// and raises a change only when the instrument's value differs. A failed read leaves the
		/// cached value in place and the sequence carries on.
		/// </summary>
		public override void Init()
		{
			StartInit();
			base.Init();
			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				InstrumentCommand response = Instrument.SendCommand(new DSCCmdGetHeatFlowTypeCommand(), null);
				if (response.Result == InstrumentCommandResult.Success)
				{
                    var result = response.Response  as DSCCmdGetHeatFlowTypeResponse;
					if (_heatFlowType != result.HeatFlowType)
					{
						_heatFlowType = result.HeatFlowType;
						RaisePropertyChanged("HeatFlowType");
					}
				}
				// The licensed type is read after the selected type. The HeatFlowType setter's
				// license gate uses it, so a selection made before this read finishes is checked
				// against the earlier value.
				response = Instrument.SendCommand(new DSCCmdGetLicensedHeatFlowTypeCommand(), null);
				if (response.Result == InstrumentCommandResult.Success)
				{
                    var result = response.Response as DSCCmdGetHeatFlowTypeResponse;
					if (this.LicensedHeatFlowType != result.HeatFlowType)
					{
						LicensedHeatFlowType = result.HeatFlowType;
						RaisePropertyChanged("LicensedHeatFlowType");
					}
				}

				// Lid type, exotherm direction, secondary purge and cooler settings follow, each
				// bypassing its setter so that reading a value back never sends it to the
				// instrument again.
				response = Instrument.SendCommand(new DSCCmdGetLidTypeCommand(), null);
				if (response.Result == InstrumentCommandResult.Success)
				{
                    var result = response.Response as DSCCmdGetLidTypeResponse;
					if (_lidType != result.LidType)
					{
						_lidType = result.LidType;
						RaisePropertyChanged("LidType");
					}
				}
				response = Instrument.SendCommand(new DSCCmdGetExothermDownCommand(), null);
				if (response.Result == InstrumentCommandResult.Success)
				{
                    var result = response.Response as DSCCmdGetExothermDownResponse;
					if (_exothermDirection != result.ExothermDirection)
					{
						_exothermDirection = result.ExothermDirection;
						RaisePropertyChanged("ExothermDirection");
					}
				}
				response = Instrument.SendCommand(new DSCCmdGetSecondaryPurgeOnWhenLidIsOpenCommand(), null);
				if (response.Result == InstrumentCommandResult.Success)
				{
                    var result = response.Response as DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponse;
					if (_secondardPurgeWhenLidOpen != result.SecondaryPurgeWhenLidOpen)
					{
						_secondardPurgeWhenLidOpen = result.SecondaryPurgeWhenLidOpen;
						RaisePropertyChanged("SecondaryPurgeWhenLidOpen");
					}
				}

				response = Instrument.SendCommand(new DSCCmdGetLeaveCoolerOnBetweenRunsCommand(), null);
				if (response.Result == InstrumentCommandResult.Success)
				{
                    var result = response.Response as DSCCmdGetLeaveCoolerOnBetweenRunsResponse;
                    if (_leaveCoolerOnBetweenRuns != result.LeaveCoolerOnBetweenRuns)
					{
                        _leaveCoolerOnBetweenRuns = result.LeaveCoolerOnBetweenRuns;
						RaisePropertyChanged("LeaveCoolerOnBetweenRuns");
					}
				}

				response = Instrument.SendCommand(new DSCCmdGetTurnCoolerOffIfEndInError(), null);
				if (response.Result == InstrumentCommandResult.Success)
				{
                    var result = response.Response as DSCCmdGetTurnCoolerOffIfEndInErrorResponse;
                    if (_turnOffCoolerOnError != result.TurnCoolerOff)
					{
                        _turnOffCoolerOnError = result.TurnCoolerOff;
						RaisePropertyChanged("TurnOffCoolerOnExperimentEndInError");
					}
				}
				response = Instrument.SendCommand(new DSCCmdGetT1CorrectionMethod(),null);
				if(response.Result == InstrumentCommandResult.Success)
				{
					var result = response.Response as DSCCmdGetT1CorrectionMethodResponse;
					if(_t1CorrectionMode != result.Mode)
					{
						_t1CorrectionMode = result.Mode;
						RaisePropertyChanged("T1CorrectionMode");						
					}
				}
				response = Instrument.SendCommand(new DSCCmdGetWaitForCoolerReadiness(),null);
				if(response.Result == InstrumentCommandResult.Success)
				{
					var result = response.Response as DSCCmdGetWaitForCoolerReadinessResponse;
                    //Singleton methods will return a status framework
                    //Typically, this is not initialized until the person
                    //actually fires a command to the instrument that isn't cached
                    //When singletons are retrieved, the GetAuthorizedOptions method is
                    //fired off immediately, which sometimes means no commands that haven't
                    //been cached have been executed.  This is good for most cases, but in this
                    //specific one, while we are doing the singleton requests, we can attempt
                    //the model retrieval
                    if(Model == MercuryInstrumentModels.Unknown)
                    {
                        response = Instrument.SendCommand(new MercuryGetInstrumentModelCommand(), null);
                        if (response.Result == InstrumentCommandResult.Success)
                        {
                            var instrumentModelResult = response.Response as MercuryGetInstrumentModelCommandResponse;
                            _model = instrumentModelResult.Model;
                            RaisePropertyChanged("Model");
                        }
                    }
                    // On a Q1000RC that reports WaitForCooler true, the field is first set to true
                    // so the setter sees false as a change. The setter then caches false, raises
                    // the change and sends false on its own task. On any other model, or when the
                    // instrument reports false, the reported value is only cached. The model read
                    // just above must come first because this check depends on it.
                    if (result.WaitForCooler && Model == MercuryInstrumentModels.Q1000RC)
                    {
                        _waitForCoolerReadiness = true;
                        WaitForCoolerReadiness = false;
                    }
                    else if(_waitForCoolerReadiness != result.WaitForCooler)
                    {
                        _waitForCoolerReadiness = result.WaitForCooler;
                        RaisePropertyChanged("WaitForCoolerReadiness");	
                    }					
				}

				// Pressure gas type and camera state are read last, and EndInit follows them.
				response = Instrument.SendCommand(new DSCCmdGetPressureGasTypeCommand(),null);

				if (response.Result == InstrumentCommandResult.Success)
				{
					var result = response.Response as DSCCmdGetPressureGasTypeResponse;
					if (_selectedPressureCellGasType != result.PressureGasType)
					{
						_selectedPressureCellGasType = result.PressureGasType;
						RaisePropertyChanged("SelectedPressureCellGasType");
					}
				}
				response = Instrument.SendCommand(new DSCCmdGetCameraEnabled(),null);

				if (response.Result == InstrumentCommandResult.Success)
				{
					var result = response.Response as DSCCmdGetCameraEnabledResponse;
					if (_cameraEnabled != result.CameraIsEnabled)
					{
						_cameraEnabled = result.CameraIsEnabled;
						RaisePropertyChanged("CameraEnabled");
					}
				}
				EndInit();
			});
		}


		/// <summary>
		/// Passes every status straight to the base handler with no DSC-specific handling here.
		/// </summary>
		public override void StatusReceived(IMercuryStatus status)
		{
			base.StatusReceived(status);
		}


		#endregion

		#region MercuryCortexNode implementation

		/// <summary>
		/// After the base options request, this re-reads the selected and licensed heat flow types
		/// through the base StartNew helper, so the license gate in HeatFlowType has current
		/// values. The work returns the licensed-type response, and the continuation only reads its
		/// Result.
		/// </summary>
		public override void GetAuthorizedOptions()
		{
			base.GetAuthorizedOptions();
			StartNew<InstrumentCommand>(() =>
			{
				InstrumentCommand response = Instrument.SendCommand(new DSCCmdGetHeatFlowTypeCommand(), null);
				if (response.Result == InstrumentCommandResult.Success)
				{
                    var result = response.Response as DSCCmdGetHeatFlowTypeResponse;
					if (_heatFlowType != result.HeatFlowType)
					{
						_heatFlowType = result.HeatFlowType;
						RaisePropertyChanged("HeatFlowType");
					}
				}
				response = Instrument.SendCommand(new DSCCmdGetLicensedHeatFlowTypeCommand(), null);
				if (response.Result == InstrumentCommandResult.Success)
				{
                    var result = response.Response as DSCCmdGetHeatFlowTypeResponse;
					if (this.LicensedHeatFlowType != result.HeatFlowType)
					{
						LicensedHeatFlowType = result.HeatFlowType;
						RaisePropertyChanged("LicensedHeatFlowType");
					}
				}
				return response;
			},
			ic =>
			{
				var result = ic.Result;
			});
		}
		#endregion

		/// <summary>
		/// Sets the filter constants on a DSC signal
		/// </summary>
		/// <param name="command"> the command containing the signal both signals,and constants</param>
		/// <returns> True if successful; False otherwise</returns>
		public bool SetFilterConstants(DSCCmdSetDeltaTFilterSignalCommand command)
		{
			// Runs synchronously on the caller's thread and sends the caller's command as is, so
			// its signal and constants must already be filled in; failure comes back as false.
			var response = Instrument.SendCommand(command, null);
			if (response.Result != InstrumentCommandResult.Success)
			{
                Instrument.Log.Debug(String.Format("Failed to set the Filter Constants for signal: {0}", command.SelectedSignal), true);
				//don't raise any expection, this is not a critical error as filter constants aren't important enough to stop low-level experiments
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gets the filter constants for a DSC signal
		/// </summary>
		/// <param name="signal"> the signal id to request</param>
		/// <returns> the response containing the filter constants, null otherwise</returns>
		public DSCCmdGetDeltaTFilterSignalResponse GetFilterConstants(DSCSignalIds signal)
		{
			// Runs synchronously. It returns null both when the send fails and when the reply is
			// not a DSCCmdGetDeltaTFilterSignalResponse, so a caller cannot tell the two cases
			// apart.
			var command = new DSCCmdGetDeltaTFilterSignalCommand() { Signal = signal };
			var response = Instrument.SendCommand(command, null);
			if (response.Result != InstrumentCommandResult.Success)
			{
                Instrument.Log.Debug(String.Format("Failed to get the Filter Constants for signal: {0}", signal), true);
				//don't raise any expection, this is not a critical error as filter constants aren't important enough to stop low-level experiments
			}
			else
			{
				var result = response.Response as DSCCmdGetDeltaTFilterSignalResponse;
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}
	}
}
