/*
 * A view model for setting up an automatic CTE calibration. It offers a map of analysis model
 * choices to display text, creates a CTE test that is already configured, and gives that test to
 * the TMA calibration service. It runs this setup at construction and again whenever the model
 * raises "ReInitialize". Two commands set Model.FileDirectory, one to the application's default
 * save path and one to a folder the user picks in a browser dialog.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.TmaCalibrationService;
using CalroVex.TmaTestService;
using CalroVex.MercuryCommonApplicationService;
using System.Resources;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.RenmeDor;
using System.Windows.Forms;
using CalroVex.UIComponents;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public class CTEAutoCalViewModel : AutoCalibrationBase<ICalibrationService>, ICTEAutoCalViewModel
    {
        #region Properties

        public Dictionary<CTEAnalysisModelSelection, string> AnalysisModels { get; }

        private IApplicationService _appService;

        private IApplicationService _applicationService;

        #endregion

        #region Services

        private readonly ITmaCalibrationService _tmaCalibrationService;

        #endregion

        public CTEAutoCalViewModel(IMercuryInstrument instrumentService, ITestService testService, IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
            // The keys are the analysis model enum values and the values are localized resource
            // strings, so the view can show the text for each choice.
            AnalysisModels = new Dictionary<CTEAnalysisModelSelection, string>()
            {
                {CTEAnalysisModelSelection.AlphaAtX, Resources.AlphaAtX},
                {CTEAnalysisModelSelection.AlphaX1ToX2, Resources.AlphaX1ToX2},
                {CTEAnalysisModelSelection.AlphaFitX1ToX2, Resources.AlphaFitX1ToX2}
            };

            _appService = Resolve<IApplicationService>();

            // This must be set before Initialize runs, because Initialize writes CteTest through
            // it. If Model does not implement ITmaCalibrationService, the as cast leaves this
            // null.
            _tmaCalibrationService = Model as ITmaCalibrationService;

            Initialize();

            DefaultCommand = new StrongDelegateCommand<object>(OnDefaultCommand);
            SelectFilePath = new StrongDelegateCommand<object>(OnSelectFilePathCommand);
        }

        protected override void Model_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);

            // Each "ReInitialize" notification builds a new test and replaces the CteTest the
            // service held.
            if (e.PropertyName == "ReInitialize")
            {
                Initialize();
            }
        }

        private void Initialize()
        {
            _applicationService = Resolve<IApplicationService>();

            //set the cal test.
            var cteTest = TestService.CreateTest(MercuryTestStatus.CTE) as ITmaTest;
            // The test goes to the service already in Configuring status and typed as the CTE
            // calibration procedure.
            cteTest.Status = MercuryTestStatus.Configuring;
            cteTest.UpdateTemplate = true;
            cteTest.TestType = Thermal.Mercury.InstrumentSupport.MercuryProcedureType.CalibrationCTE;
            _tmaCalibrationService.CteTest = cteTest;
        }

        #region Commands

        public ICommand DefaultCommand { get; private set; }
        public ICommand SelectFilePath { get; private set; }

        private void OnDefaultCommand(object arg)
        {
            Model.FileDirectory = _appService.DefaultSavePath;
        }

        private void OnSelectFilePathCommand(object arg)
        {
            var folderBrowserDialog = new TAFolderBrowser();
            // The lambda gives the dialog a default directory, taken from the modal dialog
            // sentinel's provider with the dialog's InitialDirectory. The model changes only when
            // the result is OK.
            if (folderBrowserDialog.ShowDialogTAFolderBrowser(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Tma_TmaViewModels_ModalDialogDefaultResultProvider>().TmaViewModels_ViewModels_Calibrations_AutoCalibrations_CTEAutoCalViewModel_GetDefaultDirectory(folderBrowserDialog.InitialDirectory)) == DialogResult.OK)
            {
                Model.FileDirectory = folderBrowserDialog.SelectedDirectory;
            }
        }


        #endregion
    }
}
