using Timer = System.Windows.Forms.Timer;

namespace CalroVex.CommonComponents.InstrumentAR.GeometrySupport
{
	/// <summary>
	/// sample load handler interface.
	/// </summary>
	public interface IActivityHandler
	{
		/// <summary>
		/// Starts this instance.
		/// </summary>
		void Start();

		/// <summary>
		/// Cancels this instance.
		/// </summary>
		void Cancel();
	}
}
