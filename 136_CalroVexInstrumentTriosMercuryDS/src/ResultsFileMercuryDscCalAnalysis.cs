using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;

namespace CalroVex.InstrumentTriosMercuryDSC
{

    /// <summary>
    /// Class that reads in  Trios files of type CalAnalysis for Mercury DSC instruments.
    /// </summary>
    public class ResultsFileMercuryDscCalAnalysis : ResultsFileMercuryCalAnalysis
    {


        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ResultsFileMercuryDscCalAnalysis()
        {
            InstrumentType = InstrumentType.DiscoveryDSC;
        }


        #endregion constructors


        #region properties

        /// <summary>
        /// Gets the object type id.
        /// </summary>
        protected override short ObjectTypeId
        {
            get
            {
                // This identifies the file object type and has to stay distinct from the other
                // results-file types.
                return 0x3531;  // 13617
            }
        }

        #endregion properties

        #region methods

        // **************************************************************************
        /// <summary>
        /// Determines whether or not a view should be added for this zone.
        /// </summary>
        /// <param name="zone">The zone.</param>
        /// <returns>True to add the view.</returns>
        // **************************************************************************
        public override bool ShouldAddView(IResultsZone zone)
        {
            // Only views that are both Validate procedures and step-and-hold ramps are excluded;
            // every other zone still passes through the base rule.
            return ((zone.ProcedureType != ProcedureType.Validate) || (zone.RampType != (int)DSCApplicationID.StepAndHold))
                && base.ShouldAddView(zone);
        }

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        public override object Clone()
        {
            lock (Key)
            {
                ResultsFileMercuryDscCalAnalysis newResultsFile = new ResultsFileMercuryDscCalAnalysis();

                // A new instance of this derived type is created, so the copy keeps the
                // calibration-analysis behaviour and its instrument type.
                newResultsFile.CopyFrom(this);

                return newResultsFile;
            }
        }

        /// <summary>
        /// Creates a copy of this object with selected zones being cloned.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                ResultsFileMercuryDscCalAnalysis newResultsFile = new ResultsFileMercuryDscCalAnalysis();

                newResultsFile.CopyFromSelectedZones(this, zoneIndices);

                return newResultsFile;
            }
        }

        #endregion methods
    }
}
