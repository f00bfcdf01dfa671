/*
 * Top-level view model for the reduction screen. It builds the down-sampling options section with
 * the formula-based defaults provider and the same event hub, and sets IsTestComplete when the hub
 * reports a completed test.
 */
using Prism.Events;
using Prism.Ioc;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm;
using static CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events.ILs1EventHub;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.Reduction
{
    public class ReductionUIViewModel : ViewModelBase
    {
        private ILs1EventHub _eventHub;

        bool _isTestComplete = false;
        private bool _isMonotonicTest = false;

        public DownSamplingOptionsViewModel DownSamplingOptionsViewModel { get; set; }

        public bool IsTestComplete
        {
            get => _isTestComplete;
            set => SetProperty(ref _isTestComplete, value);
        }
        public bool IsMonotonicTest
        {
            get => _isMonotonicTest;
            set => SetProperty(ref _isMonotonicTest, value);
        }


        /// <summary>
        /// Subscribes before building the options section; that section subscribes to the hub
        /// itself and publishes its default settings during its own constructor.
        /// </summary>
        public ReductionUIViewModel(ILs1EventHub eventHub)
        {
            _eventHub = eventHub;
            Subscribe();
            this.DownSamplingOptionsViewModel = new DownSamplingOptionsViewModel(eventHub, new HardcodedReductionDefaultsProvider());
        }

        private void Subscribe()
        {
            _eventHub.TestCompleted += OnTestCompleted;
        }
        private void Unsusbscribe()
        {
            _eventHub.TestCompleted -= OnTestCompleted;

        }

        /// <summary>
        /// Within this class the flag only ever moves to true; nothing here sets it back to false.
        /// </summary>
        private void OnTestCompleted(object sender, System.EventArgs e)
        {
            IsTestComplete = true;
        }
    }
}
