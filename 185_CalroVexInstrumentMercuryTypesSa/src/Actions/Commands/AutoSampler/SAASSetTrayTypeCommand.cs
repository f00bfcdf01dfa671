using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
	/// <summary>
	/// Sets the Tray Type Command
	/// </summary>
	public class SAASSetTrayTypeCommand : MercuryCommand
	{
		/// <summary>
		/// Gets or sets the Tray Type.
		/// </summary>
		/// <value>The Tray Type.</value>
		public UInt32 TrayType { get; set; }
		/// <summary>
		/// Instantiate a Set Tray Type Command
		/// </summary>
		public SAASSetTrayTypeCommand()
			: base(0x04012011u, InstrumentCommandType.Action, typeof(SAASSetTrayTypeCommand).Name)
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
			// The tray type goes out as a single unsigned 32-bit value with nothing before it.
			writer.Write(TrayType);
		}
		/// <summary>
		/// toString
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The raw number is shown, since no names for tray types exist in this class.
			return "TrayType = " + TrayType;
		}
		/// <summary>
		/// Copy From Object
		/// </summary>
		public override void CopyFrom(Object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o);

			SAASSetTrayTypeCommand toCopy = o as SAASSetTrayTypeCommand;
			CheckParameter.ForAsFailure(toCopy);

			// Only the tray type belongs to this command; the rest comes from the base copy.
			TrayType = toCopy.TrayType;
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{

			SAASSetTrayTypeCommand clone = new SAASSetTrayTypeCommand();
			clone.CopyFrom(this);
			return clone;

		}
		#endregion

	}
}
