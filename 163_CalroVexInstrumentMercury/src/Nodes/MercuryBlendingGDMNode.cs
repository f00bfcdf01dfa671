/*
 * Models an optional blending gas delivery module on a Mercury instrument. It registers the
 * module's commands and statuses, mirrors the blend settings (total flow, primary and secondary
 * channel, primary percent) and the per-gas readings in properties that raise change events, and
 * pushes local changes back as commands. Setters change the local value first, send the command on
 * a background task, and revert when the send fails. Incoming statuses and query responses write
 * the backing fields directly, so they never echo a command back. GasAType and GasBType are
 * derived from the selected channels and are refreshed when the channels or the underlying gas
 * types change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.ThermalResources.Properties;
using IMercuryStatus = CalroVex.MercuryDeviceSupport.IMercuryStatus;
using MercuryActionStatus = CalroVex.MercuryDeviceSupport.MercuryActionStatus;
using MercuryCommand = CalroVex.MercuryDeviceSupport.MercuryCommand;
using MercuryResponse = CalroVex.MercuryDeviceSupport.MercuryResponse;

namespace CalroVex.InstrumentMercury.Nodes
{
    /// <summary>
    /// Abstract: derived classes supply CurrentChannelAPercent and CurrentChannelBPercent, while
    /// this base holds the shared command, status and settings logic.
    /// </summary>
    public abstract class MercuryBlendingGDMNode: MercuryNode, IMercuryBlendingGDM
    {
        //-----------------------------------------------------------------------------
        #region Data Members

        private MercuryBlendingGDMControlStatus _controlStatus;

    	/// <summary>
    	/// Both channels start at Channel1 until Init or a completed set-sample-flow action reads
    	/// the real selection from the module. UpdateGasAGasBTypes uses these fields to pick the
    	/// gas types.
    	/// </summary>
    	private BlendingChannelSelectionEnum _primaryGas = BlendingChannelSelectionEnum.Channel1;
        private BlendingChannelSelectionEnum _secondaryGas = BlendingChannelSelectionEnum.Channel1;
        /// <summary>
        /// StatusReceived and Init write these backing fields directly instead of going through the
        /// setters, because each setter sends a set command to the module.
        /// </summary>
        private float _totalFlowRate;
        private float _primaryGasPercent;

        /// <summary>
        /// The setpoints are written only by the Gas3/Gas4 FlowRateSetting setters. The readings
        /// below are written only from the control status.
        /// </summary>
        private float _gas3FlowRateSetting;
        private float _gas4FlowRateSetting;
        private float _gas3FlowRateReading;
        private float _gas4FlowRateReading;

        /// <summary>
        /// The Gas3Type/Gas4Type setters never write these fields. They change only when a control
        /// status reports a type different from the stored one.
        /// </summary>
        private MercurySourceTwoGasType _gas3Type;
        private MercurySourceTwoGasType _gas4Type;

        /// <summary>
        /// Raw counts copied from the control status Gas3MfcCounts and Gas4MfcCounts, exposed
        /// through Gas3Adc and Gas4Adc.
        /// </summary>
        private int _gas4Adc;
        private int _gas3Adc;

        /// <summary>
        /// Both stay None until UpdateGasAGasBTypes sees a primary or secondary channel in the
        /// range Channel1 to Channel4.
        /// </summary>
        private MercurySourceTwoGasType _gasAType = MercurySourceTwoGasType.None;
        private MercurySourceTwoGasType _gasBType = MercurySourceTwoGasType.None;

        #endregion
        //-----------------------------------------------------------------------------
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the MercuryBlendingGDMNode class.
        /// </summary>
        protected MercuryBlendingGDMNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.GasDeliveryModule, 7)
        {
            // Inherited id fields are assigned constants here rather than taken from the caller,
            // so every instance of a derived node uses the same ids.
            _versionId = 0x0301FF06;
            _versionBootloaderId = 0x0301FF09;
            _activeErrorsId = 0x0301FF08;
            _upgradeId = 0x0302FF05;
            _upgradeBootloaderId = 0x0302FF06;
            _heartbeatStatusId = 0x0303FF02;
            _getHeartbeatStatusId = 0x0301FF07;
            // Registers the status types this node receives. A status whose Id matches the control
            // status id is later cast to MercuryBlendingGDMControlStatus in StatusReceived.
            Instrument.AddStatusDefinition(this, new MercuryBlendingGDMControlStatus());
            Instrument.AddStatusDefinition(this, new Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryBlendingGDMDiagnosticStatus());
            // Set commands that expect no reply are registered with a null response. The get
            // commands below are paired with the response object that SendCommand returns in
            // Response, which the code later casts back to that type.
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Normal, "MercuryBlendingGDMSetGas3FlowRateAction",
                new MercuryBlendingGDMSetGas3FlowRateAction(), null, uint.MaxValue, ConnectAs.Id));
            Instrument.AddCommandDefinition(new MercuryBlendingGDMGetGas3FlowRateAction(), new MercuryBlendingGDMGetGas3FlowRateResponse());
            Instrument.AddCommandDefinition(new MercuryBlendingGDMGetGas3Type(), new MercuryBlendingGDMGetGas3TypeResponse());
            Instrument.AddCommandDefinition(new MercuryBlendingGDMSetGas3Type(), null);
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Normal, "MercuryBlendingGDMSetGas4FlowRateAction", 
                new MercuryBlendingGDMSetGas4FlowRateAction(), null, uint.MaxValue, ConnectAs.Id));
            Instrument.AddCommandDefinition(new MercuryBlendingGDMGetGas4FlowRateAction(), 
				new MercuryBlendingGDMGetGas4FlowRateResponse());
            Instrument.AddCommandDefinition(new MercuryBlendingGDMGetGas4Type(), 
				new MercuryBlendingGDMGetGas4TypeResponse());
            Instrument.AddCommandDefinition(new MercuryBlendingGDMSetGas4Type(), null);
            Instrument.AddCommandDefinition(new MercuryBlendingGDMGetSampleFlowRateAction(), new MercuryBlendingGDMGetSampleFlowRateResponse());
            Instrument.AddCommandDefinition(new MercuryBlendingGDMSetSampleFlowRateAction(), null);
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Normal, "MercuryBlendingGDMSetGas3ValveVoltageCommand",
                new MercuryBlendingGDMSetGas3ValveVoltageCommand(), null, uint.MaxValue, ConnectAs.Id));
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Normal, "MercuryBlendingGDMSetGas4ValveVoltageCommand",
                new MercuryBlendingGDMSetGas4ValveVoltageCommand(), null, uint.MaxValue, ConnectAs.Id));
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Normal, "MercuryBlendingGDMSetSolenoidCommand",
                new MercuryBlendingGDMSetSolenoidCommand(), null, uint.MaxValue, ConnectAs.Id));
            Instrument.AddCommandDefinition(new MercuryBlendingGDMGetCalibration(), new MercuryBlendingGDMGetCalibrationResponse());
            Instrument.AddCommandDefinition(new CommandDefinition(InstrumentCommandType.Normal, "MercuryBlendingGDMSetCalibration",
                new MercuryBlendingGDMSetCalibration(), null, uint.MaxValue, ConnectAs.Id));
            // Registering the set-sample-flow action as an action status lets StatusReceived see
            // it complete and re-read the blend from the module.
            Instrument.AddActionStatusDefinition(this, new MercuryBlendingGDMSetSampleFlowRateAction());

            // The constructor registers definitions only and sends nothing. The first query to the
            // module happens in Init.
            LocalizedName = Resources.BlendingGDM;
            
            //try to keep our GasA and GasB Types up to date
            // the GDM has the values for Gas1 and Gas2
            //we have to read the data for gas3 and gas4
			if (Instrument.GDM != null)
			{
				// Gas1 and Gas2 types live on the main GDM, so changes there must refresh
				// GasA/GasB. The subscription is made only if the GDM exists when this node is
				// built; if not, those changes are not picked up here.
				Instrument.GDM.PropertyChanged += GdmOnPropertyChanged;
			}
        }

        /// <summary>
        /// Reacts only to the two property names that feed UpdateGasAGasBTypes. Every other GDM
        /// property change is ignored.
        /// </summary>
        private void GdmOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "Gas1Type" || propertyChangedEventArgs.PropertyName == "Gas2Type")
            {
                UpdateGasAGasBTypes();
            }
        }

        /// <summary>
        /// Maps each selected channel to a gas type. Channels 1 and 2 are read from Instrument.GDM,
        /// and channels 3 and 4 from Instrument.BlendingGdm. Example: PrimaryGas Channel3 and
        /// SecondaryGas Channel1 give GasAType = BlendingGdm.Gas3Type and GasBType = GDM.Gas1Type.
        /// </summary>
        private void UpdateGasAGasBTypes()
        {
            // There is no default case: None or any other value leaves GasAType at its previous
            // value rather than clearing it.
            switch (PrimaryGas)
            {
                case BlendingChannelSelectionEnum.Channel1:
                    GasAType = Instrument.GDM.Gas1Type;
                    break;
                case BlendingChannelSelectionEnum.Channel2:
                    GasAType = Instrument.GDM.Gas2Type;
                    break;
                case BlendingChannelSelectionEnum.Channel3:
                    GasAType = Instrument.BlendingGdm.Gas3Type;
                    break;
                case BlendingChannelSelectionEnum.Channel4:
                    GasAType = Instrument.BlendingGdm.Gas4Type;
                    break;
            }

            // Same mapping for the secondary channel into GasBType. The private setters raise
            // change events only when the type actually differs.
            switch (SecondaryGas)
            {
                case BlendingChannelSelectionEnum.Channel1:
                    GasBType = Instrument.GDM.Gas1Type;
                    break;
                case BlendingChannelSelectionEnum.Channel2:
                    GasBType = Instrument.GDM.Gas2Type;
                    break;
                case BlendingChannelSelectionEnum.Channel3:
                    GasBType = Instrument.BlendingGdm.Gas3Type;
                    break;
                case BlendingChannelSelectionEnum.Channel4:
                    GasBType = Instrument.BlendingGdm.Gas4Type;
                    break;
            }
        }

        #endregion
        //-----------------------------------------------------------------------------
        #region Public Properties

        public MercuryBlendingGDMControlStatus CurrentBlendingStatus
        {
            // Null until the first control status arrives in StatusReceived. Afterwards it holds
            // the latest status object.
            get { return _controlStatus; }
        }

        #endregion
        //-----------------------------------------------------------------------------
        #region Event handling
        public override void StatusReceived(IMercuryStatus status)
        {
            // The base runs first, so its handling of the shared node statuses happens before this
            // node's blending-specific handling.
            base.StatusReceived(status);

            // When the module reports a set-sample-flow action, the blend is read back with a get
            // command. This keeps the local values in step with what the module actually accepted.
            if (status is MercuryActionStatus && (status as MercuryActionStatus).Command is MercuryBlendingGDMSetSampleFlowRateAction)
            {
                this.StartNew(() =>
                {
                    // This runs off the status thread, so the blocking SendCommand does not hold
                    // up status processing.
                    var c = Instrument.SendCommand(new MercuryBlendingGDMGetSampleFlowRateAction(), null);
                    if (c.Result == InstrumentCommandResult.Success)
                    {
                        var resp = c.Response as MercuryBlendingGDMGetSampleFlowRateResponse;
                        // Exact float comparison: any difference in the reported flow rate
                        // replaces the local value and raises TotalFlowRate. Writing the field
                        // skips the setter, which would send the value back.
                        if (TotalFlowRate != resp.FlowRate)
                        {
                            _totalFlowRate = resp.FlowRate;
                            RaisePropertyChanged("TotalFlowRate");
                        }

                        if (PrimaryGas != resp.PrimaryChannel)
                        {
                            // Any reported channel numerically above Channel4 is logged and stored
                            // as None. That makes UpdateGasAGasBTypes leave the derived type for
                            // that side unchanged.
                            if (resp.PrimaryChannel > BlendingChannelSelectionEnum.Channel4)
                            {
                                Instrument.Log.Debug("Bad Value in Primary Gas Channel in MercuryBlendingGDMGetSampleFlowRateResponse: " + resp.PrimaryChannel, false);
                                _primaryGas = BlendingChannelSelectionEnum.None;
                            }
                            else
                            {
                                _primaryGas = resp.PrimaryChannel;
                            }

                            RaisePropertyChanged("PrimaryGas");
                        }

                        // Same range check and replacement for the secondary channel.
                        if (SecondaryGas != resp.SecondaryChannel)
                        {
                            if (resp.SecondaryChannel > BlendingChannelSelectionEnum.Channel4)
                            {
                                Instrument.Log.Debug("Bad Value in Secondary Gas Channel in MercuryBlendingGDMGetSampleFlowRateResponse: " + resp.SecondaryChannel, false);
                                _secondaryGas = BlendingChannelSelectionEnum.None;
                            }
                            else
                            {
                                _secondaryGas = resp.SecondaryChannel;
                            }

                            RaisePropertyChanged("SecondaryGas");
                        }

                        if (PrimaryGasPercent != resp.PrimaryGasPercent)
                        {
                            _primaryGasPercent = resp.PrimaryGasPercent;
                            RaisePropertyChanged("PrimaryGasPercent");
                        }

                        // Runs after both channel fields are updated, so the derived gas types
                        // match the newly read selection.
                        UpdateGasAGasBTypes();
                    }

                    return c;
                },
                (ic) =>
                {
                    var result = ic.Result;
                }
                );
            }

            // Only a status with this id is treated as the control status. It carries the gas 3/4
            // flow readings, types and ADC counts.
            if (status.Id == 0x0303ff03)
            {
                _controlStatus = status as MercuryBlendingGDMControlStatus;

                // A tolerance of 0.001 avoids change events from tiny differences. Example: stored
                // 1.0000 and reported 1.0005 differ by 0.0005, so nothing is raised, while 1.0020
                // updates the reading. The reading setters raise their event unconditionally.
                if (Math.Abs(Gas3FlowRateReading - _controlStatus.Gas3MfcReading) > 0.001)
                {
                    Gas3FlowRateReading = _controlStatus.Gas3MfcReading;
                }

                if (Math.Abs(Gas4FlowRateReading - _controlStatus.Gas4MfcReading) > 0.001)
                {
                    Gas4FlowRateReading = _controlStatus.Gas4MfcReading;
                }

                // Set when either gas 3 or gas 4 type changes, so the derived GasA/GasB types are
                // recomputed only once, at the end.
                var updateMfcTypes = false;
                if (_gas3Type != _controlStatus.Gas3Type)
                {
                    _gas3Type = _controlStatus.Gas3Type;
                    updateMfcTypes = true;
                    RaisePropertyChanged("Gas3Type");
                }

                if (_gas4Type != _controlStatus.Gas4Type)
                {
                    _gas4Type = _controlStatus.Gas4Type;
                    updateMfcTypes = true;
                    RaisePropertyChanged("Gas4Type");
                }

                // Counts are compared exactly, and an event is raised only when a count changes.
                if (_gas3Adc != _controlStatus.Gas3MfcCounts)
                {
                    _gas3Adc = _controlStatus.Gas3MfcCounts;
                    RaisePropertyChanged("Gas3Adc");
                }

                if (_gas4Adc != _controlStatus.Gas4MfcCounts)
                {
                    _gas4Adc = _controlStatus.Gas4MfcCounts;
                    RaisePropertyChanged("Gas4Adc");
                }

				// Raised on every control status, even when none of the fields above changed.
				RaisePropertyChanged("CurrentBlendingStatus");

                // Deferred until the type fields are written. GasA/GasB for channels 3 and 4 read
                // the types through Instrument.BlendingGdm.
                if (updateMfcTypes)
                {
                    UpdateGasAGasBTypes();
                }
            }
        }

        public override void Init()
        {
            // StartInit comes before base.Init. EndInit is called only inside the background task,
            // so initialisation completes asynchronously after the blend query returns.
            StartInit();

            base.Init();
            var task = Task.Factory.StartNew(
                () =>
                {
                    // Same read-back as in StatusReceived: fields are written directly and
                    // channels above Channel4 are stored as None.
                    var c = Instrument.SendCommand(new MercuryBlendingGDMGetSampleFlowRateAction(), null);
                    if (c.Result == InstrumentCommandResult.Success)
                    {
                        var resp = c.Response as MercuryBlendingGDMGetSampleFlowRateResponse;
                        if (TotalFlowRate != resp.FlowRate)
                        {
                            _totalFlowRate = resp.FlowRate;
                            RaisePropertyChanged("TotalFlowRate");
                        }

                        if (PrimaryGas != resp.PrimaryChannel)
                        {
                            if (resp.PrimaryChannel > BlendingChannelSelectionEnum.Channel4)
                            {
                                Instrument.Log.Debug("Bad Value in Primary Gas Channel in MercuryBlendingGDMGetSampleFlowRateResponse: " + resp.PrimaryChannel, false);
                                _primaryGas = BlendingChannelSelectionEnum.None;
                            }
                            else
                            {
                                _primaryGas = resp.PrimaryChannel;
                            }

                            RaisePropertyChanged("PrimaryGas");
                        }

                        if (SecondaryGas != resp.SecondaryChannel)
                        {

                            if (resp.SecondaryChannel > BlendingChannelSelectionEnum.Channel4)
                            {
                                Instrument.Log.Debug("Bad Value in Secondary Gas Channel in MercuryBlendingGDMGetSampleFlowRateResponse: " + resp.SecondaryChannel, false);
                                _secondaryGas = BlendingChannelSelectionEnum.None;
                            }
                            else
                            {
                                _secondaryGas = resp.SecondaryChannel;
                            }

                            RaisePropertyChanged("SecondaryGas");
                        }


                        if (PrimaryGasPercent != resp.PrimaryGasPercent)
                        {
                            _primaryGasPercent = resp.PrimaryGasPercent;
                            RaisePropertyChanged("PrimaryGasPercent");
                        }
                    }

                    // Runs whether or not the query succeeded. On failure the derived types come
                    // from the default Channel1 selections.
                    UpdateGasAGasBTypes();

                    // Signals the end of initialisation after the query and the gas type update,
                    // including when the query failed.
                    EndInit();
                });
        }

        /// <summary>
        /// Gets a value indicating if this Node is Optional
        /// </summary>
        public override bool Optional
        {
            // Always optional: an instrument without this module can still run.
            get { return true; }
        }

        #endregion
        //-----------------------------------------------------------------------------

        #region Blending Settings

        /// <summary>
        /// Sets and Gets the TotalFlowRate of the Blending Node
        /// </summary>
        public float TotalFlowRate
        {
            get { return _totalFlowRate; }
            set
            {
				// Exact float comparison: assigning the same value does nothing and sends no
				// command.
				if (_totalFlowRate != value)
				{
					// The old value is kept so a failed send can restore it. The new value is
					// shown at once and the event is raised before the module confirms.
					var temp = _totalFlowRate;
					_totalFlowRate = value;
					RaisePropertyChanged("TotalFlowRate");
					Instrument.Log.Info(2342, string.Format(Resources.SampleFlowRateChangedTo, value), false);
					var task = Task.Factory.StartNew(
						() =>
						{
							// The module takes the whole blend in one action, so each of the four
							// settings is sent together with the current values of the other
							// three.
							var cmd = new MercuryBlendingGDMSetSampleFlowRateAction
							{
								FlowRate = value,
								PrimaryChannel = PrimaryGas,
								PrimaryGasPercent = PrimaryGasPercent,
								SecondaryChannel = SecondaryGas
							};
							var r = Instrument.SendCommand(cmd, null);
							// On a failed send the old rate is restored and the event is raised
							// again. Example: 100 set to 150 with a failed send ends back at 100,
							// with two TotalFlowRate events.
							if (r.Result != InstrumentCommandResult.Success)
							{
								_totalFlowRate = temp;
								RaisePropertyChanged("TotalFlowRate");
							}
						});
				}
            }
        }

        /// <summary>
        /// Sets and Gets the Primary Gas Selection
        /// </summary>
        public BlendingChannelSelectionEnum PrimaryGas
        {
            get { return _primaryGas; }
            set
            {
				if (_primaryGas != value)
				{
					var temp = _primaryGas;
					// The field changes at once, but PrimaryGas is raised only after the send
					// completes, together with the GasA/GasB update.
					_primaryGas = value;
					Instrument.Log.Debug("Primary Gas changed to: " + value, false);
					var task = Task.Factory.StartNew(
						() =>
						{
							var cmd = new MercuryBlendingGDMSetSampleFlowRateAction
							{
								FlowRate = TotalFlowRate,
								PrimaryChannel = value,
								PrimaryGasPercent = PrimaryGasPercent,
								SecondaryChannel = SecondaryGas
							};
							var r = Instrument.SendCommand(cmd, null);
							// On failure the old channel is restored. The event below still fires,
							// so listeners see the restored value.
							if (r.Result != InstrumentCommandResult.Success)
							{
								Instrument.Log.Debug("Primary Gas set failed, reverting back to: " + temp, false);
								_primaryGas = temp;
							}
							// Recomputed after success or revert, so GasAType always follows the
							// channel that PrimaryGas now holds.
							UpdateGasAGasBTypes();
							RaisePropertyChanged("PrimaryGas");
						});
				}
            }
        }

        /// <summary>
        /// Sets and Gets the Primary Gas Percentage
        /// </summary>
        public float PrimaryGasPercent
        {
            get { return _primaryGasPercent; }
            set
            {
				// Exact float comparison. Like TotalFlowRate, the event is raised before the send
				// and again only when a failed send restores the old percent.
				if (_primaryGasPercent != value)
				{
					var temp = _primaryGasPercent;
					_primaryGasPercent = value;
					RaisePropertyChanged("PrimaryGasPercent");
					Instrument.Log.Info(2342, string.Format(Resources.SampleFlowRateChangedTo, value), false);
					var task = Task.Factory.StartNew(
						() =>
						{
							// Sends the whole blend with the new percent and the current flow rate
							// and channels.
							var cmd = new MercuryBlendingGDMSetSampleFlowRateAction
							{
								FlowRate = TotalFlowRate,
								PrimaryChannel = PrimaryGas,
								PrimaryGasPercent = value,
								SecondaryChannel = SecondaryGas
							};
							var r = Instrument.SendCommand(cmd, null);
							if (r.Result != InstrumentCommandResult.Success)
							{
								_primaryGasPercent = temp;
								RaisePropertyChanged("PrimaryGasPercent");
							}
						});
				}
            }
        }

        /// <summary>
        /// Sets and Gets the Secondary Gas Selection
        /// </summary>
        public BlendingChannelSelectionEnum SecondaryGas
        {
            get { return _secondaryGas; }
            set
            {
				// Same pattern as PrimaryGas: the field changes at once, and SecondaryGas plus the
				// GasA/GasB update follow the send, on success or after a revert.
				if (_secondaryGas != value)
				{
					var temp = _secondaryGas;
					_secondaryGas = value;
					Instrument.Log.Debug("Secondary Gas changed to: " + value, false);
					var task = Task.Factory.StartNew(
						() =>
						{
							var cmd = new MercuryBlendingGDMSetSampleFlowRateAction
							{
								FlowRate = TotalFlowRate,
								PrimaryChannel = PrimaryGas,
								PrimaryGasPercent = PrimaryGasPercent,
								SecondaryChannel = value
							};
							// Failure restores the previous secondary channel before the event is
							// raised.
							var r = Instrument.SendCommand(cmd, null);
							if (r.Result != InstrumentCommandResult.Success)
							{
								Instrument.Log.Debug("Secondary Gas set failed, reverting back to: " + temp, false);
								_secondaryGas = temp;
							}
							UpdateGasAGasBTypes();
							RaisePropertyChanged("SecondaryGas");
						});
				}
            }
        }

        public float Gas3FlowRateSetting
        {
            get { return _gas3FlowRateSetting; }
            set
            {
                // There is no equality check: every assignment, including the same value, raises
                // the event and sends a gas 3 flow command.
                var temp = _gas3FlowRateSetting;
                _gas3FlowRateSetting = value;
                RaisePropertyChanged("Gas3FlowRateSetting");
                Instrument.Log.Info(2342, string.Format(Resources.SampleFlowRateChangedTo, value), false);
                var task = Task.Factory.StartNew(
                    () =>
                    {
                        var cmd = new MercuryBlendingGDMSetGas3FlowRateAction
                        {
                            FlowRate = value,
                        };
                        // The command carries only the gas 3 flow rate, independent of the blend
                        // action. A failed send restores the previous setpoint.
                        var r = Instrument.SendCommand(cmd, null);
                        if (r.Result != InstrumentCommandResult.Success)
                        {
                            _gas3FlowRateSetting = temp;
                            RaisePropertyChanged("Gas3FlowRateSetting");
                        }
                    });
            }
        }

        public float Gas4FlowRateSetting
        {
            get { return _gas4FlowRateSetting; }
            set
            {
                // Same as Gas3FlowRateSetting, for gas 4.
                var temp = _gas4FlowRateSetting;
                _gas4FlowRateSetting = value;
                RaisePropertyChanged("Gas4FlowRateSetting");
                Instrument.Log.Info(2342, string.Format(Resources.SampleFlowRateChangedTo, value), false);
                var task = Task.Factory.StartNew(
                    () =>
                    {
                        var cmd = new MercuryBlendingGDMSetGas4FlowRateAction
                        {
                            FlowRate = value,
                        };
                        var r = Instrument.SendCommand(cmd, null);
                        if (r.Result != InstrumentCommandResult.Success)
                        {
                            _gas4FlowRateSetting = temp;
                            RaisePropertyChanged("Gas4FlowRateSetting");
                        }
                    });
            }
        }

        public float Gas3FlowRateReading
        {
            get { return _gas3FlowRateReading; }
            // Private: only StatusReceived sets this, after its 0.001 tolerance check.
            private set
            {
                _gas3FlowRateReading = value;
                RaisePropertyChanged("Gas3FlowRateReading");
            }
        }

        public float Gas4FlowRateReading
        {
            get { return _gas4FlowRateReading; }
            private set
            {
                _gas4FlowRateReading = value;
                RaisePropertyChanged("Gas4FlowRateReading");
            }
        }

        public MercurySourceTwoGasType Gas3Type
        {
            get
            {
                return _gas3Type;
            }
            set
            {
                // The backing field is not written here. The getter keeps returning the old type
                // until a control status reports the new one and StatusReceived raises Gas3Type.
                if (_gas3Type != value)
                {
                    Instrument.Log.Info(
                        2519,
                        string.Format(
                            Resources.GasTypeChanged,
                            3,
                            value),
                        false);

                    // The change is logged before the send and again only after a successful send.
                    var task = Task.Factory.StartNew(() =>
                         {
                             var gt = new MercuryBlendingGDMSetGas3Type
                                          {
                                              GasType = value
                                          };
                             var result = Instrument.SendCommand(gt, null);
                             // On failure the error is logged and the method returns. No local
                             // state changes.
                             if (result.Result != InstrumentCommandResult.Success)
                             {
                                 Instrument.Log.Error(
                                     2049,
                                     string.Format(
                                         Resources.FailedToChangeGasType,
                                         3,
                                         value),
                                     false);
                                 return;
                             }

                             Instrument.Log.Info(
                                 2519,
                                 string.Format(
                                     Resources.GasTypeChanged,
                                     3,
                                     value),
                                 false);
                         });
                }
            }
        }

        public MercurySourceTwoGasType Gas4Type
        {
            get
            {
                return _gas4Type;
            }
            set
            {
                // Same as Gas3Type, for gas 4: only the command is sent, and _gas4Type changes
                // when a control status reports it.
                if (_gas4Type != value)
                {
                    Instrument.Log.Info(
                        2519,
                        string.Format(
                            Resources.GasTypeChanged,
                            4,
                            value),
                        false);

                    var task = Task.Factory.StartNew(() =>
                         {
                             var gt = new MercuryBlendingGDMSetGas4Type
                                          {
                                              GasType = value
                                          };
                             var result = Instrument.SendCommand(gt, null);
                             if (result.Result != InstrumentCommandResult.Success)
                             {
                                 Instrument.Log.Info(
                                     2049,
                                     string.Format(
                                         Resources.FailedToChangeGasType,
                                         4,
                                         value),
                                     false);
                                 return;
                             }

                             Instrument.Log.Info(
                                 2519,
                                 string.Format(
                                     Resources.GasTypeChanged,
                                     4,
                                     value),
                                 false);
                         });
                }
            }
        }

	    /// <summary>
	    /// Runs synchronously on the caller's thread and blocks until SendCommand returns. The
	    /// result is the response's point dictionary, or null on any failure.
	    /// </summary>
	    public Dictionary<float, float> GetCalibrationTable(uint sensorNumber, CalibrationGasType gas)
	    {
		    Dictionary<float, float> ret = null;
		    var cmd = new MercuryBlendingGDMGetCalibration
		              {
			              SensorNumber = sensorNumber,
						  GasType = gas
		              };

		    var result = Instrument.SendCommand(cmd, null);
		    // Failed sends are logged and return null rather than throwing, so callers must check
		    // for null.
		    if (result.Result != InstrumentCommandResult.Success)
		    {
			    Instrument.Log.Debug($"Failed to get the GDM calibration from the instrument: Sensor {sensorNumber}, Gas Type {gas}", true);
			    return ret;
		    }

		    // A successful send whose response is not the expected calibration type also yields
		    // null.
		    var response = result.Response as MercuryBlendingGDMGetCalibrationResponse;
		    if (response == null)
		    {
			    Instrument.Log.Debug("FAILED TO CAST RESPONSE TO GDM GET CALIBRATION RESPONSE", false);
			    return ret;
		    }

		    // The dictionary from the response is returned as is.
		    ret = response.CalibrationPoints;
		    return ret;
	    }

		/// <summary>
		/// Synchronous. Returns false only when the send fails. The points are re-ordered by key
		/// before they are sent.
		/// </summary>
		public bool SetCalibrationTable(uint sensorNumber, CalibrationGasType gas, Dictionary<float, float> values)
	    {
			// we need to make dictionary even though the thing passed in is one

			// sort it 1st
		    var ret = values.OrderBy(x => x.Key);
		    // The points are inserted in ascending key order. Example: {5: a, 1: b} is built as 1
		    // then 5. A null values argument makes OrderBy throw.
		    var cmd = new MercuryBlendingGDMSetCalibration
		    {
			    SensorNumber = sensorNumber,
			    GasType = gas,
				// ReSharper disable once PossiblyMistakenUseOfParamsMethod
			    CalibrationPoints = ret.ToDictionary(x => x.Key, x => x.Value)
		    };

		    // The result says only whether the command was delivered successfully; no read-back
		    // confirms the table.
		    var result = Instrument.SendCommand(cmd, null);
		    if (result.Result != InstrumentCommandResult.Success)
		    {
			    Instrument.Log.Debug($"Failed to set the GDM calibration to the instrument: Sensor {sensorNumber}, Gas Type {gas}", true);
			    return false;
		    }

		    return true;
	    }

	    /// <summary>
        /// Gets Gas A type. This can be the entity selected by primary Gas Selection.
        /// </summary>
        public MercurySourceTwoGasType GasAType
        {
            get
            {
                return _gasAType;
            }

           // Private: only UpdateGasAGasBTypes sets it. Assigning the same type returns early
           // without an event.
           private set
            {
                if (_gasAType == value)
                {
                    return;
                }

                _gasAType = value;
                RaisePropertyChanged("GasAType");
            }

        }

        /// <summary>
        /// Gets Gas B Type. This can be the entity selected by secondary gas selection.
        /// </summary>
        public MercurySourceTwoGasType GasBType
        {
            get
            {
                return _gasBType;
            }

           // Same guard as GasAType. GasBType changes only through UpdateGasAGasBTypes.
           private set
            {
                if (_gasBType == value)
                {
                    return;
                }

                _gasBType = value;
                RaisePropertyChanged("GasBType");
            }

        }

        /// <summary>
        /// Supplied by derived classes. Only derived code can set them.
        /// </summary>
        public abstract float CurrentChannelAPercent { get; protected set; }

        public abstract float CurrentChannelBPercent { get; protected set; }

        /// <summary>
        /// Experiments do not depend on this module, consistent with Optional returning true.
        /// </summary>
        public override bool RequiredForExperiment
        {
            get { return false; }
        }

        /// <summary>
        /// Read-only. The value changes only when a control status reports different gas 4 counts.
        /// </summary>
        public int Gas4Adc
        {
            get { return _gas4Adc; }
        }

        public int Gas3Adc
        {
            get { return _gas3Adc; }
        }

        /// <summary>
        /// Runs in the background. Failure is only logged, and no local state records the voltage.
        /// </summary>
        public void SetGas3ValveVoltage(float voltage)
        {
            Instrument.Log.Debug("Setting Gas3 Valve Voltage to: " + voltage, false);
            var task = Task.Factory.StartNew(
                () =>
                {
                    var cmd = new MercuryBlendingGDMSetGas3ValveVoltageCommand
                              {
                                  Voltage = voltage
                              };
                    var result = Instrument.SendCommand(cmd, null);
                    // There is no retry and no caller notification; the method returns before the
                    // send completes.
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Gas3 Voltage on the instrument", false);
                    }
                });
        }

        /// <summary>
        /// Same as SetGas3ValveVoltage, using the gas 4 valve command.
        /// </summary>
        public void SetGas4ValveVoltage(float voltage)
        {
            Instrument.Log.Debug("Setting Gas4 Valve Voltage to: " + voltage, false);
            var task = Task.Factory.StartNew(
                () =>
                {
                    var cmd = new MercuryBlendingGDMSetGas4ValveVoltageCommand
                              {
                                  Voltage = voltage
                              };
                    var result = Instrument.SendCommand(cmd, null);
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Gas4 Voltage on the instrument", false);
                    }
                });
        }

        /// <summary>
        /// Gas 3 and gas 4 share one solenoid command type. The enum value chosen here selects both
        /// the gas and the on/off state.
        /// </summary>
        public void SetSolenoidGas3(bool On)
        {
            Instrument.Log.Debug("Setting Gas3 Solenoide to: " + (On ? "On" : "Off"), false);
            var task = Task.Factory.StartNew(
                () =>
                {
                    // true maps to Gas3On and false to Gas3Off. Failure is only logged.
                    var cmd = new MercuryBlendingGDMSetSolenoidCommand
                              {
                                  ValveSetting = On ? BlendingSolenoidSelectionEnum.Gas3On : BlendingSolenoidSelectionEnum.Gas3Off
                              };
                    var result = Instrument.SendCommand(cmd, null);
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set the Gas3 Solenoide on the instrument", false);
                    }
                });
        }

        /// <summary>
        /// Same as SetSolenoidGas3, using Gas4On and Gas4Off.
        /// </summary>
        public void SetSolenoidGas4(bool On)
        {
            Instrument.Log.Debug("Setting Gas4 Solenoide to: " + (On ? "On" : "Off"), false);
            var task = Task.Factory.StartNew(
                () =>
                {
                    var cmd = new MercuryBlendingGDMSetSolenoidCommand
                              {
                                  ValveSetting = On ? BlendingSolenoidSelectionEnum.Gas4On : BlendingSolenoidSelectionEnum.Gas4Off
                              };
                    var result = Instrument.SendCommand(cmd, null);
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Failed to Set Gas4 Solenoide on the instrument", false);
                    }
                });
        }

        #endregion
    }
}
