/*
 * Holds the settings of one cyclical indirect block for editing: a direct level pair, an indirect
 * level pair, a frequency, a cycle count and a block channel, each stored through SetProperty.
 * Every constructor chains to the one that takes only the control channel, so the base class
 * records the channel and the header gets its caption before any value is filled in. The other two
 * constructors then copy values from a CycleIndirectSetup or from separate arguments, going
 * through the property setters rather than the fields.
 */
using Prism.Commands;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformBlockSetupTypes
{
    public class BlockCyclicalIndirectSetupViewModel : BlockWaveformUISectionViewModelBase
    {
        private double _directLevel1;
        private double _directLevel2;
        private double _inDirectLevel1;
        private double _inDirectLevel2;
        private double _frequency;
        private int _cycles;
        private int _blockChannel;

        public double DirectLevel1
        {
            get { return _directLevel1; }
            set { SetProperty(ref _directLevel1, value); }
        }
        
        public double DirectLevel2
        {
            get { return _directLevel2; }
            set { SetProperty(ref _directLevel2, value); }
        } 
        
        public double InDirectLevel1
        {
            get { return _inDirectLevel1; }
            set { SetProperty(ref _inDirectLevel1, value); }
        } 
        
        public double InDirectLevel2
        {
            get { return _inDirectLevel2; }
            set { SetProperty(ref _inDirectLevel2, value); }
        }
        
        public double Frequency
        {
            get { return _frequency; }
            set { SetProperty(ref _frequency, value); }
        }
        
        public int Cycles
        {
            get { return _cycles; }
            set { SetProperty(ref _cycles, value); }
        }
        
        public int BlockChannel
        {
            get { return _blockChannel; }
            set { SetProperty(ref _blockChannel, value); }
        }

        /// <summary>
        /// The base constructor stores the control channel. This body only sets the header caption,
        /// leaving all values at zero.
        /// </summary>
        public BlockCyclicalIndirectSetupViewModel(ControlChannelType controlChannel) : base(controlChannel)
        {
            Header.HeaderText = Resources.CyclicalIndirectSetup;
        }

        /// <summary>
        /// Copies each field of setup in turn, mapping the setup's IndirectLevel names onto the
        /// InDirectLevel properties.
        /// </summary>
        public BlockCyclicalIndirectSetupViewModel(CycleIndirectSetup setup, ControlChannelType controlChannel) : this(controlChannel)
        {
            DirectLevel1 = setup.DirectLevel1;
            DirectLevel2 = setup.DirectLevel2;
            InDirectLevel1 = setup.IndirectLevel1;
            InDirectLevel2 = setup.IndirectLevel2;
            Frequency = setup.Frequency;
            Cycles = setup.Cycles;
            BlockChannel = setup.BlockChannel;
        }

        /// <summary>
        /// Takes the seven values as separate arguments, in the order direct pair, indirect pair,
        /// frequency, cycles, block channel. They are stored as given, with no range check.
        /// </summary>
        public BlockCyclicalIndirectSetupViewModel(double directLevel1,
                                                   double directLevel2,
                                                   double indirectLevel1,
                                                   double indirectLevel2,
                                                   double frequency,
                                                   int cycles,
                                                   int blockChannel,
                                                   ControlChannelType controlChannel) : this(controlChannel)
        {
            DirectLevel1 = directLevel1;
            DirectLevel2 = directLevel2;
            InDirectLevel1 = indirectLevel1;
            InDirectLevel2 = indirectLevel2;
            Frequency = frequency;
            Cycles = cycles;
            BlockChannel = blockChannel;
        }
    }
}
