/*
 * Keeps the ProcedureDETAMeter scalar in step with the selected dielectric accessory. It is
 * refreshed after the base handler sets up a new procedure and again whenever the accessory device
 * changes.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Accessories;

namespace CalroVex.Rheology.AR.InstrumentAR.OtherSteps
{
    internal class DielectricDmaStepScalarHandler : OscillationStepScalarHandler
    {
        public DielectricDmaStepScalarHandler(ArProcedureScalarHandler handler) : base(handler)
        {
        }

        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            base.ProcedureCreated(scalarBucket);
            SetLcrMeter(scalarBucket);
        }

        public override void AccessoriesDeviceChanged(ScalarBucket scalarBucket)
        {
            SetLcrMeter(scalarBucket);
        }

        private void SetLcrMeter(ScalarBucket scalarBucket)
        {
            // Without an accessories collection the scalar is left as it was.
            var accessories = Handler.Instrument.Accessories;
            if (accessories is null)
            {
                return;
            }

            var lcrMeter = accessories.GetSelectedAccessory(ArAccessoryType.Dielectric);

            // Writes 1 only when a meter is selected and its provider is the one tested here; no
            // meter, or any other provider, gives 0.
            scalarBucket[RheologyScalarIds.ProcedureDETAMeter].SetValue((lcrMeter is null) || (lcrMeter.DeviceProvider != DeviceProvider.Hioki) ? 0 : 1);
        }
    }
}
