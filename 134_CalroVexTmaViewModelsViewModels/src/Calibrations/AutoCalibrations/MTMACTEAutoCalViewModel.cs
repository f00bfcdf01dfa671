/*
 * Backs an auto-calibration screen for the CalibrationMTMACTE procedure. It lists three CTE
 * analysis models by display name, prepares a fresh test on the TMA calibration service and lets
 * the user choose where files are saved. The test is built in the constructor and rebuilt whenever
 * the model raises a "ReInitialize" property change. The two commands only write
 * Model.FileDirectory, taking either the application's default save path or a folder picked in a
 * browser dialog.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.TmaCalibrationService;
using CalroVex.TmaTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.UIComponents;
using System.ComponentModel;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.InstrumentMercuryTypesTma;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public class MTMACTEAutoCalViewModel : AutoCalibrationBase<ICalibrationService>, IMTMACTEAutoCalViewModel
    {
        private IApplicationService _appService;
        private readonly ITmaCalibrationService _tmaCalibrationService;
        private IApplicationService _applicationService;


        public Dictionary<CTEAnalysisModelSelection, string> AnalysisModels { get; }
        public ICommand DataGridAddCommand { get; set; }
        public MTMACTEAutoCalViewModel(IMercuryInstrument instrumentService, ITestService testService, IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
            // Keys are the analysis model choices and values their localized display names.
            AnalysisModels = new Dictionary<CTEAnalysisModelSelection, string>
            {
                [CTEAnalysisModelSelection.AlphaAtx] = CalroVex.ThermalResources.Properties.Resources.AlphaAtX,
                [CTEAnalysisModelSelection.AlphaX1ToX2] = CalroVex.ThermalResources.Properties.Resources.AlphaX1ToX2,
                [CTEAnalysisModelSelection.AlphaFitX1ToX2] = CalroVex.ThermalResources.Properties.Resources.AlphaFitX1ToX2,
            };
            _appService = Resolve<IApplicationService>();
            // Initialize writes the prepared test through this reference, so it must be assigned
            // before Initialize runs.
            _tmaCalibrationService = Model as ITmaCalibrationService;

            Initialize();

            DefaultCommand = new StrongDelegateCommand<object>(OnDefaultCommand);
            SelectFilePath = new StrongDelegateCommand<object>(OnSelectFilePathCommand);
        }


        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);

            // After the base handling, a "ReInitialize" notification replaces the service's
            // prepared test with a newly built one.
            if (e.PropertyName == "ReInitialize")
            {
                Initialize();
            }
        }



        private void Initialize()
        {
            _applicationService = Resolve<IApplicationService>();

            // The test is created with status Complete, then switched to Test, marked to update
            // its template and typed as CalibrationMTMACTE. The service receives a Clone of it
            // rather than newTest itself.
            ITmaTest newTest = (ITmaTest)TestService.CreateTest(MercuryTestStatus.Complete);

            newTest.Status = MercuryTestStatus.Test;
            newTest.UpdateTemplate = true;
            newTest.TestType = MercuryProcedureType.CalibrationMTMACTE;

            _tmaCalibrationService.MTMACteTest = (ITmaTest)newTest.Clone();

        }


        public ICommand DefaultCommand { get; private set; }

        public ICommand SelectFilePath { get; private set; }
        private void OnDefaultCommand(object arg)
        {
            Model.FileDirectory = _appService.DefaultSavePath;
        }

        private void OnSelectFilePathCommand(object arg)
        {
            TAFolderBrowser folderBrowserDialog = new TAFolderBrowser();

            // The callback given to the dialog asks the modal-dialog default result provider for a
            // directory, passing the browser's InitialDirectory. FileDirectory changes only when
            // the dialog returns OK, so cancelling keeps the current path.
            if (folderBrowserDialog.ShowDialogTAFolderBrowser(
                () =>
                    ModalDialogDefaultResultProviderLocatorSingleton
                        .Instance
                        .Get()
                        .Get<IThermal_Mercury_Tma_TmaViewModels_ModalDialogDefaultResultProvider>()
                        .TmaViewModels_ViewModels_Calibrations_AutoCalibrations_MTMACTEAutoCalViewModel_GetDefaultDirectory(folderBrowserDialog.InitialDirectory)
            ) == DialogResult.OK
            )
            {
                Model.FileDirectory = folderBrowserDialog.SelectedDirectory;
            }

        }
    }
}
