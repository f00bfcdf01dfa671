/*
 * Holds the values of one waveform setup as seven bindable properties: two levels, a frequency, a
 * cycle count, a start frequency, a done frequency and a done level. Each setter only stores the
 * value through SetProperty. There is no constructor, range check or link between the values, so
 * all start at zero and any combination is accepted.
 */
using Prism.Commands;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes
{
    public class WaveformSetupViewModel : Mvvm.ViewModelBase
    {
        private double _level1;
        private double _level2;
        private double _frequency;
        private int _cycles;
        private double _startFrequency;
        private double _doneFrequency;
        private double _doneLevel;
        

        public double Level1
        {
            get { return _level1; }
            set {SetProperty(ref _level1, value); }
        } 
        
        public double Level2
        {
            get { return _level2; }
            set { SetProperty(ref _level2, value); }
        }
        
        public double Frequency
        {
            get { return _frequency; }
            set { SetProperty(ref _frequency, value); }
        }
        
        /// <summary>
        /// Cycles is the only integer here; the other six properties are doubles.
        /// </summary>
        public int Cycles
        {
            get { return _cycles; }
            set { SetProperty(ref _cycles, value); }
        }
     
        public double StartFrequency
        {
            get { return _startFrequency; }
            set { SetProperty(ref _startFrequency, value); }
        }
        
        public double DoneFrequency
        {
            get { return _doneFrequency; }
            set { SetProperty(ref _doneFrequency, value); }
        }
        
        public double DoneLevel
        {
            get { return _doneLevel; }
            set { SetProperty(ref _doneLevel, value); }
        }
        
    }
}
