/*
 * Registers the TGA view-model implementations against their interfaces when the module
 * initializes, so that resolving an interface yields the listed class. The using aliases pin each
 * calibration type to one namespace, because those names are ambiguous across the imported
 * namespaces.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryTgaViewModels.ViewModels;
using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.CalData;
using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal;
using ICurieAutoCalViewModel = CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.AutoCalibrations.ICurieAutoCalViewModel;
using AutoWeightCalViewModel = CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal.AutoWeightCalViewModel;
using IAutoWeightCalViewModel = CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal.IAutoWeightCalViewModel;
using ISemiWeightCalViewModel = CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal.ISemiWeightCalViewModel;
using IWeightCalDataViewModel = CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.IWeightCalDataViewModel;
using IWeightCalMainViewModel = CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal.IWeightCalMainViewModel;
using SemiWeightCalViewModel = CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal.SemiWeightCalViewModel;
using WeightCalDataViewModel = CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCalDataViewModel;
using WeightCalMainViewModel = CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal.WeightCalMainViewModel;

namespace CalroVex.MercuryTgaViewModels
{
    internal class Module : CalroVex.Common.PrismUtility.Module
    {
        /// <summary>
        /// Each of the seventeen interface and implementation pairs is registered with the same
        /// true flag. Only one implementation is given per interface.
        /// </summary>
        public override void Initialize()
        {
            this.Register<ISignalViewModel, SignalViewModel>(true);
            this.Register<IStatusViewModel, StatusViewModel>(true);
            this.Register<IGeneralViewModel, GeneralViewModel>(true);
            // AutoSamplerViewModel's constructor throws on a null application, notification or
            // test service, so all three must be resolvable when it is created.
            this.Register<IAutoSamplerViewModel, AutoSamplerViewModel>(true);
            this.Register<IFormViewModel, FormViewModel>(true);
            this.Register<IQueuedViewModel, QueuedViewModel>(true);
            this.Register<IWeightCalMainViewModel, WeightCalMainViewModel>(true);
            this.Register<ITgaServicePageViewModel, TgaServicePageViewModel>(true);
            this.Register<IWeightCalDataViewModel, WeightCalDataViewModel>(true);
            this.Register<ITGATareViewModel, TGATareViewModel>(true);
            this.Register<IAutoCalibrationTabViewModel, AutoCalibrationTabViewModel>(true);
            this.Register<ICurieAutoCalViewModel, CurieAutoCalViewModel>(true);
            this.Register<ITgaPreWeighViewModel, TgaPreWeighViewModel>(true);
            this.Register<IAutoWeightCalViewModel, AutoWeightCalViewModel>(true);
            this.Register<ISemiWeightCalViewModel, SemiWeightCalViewModel>(true);
            this.Register<IDtaAutoCalViewModel, DtaAutoCalViewModel>(true);
            this.Register<ITgaCalibrationDataTabViewModel, TgaCalibrationDataTabViewModel>(true);
        }
    }
}
