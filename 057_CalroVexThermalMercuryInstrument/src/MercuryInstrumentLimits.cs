/*
 * Abstract base that keeps an instrument's temperature, pressure and flow limits current. The
 * constructor finds the FEP and Cortex nodes, computes the limits once through the subclass's
 * UpdateLimits, then subscribes to node online changes and to selected property changes on those
 * two nodes. Each such event recomputes the limits on a thread pool task. Subclasses set the seven
 * limit properties and can announce them through RaisePropertyChanged, and Dispose detaches the
 * same three handlers.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public abstract class MercuryInstrumentLimits : IMercuryInstrumentLimits
    {
        protected IMercuryInstrument _instrument;
        IMercuryFEP _fep = null;
        IMercuryCortex _cortex = null;

        public MercuryInstrumentLimits( IMercuryInstrument instrument )
        {
            _instrument = instrument;

            // Find returns null when no node has the role, and the as cast yields null when the
            // node lacks the interface; in either case the matching subscription below is skipped.
            _fep = _instrument.Nodes.ToList().Find( n => n.Role == MercuryNodeRole.FEP ) as IMercuryFEP;

            _cortex = _instrument.Nodes.ToList().Find( n => n.Role == MercuryNodeRole.Cortex ) as IMercuryCortex;

            // This call runs inside the base constructor, before any derived constructor body, so
            // an override cannot rely on fields that the derived constructor sets.
            UpdateLimits();

            _instrument.NodeOnlineStatusChanged += new EventHandler<IMercuryNode>( Instrument_NodeOnlineStatusChanged );

            if ( _fep != null )
            {
                _fep.PropertyChanged += new PropertyChangedEventHandler( Fep_PropertyChanged );
            }

            if ( _cortex != null )
            {
                _cortex.PropertyChanged += new PropertyChangedEventHandler( Cortex_PropertyChanged );
            }
        }

        void Instrument_NodeOnlineStatusChanged( object sender, IMercuryNode e )
        {
            // The recompute runs on a thread pool task rather than on the raising thread, so
            // UpdateLimits can run concurrently with itself when events arrive close together.
            Task.Factory.StartNew( () =>
                {
                    UpdateLimits();
                } );
        }

        protected virtual void Cortex_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            Task.Factory.StartNew( () =>
            {
                // Only these five Cortex property names trigger a recompute, but the test runs
                // inside the task, so every property change still schedules a task.
                if ( e.PropertyName == "LidType" ||
                          e.PropertyName == "ThermocoupleType" ||
                          e.PropertyName == "SelectedPressureCellGasType" ||
                          e.PropertyName == "HighSoftLimit" ||
                          e.PropertyName == "LowSoftLimit" )
                {
                    UpdateLimits();
                }
            } );
        }

        void Fep_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            Task.Factory.StartNew( ( ) =>
                {
                    if ( e.PropertyName == "CoolerType" ||
                          e.PropertyName == "CellType" )
                    {
                        UpdateLimits();
                    }
                } );
        }

        protected abstract void UpdateLimits();

        protected abstract float GetMaxServiceUserTemperature();

        public float MaxTemperature
        {
            get;
            protected set;
        }

        public float MaxServiceTemperature
        {
            get;
            protected set;
        }

        public float MinTemperature
        {
            get;
            protected set;
        }

        public float MaxPressure
        {
            get;
            protected set;
        }

        public float MinPressure
        {
            get;
            protected set;
        }

        public float MaxFlow
        {
            get;
            protected set;
        }

        public float MinFlow
        {
            get;
            protected set;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only a null name is accepted, and it is raised as "Limits". Any other name throws
        /// NotSupportedException, but only when a handler is attached, since nothing happens
        /// without subscribers.
        /// </summary>
        public void RaisePropertyChanged(string propertyName = null)
        {
            if ( PropertyChanged != null )
            {
                if (propertyName == null)
                {
                    PropertyChanged( this, new PropertyChangedEventArgs( "Limits" ) );
                }
                else
                {
                    throw new NotSupportedException( "MercuryInstrumentLimits only supports LIMITS property changed!" );
                }
            }
        }

        /// <summary>
        /// Removing with a new delegate works because delegates compare equal by target and method,
        /// so each line removes the handler added in the constructor.
        /// </summary>
        public virtual void Dispose()
        {
            if ( _fep != null )
            {
                _fep.PropertyChanged -= new PropertyChangedEventHandler( Fep_PropertyChanged );
            }

            if ( _cortex != null )
            {
                _cortex.PropertyChanged -= new PropertyChangedEventHandler( Cortex_PropertyChanged );
            }

            if ( _instrument != null )
            {
                _instrument.NodeOnlineStatusChanged -= new EventHandler<IMercuryNode>( Instrument_NodeOnlineStatusChanged );
            }
        }
    }
}
