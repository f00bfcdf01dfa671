/*
 * Holds a waveform block step for editing: a waveform name, two levels, a cycle count and a
 * frequency. The waveform is kept as display text, not as a BlockWaveType, so the constructors
 * translate the enum through a per-instance map of resource strings before storing it. Both value
 * constructors chain to the control-channel constructor for the channel and header caption. One
 * takes every value as an argument; the other reads the numbers from a BlockWaveformSetup but gets
 * the wave type as a separate argument.
 */
using Prism.Commands;
using System.Collections.Generic;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformBlockSetupTypes
{
    public class BlockWaveformSetupViewModel : BlockWaveformUISectionViewModelBase
    {
        private string _waveformType;
        private double _level1;
        private double _level2;
        private int _cycles;
        private double _frequency;

        public string WaveformType
        {
            get { return _waveformType; }
            set
            {
                SetProperty(ref _waveformType, value);
            }
        }

        public double Level1
        {
            get { return _level1; }
            set { SetProperty(ref _level1, value); }
        }

        public double Level2
        {
            get { return _level2; }
            set { SetProperty(ref _level2, value); }
        }

        public int Cycles
        {
            get { return _cycles; }
            set {
                SetProperty(ref _cycles, value);
            }
        }

        public double Frequency
        {
            get { return _frequency; }
            set { SetProperty(ref _frequency, value); }
        }

        /// <summary>
        /// Covers four wave types. The field initializer runs before any constructor body, so the
        /// map is ready when the constructors look names up.
        /// </summary>
        Dictionary<BlockWaveType, string> _waveformMapping = new Dictionary<BlockWaveType, string>
        {
            {BlockWaveType.FastSine, Resources.FastSine},
            {BlockWaveType.Sine, Resources.Sine},
            {BlockWaveType.Triangle, Resources.Triangle},
            {BlockWaveType.Square, Resources.Square}
        };

        public BlockWaveformSetupViewModel(ControlChannelType controlChannel) : base(controlChannel)
        {
            Header.HeaderText = Resources.BlockWaveformSetup;
        }

        public BlockWaveformSetupViewModel(BlockWaveType waveformType,
                                           double level1,
                                           double level2,
                                           int cycles,
                                           double frequency,
                                           ControlChannelType controlChannel) : this(controlChannel)
        {
            // TryGetValue leaves name null for a wave type outside the map, so WaveformType
            // becomes null instead of throwing.
            _waveformMapping.TryGetValue(waveformType, out var name);
            WaveformType = name;

            Level1 = level1;
            Level2 = level2;
            Cycles = cycles;
            Frequency = frequency;
        }

        /// <summary>
        /// The wave type comes from the waveformType argument, not from setup, and is mapped the
        /// same way as in the other constructor.
        /// </summary>
        public BlockWaveformSetupViewModel(BlockWaveformSetup setup, BlockWaveType waveformType,
            ControlChannelType controlChannel) : this(controlChannel)
        {
            _waveformMapping.TryGetValue(waveformType, out var name);

            WaveformType = name;
            Level1 = setup.Level1;
            Level2 = setup.Level2;
            Cycles = setup.Cycles;
            Frequency = setup.Frequency;
        }
    }
}
