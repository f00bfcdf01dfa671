using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;

namespace CalroVex.InstrumentTriosSa
{
    /// <summary>
    /// Calibration analysis results file for the sorption analyzer; adds only its own object type
    /// id and instrument type to the Mercury calibration analysis file.
    /// </summary>
    public class ResultsFileSaCalAnalysis : ResultsFileMercuryCalAnalysis
    {
        protected override Int16 ObjectTypeId { get { return 13604; } }
        #region CloneMethods

        /// <summary>
        /// Clone this object
        /// </summary>
        public override object Clone()
        {
            // Holding the lock on Key keeps this object from changing while its members are copied
            // into the clone.
            lock (Key)
            {
                ResultsFileSaCalAnalysis clonedObject = new ResultsFileSaCalAnalysis();

                //Start with the default clone object and update members as needed
                clonedObject.CopyFrom(this);

                return clonedObject;
            }
        }


        /// <summary>
        /// Clone supplied zones.
        /// </summary>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                // Only the zones whose indices are given are copied into the new object.
                ResultsFileSaCalAnalysis clonedObject = new ResultsFileSaCalAnalysis();

                //Start with the default clone object and update members as needed
                clonedObject.CopyFromSelectedZones(this, zoneIndices);

                return clonedObject;
            }
        }
        #endregion

        public ResultsFileSaCalAnalysis()
            : base()
        {
            // Set after the base constructor runs, so it replaces any instrument type the base
            // assigns.
            InstrumentType = InstrumentType.SaTrios;
        }
    }
}
