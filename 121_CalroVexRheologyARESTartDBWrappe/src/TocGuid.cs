using System;
using System.Collections.Generic;
using System.Linq;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public partial class TocGuid
    {
        private static TocGuidDef[] tartGuidID;

        /// <summary>
        /// TocDef to container Guid table: the data channels' table, then every other object. The generated
        /// object-to-scalar-id table is not in the tree: an object named as one of the ARES scalar ids (TartScalarIds,
        /// as the motor control reads them) takes that id, and each other object an id made from its number.
        /// </summary>
        public static TocGuidDef[] TartGuidID
        {
            get
            {
                if (tartGuidID == null)
                {
                    var data = CalroVex.CommonComponents.InstrumentAresG3.DataTocDefGuid.TartGuidID;
                    var named = new HashSet<TocDef>(data.Select(tg => tg.td));
                    tartGuidID = data.Concat(((TocDef[])Enum.GetValues(typeof(TocDef))).Distinct().Where(td => td != TocDef.NULL && !named.Contains(td))
                        .Select(td => new TocGuidDef(td, typeof(CalroVex.CommonComponents.InstrumentAres.TartScalarIds).GetField(td.ToString())?.GetValue(null) as Guid?
                            ?? new Guid((int)td, 0x7A47, 0x3C01, 0x9E, 0x21, 0x40, 0x55, 0x0C, 0x6B, 0xA3, 0x18)))).ToArray();
                }
                return tartGuidID;
            }
        }
    }
}
