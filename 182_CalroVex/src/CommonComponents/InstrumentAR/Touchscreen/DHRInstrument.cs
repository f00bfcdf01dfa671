/*
 * Declares DHRInstrument as a MercuryInstrumentBase and implements IDhrInstrument explicitly. Each
 * interface member forwards to the inherited member of the same name.
 */
using System;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommsBase;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen
{
	/// <summary>
	///     Represents the Instrument.
	/// </summary>
	public partial class DHRInstrument : MercuryInstrumentBase, IDhrInstrument
	{
		#region IInstrument Implementation


		bool IDhrInstrument.IsConnected
		{
			get { return this.IsConnected; }
		}

		void IDhrInstrument.Disconnect() => Disconnect();

		InstrumentConnectResult IDhrInstrument.Connect(string ipAddress) => Connect(ipAddress);

		/// <summary>
		/// Passes the parameters and the completion delegate unchanged to the inherited SendCommand
		/// and returns its command.
		/// </summary>
		InstrumentCommand IDhrInstrument.SendCommand(IInstrumentItemBinaryWritable parameters, Action<InstrumentCommand> onCompletionDelegate) => SendCommand(parameters, onCompletionDelegate);

		#endregion
	}
}
