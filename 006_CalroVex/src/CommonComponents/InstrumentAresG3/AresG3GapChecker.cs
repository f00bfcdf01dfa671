/*
 * Adapts the generic gap checker to this instrument. The constructor hands the base the
 * stage-control bucket and the control-gap scalar id. Taring sends a single tare-gap command
 * through stage control. The gap-setting step shows no form: it sets the geometry's start mode to
 * geometry gap and reports success.
 */
namespace CalroVex.CommonComponents.InstrumentAresG3
{
    using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.RheologyGeneral.Geometries;
    using System.Diagnostics;
    public class AresG3GapChecker : GapChecker
    {
        public AresG3GapChecker(RheologyGeometry geometryToCheck, AresG3Instrument instrument)
            : base(geometryToCheck, instrument, instrument.StageControl.Bucket, RheologyScalarIds.ControlGap)
        {
        }

        private void setStartMode(GapStartModeDef startMode)
        {
            // A geometry that does not implement ITartGeometry is left unchanged.
            var tartGeometry = this.GeometryToCheck as ITartGeometry;

            if (null != tartGeometry)
            {
                tartGeometry.GapStartMode = startMode;
            }
        }
        protected override bool TareGap()
        {
            Trace.WriteLine(" $$$$$$$$$$$$$$$$$$$$$$$$$$$$ TareGap");
            return (this.Instrument as AresG3Instrument).StageControl.DoCmd(StageCommand.DoTareGap);
        }

        public override bool ShowGapSettingForm()
        {
            Trace.WriteLine("ShowGapSettingForm");
            this.setStartMode(GapStartModeDef.GeomGap);
            return true;
        }
    }
}
