using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
	/// <summary>
	/// Sets the Motor Motion Command
	/// </summary>
	public class SAASSetMotorMotionCommand : MercuryCommand
	{

		/// <summary>
		/// Gets or sets the Motor Number.
		/// </summary>
		/// <value>The Number.</value>
		public MotorNumberEnum MotorNumber { get; set; }
		/// <summary>
		/// Gets or sets the Motor Command.
		/// </summary>
		/// <value>The Command.</value>
		public MotorCommandTypeEnum MotorCommand { get; set; }
		/// <summary>
		/// Gets or sets the data
		/// </summary>
		/// <value>The Data.</value>
		public NudgeResolutionEnum Data { get; set; }
		/// <summary>
		/// Instantiate a Set Motor Motion Command
		/// </summary>
		public SAASSetMotorMotionCommand()
			: base(0x04012005u, InstrumentCommandType.Action, typeof(SAASSetMotorMotionCommand).Name)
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
			// Each enum is cast to UInt32, so each field takes exactly four bytes no matter what
			// type the enum is declared with.
			writer.Write((UInt32)MotorNumber);
            writer.Write((UInt32)MotorCommand);
            // Order on the wire is motor number, then motor command, then Data; the instrument
            // reads them by position, so keep this order.
            writer.Write((UInt32)Data);
		}
		/// <summary>
		/// toString
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The parts are joined with no separators, for example "Motor Number = 1Motor Command
			// = 2Data = 3".
			return "Motor Number = " + MotorNumber + "Motor Command = " + MotorCommand + "Data = " + Data;
		}
		/// <summary>
		/// Copy From Object
		/// </summary>
		public override void CopyFrom(Object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o);

			SAASSetMotorMotionCommand toCopy = o as SAASSetMotorMotionCommand;
			CheckParameter.ForAsFailure(toCopy);

			MotorNumber = toCopy.MotorNumber;
			MotorCommand = toCopy.MotorCommand;
			// All three values are copied, so a clone sends the same motion.
			Data = toCopy.Data;
		}
 
		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{

			SAASSetMotorMotionCommand clone = new SAASSetMotorMotionCommand();
			clone.CopyFrom(this);
			return clone;

		}
		#endregion

	}
}
