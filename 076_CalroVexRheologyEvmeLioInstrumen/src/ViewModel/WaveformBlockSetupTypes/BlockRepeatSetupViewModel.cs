/*
 * Holds a repeat block step for editing as two integers, a repeat count and a BlockTo value,
 * stored through SetProperty. Each value constructor chains to the control-channel constructor for
 * the channel and header caption. It then copies the pair from arguments or from a RepeatSetup.
 */
using Prism.Commands;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformBlockSetupTypes
{
    public class BlockRepeatSetupViewModel : BlockWaveformUISectionViewModelBase
    {

        private int _repeats;
        private int _blockTo;

        public int Repeats
        {
            get => _repeats;
            set => SetProperty(ref _repeats, value);
        }

        public int BlockTo
        {
            get => _blockTo;
            set => SetProperty(ref _blockTo, value);
        }

        public BlockRepeatSetupViewModel(ControlChannelType controlChannel) : base(controlChannel)
        {
            Header.HeaderText = Resources.RepeatSetup;
        }

        /// <summary>
        /// Both integers are stored as given, so zero or negative values are accepted here.
        /// </summary>
        public BlockRepeatSetupViewModel(int repeats,
                                         int blockTo,
                                         ControlChannelType controlChannel) : this(controlChannel)
        {
            Repeats = repeats;
            BlockTo = blockTo;
        }

        public BlockRepeatSetupViewModel(RepeatSetup repeatSetup, ControlChannelType controlChannel) : this(controlChannel)
        {
            Repeats = repeatSetup.Repeats;
            BlockTo = repeatSetup.BlockTo;
        }

    }
}
