/*
 * Declares the run status contract over IMercuryInstrument: status, segment, temperature and
 * remaining time as text, a status image, the procedure run status, a progress bar and the
 * execution service.
 */
using System.Windows.Media.Imaging;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    public interface IStatusViewModel : IViewModel<IMercuryInstrument>
    {
        string StatusText { get; }
        string SegmentText { get; }
        string TemperatureReading { get; }
        string RemainingTime { get; }
        BitmapImage StatusImage { get; }

        MercuryProcedureRunStatus ProcedureStatus { get; }

        /// <summary>
        /// Progress is typed as a control instance, not a numeric value.
        /// </summary>
        CalroVex.Misc.CustomControls.FancyProgressBar Progress { get; }

        IExecutionService ExecutionService { get; }
    }
}
