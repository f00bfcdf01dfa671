/*
 * Mirrors the server's ZONEDEF_APPEND object as a local list of TocDef ids. The stored int array
 * holds the count at index 0 followed by that many ids, for example {2, a, b}. Pull replaces the
 * list from the server. Add, Remove and Flush change the list, raise OnZoneDefChng and then Push
 * the whole array back, returning the final wait result. CanAdd only reports whether an object is
 * a single float or double, and Add does not call it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.AresLink.Toc09Def;
namespace CalroVex.AresLink.TartDBWrapper
{
    public class ZoneAppendList
    {
        public delegate void ZoneDefChng();

        private readonly List<TocDef> tds;
        
        private readonly ISuperTartDB tart;

        public event ZoneDefChng OnZoneDefChng;

        public ZoneAppendList(ISuperTartDB tart) 
        {
            this.tart = tart;
            this.tds = new List<TocDef>();
            Pull();
        }

        public void Pull()
        {
            // GET LATEST COUNT
            int qty = this.tart.GetObjQty(TocDef.ZONEDEF_APPEND);
            // The range comes from the quantity read just before, so the whole object is
            // requested.
            this.tart.PullObjectFromServer(TocDef.ZONEDEF_APPEND, 0, qty);
            this.tart.WaitTx(TocDef.ZONEDEF_APPEND);
            this.tds.Clear();

            object obj = this.tart.GetObject(TocDef.ZONEDEF_APPEND);
            int[] ia = (int[])obj;
            
            // The stored count, not the array length, bounds the loop. A count greater than the
            // array length minus one throws IndexOutOfRangeException.
            qty = ia[0]; // first element in array is count

            for (int i = 0; i < qty; i++)
                this.tds.Add((TocDef)ia[i + 1]);

        }

        public bool Push()
        {
            // GET LATEST COUNT
            int qty = this.tart.GetObjQty(TocDef.ZONEDEF_APPEND);

            // The array is sized to the server object's size, so a list longer than qty - 1
            // entries cannot be pushed.
            if (this.tds.Count >= qty)
                return false;

            // Slots after the last id stay 0; for example, qty 5 with ids a and b gives {2, a, b,
            // 0, 0}.
            int[] ia = new int[qty];

            ia[0] = this.tds.Count;
            int ix = 0;

            foreach (TocDef t in this.tds) 
                ia[++ix] = (int)t; // FIRST ELEM IS QTY


            this.tart.SetObject(TocDef.ZONEDEF_APPEND, ia);
            
            this.tart.PushObjectToServer(TocDef.ZONEDEF_APPEND, 0, qty);

            // This wait result is what Add, Remove and Flush report.
            return this.tart.WaitTx(TocDef.ZONEDEF_APPEND);

        }

        public bool Flush()
        {
            this.tds.Clear();

            // The event fires before Push, so handlers see the new list even when the push then
            // returns false.
            if (this.OnZoneDefChng != null)
                this.OnZoneDefChng();

            return this.Push();
       }

        public bool Add(TocDef td)
        {
            if (!Contains(td))
            {
                this.tds.Add(td);
                
                if (this.OnZoneDefChng != null)
                    this.OnZoneDefChng();
                    
                return Push();
            }
            
            // A duplicate is rejected before any event or push, and the call returns false.
            return false;
        }


        public bool Remove(TocDef td)
        {
            if (Contains(td))
            {
                this.tds.Remove(td);

                if (this.OnZoneDefChng != null)
                    this.OnZoneDefChng();

                return this.Push();
            }

            return false;
        }

        public bool Contains(TocDef td)
        {
            return this.tds.Contains(td);
        }
        public bool CanAdd(TocDef td)
        {
            TartCast cast = this.tart.GetObjType(td);

            // Both type and quantity are read from the local copy's metadata for td; a DOUBLE with
            // quantity 3, for example, gives false.
            int cnt = this.tart.GetObjQty(td);

            // Only allow FLOAT or DOUBLE type scalar
            return (cast == TartCast.DOUBLE || cast == TartCast.FLOAT)
                // And only 1
                && cnt == 1;
         }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("ZoneDefAppend:");

            foreach (TocDef td in this.tds)
                sb.Append(" " + td.ToString());

            return sb.ToString();
        }

    }
}
