/*
 * Registers the SA view models with the Prism utility module base when the module initializes.
 * Each Register call pairs a view-model interface with its implementing class, for example
 * IAutoSamplerViewModel with AutoSamplerViewModel. Initialize holds only registrations, listed in
 * no required order.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercurySaViewModels.ViewModels;
using CalroVex.MercurySaViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.MercurySaViewModels.ViewModels.Calibrations.CalData;
using CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal;

namespace CalroVex.MercurySaViewModels {
	internal class Module: Common.PrismUtility.Module {
		/// <summary>
		/// Adding a view model here requires both its interface and its class to be visible to this
		/// module.
		/// </summary>
		public override void Initialize() {
			Register<ISignalViewModel, SignalViewModel>();
			Register<IStatusViewModel, StatusViewModel>();
			Register<IGeneralViewModel, GeneralViewModel>();
			Register<IFormViewModel, FormViewModel>();
			Register<IQueuedViewModel, QueuedViewModel>();
			Register<ISaServicePageViewModel, SaServicePageViewModel>();
			Register<ISaTareViewModel, SaTareViewModel>();
			Register<IAutoSamplerViewModel, AutoSamplerViewModel>();
			Register<IAutoCalibrationTabViewModel, AutoCalibrationTabViewModel>();
			Register<ISaCalibrationDataTabViewModel, SaCalibrationDataTabViewModel>();
			Register<IWeightCalMainViewModel, WeightCalMainViewModel>();
			Register<IWeightCalDataViewModel, WeightCalDataViewModel>();
			Register<IAutoWeightCalViewModel, AutoWeightCalViewModel>();
			Register<ISemiWeightCalViewModel, SemiWeightCalViewModel>();
			Register<ISaPreWeighViewModel, SaPreWeighViewModel>();
			Register<IHumidityAutoCalViewModel, HumidityAutoCalViewModel>();
			Register<ISABlendingGdmViewModel, SABlendingGdmViewModel>();
		}
	}
}
