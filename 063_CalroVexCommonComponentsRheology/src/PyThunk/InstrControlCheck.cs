using System;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;
namespace CalroVex.CommonComponents.RheologyGeneral.Pythunk {
	public class InstrControlCheck {
		// Func that checks if a command value falls within the specified limit for an instrument.  Posts an abort notification
		// and returns false if the instrument is offline or the value falls outside of the limit range.
		public static bool CheckCmdLimit(IInstrControlLimits limits, LimitType limitType, double cmdValue) {
			// Checks the online state first, so an offline instrument is reported as forbidden
			// before any limit is looked at.
			if(!InstrControlNotify.PostErrorAbortOffline())
				return false;
			else if(!limits.InRange(cmdValue, limitType)) {
				// Log
				InstrControlNotify.PostErrorAbortLimit(limitType, cmdValue);
				return false;
			}
			else
				return true;                // safe
		}
	}
}
