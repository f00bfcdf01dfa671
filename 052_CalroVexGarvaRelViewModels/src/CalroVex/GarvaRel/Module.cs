/*
 * Registers this module's view-model implementations with the container when the module
 * initializes, mapping each view-model interface to one concrete class. Other code then obtains
 * these classes through the interfaces, as the service page does with Resolve. Every registration
 * passes true to Register.
 */
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.GarvaRel.ViewModels;
using CalroVex.GarvaRel.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.GarvaRel.ViewModels.Calibrations.CalData;
using CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal;

namespace CalroVex.GarvaRel
{
    /// <summary>
    /// Initialize is the only member overridden here; registration itself is done by the inherited
    /// Register helper of the shared Prism module base.
    /// </summary>
    internal class Module : CalroVex.Common.PrismUtility.Module
    {
        #region Initialization

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // ViewModels
            Register<ISignalViewModel, GartanorSignalViewModel>(true);
            // The JalraRix status view model is registered alongside the generic StatusViewModel,
            // so both interfaces resolve to separate implementations.
            Register<IRuboTgaStatusViewModel, JalraRixStatusViewModel>(true);
            // Shared status interface, kept distinct from the instrument-specific status interface
            // registered just above.
            Register<IStatusViewModel, StatusViewModel>(true);
            Register<IRuboGeneralViewModel, GartanorGeneralViewModel>(true);
            Register<IFormViewModel, FormViewModel>(true);
            Register<IQueuedViewModel, QueuedViewModel>(true);
            // From here on the registrations cover the service page and the calibration screens:
            // weight calibration (main, data, automatic, semi), Curie auto calibration, the
            // auto-calibration tab and the calibration-data tab.
            Register<IWeightCalMainViewModel, WeightCalMainViewModel>(true);
            Register<IRuboTgaServicePageViewModel, JalraRixServicePageViewModel>(true);
            Register<IRuboWeightCalDataViewModel, RuboWeightCalDataViewModel>(true);
            Register<IRuboAutoCalibrationTabViewModel, RuboAutoCalibrationTabViewModel>(true);
            Register<IRuboCurieAutoCalViewModel, RuboCurieAutoCalViewModel>(true);
            Register<IRuboAutoWeightCalViewModel, RuboAutoWeightCalViewModel>(true);
            Register<ISemiWeightCalViewModel, SemiWeightCalViewModel>(true);
            Register<IRuboTgaCalibrationDataTabViewModel, RuboTgaCalibrationDataTabViewModel>(true);
        }
        #endregion
    }
}
