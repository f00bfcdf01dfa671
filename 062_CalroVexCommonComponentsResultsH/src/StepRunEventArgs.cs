using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Args passed when the a single step run event is fired.
	/// </summary>
	public class StepRunEventArgs : EventArgs
	{
		///<summary>
		/// Create a new Step Run Event
		/// </summary>
		public StepRunEventArgs()
		{
		}
	}
}
