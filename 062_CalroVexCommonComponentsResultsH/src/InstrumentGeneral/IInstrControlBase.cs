/*
 * Gives scalar pool and bucket access for an instrument control.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrControlBase
    {
        ScalarPool Scalars { get; }
        ScalarBucket Bucket { get; }
        Guid BucketID { get; }
        bool MergeBucket(ScalarPool s);
        /// <summary>
        /// Overloads resolve by argument type: AddBucket(g, 5) calls the int form, while 5.0, a
        /// float or a long selects the double form.
        /// </summary>
        bool AddBucket(Guid g);
        bool AddBucket(Guid g, double d);
        bool AddBucket(Guid g, int i);

        bool AppendScalar(string scalarName, Guid g, ValueStorageType vst);

	    bool InitForTest();

		void RefreshOnline();
        List<Guid> SaveScalarSet{ get; }
    }
}
