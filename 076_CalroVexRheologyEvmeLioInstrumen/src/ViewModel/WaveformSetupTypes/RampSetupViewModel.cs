/*
 * Holds a rate and a level as two bindable doubles stored through SetProperty. There is no
 * constructor or check, so both start at zero.
 */
using Prism.Commands;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes
{
    public class RampSetupViewModel : Mvvm.ViewModelBase
    {
        private double _rate;
        private double _level;

        public double Rate
        {
            get { return _rate; }
            set {SetProperty(ref _rate, value); }
        } 
        
        public double Level
        {
            get { return _level; }
            set { SetProperty(ref _level, value); }
        } 
    }
}
