using System;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercury.Nodes
{
	/// <summary>
	/// PCU characteristics
	/// </summary>
	public abstract class MercuryPCUNode : MercuryNode, IMercuryPCU
	{
		/// <summary>
		/// Store the current Furnace motion state. the type is MercuryMotionState, which is a public enum defined in InstrumentSupport
		/// </summary>
		private MercuryMotionState _furnaceMotionState;

		/// <summary>
		/// Store any current motion status.
		/// </summary>
		private MovingStatuses   _motionStatuses;

		/// <summary>
		/// Store the current Furnace position state, which is part of MercuryMotionState (public enum defined in InstrumentSupport)
		/// </summary>
		private MercuryFurnacePositionState _furnacePositionState;

		/// <summary>
		/// Furnace moves; each instrument's PCU sends its own commands. The callback gets whether
		/// the move worked.
		/// </summary>
		public abstract void OpenFurnace(Action<bool> onCompletion = null);

		public abstract void CloseFurnace(Action<bool> onCompletion = null);

		public abstract void StopMotion(Action<bool> onCompletion = null);

		/// <summary>
		/// Initializes a new instance of the <see cref="MercuryPCUNode"/> class.
		/// </summary>
		/// <param name="instrument">The instrument.</param>
		public MercuryPCUNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.PCU, 3)
		{
			// The status IDs follow the same 0x30?300? pattern as the other nodes, so each must
			// stay unique across the instrument or statuses will be routed to the wrong node.
			_heartbeatStatusId    = 0x3023005;
			_getHeartbeatStatusId = 0x3003001;
			_activeErrorsId       = 0x3003002;
			_versionId            = 0x3003000;
			_versionBootloaderId  = 0x3003003;
			_upgradeId            = 0x3013004;
			_upgradeBootloaderId  = 0x3013005;
			LocalizedName         = Resources.PCU;

			// Registers the auto motion status definition so that the instrument can decode status
			// 0x3023006, which StatusReceived handles below.
			Instrument.AddStatusDefinition(this, new Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryPCUAutoMotionStatus());
		}
		
		/// <summary>
/// Statuses the received.
/// </summary>
/// <param name="status">The status.</param>
public override void StatusReceived(IMercuryStatus status)
{
    // The base class runs first so that its common status handling, such as heartbeat and errors,
    // is not skipped for motion statuses.
    base.StatusReceived(status);
    if (status.Id == 0x3023006)
    {
        // A status with this ID that is not a MercuryPCUAutoMotionStatus is ignored after the base
        // handling.
        Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryPCUAutoMotionStatus motionStatus = status as Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryPCUAutoMotionStatus;
        if (motionStatus != null)
        {
            // Handle motion status for homing or move commands.
            MotionStatus = motionStatus.MotionState;

            // States that match no case, including values outside the listed ones, leave the
            // furnace motion and position states unchanged.
            switch (motionStatus.MotionState)
            {
                // These are the motion states that we are interested in.
                case MovingStatuses.AutoMotionCloseHome: // 13
                case MovingStatuses.AutoMotionLowTempTest: // 14
                case MovingStatuses.AutoMotionMicroComp: // 15
                case MovingStatuses.AutoMotionMidTempTest: // 16
				case MovingStatuses.AutoMotionMove: // 17
                case MovingStatuses.AutoMotionOpenFinalSpeed: // 18
                case MovingStatuses.AutoMotionOpenHome: // 19
                case MovingStatuses.AutoMotionOpenHome1: // 20
                case MovingStatuses.AutoMotionPause1: // 21
                case MovingStatuses.Pause2: // 22
                case MovingStatuses.Pause3: // 23
                case MovingStatuses.Pause4: // 24
                case MovingStatuses.Pause5: // 25
                case MovingStatuses.AutoMotionPause6: // 26
                case MovingStatuses.AutoMotionSupport1: // 27
                case MovingStatuses.AutoMotionSupport2: // 28
                case MovingStatuses.AutoMotionSupport3: // 29
                case MovingStatuses.AutoMotionSupport4: // 30
				case MovingStatuses.AutoMotionSupportCLose: // 31
				case MovingStatuses.AutoMotionSupportOpen: // 32
				case MovingStatuses.AutoMotionSupportWrite: // 33
                case MovingStatuses.AutoMotionHighTempTest: // 34
                case MovingStatuses.AutoMotionHomeLifter: // 35
					case MovingStatuses.AutoMotionFindZero: // 36
                case MovingStatuses.AutoMotionSupport5: // 37
                case MovingStatuses.AutoMotionLidHome: // 38
                case MovingStatuses.AutoMotionToXYPosition: // 39
                case MovingStatuses.CurieMagnetSelect: // 40
                case MovingStatuses.AutoMotionToFractionOpen: // 41
                case MovingStatuses.HallSensorRead: // 42
                case MovingStatuses.CurieMagneticPosition: // 43
                    break;
                case MovingStatuses.None:
                    // With no motion, the open sensor is checked first, so if both Hall sensors
                    // read on, the furnace is reported as open.
                    FurnaceMotionState = MercuryMotionState.Idle;
                    if (motionStatus.FurnaceOpenSensor == Thermal.Mercury.InstrumentMercuryTypes.Statuses.SensorStates.SensorOn)
                    {
                        FurnacePositionState = MercuryFurnacePositionState.HallSensorOpen;
                    }
                    else if (motionStatus.FurnaceCloseSensor == Thermal.Mercury.InstrumentMercuryTypes.Statuses.SensorStates.SensorOn)
                    {
                        FurnacePositionState = MercuryFurnacePositionState.HallSensorClose;
                    }
                    else
                    {
                        // With neither sensor on, the furnace sits between the end positions or a
                        // sensor reads wrong, so the position is unknown.
                        FurnacePositionState = MercuryFurnacePositionState.Unknown;
                    }
                    break;
                case MovingStatuses.AutoMotionSupportCheck: // 10
                    FurnaceMotionState = MercuryMotionState.SupportDetect;
                    // During support detection, opening and closing the furnace is not at a sensed
                    // end position, so the position is cleared to Unknown.
                    FurnacePositionState = MercuryFurnacePositionState.Unknown;
                    break;
                case MovingStatuses.Close: // 11
                    FurnaceMotionState = MercuryMotionState.Closing;
                    FurnacePositionState = MercuryFurnacePositionState.Unknown;
                    break;
                case MovingStatuses.Open: // 12
                    FurnaceMotionState = MercuryMotionState.Opening;
                    FurnacePositionState = MercuryFurnacePositionState.Unknown;
                    break;
            }
        }
    }
}

		/// <summary>
		/// Get the furnace motion state.
		/// </summary>
		/// <value>The state of the furnace motion.</value>
        public MercuryMotionState FurnaceMotionState
        {
            get
            {
                return _furnaceMotionState;
            }

            protected set
            {
                // The notification and log entry are raised only on a real change, so repeated
                // statuses with the same state do not flood listeners.
                if (value != _furnaceMotionState)
                {
                    _furnaceMotionState = value;
                    // Logs both the numeric and the named value of the state.
                    Instrument.Log.Debug("Furnace Motion Status changes to: " + (int)_furnaceMotionState + " " + _furnaceMotionState);
                    RaisePropertyChanged("FurnaceMotionState");
                }
            }
        }

		/// <summary>
		/// Gets MotionStatus.
		/// </summary>
		/// <value>Motion Status.</value>
		public MovingStatuses MotionStatus
		{
			get { return _motionStatuses; }

			private set
			{
				if (_motionStatuses != value)
				{
					_motionStatuses = value;
					RaisePropertyChanged("MotionStatus");
					// IsInMotion is derived from MotionStatus, so its change is raised here too.
					RaisePropertyChanged("IsInMotion");
				}
			}
		}
		
		/// <summary>
		/// Get the furnace position state.
		/// </summary>
		/// <value>The state of the furnace position.</value>
		public MercuryFurnacePositionState FurnacePositionState
		{
			get
			{
				return _furnacePositionState;
			}

			protected set
			{
				if (value != _furnacePositionState)
				{
					_furnacePositionState = value;
					RaisePropertyChanged("FurnacePositionState");
				}
			}
		}
		
		#region Curie magnet support
		
		/// <summary>
		/// Has Curie magnet.
		/// </summary>
		/// <value><c>true</c> if this instance has curie magnet; otherwise, <c>false</c>.</value>
		public virtual bool HasCurieMagnet
		{
			get { return false; }
		}

		#endregion	// Curie magnet support

		public float IdleTemperature
		{
			get
			{
				// A fixed idle temperature in degrees; subclasses cannot override it because the
				// property is not virtual.
				return 25.0f;
			}
		}
	}
}
