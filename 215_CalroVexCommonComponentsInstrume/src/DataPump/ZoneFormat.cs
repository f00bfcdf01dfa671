/*
 * Pairs a TocDef with a TartCast and adds a count and a size, which start at 1 and 4. ToString
 * prints all four fields for logging.
 */
using System;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.CommonComponents.InstrumentAresG2.DataPump
{
    internal struct ZoneFormat
    {
        public TocDef td;
        public TartCast tc;
        public int cnt;
        public int size;

        public ZoneFormat( TocDef td, TartCast tc)
        {
            this.td = td;
            this.tc = tc;
            cnt = 1;
            size = 4;
        }

        public override string ToString()
        {
            return String.Format( "zoneFormat: {0} : {1} : {2} : {3} ", td, tc, size, cnt);
        }
    }
}
