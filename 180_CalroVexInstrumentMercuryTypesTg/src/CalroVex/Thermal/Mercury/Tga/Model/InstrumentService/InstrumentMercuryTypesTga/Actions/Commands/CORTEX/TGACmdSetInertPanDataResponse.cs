namespace CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;

	/// <summary>
	/// Reply to the set command; it carries nothing beyond the base response, so cloning copies
	/// only base state.
	/// </summary>
	public class TGACmdSetInertPanDataResponse : MercuryResponse
	{
		/// <summary>
		/// Clones the Response. create a new one of the same type to copy from o
		/// </summary>
		public override object Clone()
		{
			var cloned = new TGACmdSetInertPanDataResponse();
			CheckParameter.ForMismatchedType(cloned, this);
			cloned.CopyFrom(this);
			return cloned;
		}
	}
}
