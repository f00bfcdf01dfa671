/*
 * Carries one scalar change: its id, zone, point and time, plus both an integer and a
 * floating-point reading; every field can be set after construction.
 */
using System;

namespace CalroVex.AresLink.TartDBWrapper
{
    public class TartScalarPoolEventArgs : EventArgs
    {
        public TartScalarPoolEventArgs(int id, int zone, int point, double time, int ival, double dval)
        {
            this.ID = id;
            this.Zone = zone;
            this.Point = point;
            this.Time = time;
            this.IVal = ival;
            this.DVal = dval;
        }

        public int ID { get; set; }

        public int Zone { get; set; }

        public int Point { get; set; }

        public double Time { get; set; }

        public int IVal { get; set; }

        public double DVal { get; set; }
    }
}
