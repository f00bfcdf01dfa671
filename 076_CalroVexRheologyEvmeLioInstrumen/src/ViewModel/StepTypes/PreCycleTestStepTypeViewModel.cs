/*
 * Shows the pre-cycle step of a monotonic test and keeps it in step with the hub. The constructor
 * fills the properties from the step data it is given, then subscribes so every later
 * MonotonicPrecycleStepReceived event overwrites all five values. Unsubscribe removes that
 * handler, and Refresh re-raises change notification for each property.
 */
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.StepTypes
{
    public class PreCycleTestStepTypeViewModel : StepTypeViewModel
    {
        private ControlChannelType _controlChannel;
        private double _mean;
        private double _ppAmp;
        private int _cycles;
        private double _frequency;

        public ControlChannelType ControlChannel
        {
            get { return _controlChannel; }
            set { SetProperty(ref _controlChannel, value); }
        }
        public double Mean
        {
            get { return _mean; }
            set { SetProperty(ref _mean, value); }
        }
        public double PPAmp
        {
            get { return _ppAmp; }
            set { SetProperty(ref _ppAmp, value); }
        }
        public int Cycles
        {
            get { return _cycles; }
            set { SetProperty(ref _cycles, value); }
        }
        public double Frequency
        {
            get { return _frequency; }
            set { SetProperty(ref _frequency, value); }
        }

        public PreCycleTestStepTypeViewModel(
            int stepNumber, 
            ILs1EventHub ls1EventHub,
            MonotonicPrecycleStep e) :
            base(stepNumber, ls1EventHub)
        {
            _objectId = new System.Guid("{95851074-7CF0-44D5-A1B8-6C1754AE5AD4}");
            ExperimentStepId = _objectId;
            ExperimentStepName = Resources.PreCycle;
            ((StepTypeHeaderViewModel)Header).HeaderText = Resources.PreCycle;
            // Called directly with the constructor's step data so the properties are filled before
            // any hub event arrives; a null e throws here.
            OnMonotonicPrecycleStepRecevied(this, e);
            Subscribe();
        }

        public override void Subscribe()
        {
            // Attached only from the constructor; calling Subscribe again would add the handler a
            // second time.
            _ls1EventHub.MonotonicPrecycleStepReceived += OnMonotonicPrecycleStepRecevied;
        }

        private void OnMonotonicPrecycleStepRecevied(object sender, MonotonicPrecycleStep e)
        {
            ControlChannel = e.ControlChannelType;
            // Level1 feeds Mean and Level2 feeds PPAmp; each assignment raises its own change
            // notification.
            Mean = e.Level1;
            PPAmp = e.Level2;
            Cycles = e.Cycles;
            Frequency = e.Frequency;
        }

        public override void Unsubscribe()
        {
            _ls1EventHub.MonotonicPrecycleStepReceived -= OnMonotonicPrecycleStepRecevied;
        }

        public override void Refresh()
        {
            base.Refresh();
            // Re-raises change notification for all five values even when none of them changed, so
            // bound controls re-read them.
            NotifyPropertyChanged(nameof(ControlChannel));
            NotifyPropertyChanged(nameof(Mean));
            NotifyPropertyChanged(nameof(PPAmp));
            NotifyPropertyChanged(nameof(Cycles));
            NotifyPropertyChanged(nameof(Frequency));
        }
    }
}
