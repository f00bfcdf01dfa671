using System;
using System.Collections.Generic;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using System.ComponentModel;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.Transducer;

namespace CalroVex.InstrumentMercury.Nodes
{
	/// <summary>
	/// Base node for the balance. Derived classes supply the tare, weight calibration and tray
	/// configuration operations.
	/// </summary>
	public abstract class MercuryTransducerNode : MercuryNode, IMercuryTransducer
	{
        public override bool Optional
        {
            get
            {
                // The transducer is never optional.
                return false;
            }
        }
		/// <summary>
		/// Stores the tare state of the transducer.
		/// </summary>
		private MercuryTareSequenceState _tareSequenceState;

		/// <summary>
		/// Indicates the number of taring cycles left for a burn in on the current tray.
		/// </summary>
		private  int _tareCyclesRemaining;

		/// <summary>
		/// current calibration state
		/// </summary>
		private  WeightCalibrationStates _currentCalibrationState;
		
		/// <summary>
		/// Abstract Methods that have to be implemented by extending classes.
		/// </summary>
        public abstract bool RefreshTareItems();
		public abstract bool TareSinglePan(int location);
		public abstract bool StopWeightCal();
		public abstract bool ApplyTrayConfiguration(Action<bool> onCompletion = null);
		public abstract bool StartTareCalibration(Action<bool> onCompletion = null);
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MercuryTransducerNode"/> class.
		/// </summary>
		/// <param name="instrument">The instrument.</param>
		public MercuryTransducerNode(IMercuryInstrument instrument)
			: base(instrument, MercuryNodeRole.Transducer, 1)
		{
			// Assigning through the property hooks change handlers on the items, so an empty list
			// is set here rather than left null.
			TareItems				= new List<MercuryTareStatusItem>();
			_versionId				= 0x3001000;
			_versionBootloaderId	= 0x3001003;
			_heartbeatStatusId		= 0x3021002;
			_getHeartbeatStatusId	= 0x3001001;
			_activeErrorsId			= 0x3001002;
			_upgradeId				= 0x3011004;
			_upgradeBootloaderId	= 0x3011005;
			LocalizedName			= Resources.Transducer;
			// Registers the generic actions so that SendCommand can issue them. 0x3011006 is used
			// by ClearTares and 0x301100B by StopTareCalibration.
			Instrument.AddCommandDefinition(new MercuryGenericAction(0x3011006, "GenericAction"), null, 10000);
			Instrument.AddCommandDefinition(new MercuryGenericAction(0x301100B, "GenericAction"), null, 10000);
			Instrument.AddCommandDefinition(new MercuryGenericAction(0x301100A, "GenericAction"), null, 10000);
			Instrument.AddCommandDefinition(new MercuryTransducerSetPanTypeForTareCommand(), null, 10000);
		}

		/// <summary>
		/// Gets or sets the state of the tare sequence provider.
		/// </summary>
		/// <value>The state of the tare sequence provider.</value>
		public MercuryTareSequenceState TareSequenceState
		{
			get
			{
				return _tareSequenceState;
			}

			set
			{
				if (_tareSequenceState != value)
				{
					_tareSequenceState = value;
					Instrument.Log.Debug("Tare Sequence State Changed to: " + value.ToString());
					RaisePropertyChanged("TareSequenceState");
					((MercuryNode)Instrument.Cortex).RaisePropertyChanged("InstrumentIsBusy");
				}
			}
		}

		/// <summary>
		/// Gets or sets the state of the weight calibration.
		/// </summary>
		/// <value>The state of the weight calibration.</value>
		public WeightCalibrationStates CurrentCalibrationState
		{
			get
			{
				return _currentCalibrationState;
			}

			set
			{
				if (_currentCalibrationState != value)
				{
					_currentCalibrationState = value;
					Instrument.Log.Debug("Current Weight Cal State = " + value.ToString());
					RaisePropertyChanged("CurrentCalibrationState");
					((MercuryNode)Instrument.Cortex).RaisePropertyChanged("InstrumentIsBusy");
				}
			}
		}

		/// <summary>
		/// Gets or sets the state of the balance.
		/// </summary>
		/// <value>The state of the balance.</value>
		public virtual BalanceStates BalanceState
		{
			get
			{
				return _balanceState;
			}

			protected set
			{
				// Unlike the other setters, this one always raises the change, even when the value
				// is the same.
				_balanceState = value;
				RaisePropertyChanged("BalanceState");
			}
		}

		/// <summary>
		/// Gets or sets the tare cycles remaining.
		/// </summary>
		/// <value>The tare cycles remaining.</value>
		public int TareCyclesRemaining
		{
			get
			{
				return _tareCyclesRemaining;
			}

			set
			{
				_tareCyclesRemaining = value;
				RaisePropertyChanged("TareCyclesRemaining");
			}
		}

		/// <summary>
		/// TAREitems.
		/// </summary>
		/// <value>Tare Items.</value>
		private List<MercuryTareStatusItem> _tareItems;
		/// <summary>
		/// The balance starts as FaultsDetected until a real state is received.
		/// </summary>
		private BalanceStates				_balanceState = BalanceStates.FaultsDetected;
		public List<MercuryTareStatusItem> TareItems
		{
			get { return _tareItems; }

			set
			{
				// Handlers are removed from the old items before the list is replaced, so that
				// discarded items stop raising TareItemChanged.
				if (_tareItems != null)
				{
					foreach (MercuryTareStatusItem item in _tareItems)
					{
						item.PropertyChanged -= ItemOnPropertyChanged;
					}
				}
				_tareItems = value;
				if (_tareItems != null)
				{
					foreach (MercuryTareStatusItem item in _tareItems)
					{
						item.PropertyChanged += ItemOnPropertyChanged;
					}
				}
				// Assigning null is allowed and leaves no items subscribed.
				RaisePropertyChanged("TareItems");
			}
		}

		/// <summary>
		/// Handles the <see cref="PropertyChangedEventHandler"/> event of the tare item
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="propertyChangedEventArgs">The <see cref="PropertyChangedEventHandler"/> instance containing the event data.</param>
		protected virtual void ItemOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			RaiseTareItemChanged(sender, propertyChangedEventArgs);
		}

		/// <summary>
		/// The item that is currently taring
		/// </summary>
        private MercuryTareStatusItem _currentSamplePanTaring;
		public MercuryTareStatusItem CurrentSamplePanTaring
		{
			get { return _currentSamplePanTaring; }
			set
			{
				if (_currentSamplePanTaring != value)
				{
					_currentSamplePanTaring = value;
					Instrument.Log.Debug("Current Pan Taring is: " + (_currentSamplePanTaring == null ? "null" : _currentSamplePanTaring.TrayLocation.ToString()));
					RaisePropertyChanged("CurrentSamplePanTaring");
				}
			}
		}
		
		/// <summary>
		/// Provides notification that a tare item state has changed
		/// </summary>
		public event ChangedEventHandler TareItemChanged;

		/// <summary>
		/// Used to lock and unlock the position of the pans when accessing the list.
		/// </summary>		
		private object _trayLocationLock = new object();
		
		/// <summary>
		/// Gets a value indicating whether this instance is busy.
		/// </summary>
		/// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
		public virtual bool IsBusy
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Raises the tare item changed event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public void RaiseTareItemChanged(object sender, System.EventArgs e)
		{
			// The event is read twice, so a handler that unsubscribes between the null check and
			// the call leaves a small race.
			if (TareItemChanged != null)
			{
				TareItemChanged(sender, e);
			}
		}

		/// <summary>
		/// Stops the tare calibration.
		/// </summary>
		/// <param name="onCompletion">The on completion.</param>
		/// <returns></returns>
		public bool StopTareCalibration(Action<bool> onCompletion = null)
		{
			// StartNew runs the command and passes the result to onCompletion. The return value
			// reports only whether the command was sent, not whether the stop finished.
			return StartNew(() =>
			{
				var command = new MercuryGenericAction(0x301100B, "GenericAction");
				var commandIssued = Instrument.SendCommand(command, null);

				// Any result other than OK counts as failure and is logged along with the result
				// code.
				if (commandIssued.Result != InstrumentCommandResult.OK)
				{
					Instrument.Log.Debug("Stop Tare failed: result = " + commandIssued.Result);
					return false;
				}
				Instrument.Log.Debug("Stop Tare successfully sent to the instrument");
				return true;
			}
			, onCompletion);
		}

		/// <summary>
		/// Clears the tares.
		/// </summary>
		/// <param name="onCompletion">The on completion.</param>
		public bool ClearTares (Action<bool> onCompletion = null)
		{
			return StartNew(() =>
			{
				// This uses the same registered generic action ID as the constructor for clearing
				// tares.
				var command = new MercuryGenericAction(0x3011006, "GenericAction");
				var commandIssued = Instrument.SendCommand(command, null);
				
				if (commandIssued.Result != InstrumentCommandResult.OK)
				{
					Instrument.Log.Debug("Clear Tare failed: result = " + commandIssued.Result);
					return false;
				}
				Instrument.Log.Debug("Clear Tare successfully sent to instrument");
				return true;
			}
			, onCompletion);
		}

        /// <summary>
        /// Updates the tray location.
        /// </summary>
        /// <param name="tareItem">The tare item.</param>
        protected virtual void UpdateTrayLocation (MercuryTareStatusItem tareItem)
		{
			// Locks on the incoming item, not on _trayLocationLock, so two calls that pass
			// different objects for the same location are not serialised.
			lock (tareItem)
			{
				if ((TareItems != null) && (TareItems.Count != 0))
				{
					//Pan sensor configured
					MercuryTareStatusItem matchingStatusItem = TareItems.Find(item => item.TrayLocation == tareItem.TrayLocation);
					//Update the information
					if (matchingStatusItem != null && !matchingStatusItem.EqualTo(tareItem))
					{
						matchingStatusItem.Set(tareItem);
					}
				}
			}
		}
	}
}
