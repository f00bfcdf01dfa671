/*
 * A CoinCell variant of the Mercury calibration-analysis results file. It tags itself with the
 * MercuryDSCCoinCell instrument type and its own object type id. It suppresses views for one
 * realtime DSC ramp type, and it overrides both clone paths so that copies stay this subclass.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.Mercury.General;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentTriosMercuryDSCCoinCell
{
    public class ResultsFileMercuryDscCoinCellCalAnalysis : ResultsFileMercuryCalAnalysis
    {
        #region Constructors

        public ResultsFileMercuryDscCoinCellCalAnalysis()
        {
            InstrumentType = InstrumentGeneral.InstrumentType.MercuryDSCCoinCell;
        }

        #endregion Constructors

        #region Properties

        protected override Int16 ObjectTypeId
        {
            // Fixed id 13622, returned in place of the base class's value.
            get { return 13622; }
        }

        #endregion Properties

        #region Methods

        public override bool ShouldAddView(IResultsZone zone)
        {
            // A view is refused only for a realtime DSC zone with ramp type 15; every other zone
            // defers to the base. The direct cast requires the zone to implement IResultsZoneMain.
            return (((IResultsZoneMain)zone).ProcedureType != InstrumentGeneral.ProcedureType.RealtimeDsc ||
                    ((IResultsZoneMain)zone).RampType != 15) &&
                   base.ShouldAddView(zone);
        }

        public override object Clone()
        {
            // The copy is made under the lock on Key, into a new instance of this class, so the
            // result is not the base type.
            lock (Key)
            {
                ResultsFileMercuryDscCoinCellCalAnalysis newResultsFile =
                    new ResultsFileMercuryDscCoinCellCalAnalysis();
                newResultsFile.CopyFrom(this);
                return newResultsFile;
            }
        }

        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                ResultsFileMercuryDscCoinCellCalAnalysis newResultsFile =
                    new ResultsFileMercuryDscCoinCellCalAnalysis();
                // Only the zones at the given indices are copied into the new file.
                newResultsFile.CopyFromSelectedZones(this, zoneIndices);
                return newResultsFile;
            }
        }

        #endregion Methods
    }

}
