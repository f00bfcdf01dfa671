/*
 * Holds a sync block step for editing as the single integer BlockMovers, stored through
 * SetProperty. Both value constructors chain to the control-channel constructor, which sets the
 * header caption. They then take BlockMovers from an argument or from a SyncSetup.
 */
using Prism.Commands;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformBlockSetupTypes
{
    public class BlockSyncSetupViewModel : BlockWaveformUISectionViewModelBase
    {
        private int _blockMovers;

        public int BlockMovers
        {
            get => _blockMovers;
            set => SetProperty(ref _blockMovers, value);
        }

        public BlockSyncSetupViewModel(ControlChannelType controlChannel) : base(controlChannel)
        {
            Header.HeaderText = Resources.SyncSetup;
        }

        /// <summary>
        /// Stores blockMovers as given, with no check.
        /// </summary>
        public BlockSyncSetupViewModel(int blockMovers,
                                    ControlChannelType controlChannel) : this(controlChannel)
        {
            BlockMovers = blockMovers;
        }

        public BlockSyncSetupViewModel(SyncSetup setup, ControlChannelType controlChannel) : this(controlChannel)
        {
            BlockMovers = setup.BlockMovers;
        }
    }
}
