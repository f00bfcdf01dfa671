/*
 * Declares an internal class holding only an empty constructor.
 */
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.AresLink.TartDBWrapper
{
	using TocDef=Toc09Def.TocDef;
	internal class AresG2Enums
	{
		public AresG2Enums()
		{
		}

	}



}
