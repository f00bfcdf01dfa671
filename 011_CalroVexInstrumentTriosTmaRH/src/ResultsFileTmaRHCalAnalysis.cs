/*
 * Specializes the TMA calibration-analysis results file for the TMA RH instrument by setting the
 * TMARH instrument type and its own object type id. Both clone methods build a new instance of
 * this class under the Key lock, then copy either all content or only chosen zones from the
 * source.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentTriosTmaRH
{
    /// <summary>
    /// Derived Analysis Results File (SQLite database) 
    /// used for Mercury TMA RH Instrument.
    /// </summary>
    public class ResultsFileTmaRHCalAnalysis : CalroVex.InstrumentTriosTma.ResultsFileTmaCalAnalysis
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ResultsFileTmaRHCalAnalysis()
        {
            // Set the InstrumentType :
            this.InstrumentType = InstrumentType.TMARH;
        }

        /// <summary>
        /// Mercury specific type definition.
        /// </summary>
        protected override short ObjectTypeId
        {
            get
            {
                // The shared id is cast to short because ObjectTypeId is declared as short.
                return (short)ThermalCommon.ObjectTypeIds.ResultsFileTmaRHCalAnalysis;
            }
        }
        #region ICloneable Members

        /// <inheritdoc/>
        public override object Clone()
        {
            lock (Key)
            {
                // Creating this class, not the base one, keeps the copy typed as RH with
                // InstrumentType TMARH.
                var res = new ResultsFileTmaRHCalAnalysis();
                res.CopyFrom(this);
                return res;
            }
        }

        /// <inheritdoc/>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                var res = new ResultsFileTmaRHCalAnalysis();
                // Only the zones listed in zoneIndices are copied from the source.
                res.CopyFromSelectedZones(this, zoneIndices);
                return res;
            }
        }
        #endregion

    }
}
