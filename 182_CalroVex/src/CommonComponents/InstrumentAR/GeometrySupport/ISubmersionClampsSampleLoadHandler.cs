using Timer = System.Windows.Forms.Timer;

namespace CalroVex.CommonComponents.InstrumentAR.GeometrySupport
{
	/// <summary>
	/// sample load handler interface.
	/// </summary>
	public interface ISubmersionClampsSampleLoadHandler : InstrumentAR.IActivityHandler
	{
		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>The state.</value>
		SubmersionClampsSampleLoadState State { get; set; }
	}
}
