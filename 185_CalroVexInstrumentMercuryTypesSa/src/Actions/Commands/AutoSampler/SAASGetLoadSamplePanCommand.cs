using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
	/// <summary>
	/// Get Load Sample Pan Command
	/// </summary>
	public class SAASGetLoadSamplePanCommand : MercuryCommand
	{
		#region Construction

		/// <summary>
		/// Instantiate a Get Load Sample Pan Command
		/// </summary>
		public SAASGetLoadSamplePanCommand()
			:base(0x04002008u, InstrumentCommandType.GetProperty, typeof(SAASGetLoadSamplePanCommand).Name) 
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
			return typeof(SAASGetLoadSamplePanCommand).Name;
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{

			SAASGetLoadSamplePanCommand clone = new SAASGetLoadSamplePanCommand();
			// The clone and the source must share a runtime type before their state is copied.
			CheckParameter.ForMismatchedType(clone, this);
			clone.CopyFrom(this);
			return clone;

		}
		#endregion

	}
}
