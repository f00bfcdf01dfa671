/*
 * Holds one integer, the AD mover input channel, as a bindable property stored through
 * SetProperty. It has no constructor, so the value starts at zero.
 */
using Prism.Commands;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes
{
    public class ADSetupViewModel : Mvvm.ViewModelBase
    {
        private int _adMoverInputChannel;

        public int AdMoverInputChannel
        {
            get { return _adMoverInputChannel; }
            set { SetProperty(ref _adMoverInputChannel, value); }
        } 
        
    }
}
