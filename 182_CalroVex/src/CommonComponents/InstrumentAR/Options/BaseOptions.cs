/*
 * Base for option sets whose scalars live in a bucket inside a scalar pool. Neither constructor
 * assigns ScalarBucket, so a derived class must set it before AddScalar or ConnectToScalarPool.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Options
{
    public abstract class BaseOptions : IArBaseOptions
    {
        protected BaseOptions()
        {
            ScalarPool = new ScalarPool();
        }

        protected BaseOptions(ScalarPool scalarPool)
        {
            CheckParameter.ForNull(scalarPool, nameof(scalarPool));
            ScalarPool = scalarPool;
        }

        protected ScalarPool ScalarPool
        {
            get;
            set;
        }

        protected ScalarBucket ScalarBucket
        {
            get;
            set;
        }

        public abstract IArBaseOptions Clone();

        public ScalarBucket GetScalarBucket()
        {
            return ScalarBucket;
        }

        public ScalarPool GetScalarPool()
        {
            return ScalarPool;
        }

        public void ConnectToScalarPool(ScalarPool scalarPool)
        {
            // Finds or adds the bucket with the same id in the new pool and merges the current
            // values into it before switching both references, so scalars survive the move. The
            // check hook then runs against the new bucket.
            var sb = scalarPool.GetChildBucket(ScalarBucket.Id) ?? scalarPool.AddBucket(ScalarBucket.Id);

            sb.Merge(ScalarBucket);
            ScalarPool = scalarPool;
            ScalarBucket = sb;

            CheckAllScalarsPresent();
        }

        protected virtual void CheckAllScalarsPresent()
        {
        }

        protected void AddScalar(Guid id, IInstrumentAr instrument)
        {
            ScalarBucket.Add(id);

            // Defaults come only from an ArInstrument, and a NaN default is skipped.
            var instr = instrument as ArInstrument;
            if (instr != null)
            {
                var defaultValue = instr.GetDefaultScalarValue(id);
                if (!double.IsNaN(defaultValue))
                {
                    ScalarBucket[id].SetValue(defaultValue);
                }
            }
        }
    }
}
