/*
 * Supplies the handler name looked up on connect and a calibration state equal to the enum cast
 * from -1.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    public partial class EncoderLinearizationSection
    {
        protected virtual string HandlerType
        {
            get { return "AREncoderLinearization"; }
        }

        protected override CalibrationRequiredState CalibrationState
        { get { return unchecked( (CalibrationRequiredState)( -1 ) ); } }
    }
}
