/*
 * Presents an LS1 experiment as a view model that listens to an event hub and builds child view
 * models as the instrument reports its setup. The constructor creates the graph preview, shape
 * info, block waveform collection, reduction and test-steps children before Subscribe attaches the
 * hub handlers, because the handlers use those children without creating them. Step events each
 * add at most one step view model per type, numbered in arrival order by a shared counter, and
 * record it both locally and in the test-steps list. Test type and waveform data are latched by
 * flags, so only their first usable values count. Block waveform events fill the waveform
 * collection using the last control channel reported by the hub, and Dispose detaches every
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using CalroVex.Utils;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeTypes;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.Reduction;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.StepTypes;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel
{
    public class LS1ExperimentViewViewModel : ViewModelBase, IDisposable, ILs1EventHubSubscriber
    {
        /// <summary>
        /// Hub that supplies every event handled here; the same instance is also passed to each
        /// step and shape view model built by this class.
        /// </summary>
        ILs1EventHub _ls1EventHub;
        /// <summary>
        /// Counter shared by all step handlers and incremented just before each step view model is
        /// built, so the first step gets 1. For example, a waveform event followed by a preload
        /// event numbers them 1 and 2.
        /// </summary>
        int _stepIndex;
        /// <summary>
        /// Latch for OnTestTypeReceived: once set, later test type events are ignored.
        /// </summary>
        bool _testTypeReceived;
        /// <summary>
        /// Latch for OnWaveFormDataReceived, so only one waveform step item is created.
        /// </summary>
        bool _waveformDataReceived;
        /// <summary>
        /// Set only after setup data has been found and pushed into the waveform step item; until
        /// then every waveform event retries.
        /// </summary>
        bool _waveformSetupDataReceived;

        #region properties
        /// <summary>
        /// Within this class it is assigned only by PopulateTestShapes.
        /// </summary>
        public ObservableCollection<ShapeInfoViewModel> ShapeInfoDebugViewModels { get; set; }
        ShapeInfoViewModel _shapeInfoViewModel;
        public ShapeInfoViewModel ShapeInfoViewModel
        {
            get { return _shapeInfoViewModel; }
            set { SetProperty(ref _shapeInfoViewModel, value); }
        }
        /// <summary>
        /// Local record of the step view models; the handlers check it by type to avoid duplicates,
        /// and each item added here is also passed to ExperimentTestStepsViewModel.
        /// </summary>
        public ObservableCollection<IExperimentStepViewModel> ExperimentStepItems { get; set; } = new ObservableCollection<IExperimentStepViewModel>();
        /// <summary>
        /// When true, block waveform events are ignored and canned blocks are shown instead.
        /// </summary>
        private bool _inDebugBlockWaveformTestMode;
        private bool _inDebugShapeTestMode;
        /// <summary>
        /// Last value from BlockWaveformControlChannelTypeChanged. It is read as each
        /// CombinedWaveformDataViewModel is built, and being an enum it is passed by value, so a
        /// later change does not reach blocks already built.
        /// </summary>
        private ControlChannelType _controlChannel;

        ExperimentTestStepsViewModel _experimentTestStepsViewModel;
        public ExperimentTestStepsViewModel ExperimentTestStepsViewModel
        {
            get { return _experimentTestStepsViewModel; }
            set { SetProperty(ref _experimentTestStepsViewModel, value); }
        }

        GraphPreviewViewModel _graphPreviewViewModel;
        public GraphPreviewViewModel GraphPreviewViewModel
        {
            get { return _graphPreviewViewModel; }
            set { SetProperty(ref _graphPreviewViewModel, value); }
        }

        BlockWaveformCollectionViewModel _blockWaveformCollectionViewModel;
        public BlockWaveformCollectionViewModel BlockWaveformCollectionViewModel
        {
            get { return _blockWaveformCollectionViewModel; }
            set { SetProperty(ref _blockWaveformCollectionViewModel, value); }
        }

        ReductionUIViewModel _reductionUIViewModel;
        public ReductionUIViewModel ReductionUIViewModel
        {
            get { return _reductionUIViewModel; }
            set { SetProperty(ref _reductionUIViewModel, value); }
        }

        /// <summary>
        /// Set from the block waveform event: true when it carries at least one block.
        /// </summary>
        bool _isBlockWaveform = false;
        public bool IsBlockWaveform
        {
            get { return _isBlockWaveform; }
            set { SetProperty(ref _isBlockWaveform, value); }
        }

        bool _isTestingShapeViewModels;

        public bool IsTestingShapeViewModels
        {
            get { return _isTestingShapeViewModels; }
            set { SetProperty(ref _isTestingShapeViewModels, value); }
        }

        Ls1TestType _testType;

        public Ls1TestType TestType
        {
            get { return _testType; }
            set { SetProperty(ref _testType, value); }
        }
        #endregion

        /// <summary>
        /// Order matters here: the hub is stored first because the shape test path passes it to
        /// each shape view model, and all children exist before Subscribe so that no handler meets
        /// a null child.
        /// </summary>
        public LS1ExperimentViewViewModel(IAppDoc document, ILs1EventHub ls1EventHub)
        {
            _ls1EventHub = ls1EventHub;


            if (_inDebugShapeTestMode)
            {
                SetupTestShapeViewModel();
            }

            GraphPreviewViewModel = new GraphPreviewViewModel(document);
            ShapeInfoViewModel = new ShapeInfoViewModel(ls1EventHub);
            BlockWaveformCollectionViewModel = new BlockWaveformCollectionViewModel();
            ReductionUIViewModel = new ReductionUIViewModel(ls1EventHub);

            // Creates ExperimentTestStepsViewModel, which several handlers call without a null
            // check, so it must come before Subscribe.
            SetupTestViewModels();
            Subscribe();
        }

        /// <summary>
        /// Does not handle the dispose of the main document view model in Prism.
        /// </summary>
        public void Dispose()
        {
            // Only the graph preview child is disposed here; the other children are left as they
            // are.
            GraphPreviewViewModel.Dispose();

            //Unsubscribe from event hub
            Unsubscribe();
        }

        #region ILs1EventHubSubscriber

        /// <summary>
        /// Attaches every handler; the set must match Unsubscribe exactly. C# events accept
        /// duplicate handlers, so a second call would run each handler twice per event, though the
        /// type checks in the step handlers would still stop duplicate step items.
        /// </summary>
        public void Subscribe()
        {
            _ls1EventHub.MonotonicPrecycleStepReceived += OnMonotonicPrecycleStepReceived;
            _ls1EventHub.MonotonicPreloadStepReceived += OnMonotonicPreloadStepReceived;
            _ls1EventHub.MonotonicTestStepReceived += OnMonotonicTestStepReceived;
            _ls1EventHub.MonotonicTemperatureSoakStepReceived += OnMonotonicTemperatureSoakStepReceived;

            _ls1EventHub.ExperimentStepChangeReceived += OnExperimentStepChangeReceived;
            _ls1EventHub.TestTypeReceived += OnTestTypeReceived;
            _ls1EventHub.WaveformStepReceived += OnWaveFormDataReceived;
            _ls1EventHub.TestCompleted += OnTestCompleted;


            _ls1EventHub.BlockWaveDataReceived += OnBlockWaveDataReceived;
            _ls1EventHub.BlockWaveformControlChannelTypeChanged += OnBlockWaveformControlChannelTypeChanged;
        }

        /// <summary>
        /// Detaches the same handlers Subscribe attached, so the hub no longer holds references to
        /// this view model.
        /// </summary>
        public void Unsubscribe()
        {
            _ls1EventHub.MonotonicPrecycleStepReceived -= OnMonotonicPrecycleStepReceived;
            _ls1EventHub.MonotonicPreloadStepReceived -= OnMonotonicPreloadStepReceived;
            _ls1EventHub.MonotonicTestStepReceived -= OnMonotonicTestStepReceived;
            _ls1EventHub.MonotonicTemperatureSoakStepReceived -= OnMonotonicTemperatureSoakStepReceived;

            _ls1EventHub.ExperimentStepChangeReceived -= OnExperimentStepChangeReceived;
            _ls1EventHub.TestTypeReceived -= OnTestTypeReceived;
            _ls1EventHub.WaveformStepReceived -= OnWaveFormDataReceived;
            _ls1EventHub.TestCompleted -= OnTestCompleted;

            _ls1EventHub.BlockWaveDataReceived -= OnBlockWaveDataReceived;
            _ls1EventHub.BlockWaveformControlChannelTypeChanged -= OnBlockWaveformControlChannelTypeChanged;
        }
        #endregion

        /// <summary>
        /// Children refresh their own content first; the notifications that follow make bindings
        /// re-read the child properties afterwards.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();

            ShapeInfoViewModel?.Refresh();
            ExperimentTestStepsViewModel?.Refresh();
            GraphPreviewViewModel?.Refresh();

            // Update graph, specimen info, and test steps list to reflect retranslated text
            NotifyPropertyChanged(nameof(ShapeInfoViewModel));
            NotifyPropertyChanged(nameof(ExperimentTestStepsViewModel));
            NotifyPropertyChanged(nameof(GraphPreviewViewModel));
        }

        /// <summary>
        /// The test-steps view model is given this instance as its parent.
        /// </summary>
        private void SetupTestViewModels()
        {

            // Experiment tests 
            ExperimentTestStepsViewModel = new ExperimentTestStepsViewModel(this);
        }

        #region event hub handlers

        /// <summary>
        /// Marks the test-steps list and the shape info as completed; the shape info call is
        /// skipped when that child is null.
        /// </summary>
        private void OnTestCompleted(object sender, EventArgs e)
        {
            ExperimentTestStepsViewModel.SetTestCompleted();
            ShapeInfoViewModel?.SetTestCompleted();
        }
        /// <summary>
        /// Unlike the monotonic step handlers, this one does not switch to the dispatcher thread;
        /// it runs on whichever thread raises the event.
        /// </summary>
        private void OnWaveFormDataReceived(object sender, WaveformData e)
        {
            // Waveform data is accepted once per view model. A later event is used only to fill
            // in setup data that was missing from the first event.
            if (!_waveformDataReceived)
            {
                _stepIndex++;
                WaveformParametersStepTypeViewModel wavParaSTVM = new WaveformParametersStepTypeViewModel(_stepIndex, _ls1EventHub, e);
                ((wavParaSTVM.Header as StepTypeHeaderViewModel)).InProgress = true;
                ExperimentStepItems.Add(wavParaSTVM);
                ExperimentTestStepsViewModel.AddExperimentStepItem(wavParaSTVM);
                _waveformDataReceived = true;
            }
            // Runs on every event, the first included. If the first event lacks setup data and the
            // second has it, the second adds no step but fills the setup into the step built from
            // the first.
            TryGetWaveformSetupData(e);
        }

        /// <summary>
        /// Looks up the first waveform step item and hands it the setup. The latch is set only when
        /// both the setup and that item exist, so a setup arriving before the item is not lost; the
        /// next event tries again.
        /// </summary>
        private void TryGetWaveformSetupData(WaveformData wd)
        {
            if (!_waveformSetupDataReceived)
            {
                WaveformSetup ws;
                // The returned bool is not used; the null check on ws decides whether setup data
                // was present.
                wd.TryGetWaveformSetup(out ws);
                if (ws != null)
                {
                    WaveformParametersStepTypeViewModel wavParaSTVM = ExperimentStepItems.OfType<WaveformParametersStepTypeViewModel>().FirstOrDefault();
                    if (wavParaSTVM != null)
                    {
                        wavParaSTVM.SetWaveformSetupData(ws);
                        _waveformSetupDataReceived = true;
                    }
                }
            }
        }

        /// <summary>
        /// The first test type wins. IsMonotonicTest is set before the shape info reads it back:
        /// MONOTONIC gives true, and any other type gives false.
        /// </summary>
        private void OnTestTypeReceived(object sender, Ls1TestType e)
        {
            if (!_testTypeReceived)
            {
                TestType = e;
                ReductionUIViewModel.IsMonotonicTest = TestType == Ls1TestType.MONOTONIC;
                ShapeInfoViewModel.SetZeroStressStrainMonotonicFlag(ReductionUIViewModel.IsMonotonicTest);
                _testTypeReceived = true;
            }
        }

        /// <summary>
        /// The hub's integer step value is passed straight to the test-steps list, which marks that
        /// step active.
        /// </summary>
        private void OnExperimentStepChangeReceived(object sender, int e)
        {
            ExperimentTestStepsViewModel.SetExperimentStepActive(e);
        }

        private void OnMonotonicPreloadStepReceived(object sender, MonotonicPreloadStep e)
        {
            // When raised off the UI thread, the handler queues a copy of itself with the same
            // arguments on the dispatcher and returns; the queued call passes this check, so the
            // collections and child view models are changed only on the dispatcher thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Action action = () => { OnMonotonicPreloadStepReceived(sender, e); }; Application.Current.Dispatcher.BeginInvoke(action);
                return;
            }

            // Only the first preload event creates an item; repeated events leave the list
            // unchanged and do not advance the step counter.
            if (ExperimentStepItems.OfType<PreLoadTestStepTypeViewModel>().ToList().Count == 0)
            {
                _stepIndex++;
                PreLoadTestStepTypeViewModel preLoadStepTypeViewModel = new PreLoadTestStepTypeViewModel(_stepIndex, _ls1EventHub, e);
                ((preLoadStepTypeViewModel.Header as StepTypeHeaderViewModel)).InProgress = true;

                ExperimentStepItems.Add(preLoadStepTypeViewModel);
                ExperimentTestStepsViewModel.AddExperimentStepItem(preLoadStepTypeViewModel);

            }
        }

        /// <summary>
        /// Same dispatcher pattern and single-item rule as the preload handler, but the new item's
        /// header is not marked in progress.
        /// </summary>
        private void OnMonotonicPrecycleStepReceived(object sender, MonotonicPrecycleStep e)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Action action = () => { OnMonotonicPrecycleStepReceived(sender, e); }; Application.Current.Dispatcher.BeginInvoke(action);
                return;
            }

            if (ExperimentStepItems.OfType<PreCycleTestStepTypeViewModel>().ToList().Count == 0)
            {
                _stepIndex++;
                PreCycleTestStepTypeViewModel preCycleStepTypeViewModel = new PreCycleTestStepTypeViewModel(_stepIndex, _ls1EventHub, e);
                ExperimentStepItems.Add(preCycleStepTypeViewModel);
                ExperimentTestStepsViewModel.AddExperimentStepItem(preCycleStepTypeViewModel);
            }
        }

        /// <summary>
        /// Same pattern for the temperature soak step: one item at most, numbered from the shared
        /// counter.
        /// </summary>
        private void OnMonotonicTemperatureSoakStepReceived(object sender, MonotonicTemperatureSoakStep e)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Action action = () => { OnMonotonicTemperatureSoakStepReceived(sender, e); }; Application.Current.Dispatcher.BeginInvoke(action);
                return;
            }

            if (ExperimentStepItems.OfType<TemperatureSoakTestStepTypeViewModel>().ToList().Count == 0)
            {
                _stepIndex++;
                TemperatureSoakTestStepTypeViewModel temperatureSoakStepTypeViewModel = new TemperatureSoakTestStepTypeViewModel(_stepIndex, _ls1EventHub, e);
                ExperimentStepItems.Add(temperatureSoakStepTypeViewModel);
                ExperimentTestStepsViewModel.AddExperimentStepItem(temperatureSoakStepTypeViewModel);
            }
        }

        /// <summary>
        /// Same pattern for the monotonic test step: one item at most, numbered from the shared
        /// counter.
        /// </summary>
        private void OnMonotonicTestStepReceived(object sender, MonotonicTestStep e)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Action action = () => { OnMonotonicTestStepReceived(sender, e); }; Application.Current.Dispatcher.BeginInvoke(action);
                return;
            }

            if (ExperimentStepItems.OfType<MonotonicTestStepTypeViewModel>().ToList().Count == 0)
            {
                _stepIndex++;
                MonotonicTestStepTypeViewModel preLoadStepTypeViewModel = new MonotonicTestStepTypeViewModel(_stepIndex, _ls1EventHub, e);
                ExperimentStepItems.Add(preLoadStepTypeViewModel);
                ExperimentTestStepsViewModel.AddExperimentStepItem(preLoadStepTypeViewModel);
            }
        }

        private void OnBlockWaveDataReceived(object sender, IEnumerable<(BlockSetup, DataAcqSetupBlockWave)> e)
        {

            if (_inDebugBlockWaveformTestMode)
            {
                // Populate BlockWaveformCollectionViewModel if it's empty
                if (BlockWaveformCollectionViewModel.WaveformBlocks.Count == 0)
                    AddTestBlockWaveformData();
            }
            else
            {
                // e is enumerated twice, once here to count it and once in the loop below.
                IsBlockWaveform = e.Count() > 0;

                // Blocks are numbered from 1 in event order, so three tuples give blocks 1, 2 and
                // 3. Numbering restarts at 1 for each event, and nothing here clears blocks added
                // by earlier events.
                int i = 1;

                foreach (var tup1 in e)
                {
                    BlockSetup bs = tup1.Item1;
                    DataAcqSetupBlockWave bw = tup1.Item2;

                    CombinedWaveformDataViewModel cbwdvm = new CombinedWaveformDataViewModel(i, bs, bw, _controlChannel);
                    BlockWaveformCollectionViewModel.AddWaveformBlock(cbwdvm);

                    i++;
                }
            }
        }

        /// <summary>
        /// Builds eleven canned blocks: three acquisition blocks, then eight blocks that each use a
        /// different factory setup.
        /// </summary>
        private void AddTestBlockWaveformData()
        {
            // Set before any block is built, because each block is given the channel when it is
            // built.
            _controlChannel = ControlChannelType.LoadControl;
            IsBlockWaveform = true;

            CombinedWaveformDataViewModel cbwdvm = null;
            DataAcqSetupBlockWave dawSetup = null;

            // Selects which of the eight setups the next block uses, cycling from 0 to 7 and then
            // back to 0.
            int hackTest = 0;

            for (int i = 0; i < 11; i++)
            {
                // Iterations 0, 1 and 2 build acquisition blocks numbered 0, using level crossing,
                // peak-valley and time data setups in that order.
                if (i == 0)
                {
                    dawSetup = new DataAcqSetupBlockWave(0, 0, 0, BlockWaveformFactory.CreateLevelCrossingChannelSetup());
                    cbwdvm = new CombinedWaveformDataViewModel(0, BlockWaveformFactory.CreateBlockSetup(BlockWaveType.AcqSetup, 0), dawSetup, _controlChannel);
                }
                if (i == 1)
                {
                    dawSetup = new DataAcqSetupBlockWave(0, 0, 0, BlockWaveformFactory.CreatePeakValleySetup());
                    cbwdvm = new CombinedWaveformDataViewModel(0, BlockWaveformFactory.CreateBlockSetup(BlockWaveType.AcqSetup, 0), dawSetup, _controlChannel);
                }
                if (i == 2)
                {
                    dawSetup = new DataAcqSetupBlockWave(0, 0, 0, BlockWaveformFactory.CreateTimeDataSetup());
                    cbwdvm = new CombinedWaveformDataViewModel(0, BlockWaveformFactory.CreateBlockSetup(BlockWaveType.AcqSetup, 0), dawSetup, _controlChannel);
                }

                // all other blocks will be some kind of physical function 
                if (i > 2)
                {
                    // Iterations 3 to 10 use i as their block number. hackTest runs 0 to 7 over
                    // these eight passes, so i=3 gets the ramp setup, i=10 gets ramp-to-level, and
                    // each of the eight setups is used once.
                    dawSetup = new DataAcqSetupBlockWave(0, 0, i, BlockWaveformFactory.CreateTimeDataSetup());
                    BlockSetup bs = null;
                    switch (hackTest)
                    {
                        case 0:
                            bs = new BlockSetup(0, i, BlockWaveformFactory.CreateRampSetup());
                            break;
                        case 1:
                            bs = new BlockSetup(0, i, BlockWaveformFactory.CreateDwellSetup());
                            break;
                        case 2:
                            // Only the haversine case passes an explicit BlockWaveType to
                            // BlockSetup.
                            bs = new BlockSetup(BlockWaveType.Haversine, 0, i, BlockWaveformFactory.CreateHaversineSetup());
                            break;
                        case 3:
                            bs = new BlockSetup(0, i, BlockWaveformFactory.CreateCyclicalIndirectSetup());
                            break;
                        case 4:
                            bs = new BlockSetup(0, i, BlockWaveformFactory.CreateRepeatSetup());
                            break;
                        case 5:
                            bs = new BlockSetup(0, i, BlockWaveformFactory.CreateSyncSetup());
                            break;
                        case 6:
                            bs = new BlockSetup(0, i, BlockWaveformFactory.CreateDOutSetup());
                            break;
                        case 7:
                            bs = new BlockSetup(0, i, BlockWaveformFactory.CreateRampToLevelSetup());
                            break;

                    }
                    hackTest++;
                    if (hackTest > 7)
                    {
                        hackTest = 0;
                    }
                    cbwdvm = new CombinedWaveformDataViewModel(i, bs, dawSetup, _controlChannel);
                }


                // One block is added per pass, eleven in all.
                BlockWaveformCollectionViewModel.AddWaveformBlock(cbwdvm);
            }
        }

        /// <summary>
        /// Raises the testing flag before the shapes are built, then fills the debug shape list.
        /// </summary>
        private void SetupTestShapeViewModel()
        {
            IsTestingShapeViewModels = true;

            PopulateTestShapes();
        }

        private void PopulateTestShapes()
        {
            // A new collection replaces any earlier one, so calling this twice does not duplicate
            // shapes.
            ShapeInfoDebugViewModels = new ObservableCollection<ShapeInfoViewModel>();
            ShapeInfoViewModel aiv;

            #region CylindricalShapeTypeViewModel
            // Each region builds one ShapeInfoViewModel around one shape type view model with its
            // specimen and resource text; there are seven regions.
            aiv = new ShapeInfoViewModel(_ls1EventHub);
            aiv.ShapeTypeViewModel = new CylindricalShapeTypeViewModel(_ls1EventHub, new CylindricalSpecimen(999, 999, ShapeTypeEnum.Cylindrical, SpecimenDirection.Longitudinal));
            aiv.ShapeTypeViewModel.ShapeTypeText = EvmeLio.Properties.Resources.Cylindrical;
            ShapeInfoDebugViewModels.Add(aiv);
            #endregion

            #region ClampedBendingDualShapeTypeViewModel
            aiv = new ShapeInfoViewModel(_ls1EventHub);
            aiv.ShapeTypeViewModel = new ClampedBendingDualShapeTypeViewModel(_ls1EventHub, new ClampedBendingDualSpecimen(999, 999, 999, 999, ShapeTypeEnum.ClampedBendingDual, SpecimenDirection.Longitudinal));
            aiv.ShapeTypeViewModel.ShapeTypeText = EvmeLio.Properties.Resources.ClampedBendingDual;
            ShapeInfoDebugViewModels.Add(aiv);
            #endregion


            #region FourPointBendingShapeTypeViewModel
            aiv = new ShapeInfoViewModel(_ls1EventHub);
            aiv.ShapeTypeViewModel = new FourPointBendingShapeTypeViewModel(_ls1EventHub, new FourPointBendingSpecimen(999, 999, 999, 999,  SpecimenDirection.Longitudinal));
            aiv.ShapeTypeViewModel.ShapeTypeText = EvmeLio.Properties.Resources.FourPointBending;
            ShapeInfoDebugViewModels.Add(aiv);
            #endregion

            #region RectangularShapeTypeViewModel
            aiv = new ShapeInfoViewModel(_ls1EventHub);
            aiv.ShapeTypeViewModel = new RectangularShapeTypeViewModel(_ls1EventHub, new RectangularSpecimen(999, 999, 999, ShapeTypeEnum.Rectangular, SpecimenDirection.Longitudinal));
            aiv.ShapeTypeViewModel.ShapeTypeText = EvmeLio.Properties.Resources.Rectangular;
            ShapeInfoDebugViewModels.Add(aiv);
            #endregion

            #region ShearSandwichShapeTypeViewModel
            aiv = new ShapeInfoViewModel(_ls1EventHub);
            aiv.ShapeTypeViewModel = new ShearSandwichShapeTypeViewModel(_ls1EventHub, new ShearSandwichSpecimen(999, 999, 999, SpecimenDirection.Longitudinal));
            aiv.ShapeTypeViewModel.ShapeTypeText = EvmeLio.Properties.Resources.ShearSandwich;
            ShapeInfoDebugViewModels.Add(aiv);
            #endregion

            #region ThreePointBendingShapeTypeViewModel
            aiv = new ShapeInfoViewModel(_ls1EventHub);
            aiv.ShapeTypeViewModel = new ThreePointBendingShapeTypeViewModel(_ls1EventHub, new ThreePointBendingSpecimen(999, 999, 999, 999, SpecimenDirection.Longitudinal));
            aiv.ShapeTypeViewModel.ShapeTypeText = EvmeLio.Properties.Resources.ThreePointBending;
            ShapeInfoDebugViewModels.Add(aiv);
            #endregion

            #region SpecialGeometryShapeTypeViewModel

            aiv = new ShapeInfoViewModel(_ls1EventHub);
            aiv.ShapeTypeViewModel = new SpecialGeometryShapeTypeViewModel(_ls1EventHub, new SpecialGeometrySpecimen(999, 999, SpecimenDirection.Longitudinal));
            aiv.ShapeTypeViewModel.ShapeTypeText = EvmeLio.Properties.Resources.SpecialGeometry;
            ShapeInfoDebugViewModels.Add(aiv);
            #endregion
        }

        /// <summary>
        /// Only blocks built after this change use the new channel.
        /// </summary>
        private void OnBlockWaveformControlChannelTypeChanged(object sender, ControlChannelType e)
        {
            _controlChannel = e;
        }



        #endregion

    }
}
