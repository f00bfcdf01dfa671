/*
 * Wraps the AR instrument as the base class's real-time provider and builds the signal grid label
 * without a count.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
	internal class ArRealTimeScalarSignals :
		RealTimeScalarSignals
	{
		#region "Public Methods and Properties"

		public ArRealTimeScalarSignals(ArInstrument instrument)
			: base((IRealTimeProvider)instrument)
		{
		}

		#endregion

		#region "Protected methods"

		protected override void MakeGridLabel()
		{
			GridLabel = SignalViewHelper.MakeGridLabelNoCount();
		}
		#endregion
	}
}
