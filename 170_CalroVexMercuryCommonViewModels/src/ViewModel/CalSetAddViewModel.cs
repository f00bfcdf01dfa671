/*
 * Dialog view model that builds a user calibration set from the calibrations currently selected in
 * the calibration service model and hands it to the model on save. OnDialogOpened replaces the
 * placeholder set with one that maps each selected calibration type to its GUID, subscribes to
 * changes on that set and refreshes Descriptions. Each change to the set re-raises CalSetToSave
 * and re-evaluates SaveSet, whose CanSave check blocks names already used by an existing user set.
 * Save and Cancel both close the dialog with a null result, and only Save adds the set to the
 * model.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonCalibrationService.Enums;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonApplicationService;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    /// <summary>
    /// The view model for CalSetAddWindow.xaml. Saves the calibration sets.
    /// </summary>
    public class CalSetAddViewModel : DialogAwareViewModel<ICalibrationService>, ICalSetAddViewModel
    {
        public ICommand SaveSet { get; private set; }

        public ICommand Cancel { get; private set; }

        public ICalSet CalSetToSave 
        {
            get
            {
                return _calSet;
            }
            private set
            {
                _calSet = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Placeholder with no calibration map; it is replaced each time the dialog opens.
        /// </summary>
        private ICalSet _calSet = new CalSet(CalSetType.User, "", null);
        private INotificationService _notificationService;
        private readonly IApplicationService _applicationService;

        /// <summary>
        /// A list of descriptions for the selected calibrations
        /// </summary>
        public List<string> Descriptions
        {
            get
            {
                // Rebuilt on every read from the model's current selection, so the view only sees
                // selection changes after a Descriptions notification.
                var list = new List<string>();
                foreach (var summary in Model.SelectedCalibrations)
                {
                    // dont allow souper miner unless in factory mode
                    if (_applicationService.UserLevel > ApplicationUserLevel.OEMFlgMode && (summary.InstrumentResponse.CalibrationType == CalibrationTypes.SupperMiner || summary.InstrumentResponse.CalibrationType == CalibrationTypes.MinerInfo))
                    {
                        continue;
                    }

                    // Each entry is the localized type name, a space, then the summary date.
                    list.Add(string.Format("{0} {1}", CalibrationTypesClass.GetCalibrationTypeLocalizedString(summary.InstrumentResponse.CalibrationType), summary.Date));
                }
                return list;
            }
        }

        private IMercuryInstrument _instrumentService;
        public IMercuryInstrument InstrumentService 
        { 
            get 
            {
                return _instrumentService;
            }
            set 
            {
                _instrumentService = value;
                RaisePropertyChanged();
            }
        }

        public CalSetAddViewModel(IApplicationService appService)
        {
            SaveSet = new StrongDelegateCommand<object>(OnSave, CanSave);
            Cancel = new StrongDelegateCommand<object>(OnCancel);
            _applicationService = appService;

            _notificationService = Resolve<INotificationService>();
            InstrumentService = Resolve<IMercuryInstrument>();

        }
        /// <summary>
        /// When the dialog has opened, setup the data needed
        /// </summary>
        /// <param name="parameters"></param>
        public override void OnDialogOpened(Prism.Services.Dialogs.IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);    
            
            // Keys are calibration types, so two selected calibrations of the same type make
            // ToDictionary throw an ArgumentException.
            CalSetToSave = new CalSet(CalSetType.User, "", Model.SelectedCalibrations.ToDictionary(cal => cal.InstrumentResponse.CalibrationType, cal => cal.InstrumentResponse.GUID));
            // any change to settings property while on screen will raise property change
            CalSetToSave.PropertyChanged += (sender, args) =>
            {
                RaisePropertyChanged("CalSetToSave");
                // Re-runs CanSave so the Save button follows edits to the set's name.
                SaveSet.ReEvaluateCanExecuteCommand(Dispatcher);
            };
            // Descriptions has no backing field, so it is notified explicitly once the selection
            // has been read.
            RaisePropertyChanged("Descriptions");
        }

        /// <summary>
        /// Closes the view when dialog closes
        /// </summary>
        public override void OnDialogClosed()
        {
            base.OnDialogClosed();
        }


        private void OnCancel(object obj)
        {
            RaiseRequestClose(null);
        }

        private void OnSave(object obj)
        {
            // The set is added before closing; the dialog returns a null result either way.
            Model.AddCalibrationSet(CalSetToSave);
            RaiseRequestClose(null);
        }

        private bool CanSave(object arg)
        {
            // Save is allowed only while no existing user set has the same name, and the
            // comparison is exact and case-sensitive. With no user sets at all, All returns true
            // and saving is allowed.
            return Model.UserCalibrationSets.All(x => x.Name != CalSetToSave.Name);
        }

        /// <summary>
        /// Same two steps as the handler attached in OnDialogOpened.
        /// </summary>
        void CalibrationSetModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            RaisePropertyChanged("CalSetToSave");
            SaveSet.ReEvaluateCanExecuteCommand(Dispatcher);
        }
    }
}
