/*
 * View model for an orthogonal amplitude sweep that keeps the amplitude ramp type consistent with
 * the amplitude and shear modes. The constructor subscribes to changes in the OSP amplitude-mode
 * and shear-mode scalars, each only when the procedure's scalar bucket contains it. Dispose
 * unsubscribes under the same checks before disposing the base. When the amplitude mode changes,
 * or the shear mode becomes Orthogonal, the ramp type is switched from Uniform to Log if the
 * amplitude mode is fixed strain magnitude. Any other ramp type is left as it is.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    /// <summary>
    /// View model for the Orthogonal Amplitude Sweep ARES procedure.
    /// </summary>
    public class AresOrthogonalAmplitudeViewModel : BaseAresOrthogonalViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="doc">Procedure.</param>
        /// <param name="scalars">Scalars</param>
        /// <param name="limits">Limits</param>
        public AresOrthogonalAmplitudeViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
          : base(doc, scalars, limits, instrument)
        {
            // The Contains guards let this view model run on procedures that lack either scalar;
            // the matching handler is simply never attached.
            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureOSPAmplMode)) {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOSPAmplMode).SuperValueChanged += ProcedureOSPAmplModeChanged;
            }

            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureOSPShearMode)) {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOSPShearMode).SuperValueChanged += ProcedureOSPShearModeChanged;
            }
        }

        /// <summary>
        /// OSP Amplitude mode has changed.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event data</param>
        private void ProcedureOSPAmplModeChanged(object sender, SuperValueChangedEventArgs e)
        {
            SetAmplRampTypeForFixedStrainMagnitude();
        }
         /// <summary>
         /// Enforces the rule. For example, mode FixedStrainMgnitude with ramp Uniform becomes Log.
         /// With ramp Log, or with any other amplitude mode, nothing changes.
         /// </summary>
         private void SetAmplRampTypeForFixedStrainMagnitude() {
            int ampMode = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOSPAmplMode).GetInt();

            if (ampMode == (int)OSPAmplModes.FixedStrainMgnitude) {
                // ProcedureAmplitudeRampType is read without a Contains check, so the bucket must
                // hold it whenever fixed strain magnitude is selected.
                int curRampMode = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureAmplitudeRampType).GetInt();
                if (curRampMode == (int)RheologyDataPointGenerationModes.Uniform) {
                    ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureAmplitudeRampType).SetValue((int)RheologyDataPointGenerationModes.Log);
                }
            }
        }

        /// <summary>
        /// The OSP Shear Mode has changed.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event data</param>
        private void ProcedureOSPShearModeChanged(object sender, SuperValueChangedEventArgs e)
        {
            int shearMode = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOSPShearMode).GetInt();

            // Changes to other shear modes leave the ramp type alone. Entering Orthogonal
            // re-applies the rule, because the amplitude mode may already be fixed strain
            // magnitude.
            if (shearMode == (int)OSPShearModes.Orthogonal) {
                SetAmplRampTypeForFixedStrainMagnitude();
            }
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public override void Dispose()
        {
            //unhook events
            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureOSPAmplMode))
            {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOSPAmplMode).SuperValueChanged -= ProcedureOSPAmplModeChanged;
            }

            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureOSPShearMode))
            {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOSPShearMode).SuperValueChanged -= ProcedureOSPShearModeChanged;
            }

            // The base is disposed only after this class's handlers have been removed from the
            // bucket's scalars.
            base.Dispose();
        }
    }
}
