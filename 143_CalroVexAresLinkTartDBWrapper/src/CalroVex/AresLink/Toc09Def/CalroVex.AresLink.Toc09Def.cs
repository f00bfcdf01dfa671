using System;
using System.Linq;
using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.AresLink.Toc09Def
{
    public partial class TocGuid
    {
        /// <summary>
        /// Declared explicitly so a no-argument constructor exists alongside any others.
        /// </summary>
        public TocGuid()
        {

        }

        /// <summary>
        /// TocDef to container Guid table: the data channels' table, then the named TocDefs, then every
        /// other object id up to the last name's block (the code also names objects by number). The
        /// generated object-to-scalar-id table is not in the tree, so each of these gets the
        /// TartScalarIds id of its name, or else an id made from its number (a fixed pattern none of
        /// the named scalar ids has).
        /// </summary>
        public static TocGuidDef[] TartGuidID
        {
            get
            {
                if (tartGuidID == null)
                {
                    var named = Enum.GetValues(typeof(TocDef)).Cast<TocDef>();
                    tartGuidID = DataTocDefGuid.TartGuidID.Concat(named.Concat(Enumerable.Range(0, (int)named.Max() + 100).Select(n => (TocDef)n))
                        .Except(DataTocDefGuid.TartGuidID.Select(t => t.td))
                        .Select(td => new TocGuidDef(td, (Guid?)typeof(TartScalarIds).GetField(td.ToString())?.GetValue(null)
                            ?? new Guid((int)td, 0x7C09, 0x0DEF, 0x54, 0x4F, 0x43, 0x30, 0x39, 0x44, 0x45, 0x46)))).ToArray();
                }
                return tartGuidID;
            }
        }

        private static TocGuidDef[] tartGuidID;
    }
}
