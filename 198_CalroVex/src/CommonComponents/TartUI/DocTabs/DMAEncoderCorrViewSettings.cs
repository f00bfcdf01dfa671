/*
 * Fixes one view type and one object type id for a doc tab through the base constructor.
 */
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
	public class DMAEncoderCorrViewSettings : CalDocTabSettings
	{
		public DMAEncoderCorrViewSettings() : base( AppViewType.ArEncoderDMAEncCalView, ObjectTypeIds.DMAEncoderCorrSpaceData )
		{
		}
	}
}
