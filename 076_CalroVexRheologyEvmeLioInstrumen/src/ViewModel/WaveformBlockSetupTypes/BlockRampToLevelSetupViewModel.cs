/*
 * Holds a ramp-to-level block step for editing: a level, a rate and a block channel, each stored
 * through SetProperty. The value constructors chain to the control-channel constructor, which sets
 * the header caption. They then fill the three values from arguments or from a RampToLevelSetup.
 */
using Prism.Commands;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformBlockSetupTypes
{
    public class BlockRampToLevelSetupViewModel : BlockWaveformUISectionViewModelBase
    {
        private double _level;
        private double _rate;
        private int _blockChannel;

        public double Level
        {
            get => _level;
            set => SetProperty(ref _level, value);
        }

        public double Rate
        {
            get => _rate;
            set => SetProperty(ref _rate, value);
        }

        public int BlockChannel
        {
            get => _blockChannel;
            set => SetProperty(ref _blockChannel, value);
        }

        public BlockRampToLevelSetupViewModel(ControlChannelType controlChannel) : base(controlChannel)
        {
            Header.HeaderText = Resources.RampToLevelSetup;
        }
        /// <summary>
        /// Takes level before rate, the reverse of BlockRampSetupViewModel's argument order, so
        /// positional callers must not swap them. Nothing is range-checked.
        /// </summary>
        public BlockRampToLevelSetupViewModel(double level,
                                              double rate,
                                              int blockChannel,
                                              ControlChannelType controlChannel) : this(controlChannel)
        {
            Level = level;
            Rate = rate;
            BlockChannel = blockChannel;
        }

        /// <summary>
        /// Copies the three matching setup fields and reads nothing else from setup.
        /// </summary>
        public BlockRampToLevelSetupViewModel(RampToLevelSetup setup, ControlChannelType controlChannel) : this(controlChannel)
        {
            Level = setup.Level;
            Rate = setup.Rate;
            BlockChannel = setup.BlockChannel;
        }
    }
}
