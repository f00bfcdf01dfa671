/*
 * Node-facing helpers for the instrument class. They raise node online and error events, track the
 * upgrade state together with the Cortex progress mode, timestamp replies for the comms layer's
 * response timer, look up nodes by role, and declare the abstract members each instrument type
 * must supply. Every node getter searches Nodes on each read. Cortex throws when its node is
 * missing, while the others return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.Common;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercury {
    public abstract partial class MercuryInstrument {

        // Called by derivative classes when Nodes are added/changed etc
        public event EventHandler<IMercuryNode> NodeOnlineStatusChanged;
        public event EventHandler<IMercuryNode> NodeActiveErrorsChanged;

        public void RaiseNodeOnlineStatusChanged( IMercuryNode node ) {
            // Makes the node re-raise IsOnline and notifies subscribers. For the AutoSampler and
            // LNP roles it also raises HasAutoSampler or HasLNP.
            node.RaisePropertyChanged( nameof( node.IsOnline ) );
            if ( this.NodeOnlineStatusChanged != null )
                this.NodeOnlineStatusChanged( this, node );
            if ( node.Role == MercuryNodeRole.AutoSampler )
                OnPropertyChanged( nameof( HasAutoSampler ) );
            if ( node.Role == MercuryNodeRole.LNP )
                OnPropertyChanged( nameof( HasLNP ) );
        }

        public void RaiseNodeActiveErrorsChanged( IMercuryNode node ) {
            // CanTare is raised for every error change, even when no one subscribes to
            // NodeActiveErrorsChanged.
            this.OnPropertyChanged( "CanTare" );
            if ( this.NodeActiveErrorsChanged == null )
                return;
            this.NodeActiveErrorsChanged( this, node );
        }

        public bool IsUpgrading {
            get {
                // True while the manual flag is set or the Cortex reports ComponentSwitchOver. The
                // setter changes only the manual flag, so setting false does not clear a
                // switch-over reported by the Cortex.
                return ( this.Cortex != null && this.Cortex.ProgressMode.isSet( MercuryProgressModeEnum.ComponentSwitchOver ) ) || this._isUpgrading;
            }
            set {
                if ( this._isUpgrading == value )
                    return;
                this._isUpgrading = value;
                this.OnPropertyChanged( nameof( IsUpgrading ) );
            }
        }

        /// <summary>
        /// Lets a caller announce IsUpgrading when only the Cortex's progress mode changed, because
        /// the setter returns early when the manual flag is unchanged.
        /// </summary>
        public void RaiseIsUpgrading() {
            this.OnPropertyChanged( nameof( IsUpgrading ) );
        }

        public void UpgradeStarted() {
            // Pings stop for the duration of the upgrade; UpgradeFinished starts them again.
            this.IsUpgrading = true;
            this.StopPing();
            this.OnPropertyChanged( "UpgradeStarted" );
        }

        public void UpgradeFinished() {
            this.IsUpgrading = false;
            // Re-initialises every node that is online, and announces each node's online status
            // whether it is online or not, before pings restart.
            foreach ( IMercuryNode node in this.Nodes ) {
                if ( node.IsOnline )
                    node.Init();
                this.RaiseNodeOnlineStatusChanged( node );
            }
            this.StartPing();
            this.OnPropertyChanged( "UpgradeFinished" );
        }

        /// <summary>
        /// Send times are not recorded; only replies are timestamped.
        /// </summary>
        public void MessageSent( uint sequenceNumber, DateTime sentTime ) {
        }

        public void ResponseReceived( uint sequenceNumber, DateTime receivedTime ) {
            // Marks the in-progress entry as answered with its arrival time. A sequence number
            // that is no longer registered is ignored.
            MercuryCommsBase.CommandInProgressItem commandInProgressItem = this._commandsInProgress.Get( sequenceNumber );
            if ( commandInProgressItem == null )
                return;
            commandInProgressItem.Received = true;
            commandInProgressItem.ReceivedTime = receivedTime;
        }

        public virtual List<int> GetCustomerSignalOrder() {
            // The base returns a new empty list on each call.
            return new List<int>();
        }

        #region Protected Unimplemented Definitions

        // Methods that derivatives must implement (these are instrument type/model specifics
        public abstract bool CanRunMode(MercuryTestMode mode, out string localizedReason);
        public abstract bool CanRunSegment(IMercurySegment segment, out string localizedReason);
        public abstract bool CanRunPanType(MercuryPanTypesEnum panType, out string localizedReason);

        public abstract List<int> GetAccessoryBasedSignals();

        // Factory method to provide the derrived class with the appropriate PcSegmentFromEditing based on instrument version
        public abstract IInstrumentItemSegmentFactory SegmentFactory { get; }

        public abstract bool CanTare { get; }
        public abstract List<int> MfgSignals { get; }

        public abstract List<string> GetSupportedSignalNames();
        
        // Definition of the pans on this instrument
        public abstract List<MercuryPanType> PanTypesList { get; }
        public abstract MercuryPanType GetDefaultPanType();
        public abstract int MercuryPanToInstrumentId(MercuryPanType mercuryPanType);

        public abstract MercuryInstrumentTypes GetInstrumentType { get; }
        public abstract string GetInstrumentTypeUserString { get; }

        // Abstracts to convert names to Id's or Id's to Names (for real-time signal constructors)
        public abstract int SignalNameToId( string name );
        public abstract string SignalIdToName( int id );

        //  Procedure generators, create a MercuryProcedure depending on the instrument
        public abstract IMercuryProcedure GetProcedureOfType( MercuryProcedureType type,
                                                              float upperTempLimitC,
                                                              float lowerTempLimitC );

        // Realtime signals this instrument is capable of
        public abstract List<int> GetRealTimeSignalList( ApplicationUserLevel userLevel );

        // What controlling temperature, hopefully TInst, but 328 has thrown us a curve ball
        public abstract int GetTemperatureEnum();

        public abstract int GetControlTemperatureEnum();

        public abstract int GetWeightEnum();

        public abstract string GetSignalEnumToString(int signalEnum);

        // Definition of pan requirements
        public abstract int MaxPanNumber { get; }
        public abstract int MinPanNumber { get; }

        // IMercuryInstrument operations
        // This instrument's idle conditions
        public abstract float GetIdleTemperature();
        public abstract float GetIdleForce();
        public abstract float GetDefaultGdmFlow();

        #endregion

        #region Specific Node Properties

        public IMercuryCortex Cortex {
            get {
                // Searches Nodes on every read and throws NotSupportedException when no node has
                // the Cortex role. SerialNumber, IsRunning, IsUpgrading and the settings file
                // methods all read it.
                IMercuryCortex mercuryCortex = (IMercuryCortex)this.Nodes.ToList<IMercuryNodeBase>().Find( (Predicate<IMercuryNodeBase>)( n => n.Role == MercuryNodeRole.Cortex ) );
                if ( mercuryCortex == null )
                    throw new NotSupportedException( "CORTEX NOT AVAILBLE IN THIS INSTRUMENT!" );
                return mercuryCortex;
            }
        }

        public virtual IMercuryAutoSampler AutoSampler {
            get {
                // Null when no node has the AutoSampler role. The property is virtual, so a
                // derived class can return its node another way.
                return (IMercuryAutoSampler)this.Nodes.ToList<IMercuryNodeBase>().Find( ( Predicate<IMercuryNodeBase>)( n => n.Role == MercuryNodeRole.AutoSampler ) );
            }
        }

        public IMercuryFEP FEP {
            get {
                return (IMercuryFEP)this.Nodes.ToList<IMercuryNodeBase>().Find( ( Predicate<IMercuryNodeBase>)( n => n.Role == MercuryNodeRole.FEP ) );
            }
        }

        public IMercuryGDM GDM {
            get {
                return (IMercuryGDM)this.Nodes.ToList<IMercuryNodeBase>().Find( ( Predicate<IMercuryNodeBase>)( n => n.Role == MercuryNodeRole.GDM ) );
            }
        }

        public virtual IMercuryPCU PCU {
            get {
                return (IMercuryPCU)this.Nodes.ToList<IMercuryNodeBase>().Find( ( Predicate<IMercuryNodeBase>)( n => n.Role == MercuryNodeRole.PCU ) );
            }
        }

        public virtual IMercuryTransducer Transducer {
            get {
                return (IMercuryTransducer)this.Nodes.ToList<IMercuryNodeBase>().Find( ( Predicate<IMercuryNodeBase>)( n => n.Role == MercuryNodeRole.Transducer ) );
            }
        }

        public IMercuryBlendingGDM BlendingGdm {
            get {
                return (IMercuryBlendingGDM)this.Nodes.ToList<IMercuryNodeBase>().Find( ( Predicate<IMercuryNodeBase>)( n => n.Role == MercuryNodeRole.BlendingGdm ) );
            }
        }

        public IMercuryHumidity HCB {
            get {
                return (IMercuryHumidity)this.Nodes.ToList<IMercuryNodeBase>().Find( ( Predicate<IMercuryNodeBase>)( n => n.Role == MercuryNodeRole.Humidity ) );
            }
        }

        public IMercuryAccessory HA {
            get {
                return (IMercuryAccessory)this.Nodes.ToList<IMercuryNodeBase>().Find( ( Predicate<IMercuryNodeBase>)( n => n.Role == MercuryNodeRole.Accessory ) );
            }
        }

        #endregion

        #region Core Comms Methods
        // Tx
        protected bool AutoPropertiesEnabled
        {
            // Plain field with no locking. Connect turns it on after a successful login, and
            // AsyncStatusReceived reads it.
            get { return _autoPropertiesEnabled; }
            set { _autoPropertiesEnabled = value; }
        }
        #endregion
    }
}
