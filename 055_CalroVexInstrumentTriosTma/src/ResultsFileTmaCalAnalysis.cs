/*
 * Result file type for TMA calibration analyses. It marks itself as a TMA instrument type, reports
 * its own object type id, and clones into new instances of itself under the Key lock.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;

namespace CalroVex.InstrumentTriosTma
{
    public class ResultsFileTmaCalAnalysis : ResultsFileMercuryCalAnalysis
    {
        #region constructors **********************************************

        public ResultsFileTmaCalAnalysis()
        {
            InstrumentType = InstrumentType.TMA;
        }
        #endregion

        #region properties **************************************************
        /// <summary>
        /// A fixed id returned for every instance of this type.
        /// </summary>
        protected override short ObjectTypeId { get { return 13817; } }

        #endregion

        #region methods ***************************************************

        public override object Clone()
        {
            lock (Key)
            {
                // Cloning builds this subclass rather than the base type, so the copy keeps its
                // TMA instrument type and object id.
                var clone = new ResultsFileTmaCalAnalysis();
                clone.CopyFrom(this);
                return clone;
            }
        }

        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                var clone = new ResultsFileTmaCalAnalysis();
                clone.CopyFromSelectedZones(this, zoneIndices);
                return clone;
            }
        }


        #endregion

    }
}
