/*
 * Static helpers that translate between TocDef values and GUIDs through the TartGuidID table. They
 * also fetch a Scalar from a ScalarBucket by that GUID, and classify a tart object's cast and
 * element count into storage and super-value types.
 */
using System;

using CalroVex.CommonComponents.General;

namespace CalroVex.AresLink.TartDBWrapper
{
    public class TartScalar
    {
        public static string GetName(Toc09Def.TocDef td)
        {
            return TartWrap.GetName(td);
        }

        /// <summary>
        /// Linear search of TartGuidID; a TocDef with no entry returns Guid.Empty, and toTocDef
        /// returns TocDef.NULL for an unknown GUID.
        /// </summary>
        public static Guid toGuid(Toc09Def.TocDef td)
        {
            foreach (Toc09Def.TocGuidDef tgd in Toc09Def.TocGuid.TartGuidID)
            {
                if (tgd.td == td) return tgd.IdGuid;
            }
            return Guid.Empty;
        }

        public static Toc09Def.TocDef toTocDef(Guid g)
        {
            foreach (Toc09Def.TocGuidDef tgd in Toc09Def.TocGuid.TartGuidID)
            {
                if (tgd.IdGuid == g) return tgd.td;
            }
            return Toc09Def.TocDef.NULL;
        }

        /// <summary>
        /// A TocDef without a GUID entry makes the bucket lookup use Guid.Empty.
        /// </summary>
        public static Scalar GetScalar(Toc09Def.TocDef td, ScalarBucket bucket)
        {
            Guid g = TartScalar.toGuid(td);
            return bucket[g];
        }

        public static ValueStorageType GetValueStorageType(Toc09Def.TocDef td, ITartWrap tartWrap)
        {
            TartCast tc = tartWrap.GetObjType(td);
            return TartScalar.GetValueStorageType(tc);
        }

        /// <summary>
        /// STRUCT and any cast not listed here map to Int storage.
        /// </summary>
        public static ValueStorageType GetValueStorageType(TartCast tc)
        {
            switch (tc)
            {
                case TartCast.DOUBLE: return ValueStorageType.Double;
                case TartCast.FLOAT: return ValueStorageType.Float;
                case TartCast.INT16: return ValueStorageType.Short;
                case TartCast.INT32: return ValueStorageType.Int;
                case TartCast.INT64: return ValueStorageType.Long;
                case TartCast.UINT16: return ValueStorageType.UShort;
                case TartCast.UINT32: return ValueStorageType.UInt;
                case TartCast.UINT64: return ValueStorageType.ULong;
                case TartCast.STRUCT: return ValueStorageType.Int;
                case TartCast.STRING: return ValueStorageType.String;
                default: return ValueStorageType.Int;
            }
        }

        public static SuperValueType GetSuperValueType(Toc09Def.TocDef td, ISuperTartDB st)
        {
            return TartScalar.GetSuperValueType(st.GetObjType(td), td, st);
        }

        /// <summary>
        /// STRUCT is always a List; otherwise more than one element makes a List, so an element
        /// count of 2 gives List and 1 gives Value.
        /// </summary>
        public static SuperValueType GetSuperValueType(TartCast tc, Toc09Def.TocDef td, ISuperTartDB st)
        {
            if (tc == TartCast.STRUCT)   return SuperValueType.List;
            if (st.GetObjQty(td) > 1)    return SuperValueType.List;
            else                         return SuperValueType.Value;
        }
    }
}
