/*
 * Shows the pre-load step of a monotonic test: control channel, value and rate. The constructor
 * copies them from the step data it is given and then subscribes, so each later
 * MonotonicPreloadStepReceived event replaces all three. Refresh re-raises their change
 * notifications.
 */
using System;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.StepTypes
{
    public class PreLoadTestStepTypeViewModel : StepTypeViewModel
    {
        private ControlChannelType _controlChannel;
        private double _value;
        private double _rate;

        public ControlChannelType ControlChannel
        {
            get { return _controlChannel; }
            set { SetProperty(ref _controlChannel, value); }
        }
        public double Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }
        public double Rate
        {
            get { return _rate; }
            set { SetProperty(ref _rate, value); }
        }

        public PreLoadTestStepTypeViewModel(
            int stepNumber, 
            ILs1EventHub ls1EventHub,
            MonotonicPreloadStep e) :
            base(stepNumber, ls1EventHub)
        {
            _objectId = new System.Guid("{697A8938-B48A-4455-87C5-02F3E49DE65A}");
            ExperimentStepId = _objectId;
            ExperimentStepName = Resources.PreLoad;
            ((StepTypeHeaderViewModel) Header).HeaderText = Resources.PreLoad;
            // Runs the handler directly on the constructor's step data before subscribing, so the
            // view starts filled; a null e throws here.
            OnMonotonicPreloadStepRecevied(this, e);
            Subscribe();
        }

        public override void Subscribe()
        {
            _ls1EventHub.MonotonicPreloadStepReceived += OnMonotonicPreloadStepRecevied;
        }

        /// <summary>
        /// Shared by the constructor and the hub event, so both paths fill the properties the same
        /// way.
        /// </summary>
        private void OnMonotonicPreloadStepRecevied(object sender, MonotonicPreloadStep e)
        {
            ControlChannel = e.ControlChannelType;
            Value = e.Value;
            Rate = e.Rate;
        }

        public override void Unsubscribe()
        {
            _ls1EventHub.MonotonicPreloadStepReceived -= OnMonotonicPreloadStepRecevied;
        }

        public override void Refresh()
        {
            base.Refresh();
            // Notifies all three properties even if unchanged, so bindings re-read them.
            NotifyPropertyChanged(nameof(ControlChannel));
            NotifyPropertyChanged(nameof(Value));
            NotifyPropertyChanged(nameof(Rate));
        }
    }
}
