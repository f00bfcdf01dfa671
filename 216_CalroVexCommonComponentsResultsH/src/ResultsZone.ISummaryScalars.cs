using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public partial class ResultsZone : IResultsZoneMain
    {
        //The summary scalars are the zone's main scalars, with the zone Name
        //reported as the step name, plus any user scalars.
        public virtual ScalarBucket GetSummaryScalars(SummaryScalarsContext context, object o)
        {
			// The zone's main scalars are gathered into a new bucket. Name is removed and its
			// value is stored under StepName, and user scalars are merged last.
			ScalarBucket bucket = new ScalarBucket();
            bucket.Merge(_scalars.MainBucket, false);

            //For each zone we add the Name of the zone
            if (bucket.Contains(ScalarIds.Name))
            {
                string name = bucket[ScalarIds.Name].GetString();
                bucket.Remove(ScalarIds.Name);
                bucket[ScalarIds.StepName].SetValue(name);
            }

            if (_scalars.HasUserScalars)
            {
                bucket.Merge(_scalars.UserScalars, false);
            }

            return bucket;
        }
    }
}
