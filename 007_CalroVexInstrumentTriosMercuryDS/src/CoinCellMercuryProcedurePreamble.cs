/*
 * Gives the CoinCell procedure preamble its own format version, writes only the fourth UI check
 * box as an optional field, and supplies an instance of this subclass when the base clones it.
 */
using CalroVex.Common.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Mercury.General;

namespace CalroVex.InstrumentTriosMercuryDSCCoinCell
{
    public class CoinCellMercuryProcedurePreamble : CalroVex.Mercury.General.MercuryProcedurePreamble
    {
        public CoinCellMercuryProcedurePreamble(bool empty = false) : base(empty)
        {
            // An empty instance leaves Version as the base constructor set it; otherwise it is
            // stamped with FormatVersion, 104.
            if (!empty)
                Version = FormatVersion;
        }

        protected override int FormatVersion { get { return 104; } }

        protected override void WriteOptionalUiCheckBoxes(IWriter writer, EntityId entityId)
        {
            // Only CheckBox4 is written here, tagged for the V2AndV3 target formats.
            writer.WriteField(entityId, Fields.CheckBox4Checked, CheckBox4, TargetFormatFlags.V2AndV3);
        }

        protected override MercuryProcedurePreamble CreateCloneInstance()
        {
            return new CoinCellMercuryProcedurePreamble();
        }
    }
}
