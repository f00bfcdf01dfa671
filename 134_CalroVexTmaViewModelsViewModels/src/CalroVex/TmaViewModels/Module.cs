/*
 * Registers the TMA view-model interfaces with their concrete classes when the module initializes,
 * so code that resolves an interface gets the class paired with it here. Initialize makes the
 * registrations in three groups: base view models, auto-calibration view models and
 * calibration-data view models.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.TmaViewModels.ViewModels;
using CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.TmaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.TmaViewModels
{
    class Module : Common.PrismUtility.Module
    {
        /// <summary>
        /// Overrides the base module's Initialize hook. All nineteen Register calls pass the same
        /// true argument, so the base Register method handles every mapping the same way.
        /// </summary>
        public override void Initialize()
        {
            //Base Classes
            Register<ISignalViewModel, SignalViewModel>(true);
            Register<IStatusViewModel, StatusViewModel>(true);
            Register<IGeneralViewModel, GeneralViewModel>(true);
            // TmaFormViewModel, which adds localized procedure-parameter labels to FormViewModel,
            // is the class handed out for ITmaFormViewModel.
            Register<ITmaFormViewModel, TmaFormViewModel>(true);
            Register<IQueuedViewModel, QueuedViewModel>(true);
            Register<ITmaServicePageViewModel, TmaServicePageViewModel>(true);

            //Auto Calibrations
            Register<ITmaAutoCalibrationTabViewModel, TmaAutoCalibrationTabViewModel>(true);
            Register<ITempAutoCalTmaViewModel, TempAutoCalTmaViewModel>(true);
            Register<ICTEAutoCalViewModel, CTEAutoCalViewModel>(true);
            Register<IMTMACTEAutoCalViewModel, MTMACTEAutoCalViewModel>(true);
            Register<IForceCalViewModel, ForceCalViewModel>(true);
            Register<IProbeCalViewModel, ProbeCalViewModel>(true);
            Register<IPhaseCalViewModel, PhaseCalViewModel>(true);
            Register<IComplianceCalViewModel, ComplianceCalViewModel>(true);

            //Calibration Data
            Register<ITmaCalibrationDataTabViewModel, TmaCalibrationDataTabViewModel>(true);
            Register<IForceCalDataViewModel, ForceCalDataViewModel>(true);
            Register<IProbeCalDataViewModel, ProbeCalDataViewModel>(true);
            Register<IPhaseCalDataViewModel, PhaseCalDataViewModel>(true);
            Register<IOscillatoryCalDataViewModel, OscillatoryCalDataViewModel>(true);
        }
    }
}
