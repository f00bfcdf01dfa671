/*
 * Joins IResultsDocMain and IResultsDocEx, and adds a flag that marks the next save as an autosave
 * plus a call that connects sample events.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IResultsDoc : 
		IResultsDocMain,
		IResultsDocEx
	{
		bool NextSaveAutoSave {get;set;}

		void ConnectSampleEvents();
	}
}
