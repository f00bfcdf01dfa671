/*
 * Holds the single DwellTime value of a dwell block step for editing. Every constructor reaches
 * the control-channel constructor, which sets the header caption. The other two then take the time
 * from an argument or from a DwellSetup.
 */
using Prism.Commands;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformBlockSetupTypes
{
    public class BlockDwellSetupViewModel : BlockWaveformUISectionViewModelBase
    {
        private double _dwellTime;

        public double DwellTime
        {
            get => _dwellTime;
            set => SetProperty(ref _dwellTime, value);
        }

        public BlockDwellSetupViewModel(ControlChannelType controlChannel)
            : base(controlChannel)
        {
            Header.HeaderText = Resources.DwellSetup;
            ControlChannel = controlChannel;
        }

        public BlockDwellSetupViewModel(double dwellTime,
                                        ControlChannelType controlChannel) : this(controlChannel)
        {
            DwellTime = dwellTime;
        }
        /// <summary>
        /// Copies DwellTime from the setup; no other setup field is read.
        /// </summary>
        public BlockDwellSetupViewModel(DwellSetup setup, ControlChannelType controlChannel) : this(controlChannel)
        {
            DwellTime = setup.DwellTime;
        }
    }
}
