/*
 * Keeps a dielectric flow step's meter selection and its start and end frequency scalars matched
 * to the dielectric accessory that is selected on the instrument. When a procedure is created or
 * the accessory device changes, SetLcrMeter writes meter 1 with an end frequency of 8000000 or
 * meter 0 with 1000000, with the start always at 100. When the meter scalar is edited directly,
 * the two frequency scalars are reset to the same pairs before the base handler runs.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.Rheology.AR.InstrumentAR.Dielectric
{
    internal sealed class DielectricFlowStepScalarHandler  : FlowStepScalarHandler
    {
        public DielectricFlowStepScalarHandler(ArProcedureScalarHandler handler ) : base( handler )
        {
        }

        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            // The base runs first, so the meter values written next take precedence over anything
            // it puts in the same scalars.
            base.ProcedureCreated(scalarBucket);
            SetLcrMeter(scalarBucket);
        }

        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            // Only a change of the meter scalar resets the frequencies. Meter value 1 gives an end
            // of 8000000, and any other value gives 1000000, which are the same pairs SetLcrMeter
            // writes.
            if (scalarId == RheologyScalarIds.ProcedureDETAMeter)
            {
                ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureDEFreq]).SetValue( 100d );
                ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureEndDEFreq]).SetValue(((SuperValue)scalarBucket[scalarId]).GetInt() == 1 ? 8000000d : 1000000d );
            }

            // The base is called after the reset, so it sees the new frequency values.
            base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);
        }

        public override void AccessoriesDeviceChanged(ScalarBucket scalarBucket)
        {
            SetLcrMeter(scalarBucket);
        }

        private void SetLcrMeter(ScalarBucket scalarBucket)
        {
            var accessories = Handler.Instrument.Accessories;
            // With no accessories collection, nothing is written and the scalars keep their
            // current values.
            if(accessories != null)
            {
                var dielectricAccessory = accessories.GetSelectedAccessory(ArAccessoryType.Dielectric);

                // If no dielectric accessory is selected, the null-conditional yields null and the
                // else branch sets meter 0.
                if(dielectricAccessory?.DeviceProvider == Accessories.DeviceProvider.Hioki)
                {
                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureDETAMeter]).SetValue(1);
                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureDEFreq]).SetValue(100d);
                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureEndDEFreq]).SetValue(8000000d);
                }
                else
                {
                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureDETAMeter]).SetValue(0);
                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureDEFreq]).SetValue(100d);
                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureEndDEFreq]).SetValue(1000000d);
                }
            }
        }
    }
}
