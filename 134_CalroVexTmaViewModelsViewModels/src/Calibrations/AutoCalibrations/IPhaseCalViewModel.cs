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
    public interface IPhaseCalViewModel : IViewModel<IMercuryInstrument>
    {
        #region Using partial class file IPhaseCalViewModel_Internal.cs in folder Resources/LocalizeData

        ICommand CalibratePhaseCommand { get; }
        ICommand StopCalibratePhaseCommand { get; }
        ICommand ContinueButtonCommand { get; }
        ICommand CloseButtonCommand { get; }
        string ProbeTypeList { get; }
        double CurrentProgress2 { get; }
        double CurrentProgress3 { get; }
        bool StartButtonVisibility { get; }
        bool StopButtonVisibility { get; }
        bool ContButtonVisibility { get; }
        bool CloseButtonVisibility { get; }
        bool FurnaceOpen { get; }
        bool ProbeType { get; }
        bool Progress1Visibility { get; set; }
        bool Progress2Visibility { get; set; }
        bool Progress3Visibility { get; set; }
        string FurnaceOpenText { get; }
        string Percentage1 { get; set; }
        string Percentage2 { get; set; }
        string StartButtonToolTip { get; }
        bool WarningVisible { get; }
        bool WarningVisible1 { get; }
        double CalCoeff1 { get; }
        double CalCoeff2 { get; }
        double CalCoeff3 { get; }



        #endregion
    }


}
