using System;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary> Provides data for a counter rotation CommsRequest. </summary>

	public class CounterRotationEventArgs : EventArgs
	{
		/// <summary>
		/// The scalar id of the parameter that was changed.
		/// </summary>
		public Guid ScalarId { get; set; }
	}
}
