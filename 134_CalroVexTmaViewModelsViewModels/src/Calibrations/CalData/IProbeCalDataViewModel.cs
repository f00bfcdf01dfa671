#if (TEST)
#define USE_TEST_PROVIDER
#endif

using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

#pragma warning disable CS0067
#pragma warning disable SA1201

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.CalData
{
    public interface IProbeCalDataViewModel : IViewModel<IMercuryInstrument>
    {
        #region Using the parts defined in partial-class files

        IApplicationService ApplicationService { get; }
        ICommand ClearCalibration { get; }
        /// <summary>
        /// Returns true if this instrument currently has ProbeCal data
        /// </summary>
        bool HasAppliedProbeCal { get; }

        #endregion
    }
}
