/*
 * Flow ramp procedure view model that reacts to edits of the shear rate, angular velocity, stress,
 * torque and sampling type scalars held in the base class's ProcedureScalarBucket. The constructor
 * subscribes a handler to each of these scalars that the bucket contains, and Dispose removes the
 * same set under the same checks. Each rate, speed, stress or torque handler forwards to the
 * matching end-limit helper. Only the sampling type handler writes data, by copying a
 * number-of-samples choice into the sampling rate type scalar. AresFlowSweepViewModel derives from
 * this class, so these subscriptions also apply to sweeps.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.TartADC.AresG3;
using CalroVex.TartSupport.AresG3.TartUI.ViewModels;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.InstrumentAresG3;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    #region AresFlowRampViewModel

    public class AresFlowRampViewModel : BaseAresFlowViewModel
    {
        /// <summary>
        /// The base constructor runs before this body, so ProcedureScalarBucket is already
        /// populated when the Contains checks run. Each subscription is guarded by Contains, so a
        /// bucket without that scalar is skipped rather than reaching Get.
        /// </summary>
        public AresFlowRampViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
            : base(doc, scalars, limits, instrument)
        {
            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureShearRate))
            {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureShearRate).SuperValueChanged += ProcedureShearRateChanged;
            }

            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureAngularVelocity))
            {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureAngularVelocity).SuperValueChanged += ProcedureAngularVelocityChanged;
            }            

            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureStress))
            {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureStress).SuperValueChanged += ProcedureStressChanged;
            }

            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureTorque))
            {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureTorque).SuperValueChanged += ProcedureTorqueChanged;
            }

            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureSamplingType))
            {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureSamplingType).SuperValueChanged += ProcedureSamplingTypeChanged;
            }
        }

        private void ProcedureRampModeChanged(object sender, SuperValueChangedEventArgs e)
        {
            SetProcedureShearRateLimit();
            SetProcedureEndShearRateLimit();
            SetProcedureAngularVelocityLimit();
            SetProcedureEndAngularVelocityLimit();
            SetProcedureEndStressLimit();
            SetProcedureEndTorqueLimit();
        }

        /// <summary>
        /// Keeps the end shear rate limit in step whenever the start shear rate changes.
        /// </summary>
        private void ProcedureShearRateChanged(object sender, SuperValueChangedEventArgs e)
        {
            SetProcedureEndShearRateLimit();
        }

        /// <summary>
        /// Moved from base class as not relevant for oscillation
        /// </summary>
        private void ProcedureSamplingTypeChanged(object sender, SuperValueChangedEventArgs e)
        {
            // The sampling type is read as an int and compared against the
            // ProcedureGotoRequestType number-of-samples member cast to int.
            int mode = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureSamplingType).GetInt();
            if ((int)ProcedureGotoRequestType.ProcedureGotoRequestType_NumberOfSamples == mode)
            {
                // Only the number-of-samples case writes here; any other sampling type leaves
                // ProcedureSamplingRateType unchanged. The value written is cast from
                // SCPProcedureGotoSamplingType, which is a different enum from the one tested
                // above.
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureSamplingRateType).SetValue((int)SCPProcedureGotoSamplingType.ProcedureGotoSampling_NumberOfSamples);
            }
        }

        /// <summary>
        /// Angular velocity edits refresh only the end angular velocity limit.
        /// </summary>
        private void ProcedureAngularVelocityChanged(object sender, SuperValueChangedEventArgs e)
        {
            SetProcedureEndAngularVelocityLimit(); 
        }

        /// <summary>
        /// Stress edits refresh only the end stress limit.
        /// </summary>
        private void ProcedureStressChanged(object sender, SuperValueChangedEventArgs e)
        {
            SetProcedureEndStressLimit();
        }

        /// <summary>
        /// Torque edits refresh only the end torque limit.
        /// </summary>
        private void ProcedureTorqueChanged(object sender, SuperValueChangedEventArgs e)
        {
            SetProcedureEndTorqueLimit();
        }

        private void SetProcedureShearRateLimit()
        {
            // do nothing
        }

        private void SetProcedureEndShearRateLimit()
        {
            bool condition = ValidatableProperties["ProcedureShearRate"].DoubleValue >= 0;
        }

        private void SetProcedureAngularVelocityLimit()
        {
            // do nothing
        }

        private void SetProcedureEndAngularVelocityLimit()
        {
            // do nothing
        }

        private void SetProcedureEndStressLimit()
        {
            // Not Supporting Stress ramps now...
        }

        private void SetProcedureEndTorqueLimit()
        {
            // Not Supporting Stress ramps now...
        }

        #region IDispose Members

        /// <summary>
        /// Call this to release all resources when a view model is disposed.
        /// </summary>
        public override void Dispose()
        {
            // Let go of the event
            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureShearRate))
            {
                // Each removal repeats the constructor's Contains guard, so it detaches from the
                // same scalars that were subscribed.
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureShearRate).SuperValueChanged -= ProcedureShearRateChanged;
            }

            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureAngularVelocity))
            {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureAngularVelocity).SuperValueChanged -= ProcedureAngularVelocityChanged;
            }

            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureStress))
            {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureStress).SuperValueChanged -= ProcedureStressChanged;
            }

            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureTorque))
            {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureTorque).SuperValueChanged -= ProcedureTorqueChanged;
            }

            if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureSamplingType))
            {
                ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureSamplingType).SuperValueChanged -= ProcedureSamplingTypeChanged;
            }


            // base.Dispose runs last, after this class has detached its handlers from the bucket's
            // scalars.
            base.Dispose();
        }

        #endregion
    }

    #endregion
}
