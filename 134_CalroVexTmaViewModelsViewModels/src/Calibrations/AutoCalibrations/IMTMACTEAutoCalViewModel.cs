#if (TEST)
#define USE_TEST_PROVIDER
#endif

using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface IMTMACTEAutoCalViewModel : IViewModel<ICalibrationService> 
    {
        #region Include Partial-Class files from Resources

        Dictionary<CTEAnalysisModelSelection, string> AnalysisModels { get; }
        ICommand DefaultCommand { get; }
        ICommand SelectFilePath { get; }

        #endregion
    }


}
