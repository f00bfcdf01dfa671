using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    //The following interface is so that instruments that create experiment diagnostic/calibration
    //images can provide some say as to what their file name ought to be in the saved experiment
    //
    public interface ITokenHelper
    {
        /// <summary>
        /// Token helper used to name experiment files.
        /// </summary>
        FileTokenHelper TokenHelper { get; }
    }
}
