#if (TEST)
#define USE_TEST_PROVIDER
#endif

using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface IForceCalViewModel : IViewModel<IMercuryInstrument>
    {
        #region Or define ViewModel Part in ViewModels folder (partial classes only)

        IValidatableProperty Weight0 { get; set; }
        IValidatableProperty Weight1 { get; set; }
        IValidatableProperty Weight2 { get; set; }
        ICommand ForceCal { get; }
        ICommand ContFirstForceCal { get; }
        ICommand ContSecondForceCal { get; }
        double CurrentProgress1 { get; }
        double CurrentProgress2 { get; }
        double CurrentProgress3 { get; }
        bool StartForceCalButtonVisibility { get; }
        bool ContForceCalButtonVisibility { get; }
        bool ContForceCalButton2Visibility { get; }
        bool ResultsTabVisibility { get; set; }
        bool Progress1Visibility { get; set; }
        bool Progress2Visibility { get; set; }
        bool Progress3Visibility { get; set; }
        bool Weight0TBEnable { get; set; }
        bool Weight1TBEnable { get; set; }
        bool Weight2TBEnable { get; set; }
        string ForceCalProcess { get; set; }
        string Percentage1 { get; set; }
        string Percentage2 { get; set; }
        string Percentage3 { get; set; }
        #endregion

    }
}
