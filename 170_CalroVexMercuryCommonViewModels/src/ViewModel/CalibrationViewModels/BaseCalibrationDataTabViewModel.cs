/*
 * Base view model for calibration tabs that lets a user set, unset, delete, import and export
 * instrument calibrations held by the calibration service model. The constructor resolves
 * services, builds the commands and lets derived classes fill their lists through the abstract
 * UpdateLists and InitializeSelected hooks, then subscribes to model and instrument changes. Model
 * changes to the selected calibrations or user sets re-derive SelectedCalSet, while instrument
 * run-state changes re-query whether Set and Unset may execute. Set and unset go to the
 * instrument's cortex, and the model is then asked to refresh its default set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Microsoft.Win32;
using Prism.Events;
using Prism.Services.Dialogs;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WPF;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.RenmeDor;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using ICommand = System.Windows.Input.ICommand;

namespace CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels
{
    public abstract class BaseCalibrationDataTabViewModel :
        ViewModel<ICalibrationService>,
        IBaseCalibrationDataTabViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCalibrationDataTabViewModel"/> class.
        /// </summary>
        protected BaseCalibrationDataTabViewModel()
        {
            //Stash this so we don't keep resolving it on command handling.
            InstrumentService = Resolve<IMercuryInstrument>();
            // Services are resolved once and stored, so the command handlers read these
            // references; InstrumentService must be assigned before the commands and the cortex
            // subscription below, which both dereference it.
            NotificationService = Resolve<Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService>();
            ApplicationService = Resolve<IApplicationService>();

            DialogService = Resolve<IDialogService>();
           
            this.SetCalibration = new StrongDelegateCommand<object>(OnSetCalibration, this.CanSetCalibration);
            this.UnsetCalibration = new StrongDelegateCommand<object>(OnUnsetCalibration, this.CanUnsetCalibration);
            this.DeleteCalData = new StrongDelegateCommand<object>(OnDeleteCalData, this.CanDeleteCalData);
            ApplyCalibrationsFromFile = new StrongDelegateCommand<object>(OnApplyFromFile, this.CanApplyFromFile);
            SaveAppliedCalibrationsToFile = new StrongDelegateCommand<object>(OnSaveAppliedCalibrationsToFile, this.CanSaveFromFile);
            // This command is built without a CanExecute delegate, unlike the ones above it.
            SaveSelectedCalSet = new StrongDelegateCommand<object>(OnSaveNewCalset);

            // The derived class's list and selection hooks run before the model subscription
            // below, so CalibrationServiceOnPropertyChanged is not yet attached while they run.
            this.UpdateLists();
            this.InitializeSelected();

            UpdateLists();
            InitializeSelected();

            // We need to stay in sync with the model.  Cascade down when something changes.
            Model.PropertyChanged += CalibrationServiceOnPropertyChanged;

            // We need to know when to turn off Set and Unset buttons
            InstrumentService.Cortex.PropertyChanged +=
                (sender, args) =>
                {
                    // Only run status and node initialization feed CanSetCalibration and
                    // CanUnsetCalibration, so other cortex properties are ignored here.
                    if (args.PropertyName == nameof(IMercuryCortex.ProcedureRunStatus) ||
                        args.PropertyName == nameof(IMercuryNodeBase.NodeInitialized))
                    {
                        this.AssertCanExecuteChanges();
                    }
                };
        }

        #region Delegate Commands
        /// <summary>
        /// Called when [apply from file].
        /// </summary>
        /// <param name="obj">The object.</param>
        private void OnApplyFromFile(object obj)
        {
            (bool? result, string fileName) =
            WPFDialogWrapper.CreateFromFileDialog<OpenFileDialog>(new OpenFileDialog())
                .ShowDialog(dlg =>
                    {
                        // The filter limits the dialog to .tcalset files, the same extension the
                        // save command writes.
                        _ = dlg.DefaultExt = ".tcalset";
                        dlg.Filter = "Calibration Set (.tcalset)|*.tcalset";
                    },
                (res, dlg) => dlg.FileName,
                () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>().MercuryCommonViewModels_ViewModel_CalibrationViewModels_BaseCalibrationDataTabViewModel_PromptOpenFileDialogOnApplyFromFile()
            );
            // A null dialog result counts as cancelled, because default(bool) is false.
            if (result ?? default)
            {
                NotificationService.LogDebugMessage($"Apply Cal Set to instrument from: {fileName}");
                List<ICalibrationSummaryBase> oldCals = Model.TriosPluginDelegate.LoadCalibrationSummaries(fileName);
                // The summaries read from the chosen file are sent as one batch, and the boolean
                // from ApplyCalibration picks between a success message box and a logged error.
                if (Model.TriosPluginDelegate.ApplyCalibration(oldCals, true))
                {
                    TAMessageBox.Show($@"{string.Format(Resources.CalibrationSentToInstrumentSuccessfully, Resources.CalibrationSet)}", Resources.Complete,
                        System.Windows.Forms.MessageBoxIcon.Information);
                }
                else
                {
                    NotificationService.LogErrorMessage(1086, $@"{string.Format(Resources.FailedToSendCalibrationToInstrument, Resources.CalibrationSet)}");
                }
            }
        }

        /// <summary>
        /// Determines whether this instance [can apply from file] the specified argument.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns><c>true</c> if this instance [can apply from file] the specified argument; otherwise, <c>false</c>.</returns>
        private bool CanApplyFromFile(object arg) => (InstrumentService.IsRunning == false);


        /// <summary>
        /// Exports the to file.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void OnSaveAppliedCalibrationsToFile(object obj)
        {
            // The current culture's short date and time patterns serve as custom format strings
            // for the suggested file name.
            string tmpShortTimePattern = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern;
            string tmpshortDatePattern = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
            // Removing '/', '.' and '-' runs the date fields together; for example the pattern
            // "M/d/yyyy" becomes "Mdyyyy", so month, day and year digits form one block.
            tmpshortDatePattern = tmpshortDatePattern.Replace("/", "");
            tmpshortDatePattern = tmpshortDatePattern.Replace(".", "");
            tmpshortDatePattern = tmpshortDatePattern.Replace("-", "");

            // The name has the form "<CalibrationSet resource>_<date>_<time>"; with the time
            // pattern "h:mm tt" the time part starts out like "3:05 PM".
            string fileString = string.Format(
                "{0}_{1}_{2}",
                Resources.CalibrationSet,
                DateTime.Now.ToString(tmpshortDatePattern, CultureInfo.CurrentCulture),
                DateTime.Now.ToString(tmpShortTimePattern, CultureInfo.CurrentCulture));

            // Every invalid file-name character except backslash is stripped, one Replace per
            // character; on Windows ':' is invalid, so "3:05 PM" becomes "305 PM" while the space
            // stays.
            fileString = System.IO.Path.GetInvalidFileNameChars()
                    .Where(invalidFChar => invalidFChar != '\\')
                    .Aggregate(fileString, (current, invalidFChar) => current.Replace(invalidFChar.ToString(CultureInfo.InvariantCulture), ""));

            (bool? result, string fileName) =
            WPFDialogWrapper.CreateFromFileDialog<SaveFileDialog>(new SaveFileDialog())
                .ShowDialog(dlg =>
                {
                    dlg.FileName = fileString;
                    _ = dlg.DefaultExt = ".tcalset";
                    dlg.Filter = "Calibration Set Files (.tcalset)|*.tcalset";
                },
                (res, dlg) => dlg.FileName,
                () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider>().MercuryCommonViewModels_ViewModel_CalibrationViewModels_BaseCalibrationDataTabViewModel_PromptSaveFileDialogOnSaveAppliedCalibrationsToFile(fileString)
            );
            // Same null-as-cancel rule as the apply command; only summaries flagged IsApplied are
            // written, so stored but unapplied calibrations are left out of the file.
            if (result ?? default)
            {
                var tmpApplied = Model.AllCalibrations.Where(x => x.IsApplied).ToList();
                Model.TriosPluginDelegate.SaveCalibrationSummaries(tmpApplied, fileName);
            }
        }

        /// <summary>
        /// Determines whether this instance [can export to file] the specified argument.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns><c>true</c> if this instance [can export to file] the specified argument; otherwise, <c>false</c>.</returns>
        private bool CanSaveFromFile(object arg) => true;
        #endregion

        #region Private Methods
        /// <summary>
        /// Calibration Service on property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="propertyChangedEventArgs">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void CalibrationServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            List<ICalSet> tmpSets;
            // Only two kinds of model change are handled here; any other property the model raises
            // is ignored.
            switch (propertyChangedEventArgs.PropertyName)
            {
                // A change to the full calibration list reruns the derived class's list and
                // selection hooks in the same sequence the constructor uses.
                case nameof(ICalibrationService.AllCalibrations):
                    UpdateLists();
                    InitializeSelected();
                    UpdateLists();
                    InitializeSelected();
                    break;
                // SelectedCalSet becomes the first user set whose every type-to-GUID entry matches
                // a selected calibration; for example a set {TypeA: g1, TypeB: g2} against
                // selected (TypeA, g1) and (TypeB, g3) fails on TypeB and is dropped.
                case nameof(ICalibrationService.SelectedCalibrations):
                case nameof(ICalibrationService.UserCalibrationSets):
                    tmpSets = new List<ICalSet>(Model.UserCalibrationSets);

                    // Removal happens on the copy while the loop enumerates the model's
                    // collection, so the enumerated list is never modified; a set with several
                    // mismatches triggers several Remove calls, and the later ones find nothing to
                    // remove.
                    foreach (var tmpSet in Model.UserCalibrationSets)
                    {
                        // A user set with no calibrations has nothing to mismatch and so always
                        // survives this filter.
                        foreach (var keyValuePair in tmpSet.Calibrations.Where(cal => !Model.SelectedCalibrations.ToList().Any(x => (x.InstrumentResponse.GUID == cal.Value
                                                                                                                                    && x.InstrumentResponse.CalibrationType == cal.Key))))
                        {
                            tmpSets.Remove(tmpSet);
                        }
                    }

                    // The order of Model.UserCalibrationSets decides which surviving set wins when
                    // more than one matches.
                    if (tmpSets.Count > 0)
                    {
                        _selectedCalSet = tmpSets[0];
                    }
                    else
                    {
                        _selectedCalSet = null;
                    }

                    // With no matching user set, the default set is chosen when every selected
                    // calibration appears in it under its type with the same GUID; an empty
                    // selection leaves the flag true and also picks the default set.
                    if (_selectedCalSet == null)
                    {
                        bool allUsingDefaultSet = true;
                        foreach (var calibrationSummaryBase in Model.SelectedCalibrations)
                        {
                            if (!(Model.DefaultCalibrationSet.Calibrations.ContainsKey(calibrationSummaryBase.InstrumentResponse.CalibrationType) && Model.DefaultCalibrationSet.Calibrations[calibrationSummaryBase.InstrumentResponse.CalibrationType] == calibrationSummaryBase.InstrumentResponse.GUID))
                            {
                                allUsingDefaultSet = false;
                            }
                        }
                        if (allUsingDefaultSet)
                        {
                            _selectedCalSet = Model.DefaultCalibrationSet;
                        }
                    }
                    // The backing field was written directly, so unlike the property setter this
                    // path raises the notification without calling UpdateSelectedCalSets.
                    RaisePropertyChanged(nameof(SelectedCalSet));
                    break;
            }
        }

        private void OnSaveNewCalset(object obj)
        {
            // Opens the dialog registered under "CalSetAddDialog" with a title parameter; the
            // callback ignores whatever the dialog returns.
            DialogService.ShowDialog("CalSetAddDialog", new DialogParameters("title=" + Resources.CalroVexTitle), r => { });
        }

        #endregion

        #region Public Properties & Fields
        public IApplicationService ApplicationService
        {
            get => _applicationService;
            set { _applicationService = value; RaisePropertyChanged(nameof(ApplicationService)); }
        }

        public IMercuryInstrument InstrumentService
        {
            get => _instrumentService;
            set { _instrumentService = value; RaisePropertyChanged(nameof(InstrumentService)); }
        }

        protected IDialogService DialogService { get; }

        public ICommand SetCalibration { get; set; }
        public ICommand UnsetCalibration { get; set; }
        public ICommand ApplyCalibrationsFromFile { get; private set; }
        public ICommand SaveAppliedCalibrationsToFile { get; private set; }
        public ICommand SaveSelectedCalSet { get; private set; }

        public ICommand DeleteCalData { get; set; }
        public ICalibrationSummaryBase LastSelectedCalData { get; set; }

        /// <summary>
        /// The last SelectedCalSet.
        /// </summary>
        public ICalSet SelectedCalSet
        {
            get => _selectedCalSet;
            set
            {
                _selectedCalSet = value;
                RaisePropertyChanged(nameof(SelectedCalSet));
                // An outside assignment stores, notifies, then lets the derived class react; the
                // internal re-derivation in CalibrationServiceOnPropertyChanged skips this last
                // call.
                UpdateSelectedCalSets();
            }
        }

        /// <summary>
        /// Written by OnUnsetCalibration and read by ValidateLastUnsetCal; it stays null until the
        /// first unset.
        /// </summary>
        protected ICalibrationSummaryBase LastUnsetCal;
        protected Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService NotificationService;
        #endregion

        #region Protected Helpers
        /// <summary>
        /// Returns true only when an unset has happened, the unset calibration's GUID still exists
        /// in Model.AllCalibrations, and its type equals the requested type; each check returns
        /// false early.
        /// </summary>
        protected bool ValidateLastUnsetCal(CalibrationTypes type)
        {
            if (LastUnsetCal == null)
            {
                //This is normal when it boots
                return false;
            }
            if (Model.AllCalibrations.All(x => x.InstrumentResponse.GUID != LastUnsetCal.InstrumentResponse.GUID))
            {
                //The cal seems to be from a different instrument.
                //We shouldn't do anything with it.
                return false;
            }
            if (LastUnsetCal.InstrumentResponse.CalibrationType != type)
            {
                //The Set button doesn't match the unset button.
                // I don't think this is supposed to happen.  Anyway, protect on it.
                return false;
            }
            return true;
        }

        protected virtual void OnSetCalibration(object arg)
        {
            // Guard order: offline or a non-summary argument returns silently, a running procedure
            // logs an error, and a summary without an instrument response does nothing.
            if (!InstrumentService.Cortex.IsOnline)
            {
                return;
            }

            if (!(arg is ICalibrationSummaryBase))
            {
                return;
            }

            if (InstrumentService.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.NotRunning)
            {
                string tmpString = Resources.InstrumentNotIdle;
                NotificationService.LogErrorMessage(2008, tmpString);
                return;
            }

            if ((arg as ICalibrationSummaryBase).InstrumentResponse != null)
            {
                // An invalid response is logged and never sent; otherwise the cortex call's result
                // is discarded and the model refreshes its default set.
                if (!((ICalibrationSummaryBase)arg).InstrumentResponse.IsValid)
                {
                    string tmpString = Resources.CalibrationContainsBadData;
                    NotificationService.LogErrorMessage(2008, tmpString);
                    return;
                }
                _ = InstrumentService.Cortex.SetCalibration((arg as ICalibrationSummaryBase).InstrumentResponse, null);
                Model.UpdateDefaultSet();
            }
        }

        protected virtual void OnUnsetCalibration(object arg)
        {
            if (!InstrumentService.Cortex.IsOnline)
            {
                return;
            }

            if (!(arg is ICalibrationSummaryBase))
            {
                return;
            }

            // Same guards as OnSetCalibration, except that no validity check is made on the
            // response.
            if (InstrumentService.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.NotRunning)
            {
                string tmpString = Resources.InstrumentNotIdle;
                NotificationService.LogErrorMessage(2008, tmpString);
                return;
            }
            if ((arg as ICalibrationSummaryBase).InstrumentResponse != null)
            {
                // The summary is remembered before the cortex call so ValidateLastUnsetCal can
                // later compare a Set against the most recent Unset; only the calibration type
                // goes to the cortex, not the response itself.
                LastUnsetCal = arg as ICalibrationSummaryBase;
                _ = InstrumentService.Cortex.UnsetCalibration((arg as ICalibrationSummaryBase).InstrumentResponse.CalibrationType, null);
                Model.UpdateDefaultSet();
            }


        }

        /// <summary>
        /// Enabled only when no procedure runs and the cortex node is initialized; the cortex
        /// subscription in the constructor re-evaluates this when either value changes.
        /// </summary>
        private bool CanSetCalibration(object arg)
        {
            if (InstrumentService.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.NotRunning)
            {
                return false;
            }
            return InstrumentService.Cortex.NodeInitialized;
        }

        private bool CanUnsetCalibration(object arg)
        {
            if (InstrumentService.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.NotRunning)
            {
                return false;
            }
            return InstrumentService.Cortex.NodeInitialized;
        }

        /// <summary>
        /// Re-queries CanExecute for the Set and Unset commands only, handing the helper this view
        /// model's Dispatcher with each.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            CalroVex.Common.PrismUtility.StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(this.SetCalibration, this.Dispatcher);
            CalroVex.Common.PrismUtility.StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(this.UnsetCalibration, this.Dispatcher);          
        }

        /// <summary>
        /// Removes the last selected summary from the model, writes the whole remaining list
        /// through the plugin delegate, then rebuilds lists and selection through the derived
        /// hooks.
        /// </summary>
        private void OnDeleteCalData(object arg)
        {
            _ = Model.AllCalibrations.Remove(LastSelectedCalData);
            _ = Model.TriosPluginDelegate.SaveCalibrationSummaries(Model.AllCalibrations, "");
            UpdateLists();
            InitializeSelected();
        }

        private bool CanDeleteCalData(object arg)
        {
            // Deletion needs a selected summary that is not currently applied, so an applied
            // calibration cannot be removed from this tab.
            if ((LastSelectedCalData == null) || (LastSelectedCalData.IsApplied))
            {
                return false;
            }
            return true;

        }
        #endregion

        #region Protected Abstractions

        protected abstract void UpdateSelectedCalibrations();

        /// <summary>
        /// UpdateLists and InitializeSelected run in the constructor, on every AllCalibrations
        /// change and after a delete; UpdateSelectedCalSets runs from the SelectedCalSet setter.
        /// </summary>
        protected abstract void UpdateLists();

        protected abstract void InitializeSelected();

        protected abstract void UpdateSelectedCalSets();
        #endregion

        #region Private Fields
        private IApplicationService _applicationService;

        private IMercuryInstrument _instrumentService;
        #endregion

        /// <summary>
        /// The last SelectedCalSet.
        /// </summary>
        private ICalSet _selectedCalSet;
    }
}
