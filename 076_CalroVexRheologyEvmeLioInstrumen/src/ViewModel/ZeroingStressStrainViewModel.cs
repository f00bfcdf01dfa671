/*
 * Keeps the zeroing values and the stress/strain signal choice shown in the UI in step with the
 * LS1 event hub, in both directions. Hub events write the offsets, adjustments, signal type and
 * multiple-signal flag into the view model. A user edit to either adjustment first raises an
 * about-to-be-changed event whose CancelEventArgs any listener can cancel; only if it is not
 * cancelled is the value stored and the changed event raised. Choosing a signal type turns the
 * display string into a StressStrainSignalType and raises it on the hub, except while the
 * constructor is running.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel
{
    /// <summary>
    /// View model to display zero stress / strain information.
    /// </summary>
    public class ZeroingStressStrainViewModel : UISectionViewModel, ILs1EventHubSubscriber, IDisposable
    {
        //----------------------------------------------------------
        #region members
        private ILs1EventHub _eventHub;
        private double _zeroDisplacementOffset;
        /// <summary>
        /// True only inside the constructor's try block; while it is set, the signal-type setter
        /// raises nothing on the hub.
        /// </summary>
        private bool _initializing;         //initing vm
        private string _selectedStressStrainSignalType; //copy of type set by preferences
        /// <summary>
        /// data model from LS1
        /// </summary>
        private double _zeroStrainOffset;
        private double _zeroStrainAdjustment;
        private double _zeroStressAdjustment;
        private bool _isTestCompleted;  //assume test is completed after stress/strain moved passed beginning of test
        private bool _isMonotonicTest;
        private bool _hasMultipleSignals;
        #endregion members

        /// <summary>
        /// Name of the selected stress/strain signal type
        /// </summary>
        public string SelectedStressStrainSignalType
        {
            get { return _selectedStressStrainSignalType; }
            set
            {
                SetProperty(ref _selectedStressStrainSignalType, value);
                ///translate from view string to LS1 enum
                StressStrainSignalType stressStrainSignalType = StressStrainSignalType.Displacement;
                // Only the exact Extensometer resource text maps to Extensometer; the Displacement
                // text, any other string, or null all map to Displacement.
                if (value == Resources.Extensometer)
                {
                    stressStrainSignalType = StressStrainSignalType.Extensometer;
                }
                //send notification to LS1 to pickup new signal type but only if vm is done initializing
                // if initializing the signal type is set by LS1 manager and we don't want to notify core
                if (!_initializing)
                {
                    // This view model's own handler is detached for the raise and reattached
                    // afterwards, so it is not attached while its own change is being raised.
                    _eventHub.StressStrainSignalTypeChanged -= OnStressStrainSignalTypeChanged;
                    _eventHub.RaiseStressStrainSignalTypeChanged(new StressStrainSignalTypeEventArgs(stressStrainSignalType));
                    _eventHub.StressStrainSignalTypeChanged += OnStressStrainSignalTypeChanged;
                }
            }

        }
        public double ZeroDisplacementOffset
        {
            get { return _zeroDisplacementOffset; }
            set { SetProperty(ref _zeroDisplacementOffset, value); }
        }
        public double ZeroStrainOffset
        {
            get { return _zeroStrainOffset; }
            set { SetProperty(ref _zeroStrainOffset, value); }
        }
        public double ZeroStrainAdjustment
        {
            get { return _zeroStrainAdjustment; }
            set
            {
                var args = new CancelEventArgs();
                // Listeners can set Cancel to veto the edit; when cancelled, the field keeps its
                // old value and no changed event is raised.
                _eventHub.RaiseZeroStrainAdjustmentAboutToBeChanged(args);
                if (!args.Cancel)
                {
                    SetProperty(ref _zeroStrainAdjustment, value);
                    // Raised with the stored value after SetProperty, so listeners see the new
                    // adjustment.
                    _eventHub.RaiseZeroStrainAdjustmentChanged(_zeroStrainAdjustment);
                }
            }
        }
        public double ZeroStressAdjustment
        {
            get { return _zeroStressAdjustment; }
            set
            {
                var args = new CancelEventArgs();
                // Same cancel-then-store sequence as ZeroStrainAdjustment, for the stress
                // adjustment.
                _eventHub.RaiseZeroStressAdjustmentAboutToBeChanged(args);
                if (!args.Cancel)
                {
                    SetProperty(ref _zeroStressAdjustment, value);
                    _eventHub.RaiseZeroStressAdjustmentChanged(_zeroStressAdjustment);
                }
            }
        }
        public bool IsTestCompleted
        {
            get { return _isTestCompleted; }
            set { SetProperty(ref _isTestCompleted, value); }
        }
        /// <summary>
        /// When false, UI will display text for extensioneter hold
        /// </summary>
        public bool IsMonotonicTest
        {
            get { return _isMonotonicTest; }
            set { SetProperty(ref _isMonotonicTest, value); }
        }
        /// <summary>
        /// UIStudio doesn't support enum binding as of version 12.1 so we have to use a string
        /// </summary>
        public ObservableCollection<string> StressStrainSignalTypes { get; set; } = new ObservableCollection<string>
        {
            Resources.Extensometer,
            Resources.Displacement
        };

        public bool HasMultipleSignals
        {
            get { return _hasMultipleSignals; }
            set { SetProperty(ref _hasMultipleSignals, value); }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public ZeroingStressStrainViewModel(ILs1EventHub eventHub)
        {
            // The try/finally makes sure _initializing is cleared once the constructor ends,
            // however it ends.
            try
            {
                //stop updates when initing
                _initializing = true;
                _eventHub = eventHub;
                Header = new StringHeaderViewModel();
                Header.HeaderText = Resources.ZeroStressAndStrain;
                
                // Order relative to the default selection does not matter here: with _initializing
                // set, the setter neither detaches nor raises.
                Subscribe();                
                //start with disp, this may get overwritten from LS1 or user input
                SelectedStressStrainSignalType = StressStrainSignalTypes.FirstOrDefault(x => x == Resources.Displacement);
            }
            finally
            {
                // From here on, every assignment to SelectedStressStrainSignalType, whether from
                // the UI or from OnStressStrainSignalTypeChanged, is raised on the hub.
                _initializing = false;
            }
            
        }

        public void Subscribe()
        {
            _eventHub.ZeroDisplacementOffsetChanged += OnZeroDisplacementOffsetChanged;
            _eventHub.ZeroStrainOffsetChanged += OnZeroStrainOffsetChanged;
            _eventHub.ZeroStrainAdjustmentChanged += OnZeroStrainAdjustmentChanged;
            _eventHub.ZeroStressAdjustmentChanged += OnZeroStressAdjustmentChanged;
            _eventHub.StressStrainSignalTypeChanged += OnStressStrainSignalTypeChanged;
            _eventHub.StressStrainHasMultipleSignals += OnStressStrainHasMultipleSignals;
        }

        public void Unsubscribe()
        {
            _eventHub.ZeroDisplacementOffsetChanged -= OnZeroDisplacementOffsetChanged;
            _eventHub.ZeroStrainOffsetChanged -= OnZeroStrainOffsetChanged;
            _eventHub.ZeroStrainAdjustmentChanged -= OnZeroStrainAdjustmentChanged;
            _eventHub.ZeroStressAdjustmentChanged -= OnZeroStressAdjustmentChanged;
            _eventHub.StressStrainSignalTypeChanged -= OnStressStrainSignalTypeChanged;
            _eventHub.StressStrainHasMultipleSignals -= OnStressStrainHasMultipleSignals;
        }

        public void Dispose()
        {
            // Detaches all six hub handlers; nothing else is released.
            Unsubscribe();
        }

        /// <summary>
        /// alert vm that test is done
        /// </summary>
        public void SetTestCompleted()
        {
            // Only ever sets the flag to true; this view model never resets it.
            IsTestCompleted = true;
        }

        #region event handlers

        private void OnZeroDisplacementOffsetChanged(object sender, double e)
        {
            ZeroDisplacementOffset = e;
        }

        private void OnZeroStrainOffsetChanged(object sender, double e)
        {
            ZeroStrainOffset = e;
        }

        private void OnZeroStrainAdjustmentChanged(object sender, double e)
        {
            // Writes the field directly instead of going through the setter, so a value coming
            // from the hub does not raise the about-to-be-changed or changed events again.
            _zeroStrainAdjustment = e;
            NotifyPropertyChanged(nameof(ZeroStrainAdjustment));
        }

        private void OnZeroStressAdjustmentChanged(object sender, double e)
        {
            // Same direct write as the strain adjustment, to avoid raising the value on the hub
            // again.
            _zeroStressAdjustment = e;
            NotifyPropertyChanged(nameof(ZeroStressAdjustment));
        }

        private void OnStressStrainSignalTypeChanged(object sender, StressStrainSignalTypeEventArgs args)
        {
            // Any enum value other than Displacement is shown as Extensometer.
            string signalType = Resources.Extensometer;
            if (args.StressStrainSignalType == StressStrainSignalType.Displacement)
            {
                signalType = Resources.Displacement;
            }
            // Goes through the setter, and since _initializing is false by now, the selection is
            // raised on the hub again, with this handler detached for that call.
            SelectedStressStrainSignalType = StressStrainSignalTypes.FirstOrDefault(x => x == signalType);
        }

        private void OnStressStrainHasMultipleSignals(object sender, bool e)
        {
            // Stores whether more than one signal is available; nothing else in this class reads
            // it.
            HasMultipleSignals = e;
        }

        #endregion event handlers
    }
}
