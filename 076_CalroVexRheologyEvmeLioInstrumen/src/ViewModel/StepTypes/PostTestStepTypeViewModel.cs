/*
 * Holds the settings shown for the post-test step: several on/off flags and two free-text values,
 * each a bindable property that raises change notification through SetProperty. Unlike the
 * pre-load and pre-cycle steps, it takes no step data and listens to no hub events. Subscribe and
 * Unsubscribe are therefore empty, and the values change only when something sets the properties.
 */
using System;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.StepTypes
{
    public class PostTestStepTypeViewModel : StepTypeViewModel
    {
        private bool _isPowerOff;
        private bool _isHold;
        private bool _isAdvanced;
        private bool _isAutomatic;
        private bool _isDisp;
        private bool _isLoad;
        private string _someValue;
        private bool _isTempPowerOff;
        private bool _isTempHold;
        private string _someValue2;

        #region bindable properties
        public bool IsPowerOff
        {
            get { return _isPowerOff; }
            set { SetProperty(ref _isPowerOff, value); }
        }
        public bool IsHold
        {
            get { return _isHold; }
            set { SetProperty(ref _isHold, value); }
        }
        public bool IsAdvanced
        {
            get { return _isAdvanced; }
            set { SetProperty(ref _isAdvanced, value); }
        }
        public bool IsAutomatic
        {
            get { return _isAutomatic; }
            set { SetProperty(ref _isAutomatic, value); }
        }
        public bool IsDisp
        {
            get { return _isDisp; }
            set { SetProperty(ref _isDisp, value); }
        }
        public bool IsLoad
        {
            get { return _isLoad; }
            set { SetProperty(ref _isLoad, value); }
        }
        public string SomeValue
        {
            get { return _someValue; }
            set { SetProperty(ref _someValue, value); }
        }
        public bool IsTempPowerOff
        {
            get { return _isTempPowerOff; }
            set { SetProperty(ref _isTempPowerOff, value); }
        }
        public bool IsTempHold
        {
            get { return _isTempHold; }
            set { SetProperty(ref _isTempHold, value); }
        }
        public string SomeValue2
        {
            get { return _someValue2; }
            set { SetProperty(ref _someValue2, value); }
        }
        #endregion bindable properties

        public PostTestStepTypeViewModel(int stepNumber, ILs1EventHub ls1EventHub) :
            base(stepNumber, ls1EventHub)
        {
            // Fixed identifier shared by every post-test step instance and copied to
            // ExperimentStepId; the header cast that follows assumes the base class created a
            // StepTypeHeaderViewModel, and throws InvalidCastException otherwise.
            _objectId = new Guid("{BC9078EE-BF96-495F-997A-402030E8026B}");
            ExperimentStepId = _objectId;
            ExperimentStepName = Resources.PostTest;
            ((StepTypeHeaderViewModel) Header).HeaderText = Resources.PostTest;
        }

        public override void Refresh()
        {
            // Only the base refresh runs; none of this class's own properties are re-notified.
            base.Refresh();
        }

        /// <summary>
        /// Empty, so the hub passed to the base constructor is not used by this class.
        /// </summary>
        public override void Subscribe()
        {
           
        }

        public override void Unsubscribe()
        {
            
        }
    }
}
