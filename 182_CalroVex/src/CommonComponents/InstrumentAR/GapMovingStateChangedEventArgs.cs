using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>
	/// EventArgs used for when GapMovingState is changed.
	/// </summary>
	public class GapMovingStateChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Event Constructor
		/// </summary>
		/// <param name="gapMovingState">current state of the head.</param>
		public GapMovingStateChangedEventArgs(HeadMovingState gapMovingState)
		{
			// Carries the head's moving state at the time the event is raised.
			this.GapMovingState = gapMovingState;
		}
		
		/// <summary>
		/// GapMovingStateProperty
		/// </summary>
		public HeadMovingState GapMovingState { get; set; }
	}
}
