/*
 * Holds a DOut block step for editing as two integers, Line and State, stored through SetProperty.
 * Both value constructors chain to the control-channel constructor, which sets the header caption,
 * and then copy the pair from arguments or from a DOutSetup.
 */
using Prism.Commands;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformBlockSetupTypes
{
    public class BlockDOutSetupViewModel : BlockWaveformUISectionViewModelBase
    {
        private int _line;
        private int _state;

        public int Line
        {
            get => _line;
            set => SetProperty(ref _line, value);
        }

        public int State
        {
            get => _state;
            set => SetProperty(ref _state, value);
        }

        public BlockDOutSetupViewModel(ControlChannelType controlChannel) : base(controlChannel)
        {
            Header.HeaderText = Resources.DOutSetup;
        }

        /// <summary>
        /// Stores line and state as given; neither is range-checked here.
        /// </summary>
        public BlockDOutSetupViewModel(int line,
                                       int state,
                                       ControlChannelType controlChannel) : this(controlChannel)
        {
            Line = line;
            State = state;
        }

        public BlockDOutSetupViewModel(DOutSetup setup, ControlChannelType controlChannel) : this(controlChannel)
        {
            Line = setup.Line;
            State = setup.State;
        }
    }
}
