namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    using System;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.RheologyGeneral.Geometries;

    /// <summary>
    /// Provides wrapper functionality around a rheometer geometry and an associated instrument.
    /// GeometryGapWrapper uses a helper function for calculating conversion factors for a specified
    /// gap value.  The helper function uses only objects in the RheologyGeneral Geometries namespace
    /// to palliate issues relating to RheologyAnalysis not referencing the RheologyCollection components.
    /// <para>
    /// It is convenient to wrap the instrument and current geometry within this object to simplify
    /// many interactions (an issue often encountered among classes in SequenceSupport).
    /// The instrument is provided but the geometry may change from time to time; therefore, it is
    /// not provided as an interface within this wrapper.
    /// </para>
    /// <para>
    /// Note that the instrument and the current geometry may not agree (which geometry the instrument
    /// will use will be based on what is returned within the IGeometryAgent interface regardless of
    /// the current geometry).
    /// </para>
    /// </summary>
    public abstract class GeometryGapWrapper
    {
        #region Fields

        /// <summary>
        /// Torque-to-stress factor for the current geometry and gap, in SI units. It is set to 0
        /// whenever CalculateFactors finds no geometry.
        /// </summary>
        private double _kt;
        /// <summary>
        /// Displacement-to-strain factor (it also converts velocity to shear rate), in SI units.
        /// Like _kt, it is 0 when no geometry is available.
        /// </summary>
        private double _ks;
        #endregion

        #region Constructors

        /// <summary>
        /// Protect the constructor.  Verifies that the instrument supports the gap interface and calculates the conversion factors.
        /// </summary>
        /// <param name="instrument">An instrument that supports the IInstrumentGap and IInstrumentGeometry interfaces.</param>
        protected GeometryGapWrapper(IInstrumentGeometry instrument)
        {
            // These methods are pass/fail tests; if they fail there is a problem somewhere upstream, which can't be fixed here.
            CheckParameter.ForAsFailure(instrument as IInstrumentGap, "The instrument must support the IInstrumentGap interface");
            // The instrument is stored before CalculateFactors runs because IsValid,
            // CurrentGeometry and GapToUse all read it.
            Instrument = instrument;

            // The factors are computed once, at construction. They stay stale after a geometry or
            // gap change until CalculateFactors is called again.
            CalculateFactors();
        }

        #endregion

        #region Properties

        /// <summary>Gets the instrument being wrapped by this object.</summary>
        /// <value>A value suitable for reading from CAoGeometryGapWrapper wrapper level of abstraction.</value>
        public IInstrumentGeometry Instrument { get; private set; }

        /// <summary>Gets a value indicating whether the object is in a valid state.</summary>
        /// <value>A value suitable for reading from CAoGeometryGapWrapper wrapper level of abstraction.</value>
        public virtual bool IsValid => CurrentGeometry != null;

        /// <summary>Gets the gap value to use when calculating geometry conversion factors.</summary>
        /// <value>A value suitable for reading from CAoGeometryGapWrapper wrapper level of abstraction.</value>
        public virtual double GapToUse
        {
            // The base getter reads the instrument's own gap. A derived wrapper can override it to
            // supply a different gap to the factor calculation.
            get
            {
                // The parent class is the object that provides the base functionality so it cant know if
                // the gap is valid until after the rheometer is known.  The derived (TA201Wrapper for example)
                // class must override this method.
                var gap = Instrument as IInstrumentGap;
                // This check can fail when the instrument was swapped without gap support, even
                // though the constructor already tested for it.
                CheckParameter.ForNull(gap, null);

                // If the check above lets a null through, NaN is returned. A NaN gap then flows
                // into GetFactors rather than raising an exception.
                return gap?.InstrumentGap ?? double.NaN;
            }
        }

        /// <summary>Gets the unique stress constant identifier.</summary>
        /// <value>A value suitable for reading from CAoGeometryGapWrapper wrapper level of abstraction.</value>
        public virtual Guid StressConstantId { get { return RheologyScalarIds.StressConstant; } }

        /// <summary>Gets the unique strain constant identifier.</summary>
        /// <value>A value suitable for reading from CAoGeometryGapWrapper wrapper level of abstraction.</value>
        public virtual Guid StrainConstantId { get { return RheologyScalarIds.StrainConstant; } }

        /// <summary>Gets the stress constant for the geometry in SI units.</summary>
        /// <value>A value suitable for reading from CAoGeometryGapWrapper wrapper level of abstraction.</value>
        public double StressConstant { get { return _kt; } }

        /// <summary>Gets the strain constant for the geometry in SI units.</summary>
        /// <value>A value suitable for reading from CAoGeometryGapWrapper wrapper level of abstraction.</value>
        public double StrainConstant { get { return _ks; } }

        /// <summary>Gets the stress constant for the geometry in instrument units.</summary>
        /// <value>A value suitable for reading from CAoGeometryGapWrapper wrapper level of abstraction.</value>
        public virtual double StressConstantInstrumentUnits { get { return StressConstant; } }

        /// <summary>Gets the stress constant for the geometry in instrument units.</summary>
        /// <value>A value suitable for reading from CAoGeometryGapWrapper wrapper level of abstraction.</value>
        public virtual double StrainConstantInstrumentUnits { get { return StrainConstant; } }

        /// <summary>Gets the current geometry.</summary>
        /// <value>A value suitable for reading from CAoGeometryGapWrapper wrapper level of abstraction.</value>
        protected RheologyGeometry CurrentGeometry { get { return Instrument.GeometryManager?.SelectedGeometry as RheologyGeometry; } }

        #endregion

        #region ConversionFunctions

        /// <summary>Convert Torque to a stress.</summary>
        /// <param name="value">The value.</param>
        /// <param name="stressFactor">The stress factor, which is the torque to stress conversion factor.</param>
        /// <returns>The torque converted to a stress.</returns>
        /// <remarks>The utility classes make use of lower level components and therefore may produce errors that
        /// RheologyGeneral cannot handle.</remarks>
        public static double TorqueToStress(double value, double stressFactor)
        {
            // Worked example: with a stress factor of 2000, a torque of 0.005 gives a stress of
            // 10.
            return value * stressFactor;
        }

        /// <summary>Convert a shear rate to velocity.</summary>
        /// <param name="value">The value.</param>
        /// <param name="strainConstant">The strain constant, which is the strain conversion factor.</param>
        /// <returns>The shear rate converted to a velocity.</returns>
        public static double ShearRateToVelocity(double value, double strainConstant)
        {
            // A strain constant of 0 gives an infinite result or NaN rather than throwing, because
            // this is double division. A constant of 0 is exactly what CalculateFactors leaves
            // behind when no geometry is available.
            return value / strainConstant;
        }

        /// <summary>Convert stress to Torque.</summary>
        /// <param name="value">The value.</param>
        /// <param name="stressFactor">The stress factor, which is the stress to torque conversion factor.</param>
        /// <returns>The stress converted to a torque.</returns>
        public static double StressToTorque(double value, double stressFactor)
        {
            // This is the inverse of TorqueToStress. Worked example: with a factor of 2000, a
            // stress of 10 gives a torque of 0.005. A factor of 0 yields infinity or NaN.
            return value / stressFactor;
        }

        /// <summary>Convert displacement to strain.</summary>
        /// <param name="value">The value.</param>
        /// <param name="strainConstant">The strain constant, which is displacement to strain conversion factor.</param>
        /// <returns>The displacement converted to a strain.</returns>
        public static double DisplacementToStrain(double value, double strainConstant)
        {
            // Worked example: with a strain constant of 50, a displacement of 0.01 gives a strain
            // of 0.5.
            return value * strainConstant;
        }

        /// <summary>Convert strain to displacement.</summary>
        /// <param name="value">The value.</param>
        /// <param name="strainConstant">The strain constant, which is the displacement to strain conversion factor.</param>
        /// <returns>The strain converted to a displacement.</returns>
        public static double StrainToDisplacement(double value, double strainConstant)
        {
            // This is the inverse of DisplacementToStrain. Worked example: with a constant of 50,
            // a strain of 0.5 gives a displacement of 0.01.
            return value / strainConstant;
        }

        /// <summary>Convert strain to percentStrain.</summary>
        /// <param name="value">The value.</param>
        /// <returns>The strain converted to a percent strain.</returns>
        public static double StrainToPercentStrain(double value)
        {
            // Worked example: a strain of 0.5 becomes 50 percent.
            return value * 100;
        }

        /// <summary>Convert percentStrain to strain.</summary>
        /// <param name="value">The value.</param>
        /// <returns>The percent strain converted to strain.</returns>
        public static double PercentStrainToStrain(double value)
        {
            // Worked example: 50 percent becomes a strain of 0.5.
            return value / 100;
        }

        /// <summary>Convert velocity to a shear rate.</summary>
        /// <param name="value">The value.</param>
        /// <param name="strainConstant">The strain constant, which is the strain conversion factor.</param>
        /// <returns>The velocity converted to a shear rate.</returns>
        public static double VelocityToShearRate(double value, double strainConstant)
        {
            // Velocity and displacement share the strain constant. Worked example: with a constant
            // of 50, a velocity of 0.2 gives a shear rate of 10.
            return value * strainConstant;
        }

        /// <summary>Convert Torque to a stress.</summary>
        /// <param name="value">The value.</param>
        /// <returns>The torque converted to a stress.</returns>
        /// <remarks>The utility classes make use of lower level components and therefore may produce errors that
        /// RheologyGeneral cannot handle.  Therefore, the functions are exposed in both static and instance modes.</remarks>
        public double TorqueToStress(double value)
        {
            // Without a current geometry the cached factors may be 0 or stale, so the method
            // returns NaN instead of a misleading number.
            return IsValid ? TorqueToStress(value, StressConstant) : double.NaN;
        }

        /// <summary>Convert stress to Torque.</summary>
        /// <param name="value">The value.</param>
        /// <returns>The stress converted to a torque.</returns>
        public double StressToTorque(double value)
        {
            // This reads the same value as StressConstant through its field.
            return IsValid ? StressToTorque(value, _kt) : double.NaN;
        }

        /// <summary>Convert displacement to strain.</summary>
        /// <param name="value">The value.</param>
        /// <returns>The displacement converted to a strain.</returns>
        public double DisplacementToStrain(double value)
        {
            return IsValid ? DisplacementToStrain(value, StrainConstant) : double.NaN;
        }

        /// <summary>Convert strain to displacement.</summary>
        /// <param name="value">The value.</param>
        /// <returns>The strain converted to a displacement.</returns>
        public double StrainToDisplacement(double value)
        {
            return IsValid ? StrainToDisplacement(value, StrainConstant) : double.NaN;
        }

        /// <summary>Convert displacement to percentStrain.</summary>
        /// <param name="value">The value.</param>
        /// <returns>The displacement converted to a percent strain.</returns>
        public double DisplacementToPercentStrain(double value)
        {
            // A NaN from the invalid case propagates through the multiply by 100.
            return DisplacementToStrain(value) * 100;
        }

        /// <summary>Convert percentStrain to displacement.</summary>
        /// <param name="value">The value.</param>
        /// <returns>The displacement converted to a percent strain.</returns>
        public double PercentStrainToDisplacement(double value)
        {
            // The value is divided by 100 first, so that 50 percent is converted as a strain of
            // 0.5.
            return StrainToDisplacement(value / 100);
        }

        /// <summary>Convert velocity to a shear rate.</summary>
        /// <param name="value">The value.</param>
        /// <returns>The velocity converted to a shear rate.</returns>
        public double VelocityToShearRate(double value)
        {
            return IsValid ? VelocityToShearRate(value, StrainConstant) : double.NaN;
        }

        /// <summary>Convert shear rate to velocity.</summary>
        /// <param name="value">The value.</param>
        /// <returns>The shear rate converted to a velocity.</returns>
        public double ShearRateToVelocity(double value)
        {
            return IsValid ? ShearRateToVelocity(value, StrainConstant) : double.NaN;
        }
        #endregion

        #region Methods

        /// <summary>Calculate the conversion factors between measurement spaces.</summary>
        /// <returns>True if the operation was successful, false otherwise.  (If false check the stress and strain constants to assess badness.)</returns>
        public bool CalculateFactors()
        {
            // If the gap is valid (or doesn't matter) and a geometry is available, then calculate the conversion factors.
            if (IsValid)
            {
                // CurrentGeometry is read again on every access, so it is taken once here. That
                // keeps the factors consistent if the selection changes during the calculation.
                var geometry = CurrentGeometry;

                // The gap dimension is optional.  If it is there we will use the new mode of operation (for rheometers like the MCR).
                var gapDimensionId = geometry.GapDimensionId;
                // A non-empty gap dimension id means the factors depend on the gap. An empty id
                // means the geometry provides fixed factors.
                if (gapDimensionId != Guid.Empty)
                {
                    // The new way of operating!
                    using (var factors = geometry.GetFactors(gapDimensionId, GapToUse))
                    {
                        // The factor collection is disposed when the using block ends, so the
                        // doubles are copied out before that happens.
                        _kt = factors[StressConstantId].GetDouble();
                        _ks = factors[StrainConstantId].GetDouble();
                    }
                }
                else
                {
                    // The old way (for rheometers like the Discovery).
                    _kt = geometry.GetFactor(StressConstantId);
                    // In this branch GapToUse is never read, so an invalid gap has no effect on
                    // the result.
                    _ks = geometry.GetFactor(StrainConstantId);
                }

                // A true result only means a geometry was present. It does not mean the factors
                // are non-zero.
                return true;
            }

            // A geometry isn't available so set everything to make it clear.
            _ks = 0;
            // Zero factors make the static divide conversions yield infinity or NaN. The instance
            // conversions are still guarded by IsValid.
            _kt = 0;

            // Callers that ignore the false result are left holding zero constants.
            return false;
        }
        #endregion
    }
}
