/*
 * Observable record of one tray location's tare state: tray location, pan type, sensor location,
 * tare state, whether it is selected for tare, whether a pan is present, and the tare value. Each
 * property setter stores the value and raises PropertyChanged with the property name only when the
 * value differs. Set, CopyFrom and Clone all assign through these setters, so they notify exactly
 * for the fields that change. EqualTo compares all seven values.
 */
using System;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public class MercuryTareStatusItem : INotifyPropertyChanged, ICloneable, IDeepCopyableFrom
    {
        uint _trayLocation;
        /// <summary>
        /// The enum fields start at UnSet; the uint location, the two flags and the tare start at
        /// zero or false.
        /// </summary>
        MercuryPanTypesEnum _panType = MercuryPanTypesEnum.UnSet;

        MercurySensorLocation _sensorLocation = MercurySensorLocation.UnSet;
        MercuryTareState _tareState = MercuryTareState.UnSet;
        bool _selectForTare;

        //is there currently a pan in this location on the instrument?
        bool _isUsed;
        double _tare;

        //ctor
        public MercuryTareStatusItem()
        {
        }

        /// <summary>
        /// Public so callers can raise a notification under any name; with no subscribers it does
        /// nothing.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Copies only the value (no tare values, etc)
        /// </summary>
        /// <param name="item"></param>
        public void Set(MercuryTareStatusItem item)
        {
            // Each assignment goes through its setter, so a Set from an identical item raises no
            // events. A null item fails with NullReferenceException on this first line.
            TrayLocation = item.TrayLocation;
            SelectForTare = item.SelectForTare;
            PanType = item.PanType;
            SensorLocation = item.SensorLocation;
            TareState = item.TareState;
            IsUsed = item.IsUsed;
            Tare = item.Tare;
        }

        /// <summary>
        /// Tare is compared with ==, so two NaN tares never count as equal, while the Tare setter
        /// uses Equals, which treats NaN as equal to NaN.
        /// </summary>
        public bool EqualTo(MercuryTareStatusItem item)
        {
            return
                TrayLocation == item.TrayLocation
                && SelectForTare == item.SelectForTare
                && PanType == item.PanType
                && SensorLocation == item.SensorLocation
                && TareState == item.TareState
                && IsUsed == item.IsUsed
                && Tare == item.Tare;
        }

        //PropertyChanged handling: 
        public event PropertyChangedEventHandler PropertyChanged;

        #region IMercuryTareStatusItem Members

        /// <summary>
        /// Every setter follows this pattern: compare, store, then raise with the literal property
        /// name, so renaming a property also means changing its string.
        /// </summary>
        public uint TrayLocation
        {
            get
            {
                return _trayLocation;
            }
            set
            {
                if (_trayLocation != value)
                {
                    _trayLocation = value;
                    RaisePropertyChanged("TrayLocation");
                }
            }
        }

        public bool SelectForTare
        {
            get
            {
                return _selectForTare;
            }
            set
            {
                if (_selectForTare != value)
                {
                    _selectForTare = value;
                    RaisePropertyChanged("SelectForTare");
                }
            }
        }

        public MercuryPanTypesEnum PanType
        {
            get
            {
                return _panType;
            }
            set
            {
                if (_panType != value)
                {
                    _panType = value;
                    RaisePropertyChanged("PanType");
                }
            }
        }


        public MercurySensorLocation SensorLocation
        {
            get
            {
                return _sensorLocation;
            }
            set
            {
                if (_sensorLocation != value)
                {
                    _sensorLocation = value;
                    RaisePropertyChanged("SensorLocation");
                }
            }
        }

        public MercuryTareState TareState
        {
            get
            {
                return _tareState;
            }
            set
            {
                if (_tareState != value)
                {
                    _tareState = value;
                    RaisePropertyChanged("TareState");
                }
            }
        }

        public bool IsUsed
        {
            get
            {
                return _isUsed;
            }
            set
            {
                if (_isUsed != value)
                {
                    _isUsed = value;
                    RaisePropertyChanged("IsUsed");
                }
            }
        }

        public double Tare
        {
            get
            {
                return _tare;
            }
            set
            {
                // double.Equals is used here, so assigning 0.25 over 0.25, or NaN over NaN, raises
                // nothing, while assigning 0.25 over 0.3 raises "Tare".
                if (!_tare.Equals(value))
                {
                    _tare = value;
                    RaisePropertyChanged("Tare");
                }
            }

        }
        #endregion

        #region IStringAppender Members

        public override string ToString()
        {
            // The placeholders are not in argument order: {3} is TrayLocation, and {2} is
            // SensorLocation, printed under the label Tare Type.
            return string.Format("Pan: Location:{3} Selected:{0} Pan type:{1} Tare Type:{2} Tared State:{4} Tare:{5} Is Used:{6}",
                SelectForTare,
                PanType,
                SensorLocation,
                TrayLocation,
                TareState,
                Tare,
                IsUsed
                );
        }

        #endregion


        #region IDeepCopyableFrom Members

        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            var srcAsMercuryTareStatusItem = o as MercuryTareStatusItem;
            CheckParameter.ForAsFailure(srcAsMercuryTareStatusItem, null);
            // Assigns all seven values through the setters, Tare first, so subscribers see change
            // events in this order, which differs from the order used in Set.
            Tare = srcAsMercuryTareStatusItem.Tare;
            TareState = srcAsMercuryTareStatusItem.TareState;
            TrayLocation = srcAsMercuryTareStatusItem.TrayLocation;
            SelectForTare = srcAsMercuryTareStatusItem.SelectForTare;
            SensorLocation = srcAsMercuryTareStatusItem.SensorLocation;
            PanType = srcAsMercuryTareStatusItem.PanType;
            IsUsed = srcAsMercuryTareStatusItem.IsUsed;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The new item has no subscribers yet, so the events raised while CopyFrom fills it
            // reach nobody.
            var cloneInstance = new MercuryTareStatusItem();
            cloneInstance.CopyFrom(this);
            return cloneInstance;
        }

        #endregion
    }
}
