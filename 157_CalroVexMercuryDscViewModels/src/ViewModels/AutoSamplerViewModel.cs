/*
 * Backs the DSC autosampler control panel with commands to toggle the lid, reset the sampler,
 * unload and load sample and reference pans, open the autosampler options and show the tray
 * configuration. It also provides four validated pan-number fields and status text for the lid and
 * unload buttons. The constructor builds the commands and fields. It then subscribes to the
 * autosampler node (when it is a DSCASNode) and to the instrument's Cortex, so that changes there
 * re-raise the status strings and re-evaluate the commands' can-execute state on a background
 * task. Each long-running action sets a busy flag, refreshes the commands and clears the flag in
 * the sampler's completion callback. Whenever one pan-number field changes, SetInclusions rebuilds
 * the other fields' inclusion lists, and Dispose detaches the stored event handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Globalization;
using Prism.Mvvm;

using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.Utils;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
using MercuryCommonNotificationService = CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    internal class AutoSamplerViewModel : ViewModel<IMercuryInstrument>, IAutoSamplerViewModel
    {
        /// <summary>
        /// Set by the Cortex ModeChanged handler from the sender's IsExperimentActive; while true,
        /// BaseCanLoadUnloadAutosampler blocks reset, unload and load, but not the lid.
        /// </summary>
        private bool _testInProgress;
        /// <summary>
        /// Backing fields for the four pan-number properties; their setters also move the
        /// validation-change handler from the old instance to the new one.
        /// </summary>
        private IValidatablePropertyInclusions _requestedSampleLocation;
        private IValidatablePropertyInclusions _requestedSampleLocationB;
        private IValidatablePropertyInclusions _requestedSampleLocationC;
        private IValidatablePropertyInclusions _requestedReferenceLocation;

        /// <summary>
        /// Null when the model's autosampler is not a DSCASNode, in which case the node
        /// subscription is skipped, though several members below still read it directly.
        /// </summary>
        private readonly InstrumentMercuryDsc.Nodes.DSCASNode _dscAutoSampler;

        private readonly MercuryCommonNotificationService.INotificationService _notificationService;
        private ITestService _testService;

        /// <summary>
        /// Busy flags, each set when its command starts and cleared in the sampler's completion
        /// callback; the matching can-execute method returns false while its flag is set, so the
        /// same action can't be started twice.
        /// </summary>
        private bool _unloadingSample;
        private bool _unloadingReference;
        private bool _loadingSample;
        private bool _loadingReference;
        /// <summary>
        /// The subscribed lambdas are kept so Dispose can remove the very same delegate instances;
        /// a new lambda passed to -= would not match and would leave the subscription in place.
        /// </summary>
        private PropertyChangedEventHandler _autoSamplerPropertyChanged;
        private PropertyChangedEventHandler _cortexPropertyChanged;
        private EventHandler _cortexModeChanged;

        public IApplicationService ApplicationService { get; set; }

        public AutoSamplerViewModel(IApplicationService applicationService, MercuryCommonNotificationService.INotificationService notificationService, ITestService testService)
        {
            ApplicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
            _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            _testService = testService ?? throw new ArgumentNullException(nameof(testService));

            // TrayConfigCommand gets no can-execute delegate, and it and SettingsCommand are the
            // two commands AssertCanExecuteChanges never re-evaluates.
            LidCommand = new StrongDelegateCommand<object>(OnLid, CanLid);
            ResetCommand = new StrongDelegateCommand<object>(OnReset, CanReset);
            SCommand = new StrongDelegateCommand<object>(OnS, CanS);
            RCommand = new StrongDelegateCommand<object>(OnR, CanR);
            LoadSamplePanNumberCommand = new StrongDelegateCommand<object>(OnLoadSamplePanNumber, CanLoadSamplePanNumber);
            LoadReferencePanNumberCommand = new StrongDelegateCommand<object>(OnLoadReferencePanNumber, CanLoadReferencePanNumber);
            SettingsCommand = new StrongDelegateCommand<object>(OnSettings, CanSettings);
            TrayConfigCommand = new StrongDelegateCommand<object>(OnTrayConfigCommand);

            // All four fields are created through their property setters, so each is hooked to
            // _validation_PropertyChanged before SetInclusions runs. B, C and the reference start
            // at 0 when the autosampler doesn't implement the interface that exposes that return
            // location.
            LoadSamplePanNumber = new ValidatablePropertyInclusions(0, 54, new List<double>(), Model.AutoSampler.SampleReturnLocation, -1);
            LoadSamplePanNumberB = new ValidatablePropertyInclusions(0, 54, new List<double>(), Model.AutoSampler is InstrumentMercuryDsc.Nodes.IMultiDSCAutoSampler ? ((InstrumentMercuryDsc.Nodes.IMultiDSCAutoSampler)Model.AutoSampler).SampleBReturnLocation : 0, -1);
            LoadSamplePanNumberC = new ValidatablePropertyInclusions(0, 54, new List<double>(), Model.AutoSampler is InstrumentMercuryDsc.Nodes.IMultiDSCAutoSampler ? ((InstrumentMercuryDsc.Nodes.IMultiDSCAutoSampler)Model.AutoSampler).SampleCReturnLocation : 0, -1);
            LoadReferencePanNumber = new ValidatablePropertyInclusions(0, 54, new List<double>(), Model.AutoSampler is IMercuryReferenceAutoSampler ? ((IMercuryReferenceAutoSampler)Model.AutoSampler).ReferenceReturnLocation : 0, -1);

            // Must run after all four fields exist, because the multi-sample branch of
            // SetInclusions reads every one of them.
            SetInclusions();

            _dscAutoSampler = Model.AutoSampler as InstrumentMercuryDsc.Nodes.DSCASNode;
            if (_dscAutoSampler != null)
            {
                // The handler is assigned to the field and subscribed in one expression, so
                // Dispose can detach it later.
                _dscAutoSampler.PropertyChanged += _autoSamplerPropertyChanged = (sender, args) =>
                {
                    // The work is queued on a task instead of running on the thread that raised
                    // the event; AssertCanExecuteChanges hands the Dispatcher to the command
                    // helper for that reason.
                    Task.Factory.StartNew(() =>
                    {
                        switch (args.PropertyName)
                        {
                            case nameof(_dscAutoSampler.LidStatus):
                                RaisePropertyChanged(nameof(LidState));
                                break;
                            case nameof(_dscAutoSampler.SampleReturnLocation):
                            // The B and C names come from DSCMultiSampleASNode, so these cases
                            // only match events raised by a multi-sample node; all three sample
                            // locations feed the single unload-sample tooltip.
                            case nameof(InstrumentMercuryDsc.Nodes.DSCMultiSampleASNode.SampleBReturnLocation):
                            case nameof(InstrumentMercuryDsc.Nodes.DSCMultiSampleASNode.SampleCReturnLocation):
                                RaisePropertyChanged(nameof(UnloadSampleTooltip));
                                break;
                            case nameof(_dscAutoSampler.ReferenceReturnLocation):
                                RaisePropertyChanged(nameof(UnloadReferenceTooltip));
                                break;
                            // Availability and motion affect the text of all three status strings,
                            // so each one is re-raised.
                            case nameof(_dscAutoSampler.IsAvailable):
                            case nameof(_dscAutoSampler.IsInMotion):
                                RaisePropertyChanged(nameof(LidState));
                                RaisePropertyChanged(nameof(UnloadSampleTooltip));
                                RaisePropertyChanged(nameof(UnloadReferenceTooltip));
                                break;
                        }
                        AssertCanExecuteChanges();
                    });
                };

                // Setting Value fires the field's PropertyChanged, which runs SetInclusions again,
                // so the inclusion lists track the sampler's current locations and not just the
                // construction-time ones.
                _requestedSampleLocation.Value = _dscAutoSampler.SampleReturnLocation.ToString();
                _requestedReferenceLocation.Value = _dscAutoSampler.ReferenceReturnLocation.ToString();

                if (_dscAutoSampler is InstrumentMercuryDsc.Nodes.DSCMultiSampleASNode autoSampler)
                {
                    _requestedSampleLocationB.Value = autoSampler.SampleBReturnLocation.ToString();
                    _requestedSampleLocationC.Value = autoSampler.SampleCReturnLocation.ToString();
                }
            }

            // The Cortex is subscribed unconditionally, unlike the autosampler node; a change in
            // procedure run status only re-evaluates the commands, because OnLid reads that status
            // but no can-execute method does.
            Model.Cortex.PropertyChanged += _cortexPropertyChanged = (sender, args) =>
            {
                Task.Factory.StartNew(() =>
                {
                    if (args.PropertyName == nameof(Model.Cortex.ProcedureRunStatus))
                    {
                        AssertCanExecuteChanges();
                    }
                });
            };

            Model.Cortex.ModeChanged += _cortexModeChanged = (sender, args) =>
            {
                Task.Factory.StartNew(() =>
                {
                    // A sender that isn't an IMercuryNode counts as no experiment, so
                    // _testInProgress is cleared in that case too.
                    if (sender is IMercuryNode node && node.IsExperimentActive)
                    {
                        _testInProgress = true;
                        AssertCanExecuteChanges();
                    }
                    else
                    {
                        _testInProgress = false;
                        AssertCanExecuteChanges();
                    }
                });
            };
        }

        /// <summary>
        /// Gives each pan-number field the list of values currently held by the other fields,
        /// skipping zeros. For example, on a single-sample sampler with sample 3 and reference 12,
        /// the sample field gets [12] and the reference field gets [3]; with sample 0, the
        /// reference field's list is cleared.
        /// </summary>
        private void SetInclusions()
        {
            // Non-multi samplers only cross-link the sample and reference fields, and return
            // before the B and C fields are touched.
            if (!(Model.AutoSampler is InstrumentMercuryDsc.Nodes.DSCMultiSampleASNode))
            {
                if (_requestedReferenceLocation.DoubleValue != 0.0)
                {
                    _requestedSampleLocation.SetInclusions(new List<double> { _requestedReferenceLocation.DoubleValue });
                }
                else
                {
                    _requestedSampleLocation.ClearInclusions();
                }
                if (_requestedSampleLocation.DoubleValue != 0.0)
                {
                    _requestedReferenceLocation.SetInclusions(new List<double> { _requestedSampleLocation.DoubleValue });
                }
                else
                {
                    _requestedReferenceLocation.ClearInclusions();
                }
                return;
            }

            _requestedSampleLocation.SetInclusions(GetInclusions(SampleLocationEnum.SamplePanA));
            _requestedSampleLocationB.SetInclusions(GetInclusions(SampleLocationEnum.SamplePanB));
            _requestedSampleLocationC.SetInclusions(GetInclusions(SampleLocationEnum.SamplePanC));
            _requestedReferenceLocation.SetInclusions(GetInclusions(SampleLocationEnum.ReferencePan));
        }

        /// <summary>
        /// Collects the nonzero values of the three fields other than location, in a fixed order
        /// per case. For example, with A=3, B=0, C=7 and reference 12, SamplePanA yields [7, 12],
        /// SamplePanB yields [3, 7, 12], SamplePanC yields [3, 12] and ReferencePan yields [7, 3];
        /// any other enum value yields an empty list.
        /// </summary>
        private List<double> GetInclusions(SampleLocationEnum location)
        {
            var val = new List<double>();

            switch (location)
            {
                case SampleLocationEnum.SamplePanA:
                    if (_requestedSampleLocationB.DoubleValue != 0.0)
                    {
                        val.Add(_requestedSampleLocationB.DoubleValue);
                    }
                    if (_requestedSampleLocationC.DoubleValue != 0.0)
                    {
                        val.Add(_requestedSampleLocationC.DoubleValue);
                    }
                    if (_requestedReferenceLocation.DoubleValue != 0.0)
                    {
                        val.Add(_requestedReferenceLocation.DoubleValue);
                    }
                    break;
                case SampleLocationEnum.SamplePanB:
                    if (_requestedSampleLocation.DoubleValue != 0.0)
                    {
                        val.Add(_requestedSampleLocation.DoubleValue);
                    }
                    if (_requestedSampleLocationC.DoubleValue != 0.0)
                    {
                        val.Add(_requestedSampleLocationC.DoubleValue);
                    }
                    if (_requestedReferenceLocation.DoubleValue != 0.0)
                    {
                        val.Add(_requestedReferenceLocation.DoubleValue);
                    }
                    break;
                case SampleLocationEnum.SamplePanC:
                    if (_requestedSampleLocationB.DoubleValue != 0.0)
                    {
                        val.Add(_requestedSampleLocationB.DoubleValue);
                    }
                    if (_requestedSampleLocation.DoubleValue != 0.0)
                    {
                        val.Add(_requestedSampleLocation.DoubleValue);
                    }
                    if (_requestedReferenceLocation.DoubleValue != 0.0)
                    {
                        val.Add(_requestedReferenceLocation.DoubleValue);
                    }
                    break;
                case SampleLocationEnum.ReferencePan:
                    if (_requestedSampleLocationB.DoubleValue != 0.0)
                    {
                        val.Add(_requestedSampleLocationB.DoubleValue);
                    }
                    if (_requestedSampleLocationC.DoubleValue != 0.0)
                    {
                        val.Add(_requestedSampleLocationC.DoubleValue);
                    }
                    if (_requestedSampleLocation.DoubleValue != 0.0)
                    {
                        val.Add(_requestedSampleLocation.DoubleValue);
                    }
                    break;
            }

            return val;
        }

        /// <summary>
        /// The setter goes through the base RaisePropertyChanged overload that takes the field by
        /// reference, so change notification is tied to the assignment.
        /// </summary>
        public ITestService TestService { get => _testService; protected set => RaisePropertyChanged(value, ref _testService, () => TestService); }

        /// <summary>
        /// Checks are ordered by priority: motion wins over everything, then an online-but-disabled
        /// sampler, then the lid status. Any lid status other than Close or Open falls through to
        /// Unknown.
        /// </summary>
        public string LidState
        {
            get
            {
                if (_dscAutoSampler.IsInMotion)
                {
                    return Resources.AutoSamplerInMotion;
                }
                if (_dscAutoSampler.IsOnline && !_dscAutoSampler.IsEnabled)
                {
                    return Resources.AutoSamplerDisabled;
                }
                // The text for Close asks for the lid to be closed and the one for Open asks for
                // it to be opened, so the shown string follows the status value directly.
                switch (_dscAutoSampler.LidStatus)
                {
                    case MercuryMoveLidState.Close:
                        return Resources.CloseTheLid;
                    case MercuryMoveLidState.Open:
                        return Resources.OpenTheLid;
                }
                return Resources.Unknown;
            }
        }

        /// <summary>
        /// Confirmation prompts are asked only when the lid status reads Open, and only one branch
        /// applies, chosen in order: below 15, then 400 or more, then a running procedure. For
        /// example, at 10 only the low-temperature prompt shows; at 450 only the high-temperature
        /// one; at 200 with a procedure running, the running prompt. Answering No returns before
        /// the status is toggled.
        /// </summary>
        private void OnLid(object arg)
        {
            var ds = Model.AutoSampler as InstrumentMercuryDsc.Nodes.DSCASNode;
            if (ds != null && ds.LidStatus == MercuryMoveLidState.Open)
            {
                if (Model.Cortex.CurrentControlTemperature < 15f)
                {
                    // The last argument is a callback that fetches a default answer for this
                    // prompt through the modal-dialog locator singleton.
                    if (TAMessageBox.Show(Resources.String_Open_Lid, Resources.LidBelowAmbient,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider>().MercuryDscViewModels_ViewModels_AutoSamplerViewModel_PromptLidBelowAmbient()) == DialogResult.No)
                    {
                        return;
                    }

                    // The lid status and temperature are read again after the dialog closes, so
                    // the warning is logged only if both conditions still hold at that point.
                    if ((Model.AutoSampler as InstrumentMercuryDsc.Nodes.DSCASNode).LidStatus == MercuryMoveLidState.Open && Model.Cortex.CurrentControlTemperature < 15f)
                    {
                        _notificationService.LogWarningMessage(2529, string.Format(Resources.LidOpenPressedBelowAmbient));
                    }
                }
                else if (Model.Cortex.CurrentControlTemperature >= 400f)
                {
                    if (TAMessageBox.Show(Resources.String_Open_Lid, Resources.LidAbove400C,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider>().MercuryDscViewModels_ViewModels_AutoSamplerViewModel_PromptLidAbove400C()) == DialogResult.No)
                    {
                        return;
                    }

                    // Unlike the low-temperature branch, this warning is logged right after a Yes,
                    // without checking the conditions again.
                    _notificationService.LogWarningMessage(2533, string.Format(Resources.LidOpenPressedAbove400C));
                }
                else if (Model.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Running)
                {
                    if (TAMessageBox.Show(Resources.String_Open_Lid, Resources.LidOpenWhileRunning,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider>().MercuryDscViewModels_ViewModels_AutoSamplerViewModel_PromptLidOpenWhileRunning()) == DialogResult.No)
                    {
                        return;
                    }
                }
            }

            // Close becomes Open, and any other status, including Open, becomes Close.
            var ds2 = Model.AutoSampler as InstrumentMercuryDsc.Nodes.DSCASNode;
            if (ds2 != null)
            {
                ds2.LidStatus = ds2.LidStatus == MercuryMoveLidState.Close ? MercuryMoveLidState.Open : MercuryMoveLidState.Close;
            }

            var ds3 = Model.AutoSampler as InstrumentMercuryDsc.Nodes.DSCASNode;
            // The text argument is chosen from the status after the toggle: a status of Close
            // passes the Open text and anything else passes the Closed text.
            _notificationService.LogInfoMessage(2512, string.Format(Resources.LidPress, ds3 != null && ds3.LidStatus == MercuryMoveLidState.Close ? Resources.Open : Resources.Closed));
        }

        /// <summary>
        /// The lid is gated on availability and motion only, so it stays usable while an experiment
        /// is active.
        /// </summary>
        private bool CanLid(object arg)
        {
            return Model.AutoSampler.IsAvailable && !Model.AutoSampler.IsInMotion;
        }

        
        /// <summary>
        /// No busy flag is set for reset, so commands are refreshed before and after it. During the
        /// reset, CanReset relies on the sampler's own availability and motion state.
        /// </summary>
        private void OnReset(object arg)
        {
            AssertCanExecuteChanges();
            _dscAutoSampler.Reset(_ =>
            {
                AssertCanExecuteChanges();
            });
        }

        private bool CanReset(object arg)
        {
            return BaseCanLoadUnloadAutosampler();
        }


        /// <summary>
        /// On a multi-sample node one call unloads all three sample pans, and the log text joins
        /// the three return locations, for example "3, 0, 7".
        /// </summary>
        private void OnS(object arg)
        {
            _unloadingSample = true;
            AssertCanExecuteChanges();

            if (_dscAutoSampler is InstrumentMercuryDsc.Nodes.DSCMultiSampleASNode nodeMulti)
            {
                _notificationService.LogDebugButtonPressMessage(string.Format(Resources.UnloadSamplePan, _dscAutoSampler.SampleReturnLocation + ", " + nodeMulti.SampleBReturnLocation + ", " + nodeMulti.SampleCReturnLocation));
                nodeMulti.UnloadAllSamples(_ => {
                    _unloadingSample = false; 
                    AssertCanExecuteChanges(); 
                });
            }
            else
            {
                _notificationService.LogDebugButtonPressMessage(string.Format(Resources.UnloadSamplePan, _dscAutoSampler.SampleReturnLocation));
                _dscAutoSampler.UnloadSample(_ => {
                    _unloadingSample = false; 
                    AssertCanExecuteChanges(); 
                });
            }
        }

        /// <summary>
        /// On a multi-sample node the command stays enabled if any one of the three return
        /// locations is nonzero; for example, A=0, B=5, C=0 still allows an unload.
        /// </summary>
        private bool CanS(object arg)
        {
            if (_unloadingSample)
            {
                return false;
            }


            if (_dscAutoSampler is InstrumentMercuryDsc.Nodes.DSCMultiSampleASNode nodeMulti)
            {
                if (nodeMulti.SampleReturnLocation == 0 && nodeMulti.SampleBReturnLocation == 0 && nodeMulti.SampleCReturnLocation == 0)
                {
                    return false;
                }
            }
            else
            {
                if (_dscAutoSampler.SampleReturnLocation == 0)
                {
                    return false;
                }
            }

            return BaseCanLoadUnloadAutosampler();
        }

        /// <summary>
        /// Unloads only the reference pan, logging its return location before the call; the flag is
        /// cleared when the sampler's completion callback runs.
        /// </summary>
        private void OnR(object arg)
        {
            _unloadingReference = true;
            AssertCanExecuteChanges();

            _notificationService.LogDebugButtonPressMessage(string.Format(Resources.UnloadReferencePan, _dscAutoSampler.ReferenceReturnLocation));
            _dscAutoSampler.UnloadReference(_ => {
                _unloadingReference = false; 
                AssertCanExecuteChanges(); 
            });
        }

        /// <summary>
        /// A reference return location of 0 disables the command, in the same way CanS treats a
        /// sample location of 0.
        /// </summary>
        private bool CanR(object arg)
        {
            if (_unloadingReference)
            {
                return false;
            }

            if (_dscAutoSampler.ReferenceReturnLocation == 0)
            {
                return false;
            }

            return BaseCanLoadUnloadAutosampler();
        }

        private void OnSettings(object arg)
        {
            // Only forwards a fixed options key to the application service; CanSettings always
            // returns true, so this is never disabled.
            ApplicationService.RequestOptions("OptionsAutoSampler");
        }

        private bool CanSettings(object arg)
        {
            return true;
        }

        private void OnTrayConfigCommand(object arg)
        {
            ApplicationService.DisplayTrayConfig();
        }

        /// <summary>
        /// The casts to int truncate, so a field value of 3.9 would request pan 3.
        /// </summary>
        private void OnLoadSamplePanNumber(object arg)
        {
            _loadingSample = true;
            AssertCanExecuteChanges();

            _notificationService.LogDebugButtonPressMessage("Load Sample Pan " + LoadSamplePanNumber + " Pressed from control panel");

            if (_dscAutoSampler is InstrumentMercuryDsc.Nodes.DSCMultiSampleASNode nodeMulti)
            {
                // The multi-sample load takes all three sample locations and the reference
                // location in one call, which is why CanLoadSamplePanNumber validates all four
                // fields for this node type.
                nodeMulti.LoadSamples((int)_requestedSampleLocation.DoubleValue, (int)_requestedSampleLocationB.DoubleValue, (int)_requestedSampleLocationC.DoubleValue, (int)_requestedReferenceLocation.DoubleValue, _ =>
                {
                    _loadingSample = false;
                    AssertCanExecuteChanges();
                });
            }
            else
            {
                // A single-sample node only receives the A location; the other fields are not
                // passed.
                _dscAutoSampler.LoadSample((int)_requestedSampleLocation.DoubleValue, _ =>
                {
                    _loadingSample = false;
                    AssertCanExecuteChanges();
                });
            }
        }

        /// <summary>
        /// On a multi-sample sampler, B, C and the reference field must also be free of errors,
        /// because the multi-sample load passes all of their values.
        /// </summary>
        private bool CanLoadSamplePanNumber(object arg)
        {
            if (_requestedSampleLocation.HasErrors)
            {
                return false;
            }

            if (_dscAutoSampler is InstrumentMercuryDsc.Nodes.DSCMultiSampleASNode nodeMulti)
            {
                if (_requestedSampleLocationB.HasErrors)
                {
                    return false;
                }
                if (_requestedSampleLocationC.HasErrors)
                {
                    return false;
                }
                if (_requestedReferenceLocation.HasErrors)
                {
                    return false;
                }
            }

            // Field errors are checked before the busy flag and the shared sampler checks; all of
            // them must pass for the command to be enabled.
            if (_loadingSample)
            {
                return false;
            }

            return BaseCanLoadUnloadAutosampler();
        }

        /// <summary>
        /// Loads only the reference pan from the reference field, with the value truncated to int
        /// in the same way as the sample load.
        /// </summary>
        private void OnLoadReferencePanNumber(object arg)
        {
            _loadingReference = true;
            AssertCanExecuteChanges();

            _notificationService.LogDebugButtonPressMessage("Load Reference Pan " + LoadReferencePanNumber + " Pressed from control panel");
            _dscAutoSampler.LoadReference((int)_requestedReferenceLocation.DoubleValue, _ =>
            {
                _loadingReference = false;
                AssertCanExecuteChanges();
            });
        }

        /// <summary>
        /// Requires an error-free reference field, no reference load in flight, and the shared
        /// checks in BaseCanLoadUnloadAutosampler.
        /// </summary>
        private bool CanLoadReferencePanNumber(object arg)
        {
            if (_requestedReferenceLocation.HasErrors)
            {
                return false;
            }
            if (_loadingReference)
            {
                return false;
            }

            if (!BaseCanLoadUnloadAutosampler())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shared gate for reset, unload and load: false while an experiment is active, while the
        /// sampler is unavailable, or while it is moving.
        /// </summary>
        private bool BaseCanLoadUnloadAutosampler()
        {
            if (_testInProgress)
            {
                return false;
            }

            if (!Model.AutoSampler.IsAvailable)
            {
                return false;
            }

            if (Model.AutoSampler.IsInMotion)
            {
                return false;
            }

            return true;
        }

        public System.Windows.Input.ICommand LidCommand { get; private set; }
        public System.Windows.Input.ICommand ResetCommand { get; private set; }
        public System.Windows.Input.ICommand SCommand { get; private set; }
        public System.Windows.Input.ICommand RCommand { get; private set; }
        public System.Windows.Input.ICommand SettingsCommand { get; private set; }
        public System.Windows.Input.ICommand TrayConfigCommand { get; private set; }
        public System.Windows.Input.ICommand LoadSamplePanNumberCommand { get; private set; }
        public System.Windows.Input.ICommand LoadReferencePanNumberCommand { get; private set; }

        /// <summary>
        /// Each of the four pan-number setters detaches the handler from the replaced instance
        /// before attaching it to the new one. Without that, the old field would keep calling back
        /// into this view model; setting null just leaves no field hooked.
        /// </summary>
        public IValidatablePropertyInclusions LoadSamplePanNumber
        {
            get => _requestedSampleLocation;
            set
            {
                if (_requestedSampleLocation != null)
                {
                    _requestedSampleLocation.PropertyChanged -= _validation_PropertyChanged;
                }
                _requestedSampleLocation = value;
                if (value != null)
                {
                    _requestedSampleLocation.PropertyChanged += _validation_PropertyChanged;
                }

                RaisePropertyChanged(nameof(LoadSamplePanNumber));
            }
        }

        /// <summary>
        /// One handler serves all four fields. An error-state change only re-evaluates the
        /// commands, while a value change rebuilds every field's inclusion list, because each list
        /// depends on the other fields' values.
        /// </summary>
        private void _validation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasErrors")
            {
                AssertCanExecuteChanges();
            }

            if (e.PropertyName == "Value")
            {
                this.SetInclusions();
            }
        }

        public IValidatablePropertyInclusions LoadSamplePanNumberB
        {
            get => _requestedSampleLocationB;
            set
            {
                if (_requestedSampleLocationB != null)
                {
                    _requestedSampleLocationB.PropertyChanged -= _validation_PropertyChanged;
                }
                _requestedSampleLocationB = value;
                if (value != null)
                {
                    _requestedSampleLocationB.PropertyChanged += _validation_PropertyChanged;
                }


                RaisePropertyChanged(nameof(LoadSamplePanNumberB));
            }
        }

        public IValidatablePropertyInclusions LoadSamplePanNumberC
        {
            get => _requestedSampleLocationC;
            set
            {
                if (_requestedSampleLocationC != null)
                {
                    _requestedSampleLocationC.PropertyChanged -= _validation_PropertyChanged;
                }
                _requestedSampleLocationC = value;
                if (value != null)
                {
                    _requestedSampleLocationC.PropertyChanged += _validation_PropertyChanged;
                }

                RaisePropertyChanged(nameof(LoadSamplePanNumberC));
            }
        }

        public IValidatablePropertyInclusions LoadReferencePanNumber
        {
            get => _requestedReferenceLocation;
            set
            {
                if (_requestedReferenceLocation != null)
                {
                    _requestedReferenceLocation.PropertyChanged -= _validation_PropertyChanged;
                }

                _requestedReferenceLocation = value;
                if (value != null)
                {
                    _requestedReferenceLocation.PropertyChanged += _validation_PropertyChanged;
                }

                RaisePropertyChanged(nameof(LoadReferencePanNumber));
            }
        }

        /// <summary>
        /// A multi-sample node gets a fixed plural text; otherwise the return location is formatted
        /// with the invariant culture, so the number doesn't change with the user's locale.
        /// </summary>
        public string UnloadSampleTooltip
        {
            get
            {
                if (_dscAutoSampler.IsInMotion)
                {
                    return Resources.AutoSamplerInMotion;
                }

                return _dscAutoSampler is InstrumentMercuryDsc.Nodes.DSCMultiSampleASNode ? Resources.UnloadSamplePans : string.Format(Resources.UnloadSamplePan, _dscAutoSampler.SampleReturnLocation.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Like UnloadSampleTooltip, motion takes priority over showing the reference return
        /// location.
        /// </summary>
        public string UnloadReferenceTooltip 
        { 
            get
            {
                if (_dscAutoSampler.IsInMotion)
                {
                    return Resources.AutoSamplerInMotion;
                }

                return string.Format(Resources.UnloadReferencePan, _dscAutoSampler.ReferenceReturnLocation.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Re-evaluates the six commands whose can-execute result depends on sampler, Cortex, field
        /// or busy-flag state. It passes the Dispatcher because callers include background tasks
        /// and sampler completion callbacks.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(SCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ResetCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(LidCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(RCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(LoadSamplePanNumberCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(LoadReferencePanNumberCommand, Dispatcher);
        }

        /// <summary>
        /// The handlers are removed before base.Dispose, using the stored delegates; the node check
        /// mirrors the constructor, which only subscribed when the autosampler was a DSCASNode.
        /// </summary>
        public override void Dispose()
        {
            if (_dscAutoSampler != null)
                _dscAutoSampler.PropertyChanged -= _autoSamplerPropertyChanged;
            Model.Cortex.PropertyChanged -= _cortexPropertyChanged;
            Model.Cortex.ModeChanged -= _cortexModeChanged;

            base.Dispose();
            SCommand = null;
            RCommand = null;
            LoadSamplePanNumberCommand = null;
            LoadReferencePanNumberCommand = null;
            LidCommand = null;
            ResetCommand = null;
        }
    }
}
