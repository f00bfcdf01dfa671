/*
 * Converts TOC definitions to GUIDs and back by linear search of TocGuid.TartGuidID, and
 * classifies a record-type byte.
 */
using System;
using CalroVex.AresLink;

namespace CalroVex.AresLink.TartDBWrapper
{
	// It is also used by the dictionary read to convert TOC to guid and v.v.
	public class AresG2ID
	{

		public static TartDataRecType DataRecordType(byte b)
		{
			// Only the low four bits count, so 0x21 and 0x01 give the same record type.
			int bInt = b & 0x0F;
			switch (bInt)
			{
				case (int)TartDataRecordType.Nothing_e0000:
					return TartDataRecType.Null;

				case (int)TartDataRecordType.DataZone_e0001:
					return TartDataRecType.Zone;

				case (int)TartDataRecordType.MeasuremntData_e0010:
					return TartDataRecType.Data;

				case (int)TartDataRecordType.LogEvent_e0011:
					return TartDataRecType.Event;

				case (int)TartDataRecordType.EndOfTrans_e1110:
					return TartDataRecType.EOT;

				default:
					return TartDataRecType.Invalid;

			}

		}

		public static Guid AresG2GuidFromTocDef(Toc09Def.TocDef td)
		{
			Guid g = Guid.Empty;

			// The first matching entry wins; with no match, Guid.Empty is returned.
			foreach (Toc09Def.TocGuidDef tocg in Toc09Def.TocGuid.TartGuidID)
			{
				if (tocg.td == td)
				{
					g = tocg.IdGuid;
					break;
				}
			}

			return g;

		}

		public static Toc09Def.TocDef AresG2TocDefFromGuid(Guid g)
		{
			// Stays TocDef.NULL when no table entry carries the given GUID.
			Toc09Def.TocDef td = Toc09Def.TocDef.NULL;

			foreach (Toc09Def.TocGuidDef tocg in Toc09Def.TocGuid.TartGuidID)
			{
				if (g == tocg.IdGuid)
				{
					td = tocg.td;
					break;
				}
			}
			return td;
		}

	}
}
