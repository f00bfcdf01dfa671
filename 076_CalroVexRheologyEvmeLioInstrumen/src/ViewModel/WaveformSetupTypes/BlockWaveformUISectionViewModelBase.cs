/*
 * Base for the block step view models. It stores the ControlChannelType passed to its only
 * constructor in a bindable property, so every derived constructor must supply a channel.
 */
using Prism.Commands;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes
{
    public class BlockWaveformUISectionViewModelBase : UISectionViewModel
    {
        private ControlChannelType _controlChannel;

        public ControlChannelType ControlChannel
        {
            get { return _controlChannel; }
            set { SetProperty(ref _controlChannel, value); }
        }

        public BlockWaveformUISectionViewModelBase(ControlChannelType controlChannel)
        {
            ControlChannel = controlChannel;
        }
    }
}
