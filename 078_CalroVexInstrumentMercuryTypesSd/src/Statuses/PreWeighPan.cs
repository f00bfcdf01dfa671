/*
 * Models one pan in a pre-weigh view. Each settable property stores a backing field and raises
 * PropertyChanged, with the property name, only when the new value differs. The tray number can be
 * set only through the constructor. ToString builds a one-line summary of the pan's state.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Statuses
{
    /// <summary>
    /// Model for Pre wieghed Pans.
    /// </summary>
    public class PreWeighPan : IPreWeighPan, INotifyPropertyChanged
    {

        #region Variables
        /// <summary>
        /// By default a pan is unavailable, unselected, weighs 0, sits at tray 0 and has the status
        /// PreWgtStateDone.
        /// </summary>
        private bool _available = false;
        private double _measuredWeightMg = 0;
        private PreWeightState _status = PreWeightState.PreWgtStateDone;
        private bool _isSelected = false;
        private int _trayNumber = 0;
        /// <summary>
        /// This field has no initializer, so it holds the enum's default value, the one backed by
        /// zero, until SensorPosition is set.
        /// </summary>
        private MercurySensorLocation _sensorLocation;
        #endregion

        #region Constructors

        /// <summary>
        /// The parameterless constructor keeps all the field defaults, so TrayNumber stays 0
        /// because its setter is private.
        /// </summary>
        public PreWeighPan()
        {
            
        }

        /// <summary>
        /// Constructor for Pans.
        /// </summary>
        /// <param name="isSelected"></param>
        /// <param name="available"></param>
        /// <param name="measuredWeight"></param>
        /// <param name="trayNumber"></param>
        public PreWeighPan(bool isSelected, bool available, double measuredWeight, int trayNumber)
        {
            // The values are assigned through the property setters, but no handler can be
            // subscribed yet, so these assignments raise no visible events.
            Available = available;
            MeasuredWeightMg = measuredWeight;
            IsSelected = isSelected;
            TrayNumber = trayNumber;
        }
        #endregion Constructors

        #region Public properties
 
        public bool Available
        {
            get
            {
                return _available;
            }
            set
            {
                // Events fire only on a real change. Setting Available to the value it already
                // holds does nothing.
                if (value != _available)
                {
                    _available = value;
                    RaisePropertyChanged();
                }
            }
        }

        public double MeasuredWeightMg
        {
            get
            {
                return _measuredWeightMg;
            }
            set
            {
                // The comparison is an exact double equality, so any nonzero difference in the
                // weight raises PropertyChanged.
                if (value != _measuredWeightMg)
                {
                    _measuredWeightMg = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    RaisePropertyChanged();
                }
            }
        }

        public int TrayNumber
        {
            get
            {
                return _trayNumber;
            }
            // Because the setter is private, the tray number is fixed after construction, and only
            // the four-argument constructor sets it.
            private set
            {
                if (value != _trayNumber)
                {
                    _trayNumber = value;
                    RaisePropertyChanged();
                }
            }
        }

        public PreWeightState Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (value != _status)
                {
                    _status = value;
                    RaisePropertyChanged();
                }
            }
        }

        public MercurySensorLocation SensorPosition
        {
            get { return _sensorLocation; }
            set
            {
                // Assigning the same sensor location returns early, so no event is raised.
                if (_sensorLocation == value) return;
                _sensorLocation = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region INotifyPropertyChanged


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so setters call this without
        /// arguments. The null-conditional call skips raising the event when nobody is subscribed.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged

        #region Methods
        public override string ToString()
        {
            return string.Format("PreWeighPan: Number {0}, Selected {1}, Available {2}, Weight{3}, Status {4}"
            , TrayNumber, IsSelected, Available, MeasuredWeightMg, Status);
        }

        #endregion Methods

    }
}
