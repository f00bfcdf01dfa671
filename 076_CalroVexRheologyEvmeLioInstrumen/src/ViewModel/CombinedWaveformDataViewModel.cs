/*
 * Pairs one waveform block's setup view model with its data-acquisition view model and titles the
 * section with the block number and both type names. It is either handed both child view models
 * ready-made, or builds them from a BlockSetup and a DataAcqSetupBlockWave by switching on the
 * wave and acquisition types and fetching the matching typed settings. Each waveform view model it
 * builds also receives the block's control channel. The header then comes from looking up each
 * child's exact runtime type in a shared type-to-text table, with "Unknown" as the fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.BlockAcqTypes;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformBlockSetupTypes;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.WaveformSetupTypes;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel
{
    public class CombinedWaveformDataViewModel : UISectionViewModel
    {
        /// <summary>
        /// Read directly by CreateHeaderText; setting BlockId after construction raises a change
        /// notification but does not rebuild the header.
        /// </summary>
        private int _blockId;

        public int BlockId
        {
            get { return _blockId; }
            set { SetProperty<int>(ref _blockId, value); }
        }
        private UISectionViewModel _acqSetupTypeViewModel;

        /// <summary>
        /// Typed as the common section base so either constructor can store it; the data-driven
        /// constructor puts a LevelCrossing, PeakValley or TimeData view model here, and its
        /// runtime type picks the header text.
        /// </summary>
        public UISectionViewModel AcqSetupTypeViewModel
        {
            get { return _acqSetupTypeViewModel; }
            set { SetProperty<UISectionViewModel>(ref _acqSetupTypeViewModel, value); }
        }
        private ControlChannelType _controlChannel;

        public ControlChannelType ControlChannel
        {
            get { return _controlChannel; }
            set { SetProperty<ControlChannelType>(ref _controlChannel, value); }
        }

        private BlockWaveformUISectionViewModelBase _waveformSetupTypeViewModel;

        /// <summary>
        /// Stays null in the data-driven constructor when the wave type is not handled or the block
        /// setup has no settings of that type.
        /// </summary>
        public BlockWaveformUISectionViewModelBase WaveformSetupTypeViewModel
        {
            get { return _waveformSetupTypeViewModel; }
            set { SetProperty<BlockWaveformUISectionViewModelBase>(ref _waveformSetupTypeViewModel, value); }
        }
        
        /// <summary>
        /// Keeps track of the mapping between implementations of UISectionViewModel and the string to use to 
        /// display those in the UI so implementors of UISectionViewModel only need to add a new mapping to get it to show in the UI.
        /// </summary>
        private Dictionary<Type, string> _blockTypeToTextMappings = new Dictionary<Type, string>
        {
            {typeof(LevelCrossingChannelSetupViewModel), EvmeLio.Properties.Resources.LevelCrossing},
            {typeof(PeakValleyBlockSetupViewModel), EvmeLio.Properties.Resources.PeakValley},
            {typeof(TimeDataBlockSetupViewModel), EvmeLio.Properties.Resources.TimeData},
            {typeof(BlockWaveformSetupViewModel), EvmeLio.Properties.Resources.BlockWaveform},
            {typeof(BlockCyclicalIndirectSetupViewModel), EvmeLio.Properties.Resources.CyclicalIndirect},
            {typeof(BlockDOutSetupViewModel), EvmeLio.Properties.Resources.DOut},
            {typeof(BlockDwellSetupViewModel), EvmeLio.Properties.Resources.Dwell},
            {typeof(BlockHaversineSetupViewModel), EvmeLio.Properties.Resources.Haversine},
            {typeof(BlockRampSetupViewModel), EvmeLio.Properties.Resources.Ramp},
            {typeof(BlockRampToLevelSetupViewModel), EvmeLio.Properties.Resources.RampToLevel},
            {typeof(BlockRepeatSetupViewModel), EvmeLio.Properties.Resources.Repeat},
            {typeof(BlockSyncSetupViewModel), EvmeLio.Properties.Resources.Sync},
        };

        /// <summary>
        /// Takes both children as given; a null child, or one whose type is not in the mapping
        /// table, shows as "Unknown" in its part of the header.
        /// </summary>
        public CombinedWaveformDataViewModel(int blockId, UISectionViewModel acqSetupViewModel,
            BlockWaveformUISectionViewModelBase waveFormSetupTypeViewModel, ControlChannelType controlChannel)
        {
            ControlChannel = controlChannel;
            BlockId = blockId;
            AcqSetupTypeViewModel = acqSetupViewModel;
            WaveformSetupTypeViewModel = waveFormSetupTypeViewModel;
            CreateHeaderText();
        }

        public CombinedWaveformDataViewModel(int blockId, BlockSetup blockSetup, DataAcqSetupBlockWave dataAcqSetupBlockWave, ControlChannelType controlChannel)
        {
            // Set first because each waveform view model built in the next step is constructed
            // with it; set later, they would receive the enum's default value.
            ControlChannel = controlChannel;
            BlockId = blockId;
            CreateWaveformSetupTypeViewModel(blockSetup);
            CreateAcqSetupViewModel(dataAcqSetupBlockWave);
            // Must run after both children exist; called earlier, both parts of the header would
            // read "Unknown".
            CreateHeaderText();
        }

        /// <summary>
        /// dataAcqSetupBlockWave must not be null, as its DataAcqType is read at once. Each
        /// acquisition type takes its own sub-setup from the same object; any other DataAcqType
        /// leaves AcqSetupTypeViewModel unset, shown as "Unknown" in the header.
        /// </summary>
        private void CreateAcqSetupViewModel(DataAcqSetupBlockWave dataAcqSetupBlockWave)
        {
            switch (dataAcqSetupBlockWave.DataAcqType)
            {
                case DataAcqType.LevelCrossing:
                    AcqSetupTypeViewModel = new LevelCrossingChannelSetupViewModel(dataAcqSetupBlockWave.LevelCrossingSetup);
                    break;
                case DataAcqType.PeakValley:
                    AcqSetupTypeViewModel = new PeakValleyBlockSetupViewModel(dataAcqSetupBlockWave.PeakValleySetup);
                    break;
                case DataAcqType.TimeData:
                    AcqSetupTypeViewModel = new TimeDataBlockSetupViewModel(dataAcqSetupBlockWave.TimeDataSetup);
                    break;
            }
        }

        /// <summary>
        /// Sine, Triangle, Square and FastSine share the generic waveform builder, and Haversine
        /// and HaverTriangle share the haversine one; values reaching default leave
        /// WaveformSetupTypeViewModel null.
        /// </summary>
        private void CreateWaveformSetupTypeViewModel(BlockSetup blockSetup)
        {
            switch (blockSetup.BlockWaveType)
            {
                case BlockWaveType.Sine:
                case BlockWaveType.Triangle:
                case BlockWaveType.Square:
                case BlockWaveType.FastSine:
                    CreateBlockWaveFormViewModel(blockSetup);
                    break;
                case BlockWaveType.CycleIndirect:
                    CreateCyclicalIndirectViewModel(blockSetup);
                    break;
                case BlockWaveType.DOut:
                    CreateDOutViewModel(blockSetup);
                    break;
                case BlockWaveType.Dwell:
                    CreateDwellViewModel(blockSetup);
                    break;
                case BlockWaveType.Haversine:
                case BlockWaveType.HaverTriangle:
                    CreateHaversineViewModel(blockSetup);
                    break;
                case BlockWaveType.Ramp:
                    CreateRampSetupViewModel(blockSetup);
                    break;
                case BlockWaveType.RampToLevel:
                    CreateRampToLevelViewModel(blockSetup);
                    break;
                case BlockWaveType.Repeat:
                    CreateRepeatViewModel(blockSetup);
                    break;
                case BlockWaveType.Sync:
                    CreateSyncViewModel(blockSetup);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each builder below follows one pattern: ask the block setup for its typed settings with
        /// a Try method, and only on success assign a new view model bound to those settings and
        /// the control channel; on failure the property keeps its prior value, null in the
        /// data-driven constructor.
        /// </summary>
        private void CreateCyclicalIndirectViewModel(BlockSetup blockSetup)
        {
            CycleIndirectSetup cycleIndirectSetup = null;

            if (blockSetup.TryGetCycleIndirectSetup(out cycleIndirectSetup))
            {
                WaveformSetupTypeViewModel = new BlockCyclicalIndirectSetupViewModel(cycleIndirectSetup, ControlChannel);
            }
        }

        private void CreateDOutViewModel(BlockSetup blockSetup)
        {
            DOutSetup dOutSetup = null;

            if (blockSetup.TryGetDOutSetup(out dOutSetup))
            {
                WaveformSetupTypeViewModel = new BlockDOutSetupViewModel(dOutSetup, ControlChannel);
            }
        }

        private void CreateDwellViewModel(BlockSetup blockSetup)
        {
            DwellSetup dwellSetup = null;

            if (blockSetup.TryGetDwellSetup(out dwellSetup))
            {
                WaveformSetupTypeViewModel = new BlockDwellSetupViewModel(dwellSetup, ControlChannel);
            }
        }

        private void CreateRampSetupViewModel(BlockSetup blockSetup)
        {
            RampSetup rampSetup = null;

            if (blockSetup.TryGetRampSetup(out rampSetup))
            {
                WaveformSetupTypeViewModel = new BlockRampSetupViewModel(rampSetup, ControlChannel);
            }
        }

        private void CreateHaversineViewModel(BlockSetup blockSetup)
        {
            HaversineSetup haversineSetup = null;

            if (blockSetup.TryGetHaversineSetup(out haversineSetup))
            {
                WaveformSetupTypeViewModel = new BlockHaversineSetupViewModel(haversineSetup, ControlChannel);
            }
        }

        private void CreateRampToLevelViewModel(BlockSetup blockSetup)
        {
            RampToLevelSetup rampToLevelSetup = null;

            if (blockSetup.TryGetRampToLevelSetup(out rampToLevelSetup))
            {
                WaveformSetupTypeViewModel = new BlockRampToLevelSetupViewModel(rampToLevelSetup, ControlChannel);
            }
        }

        private void CreateRepeatViewModel(BlockSetup blockSetup)
        {
            RepeatSetup repeatSetup = null;

            if (blockSetup.TryGetRepeatSetup(out repeatSetup))
            {
                WaveformSetupTypeViewModel = new BlockRepeatSetupViewModel(repeatSetup, ControlChannel);
            }
        }

        private void CreateSyncViewModel(BlockSetup blockSetup)
        {
            SyncSetup syncSetup = null;

            if (blockSetup.TryGetSyncSetup(out syncSetup))
            {
                WaveformSetupTypeViewModel = new BlockSyncSetupViewModel(syncSetup, ControlChannel);
            }
        }

        private void CreateBlockWaveFormViewModel(BlockSetup blockSetup)
        {
            BlockWaveformSetup waveformSetup = null;
            if (blockSetup.TryGetBlockWaveformSetup(out waveformSetup))
            {
                // Unlike the other builders, the wave type is passed too, since this one view
                // model serves all four periodic wave shapes.
                WaveformSetupTypeViewModel = new BlockWaveformSetupViewModel(waveformSetup, blockSetup.BlockWaveType, ControlChannel);
            }
        }

        /// <summary>
        /// Lookups use the exact runtime type, so a subclass of a mapped view model shows as
        /// "Unknown" until it gets its own entry. Only the constructors call this, so later changes
        /// to either child or to BlockId leave the header as it was.
        /// </summary>
        private void CreateHeaderText()
        {
            string acqTypeString;
            if (AcqSetupTypeViewModel == null)
            {
                acqTypeString = "Unknown";
            }
            else
            {
                if (!_blockTypeToTextMappings.TryGetValue(AcqSetupTypeViewModel.GetType(), out acqTypeString))
                {
                    acqTypeString = "Unknown";
                }
            }

            string waveTypeString;
            if (WaveformSetupTypeViewModel == null)
            {
                waveTypeString = "Unknown";
            }
            else
            {
                if (!_blockTypeToTextMappings.TryGetValue(WaveformSetupTypeViewModel.GetType(), out waveTypeString))
                {
                    waveTypeString = "Unknown";
                }
            }

            // For block 3 with a ramp waveform and time-data acquisition this gives "Block 3 - ",
            // the Ramp resource text, " - ", then the TimeData resource text; with nothing mapped
            // it gives "Block 3 - Unknown - Unknown".
            Header.HeaderText = string.Format("Block {0} - " + waveTypeString + " - " + acqTypeString, _blockId, CultureInfo.InvariantCulture);
        }
    }
}
