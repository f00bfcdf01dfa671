/*
 * Holds an int table and a float table in the instrument database, and reads and writes single
 * elements of them by enum index. The constructor registers both table ids in the database
 * dictionary and records their element counts. SetParam writes one element locally, pushes only
 * that element and waits for the transfer. GetParam fetches the whole table and picks out the
 * element. Flush zeroes both tables and pushes each in full, ints first.
 */
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3.CmdProxy
{
    public class PyDriveJamSet
    {
        ISuperTartDB    tart;
        TocDef          tdInt;
        TocDef          tdFloat;
        int             intSize;
        int             floatSize;

        private readonly object lockFlag = new object();
        private int[]   jamInt;

        public PyDriveJamSet(ISuperTartDB tartSet,TocDef tdIntSet,TocDef tdFloatSet)
        {
            tart = tartSet;
            tdInt = tdIntSet;
            if (!tart.TartDic.HasKey(tdInt))
                tart.TartDic.Add(tdInt);
            // The handler below has an empty body, so value changes on the int table leave this
            // object unchanged.
            tart.TartDic[tdInt].OnValueChanged += PyDriveInt_OnValueChanged;
            TartCast tcDscr = tart.GetObjType(tdInt);
            intSize = tart.GetObjQty(tdInt);
            // jamInt is sized to the int table's element count and is separate from the database
            // copy; JamInt reads and writes only this array.
            jamInt = new int[intSize];

            tdFloat = tdFloatSet;
            if (!tart.TartDic.HasKey(tdFloat))
                tart.TartDic.Add(tdFloat);
            TartCast tcDscr2 = tart.GetObjType(tdFloat);
            // The float count is read from the float table's id, so Flush zeroes every float slot.
            floatSize = tart.GetObjQty(tdFloat);
        }

        private void PyDriveInt_OnValueChanged(ITartWrap tw, TocDef tdChng)
        {
        }

        /// <summary>
        /// The getter hands out the live array, so callers can touch it outside the lock; the
        /// setter copies into it, and a value longer than intSize makes CopyTo throw.
        /// </summary>
        internal  int[] JamInt
        {
            get
            {
                lock (lockFlag)
                {
                    return jamInt;
                }
            }
            set
            {
                lock (lockFlag)
                {
                    value.CopyTo(jamInt, 0);
                }
            }
        }
        public void Flush()
        {
            for (int ix = 0; ix < intSize; ix++)
                tart.SetObject(tdInt,ix,(int)0);
            tart.PushObjectToServer(tdInt);
            tart.WaitTx(tdInt);
            for (int ix = 0; ix < floatSize; ix++)
                tart.SetObject(tdFloat, ix, (float)0.0);
            tart.PushObjectToServer(tdFloat);
            tart.WaitTx(tdFloat);

        }
        public void SetParam(PyDriveInt id, int iValue)
        {
            // The enum value is the element index, so an id that casts to 3 writes and pushes
            // element 3 only.
            int ix = (int)id;

            tart.SetObject(tdInt,ix, (int)iValue);
            tart.PushObjectToServer(tdInt, ix);
            tart.WaitTx(tdInt);

        }
        public void SetParam(PyDriveFlt id, double dValue)
        {
            int ix = (int)id;

            // The double is narrowed to float before storing, so precision beyond float is lost.
            tart.SetObject(tdFloat,ix, (float)dValue);
            tart.PushObjectToServer(tdFloat, ix);
            tart.WaitTx(tdFloat);

        }

        public int GetParam(PyDriveInt id)
        {
            int ix = (int)id;
            // The whole table is fetched on every call; an index past its end throws
            // IndexOutOfRangeException.
            int[] iAry = (int[])tart.GetObject(tdInt);
            int intVal = iAry[ix];
            return intVal;
        }
        public double GetParam(PyDriveFlt id)
        {
            int ix = (int)id;
            float[] iAry = (float[])tart.GetObject(tdFloat);
            float dblVal = iAry[ix];
            return dblVal;
        }

    }
}
