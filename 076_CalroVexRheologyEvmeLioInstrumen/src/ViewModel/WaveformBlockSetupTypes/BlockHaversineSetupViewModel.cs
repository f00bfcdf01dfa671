/*
 * Holds a haversine block step for editing as a level and a frequency, both stored through
 * SetProperty. The value constructors chain to the control-channel constructor, which sets the
 * header caption. They then fill the two values from arguments or from a HaversineSetup and assign
 * the same caption again, so the header always ends up with the HaversineSetup resource text.
 */
using Prism.Commands;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes;


namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformBlockSetupTypes
{
    public class BlockHaversineSetupViewModel : BlockWaveformUISectionViewModelBase
    {
        private double _level;
        private double _frequency;

        public double Level
        {
            get => _level;
            set => SetProperty(ref _level, value);
        }

        public double Frequency
        {
            get => _frequency;
            set => SetProperty(ref _frequency, value);
        }

        public BlockHaversineSetupViewModel(ControlChannelType controlChannel) : base(controlChannel)
        {
            Header.HeaderText = Resources.HaversineSetup;
        }

        public BlockHaversineSetupViewModel(double level,
                                            double frequency,
                                            ControlChannelType controlChannel) : this(controlChannel)
        {
            Level = level;
            Frequency = frequency;
            Header.HeaderText = Resources.HaversineSetup;
        }

        /// <summary>
        /// Reads only Level and Frequency from the setup.
        /// </summary>
        public BlockHaversineSetupViewModel(HaversineSetup setup, ControlChannelType controlChannel) : this(controlChannel)
        {
            Level = setup.Level;
            Frequency = setup.Frequency;
            Header.HeaderText = Resources.HaversineSetup;
        }
    }
}
