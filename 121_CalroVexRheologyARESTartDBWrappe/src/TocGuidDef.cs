using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{

	/// <summary>
	/// Convenience class to grab a TocGuidDef struct for reverse look up of the container Guid used by Tart.
	/// </summary>
	public struct TocGuidDef
	{
		/// <summary>
		/// This pairs a TocDef with its container Guid so a lookup can go from Guid back to TocDef.
		/// </summary>
		public TocGuidDef(TocDef t, Guid g)
		{
			td = t;
			IdGuid = g;
		}

		/// <summary>
		/// The fields are public and mutable, and a copy of the struct does not change the
		/// original.
		/// </summary>
		public TocDef td;
		public Guid IdGuid;
	}
}
