/*
 * Holds the tray locations and reference weights for auto and manual weight calibration as plain
 * properties that raise PropertyChanged on every set. WeightCalImplementation creates one object
 * of each class and listens to these events. After each change it sends the full set of values to
 * the instrument, so even assigning an unchanged value causes a send.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySa.Nodes
{
    //Auto
    public class AutoWeightCalInput:IAutoWeightCalInput
    {
        /// <summary>
        /// Each auto weight default exceeds the empty default by the matching manual default: 425.0
        /// - 325.0 = 100.0 and 1325.0 - 325.0 = 1000.0.
        /// </summary>
        private double _autoEmptyWeight = 325.0;
        private double _autoLowWeight = 425.0;
        private double _autoHighWeight = 1325.0;
        /// <summary>
        /// Sent to the instrument as ValidationCriteria alongside the auto weights.
        /// </summary>
        private float _validationCriteria = 0.1f;
        private uint _autoEmptyLocation = 23;
        private uint _autoLowLocation = 24;
        private uint _autoHighLocation = 24;

        public uint AutoEmptyLocation
        {
            get { return _autoEmptyLocation; }
            // There is no equality check, so each assignment raises PropertyChanged, unlike
            // CurrentCalMode in WeightCalImplementation.
            set
            {
                _autoEmptyLocation = value;
                RaisePropertyChanged();
            }
        }
        public double AutoEmptyWeight
        {
            get { return _autoEmptyWeight; }
            set
            {
                _autoEmptyWeight = value;
                RaisePropertyChanged();
            }
        }

        public uint AutoLowLocation
        {
            get { return _autoLowLocation; }
            set
            {
                _autoLowLocation = value;
                RaisePropertyChanged();
            }
        }
        public double AutoLowWeight
        {
            get { return _autoLowWeight; }
            set
            {
                _autoLowWeight = value;
                RaisePropertyChanged();
            }
        }
        public uint AutoHighLocation
        {
            get { return _autoHighLocation; }
            set
            {
                _autoHighLocation = value;
                RaisePropertyChanged();
            }
        }
        public double AutoHighWeight
        {
            get { return _autoHighWeight; }
            set
            {
                _autoHighWeight = value;
                RaisePropertyChanged();
            }
        }

        public float ValidationCriteria
        {
            get { return _validationCriteria; }
            set
            {
                _validationCriteria = value;
                RaisePropertyChanged();
            }
        }
        #region INotify support
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters pass no argument. The
        /// null-conditional call skips raising when no handler is attached.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

    /// <summary>
    /// Manual weights start at 0, 100.0 and 1000.0. Only the low and high values are copied into
    /// the set-reference command, which always sends 0 as the manual empty weight.
    /// </summary>
    public class ManualWeightCalInput : IManualWeightCalInput
    {
        private double _manualEmptyWeight;
        public double ManualEmptyWeight
        {
            get { return _manualEmptyWeight; }
            set
            {
                _manualEmptyWeight = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// UpdateParametersFromCalGet writes back these same defaults whenever it reads a
        /// calibration whose type is not Manual.
        /// </summary>
        private double _manualLowWeight = 100.0;
        public double ManualLowWeight
        {
            get { return _manualLowWeight; }
            set
            {
                _manualLowWeight = value;
                RaisePropertyChanged();
            }
        }

        private double _manualHighWeight = 1000.0;
        public double ManualHighWeight
        {
            get { return _manualHighWeight; }
            set
            {
                _manualHighWeight = value;
                RaisePropertyChanged();
            }
        }


        #region INotify support
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void RaisePropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
