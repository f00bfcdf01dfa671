#if (TEST)
#define USE_TEST_PROVIDER
#endif

using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

#pragma warning disable CS0067
#pragma warning disable SA1201

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface IProbeCalViewModel : IViewModel<IMercuryInstrument>
    {
        #region Include Partial-Class files from Resources

        ICommand CalibrateProbeCommand { get; }
        ICommand ContinueProbeCommand { get; }
        string ProbeCalStatus { get; }
        ProbeTypeEnum ProbeType { get; set; }
        List<KeyValuePair<ProbeTypeEnum, string>> ProbeTypeList { get; }
        string ProbeImageString { get; }
        string DimensionReading { get; }
        string ForceReading { get; }
        bool AutoOffsetChecked { get; }
        string AutoOffsetText { get; }
        bool ContinueButtonVisibility { get; }
        bool AutoOffsetTBEnable { get; }
        IValidatableProperty AutoOffsetValue { get; set; }
        bool StartButtonEnable { get; set; }

        #endregion
    }


}
