using System;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
	/// <summary>
	/// Converts a TocDef to its container Guid and back, through the TocGuid table.
	/// </summary>
	public class AresG3ID
	{
		/// <summary>
		/// The first match wins; Guid.Empty comes back when the TocDef is not listed.
		/// </summary>
		public static Guid AresG3GuidFromTocDef(TocDef td)
		{
			foreach (TocGuidDef tocg in TocGuid.TartGuidID)
			{
				if (tocg.td == td)
					return tocg.IdGuid;
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Reverse of the above; an unknown guid maps to TocDef.NULL.
		/// </summary>
		public static TocDef AresG3TocDefFromGuid(Guid g)
		{
			foreach (TocGuidDef tocg in TocGuid.TartGuidID)
			{
				if (g == tocg.IdGuid)
					return tocg.td;
			}
			return TocDef.NULL;
		}
	}
}
