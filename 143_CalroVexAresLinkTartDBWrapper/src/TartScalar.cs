using System;

using CalroVex.CommonComponents.General;

namespace CalroVex.AresLink.TartDBWrapper
{
    /// <summary>
    /// Static helpers that map ids to names, GUIDs, storage types and value shapes.
    /// </summary>
    public class TartScalar
    {
        public static string GetName(Toc09Def.TocDef td)
        {
            return TartWrap.GetName(td);
        }

        /// <summary>
        /// Linear search that returns Guid.Empty when the id has no GUID.
        /// </summary>
        public static Guid toGuid(Toc09Def.TocDef td)
        {
            foreach (Toc09Def.TocGuidDef tgd in Toc09Def.TocGuid.TartGuidID)
            {
                if (tgd.td == td) return tgd.IdGuid;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Returns TocDef.NULL when the GUID is not mapped.
        /// </summary>
        public static Toc09Def.TocDef toTocDef(Guid g)
        {
            foreach (Toc09Def.TocGuidDef tgd in Toc09Def.TocGuid.TartGuidID)
            {
                if (tgd.IdGuid == g) return tgd.td;
            }
            return Toc09Def.TocDef.NULL;
        }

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

        public static ValueStorageType GetValueStorageType(TartCast tc)
        {
            switch (tc)
            {
                case TartCast.DOUBLE: return ValueStorageType.DOUBLE;
                case TartCast.FLOAT: return ValueStorageType.FLOAT;
                case TartCast.INT16: return ValueStorageType.INT16;
                case TartCast.INT32: return ValueStorageType.INT32;
                case TartCast.INT64: return ValueStorageType.INT64;
                case TartCast.UINT16: return ValueStorageType.UINT16;
                case TartCast.UINT32: return ValueStorageType.UINT32;
                case TartCast.UINT64: return ValueStorageType.UINT64;
                // Structs and unknown casts are stored as INT32.
                case TartCast.STRUCT: return ValueStorageType.INT32;
                case TartCast.STRING: return ValueStorageType.STRING;
                default: return ValueStorageType.INT32;
            }
        }

        public static SuperValueType GetSuperValueType(Toc09Def.TocDef td, ISuperTartDB st)
        {
            return TartScalar.GetSuperValueType(st.GetObjType(td), td, st);
        }

        /// <summary>
        /// Structs and anything with more than one element count as arrays.
        /// </summary>
        public static SuperValueType GetSuperValueType(TartCast tc, Toc09Def.TocDef td, ISuperTartDB st)
        {
            if (tc == TartCast.STRUCT)   return SuperValueType.ARRAY;
            if (st.GetObjQty(td) > 1)    return SuperValueType.ARRAY;
            else                         return SuperValueType.SCALAR;
        }
    }
}
