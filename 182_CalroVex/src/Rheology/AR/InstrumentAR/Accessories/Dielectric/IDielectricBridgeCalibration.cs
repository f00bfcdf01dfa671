using System.Windows.Forms;
using CalroVex.InstrumentARComms;
using System.IO.Ports;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;

namespace CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric
{
	/// <summary>
	/// This interface is the calibration-time view of a dielectric bridge. It brackets batched
	/// command sends with the start and disconnect calls.
	/// </summary>
	internal interface IDielectricBridgeCalibration {
		// Called when we wish to reconnect after a disconnection.
		void Reconnect();
		// Called when we wish to tell the control that a series of commands (e.g. to measure, set frequency) is being sent
		// so it isn't confused by the AR to lab card comms.
		void OnCalibrationStarted();
		/// <summary>
		/// Disconnects while keeping the ability to call Reconnect later.
		/// </summary>
		void TemporaryDisconnect();
		// This is the action that needs to get sent as a batched command.
		DielectricCalibrationActionBase CalibrationAction { get; }
		// Sends the batched calibration commands.
		ActualCommsError SendBatchedCommands();
		/// <summary>
		/// Returns the same comms error type as SendBatchedCommands.
		/// </summary>
		ActualCommsError AbortCommand();
		/// <summary>
		/// Takes the action that CalibrationAction then exposes for batching.
		/// </summary>
		void StartNewCalibration(DielectricCalibrationActionBase action);
		// Provide a pointer to whatever is in place for this dielectric bridge.
		ILcrMeter Meter { get; }
	}
}
