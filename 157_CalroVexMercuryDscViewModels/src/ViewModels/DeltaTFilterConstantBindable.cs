/*
 * Holds the delta-T filter signal settings as bindable properties. PopulateFromResponse copies
 * nine values from a get response into the properties, raising PropertyChanged for each, a view
 * can then edit them through binding, and PopulateSetFromThis builds a set command from the
 * current values. No reference to either the response or the command is kept, so later edits
 * change neither.
 */
using System.Runtime.CompilerServices;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.Internal;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public class DeltaTFilterConstantBindable : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Every property starts at its default (0 for the floats, the default enum value for
        /// SelectedSignal) until PopulateFromResponse runs.
        /// </summary>
        public DeltaTFilterConstantBindable()
        {
        }

        #region PopulateThis
        /// <summary>
        /// The response must be non-null. Each assignment goes through a setter, so a bound view
        /// receives nine separate change notifications, one per property, in this order.
        /// </summary>
        public void PopulateFromResponse(DSCCmdGetDeltaTFilterSignalResponse response)
        {
            SelectedSignal = response.SelectedSignal;
            Low0 = response.Low0;
            Low1 = response.Low1;
            Med0 = response.Med0;
            Med1 = response.Med1;
            High0 = response.High0;
            High1 = response.High1;
            CalibrationFactor = response.CalibrationFactor;
            LowerLimit = response.LowerLimit;
            }
        /// <summary>
        /// Each call returns a new command holding the current values; changing a property
        /// afterwards does not alter a command already built.
        /// </summary>
        public DSCCmdSetDeltaTFilterSignalCommand PopulateSetFromThis()
        {
            return new DSCCmdSetDeltaTFilterSignalCommand()
            {
                SelectedSignal = this.SelectedSignal,
                Low0 = this.Low0,
                Low1 = this.Low1,
                Med0 = this.Med0,
                Med1 = this.Med1,
                High0 = this.High0,
                High1 = this.High1,
                CalibrationFactor = this.CalibrationFactor,
                LowerLimit = this.LowerLimit,
            };
        }
        #endregion

        #region accessors
        DSCSignalIds _selectedSignal;
        public DSCSignalIds SelectedSignal
        {
            get
            {
                return _selectedSignal;
            }
            // There is no equality check, so assigning the current value again still raises
            // PropertyChanged; every setter below behaves the same way.
            set
            {
                _selectedSignal = value;
                OnPropertyChanged("SelectedSignal");
            }
        }
        float _low0;
        public float Low0
        {
            get
            {
                return _low0;
            }
            set
            {
                _low0 = value;
                OnPropertyChanged("Low0");
            }
        }
        float _low1;
        public float Low1
        {
            get
            {
                return _low1;
            }
            set
            {
                _low1 = value;
                OnPropertyChanged("Low1");
            }
        }
        float _med0;
        public float Med0
        {
            get
            {
                return _med0;
            }
            set
            {
                _med0 = value;
                OnPropertyChanged("Med0");
            }
        }
        float _med1;
        public float Med1
        {
            get
            {
                return _med1;
            }
            set
            {
                _med1 = value;
                OnPropertyChanged("Med1");
            }
        }
        float _high0;
        public float High0
        {
            get
            {
                return _high0;
            }
            set
            {
                _high0 = value;
                OnPropertyChanged("High0");
            }
        }
        float _high1;
        public float High1
        {
            get
            {
                return _high1;
            }
            set
            {
                _high1 = value;
                OnPropertyChanged("High1");
            }
        }
        float _calibrationFactor;
        public float CalibrationFactor
        {
            get
            {
                return _calibrationFactor;
            }
            set
            {
                _calibrationFactor = value;
                OnPropertyChanged("CalibrationFactor");
            }
        }
        float _lowerLimit;
        public float LowerLimit
        {
            get
            {
                return _lowerLimit;
            }
            set
            {
                _lowerLimit = value;
                OnPropertyChanged("LowerLimit");
            }
        }
        #endregion
        #region INotify
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter passes its property name explicitly, so the CallerMemberName default is not
        /// used by them. The handler is copied to a local so that a subscriber removed between the
        /// null check and the call cannot leave a null delegate to invoke.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
