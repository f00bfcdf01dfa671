using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
	/// <summary>
	/// Get Tray Type Command
	/// </summary>
	public class SAASGetTrayTypeCommand : MercuryCommand
	{
		#region Construction

		/// <summary>
		/// Instantiate a Get Tray Type Command
		/// </summary>
		public SAASGetTrayTypeCommand()
			:base(0x0400200Bu, InstrumentCommandType.GetProperty, typeof(SAASGetTrayTypeCommand).Name) 
		{
			
		}

		#endregion

		#region Overrides

		/// <summary>
		/// to string
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return typeof(SAASGetTrayTypeCommand).Name;
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{

			SAASGetTrayTypeCommand clone = new SAASGetTrayTypeCommand();
			// The clone and the source must share a runtime type before their state is copied.
			CheckParameter.ForMismatchedType(clone, this);
			clone.CopyFrom(this);
			return clone;

		}
		#endregion

	}
}
