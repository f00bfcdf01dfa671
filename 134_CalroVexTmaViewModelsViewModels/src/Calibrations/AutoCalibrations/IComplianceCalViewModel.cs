#if (TEST)
#define USE_TEST_PROVIDER
#endif

using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

#pragma warning disable CS0067
#pragma warning disable SA1201

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface IComplianceCalViewModel : IViewModel<IMercuryInstrument>
    {
        #region Include Partial-Class files from Resources

        ICommand CalibrateOscillatoryCommand { get; }
        ICommand StopButtonCommand { get; }
        ICommand ZeroButtonCommand { get; }
        double CurrentProgress1 { get; }
        bool SuccessLB1Visibility { get; set; }
        bool FailLB1Visibility { get; set; }
        bool StartButtonVisibility { get; }
        bool ZeroButtonVisibility { get; }
        bool StopButtonVisibility { get; }
        string StatusText { get; set; }
        double OCalCoeff1 { get; set; }
        double OCalCoeff2 { get; set; }
        double OCalCoeff3 { get; set; }
        #endregion
    }


}
