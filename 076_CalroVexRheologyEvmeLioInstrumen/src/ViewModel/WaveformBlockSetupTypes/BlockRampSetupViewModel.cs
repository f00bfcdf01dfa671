/*
 * Holds a ramp block step for editing as a rate and a level, both stored through SetProperty. Each
 * value constructor chains to the control-channel constructor for the channel and header caption.
 * It then copies the pair from arguments or from a RampSetup.
 */
using Prism.Commands;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformBlockSetupTypes
{
    public class BlockRampSetupViewModel : BlockWaveformUISectionViewModelBase
    {
        private double _rate;
        private double _level;

        public double Rate
        {
            get => _rate;
            set => SetProperty(ref _rate, value);
        }
        public double Level
        {
            get => _level;
            set => SetProperty(ref _level, value);
        }

        public BlockRampSetupViewModel(ControlChannelType controlChannel) : base(controlChannel)
        {
            Header.HeaderText = Resources.RampSetup;
        }
        
        /// <summary>
        /// The argument order puts rate before level, which differs from
        /// BlockRampToLevelSetupViewModel. Values are stored unchecked.
        /// </summary>
        public BlockRampSetupViewModel(double rate,
                                       double level,
                                       ControlChannelType controlChannel) : this(controlChannel)
        {
            Rate = rate;
            Level = level;
        }

        public BlockRampSetupViewModel(RampSetup setup, ControlChannelType controlChannel) : this(controlChannel)
        {
            Rate = setup.Rate;
            Level = setup.Level;
        }
    }
}
