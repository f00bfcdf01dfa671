/*
 * Holds one pre-weigh pan's selection, availability, weight and tray number, and raises
 * PropertyChanged with the property's name whenever a setter changes a stored value.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using CalroVex.MercuryDeviceSupport;

using BinaryReader = System.IO.BinaryReader;


namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class PreWeighPan : IPreWeighPan
    {
        #region Class_Member_Variables
        private bool _available;
        private double _measuredWeightMg;
        private bool _isSelected;
        private int _trayNumber;
        #endregion
        #region Public_Methods
        public PreWeighPan() { }

        /// <summary>
        /// Values go through the setters, but no handler can be attached before construction ends,
        /// so no events are raised here.
        /// </summary>
        public PreWeighPan(bool isSelected, bool available, double measuredWeight, int trayNumber)
        {
            Available = available;
            MeasuredWeightMg = measuredWeight;
            IsSelected = isSelected;
            TrayNumber = trayNumber;
        }

        public bool Available
        {
            get { return _available; }
            set
            {
                if (value != _available)
                {
                    _available = value;
                    RaisePropertyChanged();
                }
            }
        }

        public double MeasuredWeightMg
        {
            get { return _measuredWeightMg; }
            set
            {
                // The comparison is exact, so any difference in the double, however small, raises
                // an event.
                if(value != _measuredWeightMg)
                {
                   _measuredWeightMg = value;
                    RaisePropertyChanged();
                }
   
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if(value != _isSelected)
                {
                    _isSelected = value;
                    RaisePropertyChanged();
                }
            }
        }

        public int TrayNumber
        {
            get { return _trayNumber; }
            // The setter is private, so a pan's tray number is set only by the constructor.
            private set
            {
                if(value != _trayNumber)
                {
                    _trayNumber = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Unlike the other properties, setting this raises no PropertyChanged event.
        /// </summary>
        public CalroVex.Thermal.Mercury.InstrumentSupport.MercurySensorLocation SensorPosition { get; set; }
        #endregion Public_Methods

        #region NotifyPropertyChaged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, for example "IsSelected". Copying
        /// the handler to a local means that a handler removed on another thread after the null
        /// check cannot cause a call on null.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

    }
}
