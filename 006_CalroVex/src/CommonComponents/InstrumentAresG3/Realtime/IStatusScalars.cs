/*
 * Settable status values for display: a StatVectorMode, what to show, one text line, and point and
 * time counters such as total, taken and left.
 */
namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    public interface IStatusScalars
    {
        StatVectorMode StatMode { get; set; }

        int StatusWhatToDisplay { get; set; }

        int StatusPointTotal { get; set; }

        string StatusText1 { get; set; }

        int StatusTimeTaken { get; set; }

        int StatusTotalTime { get; set; }

        int StatusTimeLeft { get; set; }

        int StatusPointsLeft { get; set; }

        int StatusPointNumber { get; set; }
    }
}
