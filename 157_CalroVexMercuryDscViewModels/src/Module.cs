/*
 * Registers the DSC view models with the module base class when the module is initialized, pairing
 * each interface with the concrete class that implements it. Every registration passes true as its
 * second argument. The pairs cover the signal, connected balance, grouping dialog, status,
 * general, autosampler, form and queue views, the auto-calibration tab and its steps, and the
 * service, manufacturing and calibration data pages.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryDscViewModels.ViewModels;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercuryDscViewModels
{
   internal class Module : CalroVex.Common.PrismUtility.Module
   {
      public override void Initialize()
      {
         base.Register<ISignalViewModel, DscSignalViewModel>(true);
         base.Register<IDscConnectedBalanceViewModel, DscConnectedBalanceViewModel>(true);

         base.Register<IDscX3GroupingDialogViewModel, DscX3GroupingDialogViewModel>(true);

         base.Register<IStatusViewModel, StatusViewModel>(true);
         base.Register<IGeneralViewModel, GeneralViewModel>(true);

         base.Register<IAutoSamplerViewModel, AutoSamplerViewModel>(true);

         base.Register<IFormViewModel, FormViewModel>(true);

         base.Register<IQueuedViewModel, QueuedViewModel>(true);


         //register Normal ViewModel

         base.Register<IAutoCalibrationTabViewModel, AutoCalibrationTabViewModel>(true);
         // Each auto-calibration step gets its own interface and view model pair, registered after
         // the tab that hosts the steps.
         base.Register<ICellConditioningAutoCalViewModel, CellConditioningAutoCalViewModel>(true);
         base.Register<IBaselineConditioningAutoCalViewModel, BaselineConditioningAutoCalViewModel>(true);
         base.Register<ITzeroAutoCalViewModel, TzeroAutoCalViewModel>(true);
         base.Register<IT1AutoCalViewModel, T1AutoCalViewModel>(true);
         base.Register<ICellConstantAutoCalViewModel, CellConstantAutoCalViewModel>(true);
         base.Register<IIsothermalCellConstantAutoCalViewModel, IsothermalCellConstantAutoCalViewModel>(true);
         base.Register<ITempAutoCalViewModel, TempAutoCalViewModel>(true);
         base.Register<IDirectHeatCpAutoCalViewModel, DirectHeatCpAutoCalViewModel>(true);
         base.Register<IMdscHeatCpAutoCalViewModel, MdscHeatCpAutoCalViewModel>(true);
         base.Register<IStabilizationViewModel, StabilizationViewModel>(true);



         // The service, manufacturing and calibration data pages follow the same
         // interface-to-class pattern as the registrations above.
         base.Register<IDscServicePageViewModel, DscServicePageViewModel>(true);
         base.Register<IDscMfgPageViewModel, DscMfgPageViewModel>(true);
         base.Register<IDscCalibrationDataTabViewModel, DscCalibrationDataTabViewModel>(true);

      }
   }
}
