namespace CalroVex.CommonComponents.InstrumentAresG3
{
    using Resources = CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources;

    using System;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
    using RheologyScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;

    /// <summary>
    /// Wraps the geometry and gap for an ARES G3 instrument and converts stress and strain
    /// constants into the units the instrument expects.
    /// </summary>
    public class AresGeometryGapWrapper : GeometryGapWrapper
    {
        private readonly bool isRSADMA;
        private readonly AresG3Instrument ares;
        private const double siToCgs = 10.0;

        public AresGeometryGapWrapper(AresG3Instrument instrument)
            : base(instrument)
        {
            ares = instrument;
            // Read once at construction, so the linear constant IDs and conversion branches below
            // follow the instrument type seen here, not later changes.
            isRSADMA = instrument.IsRSADMA;
            CalculateFactors();
        }

        /// <summary>
        /// Determines whether the current geometry is valid.
        /// </summary>
        /// <returns><c>true</c> if the current geometry and gap are valid, otherwise <c>false</c>.</returns>
        public override bool IsValid
        {
            get
            {
                if (Instrument.GeometryManager == null)
                    return false;

                // A NaN gap counts as invalid even when a geometry is selected.
                return CurrentGeometry != null && !(double.IsNaN(GapToUse));
            }
        }

        public InstrumentType InstrumentType
        {
            get
            {
                return ares.InstrumentType;
            }
        }


        public override Guid StressConstantId
        {
            // RSA/DMA instruments use the linear stress constant in place of the base one.
            get { return isRSADMA ? RheologyScalarIds.LinearStressConstant : base.StressConstantId; }
        }

        public override Guid StrainConstantId
        {
            get { return isRSADMA ? RheologyScalarIds.LinearStrainConstant : base.StrainConstantId; }
        }

        public bool HasOrientationAngle
        {
            get
            {
                return GeometryAresG3Helper.HasOrientationAngle(CurrentGeometry);
            }
        }

        public double OrientationAngle
        {
            get
            {
                return GeometryAresG3Helper.OrientationAngle(CurrentGeometry);
            }
        }

        /// <summary>
        /// Gets the stress constant in instrument units.
        /// </summary>
        /// <value>
        /// The stress constant in instrument units.
        /// </value>
        public override double StressConstantInstrumentUnits
        {
            get
            {
                double result = 0.0;

                // Returns 0.0 when the geometry is invalid or the instrument is neither ARES nor
                // RSA/DMA.
                if (IsValid)
                {
                    if (InstrumentHelper.IsAresInstrument(InstrumentType))
                    {
                        // Both branches apply 9.80665 (standard gravity) scaled by a power of ten,
                        // then siToCgs; for example, a stress constant of 1000 gives 1000 *
                        // 9.80665e-05 * 10 = 0.980665.
                        result = StressConstant * 9.80665e-05 * siToCgs;
                    }
                    else if (isRSADMA)
                    {
                        // The RSA/DMA factor is 100 times the ARES factor, so a stress constant of
                        // 1000 gives 1000 * 0.00980665 * 10 = 98.0665.
                        result = StressConstant * 0.00980665 * siToCgs;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the strain constant in instrument units.
        /// </summary>
        /// <value>
        /// The strain constant in instrument units.
        /// </value>
        public override double StrainConstantInstrumentUnits
        {
            get
            {
                double result = 0.0;

                // Returns 0.0 when the geometry is invalid or the instrument is neither ARES nor
                // RSA/DMA.
                if (IsValid)
                {
                    if (InstrumentHelper.IsAresInstrument(InstrumentType))
                    {
                        result = StrainConstant;
                    }
                    else if (isRSADMA)
                    {
                        // RSA/DMA takes the strain constant scaled by 1/1000; for example, 50
                        // becomes 0.05.
                        result = StrainConstant * 0.001;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Sends the geometry to instrument.
        /// </summary>
        /// <returns><c>true</c> if the geometry was sent, <c>false</c> if there is no valid geometry.</returns>
        public bool SendToInstrument()
        {
            // Only the geometry is checked here, not IsValid, so a NaN gap does not stop the send.
            if (CurrentGeometry != null)
            {
                Instrument.SendGeometry(CurrentGeometry);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the geometry to instrument.
        /// </summary>
        /// <returns><c>true</c> if the geometry was sent, <c>false</c> if there is no valid geometry.</returns>
        public bool SendToolExpansion()
        {
            if (CurrentGeometry != null)
            {
                Instrument.SendGeometry(CurrentGeometry);
                return true;
            }
            return false;
        }


        public bool InvertFlag => false;

        public string DMAClampGapName => string.Empty;
    }
}
