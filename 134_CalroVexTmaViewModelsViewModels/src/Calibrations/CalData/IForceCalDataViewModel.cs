#if (TEST)
#define USE_TEST_PROVIDER
#endif

using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.CalData
{
    public interface IForceCalDataViewModel : IViewModel<IMercuryInstrument>
    {
        #region Using the parts defined in partial-class files

        IApplicationService ApplicationService { get; }
        ICommand ClearCalibration { get; }
        /// <summary>
        /// Returns true if this instrument currently has ForceCal data
        /// </summary>
        bool HasAppliedForceCal { get; }

        #endregion
    }
}
