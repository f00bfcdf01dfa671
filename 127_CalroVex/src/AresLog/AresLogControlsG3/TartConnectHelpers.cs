/*
 * Opens the instrument connection view with an empty starting connection, titled for the AresLog
 * debugger, and returns the dotIP of the result.
 */
namespace CalroVex.AresLog.AresLogControlsG3
{
	public class TartConnectHelpers
	{
		public static string HandleConnection()
		{
			string currentConnection = "";
			bool popup = false;
			System.Drawing.Icon image = CalroVex.Rheology.ARES.AresLink.AresLogControlsG3.Properties.Resources.TRIOS;
			var r = QuadaRio.ConnectionHelper.ShowInstrumentView(currentConnection, "AresLog Instrument Debugger", null, false, "AresLog", popup, image);
			return r.dotIP;
		}
	}
}
