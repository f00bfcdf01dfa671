using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
	/// <summary>
	/// Get Pan Punch Enable Command
	/// </summary>
	public class SAASGetPanPunchEnableCommand : MercuryCommand
	{
		#region Construction

		/// <summary>
		/// Instantiate a Get Pan Punch Enable Command
		/// </summary>
		public SAASGetPanPunchEnableCommand()
			:base(0x0400200Au, InstrumentCommandType.GetProperty, typeof(SAASGetPanPunchEnableCommand).Name) 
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
			// The text is the type name only, because this command carries no payload whose values
			// could be shown.
			return typeof(SAASGetPanPunchEnableCommand).Name;
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{

			SAASGetPanPunchEnableCommand clone = new SAASGetPanPunchEnableCommand();
			// The fresh clone and this instance must be the same runtime type; a subclass would
			// otherwise be cloned as this base type and lose its own state.
			CheckParameter.ForMismatchedType(clone, this);
			// Copying after construction brings across whatever state the base command keeps, so
			// the clone matches the original beyond its command code.
			clone.CopyFrom(this);
			return clone;

		}
		#endregion

	}
}
