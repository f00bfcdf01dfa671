#if (TEST)
#define USE_TEST_PROVIDER
#endif

using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.VelroLio.SupportClasses.Validators;

#pragma warning disable CS0067
#pragma warning disable SA1201
#pragma warning disable SA1202

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface ITempAutoCalTmaViewModel : IViewModel<ICalibrationService> 
    {
        #region Using partial classes from Resource files.

        bool IsothermChecked { get; set; }
        bool MeasureChecked { get; set; }
        IsoThermalSegment GlobalIsoSegment { get; set; }
        ICommand DataGridAddCommand { get; set; }
        ICommand DataGridRemoveCommand { get; set; }
        RampSegment GlobalRampSegment { get; set; }
        bool VerifyAfterCalChecked { get; set; }
        bool CalIfVerifyFailsChecked { get; set; }
        IValidatableVariableProperty VerificationCriteria { get; set; }

        #endregion
    }

}
