namespace CalroVex.CommonComponents.Graph.Curves
{
    using System;
    using System.Collections.Generic;
    using CalroVex.CommonComponents.General;

    /// <summary>
    /// The cached positions of all the curves of one results matrix, one entry an X and Y curve
    /// axis pair. Transactions on it go through TransactionManager (the results matrix's), so
    /// the cache and the matrix lock together; without one, a manager of its own is used.
    /// The derived collections make entries storing ints (screen) or floats (printing).
    /// </summary>
    public abstract class VariableDisplayPositionCollection : ITransactionable, IDisposable
    {
        private readonly List<VariableDisplayPosition> _entries = new List<VariableDisplayPosition>();
        private ITransactionManager _transactionManager;

        public ITransactionManager TransactionManager
        {
            get { return _transactionManager; }
            set { _transactionManager = value; }
        }

        public int Count
        {
            get { return _entries.Count; }
        }

        public VariableDisplayPosition this[int index]
        {
            get { return _entries[index]; }
        }

        /// <summary>
        /// The most display points any curve holds; 0 when there is no curve.
        /// </summary>
        public int NumberOfCachedPoints
        {
            get
            {
                int count = 0;
                foreach (VariableDisplayPosition entry in _entries)
                {
                    count = Math.Max(count, entry.DisplayPointCount);
                }
                return count;
            }
        }

        /// <summary>
        /// The results points the cache covers, the same for every curve (the first curve's);
        /// 0 when there is no curve.
        /// </summary>
        public int KnownPointCount
        {
            get { return _entries.Count > 0 ? _entries[0].KnownPointCount : 0; }
        }

        /// <summary>
        /// The index of the entry of the two curve axes, -1 when there is none.
        /// </summary>
        public int FindEntry(CurveAxis axisX, CurveAxis axisY)
        {
            for (int i = 0; i < _entries.Count; i++)
            {
                VariableDisplayPosition entry = _entries[i];
                if (entry.XAxis == axisX.Axis && entry.YAxis == axisY.Axis &&
                    SameVariable(entry.XVariable, axisX.Variable) && SameVariable(entry.YVariable, axisY.Variable))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Adds an empty entry for the two curve axes and returns it.
        /// </summary>
        public VariableDisplayPosition Add(CurveAxis axisX, CurveAxis axisY)
        {
            VariableDisplayPosition entry = CreateEntry(axisX, axisY);
            _entries.Add(entry);
            return entry;
        }

        public void RemoveAt(int index)
        {
            _entries.RemoveAt(index);
        }

        public void Clear()
        {
            _entries.Clear();
        }

        /// <summary>
        /// Removes the entries drawn on the axis, in X or in Y.
        /// </summary>
        public void Clear(IAxis axis)
        {
            _entries.RemoveAll(entry => entry.XAxis == axis || entry.YAxis == axis);
        }

        /// <summary>
        /// Inserts place-holder positions for the range of results points into every curve (the
        /// points come back before the ones cached), and keeps the known counts within the
        /// results' activePointCount.
        /// </summary>
        public void InsertPointsIntoCache(PointRange range, int activePointCount)
        {
            var ranges = new List<PointRange> { range };
            foreach (VariableDisplayPosition entry in _entries)
            {
                entry.InsertPoints(ranges, false);
                if (entry.KnownPointCount > activePointCount)
                {
                    entry.KnownPointCount = activePointCount;
                }
            }
        }

        public int StartTransaction()
        {
            return Manager.StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeOut, int milliSeconds)
        {
            return Manager.StartTransaction(exceptionOnTimeOut, milliSeconds);
        }

        public int EndTransaction()
        {
            return Manager.EndTransaction();
        }

        public void Dispose()
        {
            _entries.Clear();
            _transactionManager = null;
        }

        protected abstract VariableDisplayPosition CreateEntry(CurveAxis axisX, CurveAxis axisY);

        private ITransactionManager Manager
        {
            get { return _transactionManager ?? (_transactionManager = new TransactionManager()); }
        }

        private static bool SameVariable(CalroVex.CommonComponents.Variables.IVariableDisplay left, CalroVex.CommonComponents.Variables.IVariableDisplay right)
        {
            return left == null ? right == null : right != null && left.Id == right.Id;
        }
    }

    /// <summary>
    /// Positions stored as ints, for the screen.
    /// </summary>
    public class VariableDisplayPositionCollectionInt : VariableDisplayPositionCollection
    {
        protected override VariableDisplayPosition CreateEntry(CurveAxis axisX, CurveAxis axisY)
        {
            return new VariableDisplayPositionInt(axisX.Axis, axisX.Variable, axisY.Axis, axisY.Variable, null, 0);
        }
    }

    /// <summary>
    /// Positions stored as floats, for printing.
    /// </summary>
    public class VariableDisplayPositionCollectionFloat : VariableDisplayPositionCollection
    {
        protected override VariableDisplayPosition CreateEntry(CurveAxis axisX, CurveAxis axisY)
        {
            return new VariableDisplayPositionFloat(axisX.Axis, axisX.Variable, axisY.Axis, axisY.Variable, null, 0);
        }
    }
}
