/*
 * Carries the outcome of a finished activity: whether it completed successfully and, as free text,
 * the reason it failed.
 */
using System;


namespace CalroVex.CommonComponents.RheologyGeneral
{
	public class ActivityCompletedEventArgs : EventArgs
	{
		public ActivityCompletedEventArgs(bool completedOk, string failReason)
		{
			CompletedOk = completedOk;
			FailReason = failReason;
		}

		public bool CompletedOk { get; private set; }
		public string FailReason { get; private set; }
	}
}
