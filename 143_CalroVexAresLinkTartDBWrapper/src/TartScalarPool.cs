/*
 * Gives access to numbered integer and floating-point scalars in the tart database and reports
 * when they change. The constructor enables the pool only when the database has SCALAR_TBL. It
 * then installs tartScalarUpdate for the Scalars receive trigger and registers all seven scalar
 * TocDefs for it. Reads and writes go through the TartWrap's TartDBX. Push, refresh and clear work
 * on the five integer objects in tdIntList and then on SCALAR_FLOAT, waiting for each transfer
 * before starting the next. When the pool is disabled, the get, set, push, refresh and clear calls
 * return NaN, 0 or false.
 */
using System;
using System.Collections.Generic;

using CalroVex.AresLink;
using CalroVex.CommonComponents.General;

namespace CalroVex.AresLink.TartDBWrapper
{
    using System;
    using System.Collections.Generic;

    using CalroVex.AresLink;
    using CalroVex.CommonComponents.General;

    public class TartScalarPool : ITartScalarPool
    {
        public delegate void TartScalarChng(TartScalarPoolEventArgs args);

        public delegate void TartScalarDblChng(TartScalarPoolDoubleEventArgs args);

        public delegate void TartScalarIntChng(TartScalarPoolIntEventArgs args);

        public event TartScalarChng OnTartScalarChng;

        public event TartScalarIntChng OnTartScalarIntChng;

        public event TartScalarDblChng OnTartScalarDblChng;

        /// <summary>
        /// Kept in a field so the delegate passed to SetRxTrig stays referenced by the pool.
        /// </summary>
        private readonly TartWrap.RxTrig rxTrig;

        private readonly ISuperTartDB tart;

        /// <summary>
        /// Highest index pushed or cleared; ranges run from 0 to 100 inclusive, so the clear arrays
        /// have 101 elements.
        /// </summary>
        private const int maxScalarId = 100;

        /// <summary>
        /// TocDefs registered for the Scalars receive trigger; SCALAR_TBL is registered here but is
        /// not pushed, pulled or cleared.
        /// </summary>
        private readonly Toc09Def.TocDef[] tdScalars =
            {
                Toc09Def.TocDef.SCALAR_TBL, Toc09Def.TocDef.SCALAR_ID, Toc09Def.TocDef.SCALAR_ZONE, 
                Toc09Def.TocDef.SCALAR_POINT, Toc09Def.TocDef.SCALAR_TIME, Toc09Def.TocDef.SCALAR_INT, 
                Toc09Def.TocDef.SCALAR_FLOAT
            };

        private readonly object lockObj = new object();

        /// <summary>
        /// Integer scalar objects; push, refresh and clear handle these before SCALAR_FLOAT.
        /// </summary>
        private readonly List<Toc09Def.TocDef> tdIntList =
            new List<Toc09Def.TocDef>
                {
                    Toc09Def.TocDef.SCALAR_ID, Toc09Def.TocDef.SCALAR_ZONE, Toc09Def.TocDef.SCALAR_POINT, 
                    Toc09Def.TocDef.SCALAR_TIME, Toc09Def.TocDef.SCALAR_INT
                };

        /// <summary>
        /// Leaves tart null and the pool disabled, so every guarded member returns its default.
        /// </summary>
        public TartScalarPool()
        {
            this.IsEnabled = false;
        }

        public TartScalarPool(ISuperTartDB tart)
        {
            this.tart = tart;
            if (tart.HasTocDef(Toc09Def.TocDef.SCALAR_TBL))
            {
                this.rxTrig = this.tartScalarUpdate;
                tart.SetRxTrig((int)TartTrigEnum.RxTrig.Scalars, this.rxTrig);
                foreach (Toc09Def.TocDef td in this.tdScalars)
                {
                    tart.RegisterRxTrig(td, (int)TartTrigEnum.RxTrig.Scalars);
                }

                this.IsEnabled = true;
            }
            else
            {
                this.IsEnabled = false;
            }
        }

        /// <summary>
        /// For each index from iStart to iEnd inclusive, the general event gets both the integer
        /// and the double read at that index, whichever TocDef fired. After that, SCALAR_INT also
        /// raises the integer event and SCALAR_FLOAT the double event. A range of 3 to 5 gives
        /// three calls per event. Zone is -1, point -1 and time 0 in every argument, the index
        /// doubles as the scalar id, and the trigger always returns 1.
        /// </summary>
        private int tartScalarUpdate(IntPtr TcxPtr, int objId, int iStart, int iEnd)
        {
            Toc09Def.TocDef td = (Toc09Def.TocDef)objId;
            if (this.OnTartScalarChng != null)
            {
                for (int j = iStart; j <= iEnd; j++)
                {
                    int id = j;
                    int zone = -1;
                    int point = -1;
                    double time = 0.0;
                    int ival = this.GetInt(j, zone);
                    double dval = this.GetDouble(j, zone);
                    this.OnTartScalarChng(new TartScalarPoolEventArgs(id, zone, point, time, ival, dval));
                }
            }

            if (this.OnTartScalarIntChng != null && td == Toc09Def.TocDef.SCALAR_INT)
            {
                for (int j = iStart; j <= iEnd; j++)
                {
                    int id = j;
                    int zone = -1;
                    int point = -1;
                    double time = 0.0;
                    int ival = this.GetInt(j, zone);
                    this.OnTartScalarIntChng(new TartScalarPoolIntEventArgs(id, zone, point, time, ival));
                }
            }
            else if (this.OnTartScalarDblChng != null && td == Toc09Def.TocDef.SCALAR_FLOAT)
            {
                for (int j = iStart; j <= iEnd; j++)
                {
                    int id = j;
                    int zone = -1;
                    int point = -1;
                    double time = 0.0;
                    double dval = this.GetDouble(j, zone);
                    this.OnTartScalarDblChng(new TartScalarPoolDoubleEventArgs(id, zone, point, time, dval));
                }
            }
            return 1;
        }

        public bool IsEnabled { get; private set; }

        public bool HasScalar(int scalarId)
        {
            return false;
        }

        /// <summary>
        /// NaN is returned when the pool is disabled or the native read reports failure; the
        /// validity flag and time it fills are discarded.
        /// </summary>
        public unsafe double GetDouble(int scalarId, int iZone)
        {
            double ret = double.NaN;
            if (this.IsEnabled)
            {
                int iDSRValid = 0;
                double time = 0.0;
                double val = double.NaN;
                if ((this.tart as TartWrap).TartDBX.GetScalarDouble(scalarId, iZone, &val, &iDSRValid, &time)) ret = val;
            }

            return ret;
        }

        /// <summary>
        /// Returns 0 in the cases where GetDouble returns NaN, so a stored zero and a failed read
        /// look alike.
        /// </summary>
        public unsafe int GetInt(int scalarId, int iZone)
        {
            int ret = 0;
            if (this.IsEnabled)
            {
                int iDSRValid = 0;
                double time = 0.0;
                int val = 0;
                if ((this.tart as TartWrap).TartDBX.GetScalarInt(scalarId, iZone, &val, &iDSRValid, &time)) ret = val;
            }

            return ret;
        }

        /// <summary>
        /// Returns the database's result; a disabled pool returns false without writing.
        /// </summary>
        public bool SetInt(int scalarId, int iValue, int iZone)
        {
            if (this.IsEnabled) return (this.tart as TartWrap).TartDBX.SetScalarInt(scalarId, iZone, iValue);
            return false;
        }

        public bool SetDouble(int scalarId, double dValue, int iZone)
        {
            if (this.IsEnabled) return (this.tart as TartWrap).TartDBX.SetScalarDouble(scalarId, iZone, dValue);
            return false;
        }

        /// <summary>
        /// Casts the ScriptScalar to its integer id; the zone defaults to -1 in all four
        /// ScriptScalar overloads.
        /// </summary>
        public double GetDouble(ScriptScalar scalarId, int iZone = -1)
        {
            return this.GetDouble((int)scalarId, iZone);
        }

        public int GetInt(ScriptScalar scalarId, int iZone = -1)
        {
            return this.GetInt((int)scalarId, iZone);
        }

        public bool SetDouble(ScriptScalar scalarId, double dValue, int iZone = -1)
        {
            return this.SetDouble((int)scalarId, dValue, iZone);
        }

        public bool SetInt(ScriptScalar scalarId, int iValue, int iZone = -1)
        {
            return this.SetInt((int)scalarId, iValue, iZone);
        }

        /// <summary>
        /// Pushes indexes 0 to maxScalarId of each integer object, waiting after each, then handles
        /// SCALAR_FLOAT the same way. WaitTx results are not checked, so true only means the pool
        /// was enabled.
        /// </summary>
        public bool PushScalarsToInstrument()
        {
            if (!this.IsEnabled)
                return false;

            foreach (Toc09Def.TocDef td in this.tdIntList)
            {
                ((ITartWrap)this.tart).PushObjectToServer(td, 0, maxScalarId);
                ((ITartWrap)this.tart).WaitTx(td, 0, maxScalarId);
            }

            ((ITartWrap)this.tart).PushObjectToServer(Toc09Def.TocDef.SCALAR_FLOAT, 0, maxScalarId);
            ((ITartWrap)this.tart).WaitTx(Toc09Def.TocDef.SCALAR_FLOAT, 0, maxScalarId);
            return true;
        }

        /// <summary>
        /// Writes locally, pushes the single index, then waits. A failed local write returns false
        /// without pushing.
        /// </summary>
        public bool PushScalarIntToInstrument(int scalarId, int iValue, int iZone = -1)
        {
            if (this.IsEnabled)
            {
                if (!this.SetInt(scalarId, iValue, iZone))
                    return false;
                ((ITartWrap)this.tart).PushObjectToServer(Toc09Def.TocDef.SCALAR_INT, scalarId);
                // Waits on the one-element range from scalarId to scalarId and returns the result
                // of that wait.
                return ((ITartWrap)this.tart).WaitTx(Toc09Def.TocDef.SCALAR_INT, scalarId, scalarId);
            }

            return false;
        }

        /// <summary>
        /// Pulls the integer objects, then SCALAR_FLOAT.
        /// </summary>
        public bool Refresh(int iStart, int iEnd)
        {
            // Pulls and waits for each object in the same order as the push; true only means the
            // pool was enabled.
            if (!this.IsEnabled)
                return false;

            foreach (Toc09Def.TocDef td in this.tdIntList)
            {
                ((ITartWrap)this.tart).PullObjectFromServer(td, iStart, iEnd);
                ((ITartWrap)this.tart).WaitTx(td, iStart, iEnd);
            }

            ((ITartWrap)this.tart).PullObjectFromServer(Toc09Def.TocDef.SCALAR_FLOAT, iStart, iEnd);
            ((ITartWrap)this.tart).WaitTx(Toc09Def.TocDef.SCALAR_FLOAT, iStart, iEnd);

            return true;
        }

        public bool ClearScalars()
        {
            if (!this.IsEnabled)
                return false;

            // Zero-filled arrays of 101 elements cover indexes 0 to 100; each object is set
            // locally, pushed and waited on before the next.
            int[] i_array = new int[TartScalarPool.maxScalarId + 1];
            foreach (Toc09Def.TocDef td in this.tdIntList)
            {
                ((ITartWrap)this.tart).SetObject(td, i_array);
                ((ITartWrap)this.tart).PushObjectToServer(td, 0, TartScalarPool.maxScalarId);
                ((ITartWrap)this.tart).WaitTx(td, 0, TartScalarPool.maxScalarId);
            }

            // SCALAR_FLOAT is cleared with a float array rather than an int array.
            float[] f_array = new float[TartScalarPool.maxScalarId + 1];
            ((ITartWrap)this.tart).SetObject(Toc09Def.TocDef.SCALAR_FLOAT, f_array);
            ((ITartWrap)this.tart).PushObjectToServer(
                Toc09Def.TocDef.SCALAR_FLOAT, 
                0, 
                TartScalarPool.maxScalarId);
            ((ITartWrap)this.tart).WaitTx(Toc09Def.TocDef.SCALAR_FLOAT, 0, TartScalarPool.maxScalarId);
            return true;
        }
    }
}
