/*
 * Registers the view models for the Mercury SDT screens with the container, pairing each interface
 * with its concrete class. The registrations fall into general screen view models, some taken from
 * the shared MercuryCommonViewModels namespace, and calibration view models, which include the
 * parts of the SDT auto calibration. Nothing here resolves or creates a view model; it only
 * records the mappings so other code can request them by interface.
 */
using Prism;
using Prism.Ioc;
using Prism.Modularity;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.Variables;

namespace CalroVex.MercurySdtViewModels
{
    /// <summary>
    /// Derives from the PrismUtility Module base, which supplies the Register helper used below.
    /// The base is fully qualified because the bare name Module refers to this class.
    /// </summary>
    class Module : CalroVex.Common.PrismUtility.Module
    {
        /// <summary>
        /// Seventeen registrations run in sequence. Each one maps an interface to a single
        /// implementation and passes true to Register.
        /// </summary>
        public override void Initialize()
        {
            //common
            this.Register<CalroVex.MercuryCommonViewModels.ViewModel.ISignalViewModel, CalroVex.MercuryCommonViewModels.ViewModel.SignalViewModel>(true);
            this.Register<CalroVex.MercuryCommonViewModels.ViewModel.IStatusViewModel, CalroVex.MercuryCommonViewModels.ViewModel.StatusViewModel>(true);

            // The general, auto sampler, tare, pre-weigh and service page view models come from
            // the SDT namespace, while the form and queued view models come from the shared common
            // namespace.
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.IGeneralViewModel, CalroVex.MercurySdtViewModels.ViewModels.GeneralViewModel>(true);
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.IAutoSamplerViewModel, CalroVex.MercurySdtViewModels.ViewModels.AutoSamplerViewModel>(true);
            this.Register<CalroVex.MercuryCommonViewModels.ViewModel.IFormViewModel, CalroVex.MercuryCommonViewModels.ViewModel.FormViewModel>(true);
            this.Register<CalroVex.MercuryCommonViewModels.ViewModel.IQueuedViewModel, CalroVex.MercuryCommonViewModels.ViewModel.QueuedViewModel>(true);
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.ITareViewModel, CalroVex.MercurySdtViewModels.ViewModels.TareViewModel>(true);
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.IPreWeighViewModel, CalroVex.MercurySdtViewModels.ViewModels.PreWeighViewModel>(true);
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.IServicePageViewModel, CalroVex.MercurySdtViewModels.ViewModels.ServicePageViewModel>(true);

            //calibration
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.Calibrations.ISdtCalibrationDataTabViewModel, CalroVex.MercurySdtViewModels.ViewModels.Calibrations.SdtCalibrationDataTabViewModel>(true);
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.ISdtAutoCalibrationTabViewModel, CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.SdtAutoCalibrationTabViewModel>(true);
            //these pieces are included for components of mercurySDT auto calibration
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.IHeatFlowAutoCalViewModel, CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.HeatFlowAutoCalViewModel>(true);
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.ICellConstantAutoCalViewModel, CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.CellConstantAutoCalViewModel>(true);
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.ITempAutoCalViewModel, CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.TempAutoCalViewModel>(true);
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.IWeightAutoCalViewModel, CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.WeightAutoCalViewModel>(true);

            // The baseline and HeatCp auto calibration view models complete the set and use the
            // same flag as the other steps.
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.IBaselineAutoCalViewModel, CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.BaselineAutoCalViewModel>(true);
            this.Register<CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.IHeatCpAutoCalViewModel, CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations.HeatCpAutoCalViewModel>(true);
        }
    }



}
