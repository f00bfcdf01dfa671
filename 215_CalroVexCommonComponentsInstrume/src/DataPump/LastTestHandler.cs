using CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.CommonComponents.InstrumentAresG2.DataPump
{
    // When online, verify the instrument is not running
    //  online results are not transfered until instrument is done.
	//
    public class LastTestHandler
    {
	    // called from TartInstrREsults to determine if the results should be pulled from the databse
	    //
	    public static bool CanTransfer( ITartInstrument tartInstr)
        {
            bool suppres = false;
            bool hasData = false;
            if( tartInstr.ResultsFactory != null && tartInstr.ResultsFactory.ResultsFileOnline != null) {
                hasData = tartInstr.ResultsFactory.PointCount > 0;
                suppres = tartInstr.ResultsFactory.ResultsFileOnline.SupressData;
            }
            // Transfer needs all four: online, not running, suppressed data, and at least one
            // point.
            return tartInstr.IsOnline && !tartInstr.IsRunning && suppres && hasData;
        }

	    // Called from TartResults on start of stop running.
	    //
        public static bool TransferData( ITartInstrument tartInstr)
        {
            // Returns false when there is no results factory.
            if( tartInstr.ResultsFactory != null)
                return tartInstr.ResultsFactory.TransferResults( tartInstr.ResultsFactory.ResultsFileOnline);

            return false;
        }
    }
}
