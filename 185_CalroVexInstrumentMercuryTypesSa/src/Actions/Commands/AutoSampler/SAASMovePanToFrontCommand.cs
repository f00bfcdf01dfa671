using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
	/// <summary>
	/// Moves a Pan to the Front Command
	/// </summary>
	public class SAASMovePanToFrontCommand : MercuryCommand
	{
		/// <summary>
		/// Gets or sets the Pan Number.
		/// </summary>
		/// <value>The Number.</value>
		public int PanNumber { get; set; }
		/// <summary>
		/// Instantiate a Move Pan To Front Command
		/// </summary>
		public SAASMovePanToFrontCommand()
			: base(0x03013014u, InstrumentCommandType.Action, typeof(SAASMovePanToFrontCommand).Name)
		{
		}

		#region Overrides

		/// <summary>
		/// The Derived class implements to serialize itself to 
		/// binary writer with the custom V4 format.
		/// The implementation depends on the protocol between host and client.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="instrumentVersion"> Format Version</param>
		public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
		{
			// PanNumber is an int here, so it goes out as a signed 32-bit value; the load and
			// unload commands send an unsigned one of the same width.
			writer.Write( PanNumber);

		}
		/// <summary>
		/// toString
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// There is no separator before the number, so this text is meant for logs rather than
			// parsing.
			return "Pan Number to Move to Front = " + PanNumber;
		}
		/// <summary>
		/// Copy From Object
		/// </summary>
		public override void CopyFrom(Object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o);

			SAASMovePanToFrontCommand toCopy = o as SAASMovePanToFrontCommand;
			CheckParameter.ForAsFailure(toCopy);

			// Only PanNumber is command specific; the rest of the state comes from the base copy
			// above.
			PanNumber = toCopy.PanNumber;
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{

			SAASMovePanToFrontCommand clone = new SAASMovePanToFrontCommand();
			clone.CopyFrom(this);
			return clone;

		}
		#endregion

	}
}
