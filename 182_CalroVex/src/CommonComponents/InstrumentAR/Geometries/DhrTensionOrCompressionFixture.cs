namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using Common.DataExportSchema;
    using CommonComponents.General;
    using CommonComponents.InstrumentAR.Properties;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CommonComponents.RheologyGeneral;
    using CommonComponents.RheologyGeneral.Geometries;
    using CommonComponents.Variables;
    using Guid = System.Guid;

    /// <summary>
    /// Implements a Dhr rectangular tension fixture or a compression fixture.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "-")]
    public abstract class DhrTensionOrCompressionFixture : ArSolidSample
    {
        #region Dimension default values

        /// <summary>
        /// Default length value
        /// </summary>
        private const double DefaultLength = 0.035;

        /// <summary>
        /// Default width value
        /// </summary>
        private const double DefaultWidth = 0.0125;

        /// <summary>
        /// Default thickness value
        /// </summary>
        private const double DefaultThickness = 0.0001;

        /// <summary>
        /// Default diameter value
        /// </summary>
        private const double DefaultDiameter = 0.00015;

        #endregion Dimension default values

        #region Invalid geometry reasons

        /// <summary>
        /// Reason code for an invalid diameter
        /// </summary>
        private const int ErrorDiameterInvalid = 7938;

        /// <summary>
        /// Reason code for an invalid length
        /// </summary>
        private const int ErrorLengthInvalid = 7941;

        /// <summary>
        /// Reason code for an invalid width
        /// </summary>
        private const int ErrorWidthInvalid = 7942;

        /// <summary>
        /// Reason code for an invalid thickness
        /// </summary>
        private const int ErrorThicknessInvalid = 7943;

        /// <summary>
        /// Reason code for an invalid linear stress constant
        /// </summary>
        private const int ErrorLinearStressConstantInvalid = 7947;

        /// <summary>
        /// Reason code for an invalid linear strain constant
        /// </summary>
        private const int ErrorLinearStrainConstantInvalid = 7948;

        #endregion Invalid geometry reasons

        #region Rectangular or cylindrical data

        /// <summary>
        /// Gets a value indicating whether this instance is rectangular or cylindrical.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is rectangular; otherwise, <c>false</c>.
        /// </value>
        public override bool IsRectangular
        {
            get
            {
                // The flag is stored as a number: zero means rectangular and anything else means
                // cylindrical.
                return RheologyGeometry.ValueZero(GetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId));
            }
            set
            {
                // Writes only on a real change, so setting the same value raises no
                // dimension-changed event.
                if (IsRectangular != value)
                {
                    // Rectangular is stored as 0 and cylindrical as 1.
                    SetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId, value ? 0 : 1);
                }
            }
        }

        #endregion Rectangular or cylindrical data

        #region AllowCalibrateBearingFriction

        /// <summary>
        /// Gets a value indicating whether this instance allow calibrating bearing friction.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance allow calibrate bearing friction; otherwise, <c>false</c>.
        /// </value>
        public override bool AllowCalibrateBearingFriction
        {
            get { return false; }
        }

        #endregion AllowCalibrateBearingFriction

        #region AllowCalibrateCompliance

        /// <summary>
        /// Gets a value indicating whether this instance allow calibrating compliance.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance allow calibrate compliance; otherwise, <c>false</c>.
        /// </value>
        public override bool AllowCalibrateCompliance
        {
            get { return false; }
        }

        #endregion AllowCalibrateCompliance

        #region AllowCalibrateInertia

        /// <summary>
        /// Gets a value indicating whether this instance allow calibrating inertia.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance allow calibrate inertia; otherwise, <c>false</c>.
        /// </value>
        public override bool AllowCalibrateInertia
        {
            get { return false; }
        }

        #endregion AllowCalibrateInertia

        #region AllowRotationalMapping

        /// <summary>
        /// Gets a value indicating whether this instance allow rotational mapping
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance allow rotational mapping; otherwise, <c>false</c>.
        /// </value>
        public override bool AllowRotationalMapping
        {
            get { return false; }
        }

        #endregion AllowRotationalMapping

        #region construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DhrTensionOrCompressionFixture" /> class
        /// (this is only to be used as a base class for derived fixture geometries).
        /// </summary>
        protected DhrTensionOrCompressionFixture()
            : this(true)
        {
            // Nothing to do
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DhrTensionOrCompressionFixture" /> class
        /// (this is only to be used as a base class for derived fixture geometries).
        /// </summary>
        /// <param name="isRectangular">if set to <c>true</c> [is rectangular].</param>
        private DhrTensionOrCompressionFixture(bool isRectangular)
        {
            InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.InstrumentDhr;
            // Set before SetDefaults, so the defaults are applied with the shape flag already in
            // place.
            IsRectangular = isRectangular;
            SetDefaults();
        }

        #endregion construction

        #region IsValid

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public override bool IsValid
        {
            get
            {
                // The factor calculators leave a constant as NaN when a dimension is zero, so NaN
                // is tested here as well as values that are not positive.
                if (double.IsNaN(LinearStressConstant) || LinearStressConstant <= 0)
                {
                    // Stress is checked before strain, so when both are bad only the stress reason
                    // is reported.
                    InvalidGeometryReason = ErrorLinearStressConstantInvalid;
                    return false;
                }

                if (double.IsNaN(LinearStrainConstant) || LinearStrainConstant <= 0)
                {
                    InvalidGeometryReason = ErrorLinearStrainConstantInvalid;
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Calculates the factors from the given dimensions.
        /// </summary>
        /// <param name="dimensions">Bucket of dimension to calculate factors from.</param>
        /// <returns>
        /// Value filled with calculated values, null if base calculations not done.
        /// </returns>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            // The shape flag picks which dimensions are used: width and thickness for a rectangle,
            // diameter for a cylinder.
            return IsRectangular ? CalculateRectangularFactors(dimensions) : CalculateCylindricalFactors(dimensions);
        }

        /// <summary>
        /// Calculates the rectangular factors.
        /// </summary>
        /// <param name="dimensions">The dimensions.</param>
        /// <returns>Calculated factors.</returns>
        private ScalarBucket CalculateRectangularFactors(ScalarBucket dimensions)
        {
            double thickness = ((SuperValue)dimensions[SolidSample.ThicknessDimension.ScalarId]).GetDouble();
            double width = ((SuperValue)dimensions[SolidSample.WidthDimension.ScalarId]).GetDouble();
            // The length is taken through a helper rather than read from the bucket directly.
            double len = GetLengthFromDimensions(dimensions);

            // The area is worked out even when a side is zero, so the dielectric constant below
            // still gets a value, possibly zero.
            double area = thickness * width;
            int tensionOrCompressionGeoError = 0;

            ScalarBucket factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            double linearStressConstant = double.NaN;
            double linearStrainConstant = double.NaN;

            // The constant is 1 over the length in metres. The default of 0.035 gives about 28.57
            // per metre.
            if (!RheologyGeometry.ValueZero(len))
            {
                linearStrainConstant = 1 / len;
            }
            else
            {
                // A zero length is checked first, so its error code takes priority over a width or
                // thickness error.
                tensionOrCompressionGeoError = ErrorLengthInvalid;
            }

            ((SuperValue)factors[RheologyScalarIds.LinearStrainConstant]).SetValue(linearStrainConstant);

            // The constant is 1 over width times thickness. With the defaults, 0.0125 times 0.0001
            // gives 1.25e-6 square metres, so the constant is 800000 per square metre.
            if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(thickness))
            {
                linearStressConstant = 1 / area;
            }
            else
            {
                // Only the first fault is reported: a length error already recorded is kept.
                if (tensionOrCompressionGeoError == 0)
                {
                    // When both width and thickness are zero, the width error is reported.
                    tensionOrCompressionGeoError = RheologyGeometry.ValueZero(width) ? ErrorWidthInvalid : ErrorThicknessInvalid;
                }
            }

            ((SuperValue)factors[RheologyScalarIds.LinearStressConstant]).SetValue(linearStressConstant);

            ((SuperValue)factors[RheologyScalarIds.StressConstant]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.StrainConstant]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.NormalForceFactor]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.FluidDensityFactor]).SetValue(CalculateFluidDensityFactor(width, thickness, len));
            ((SuperValue)factors[RheologyScalarIds.DielectricConstant]).SetValue(RheologyGeometry.CalculateDielectricConstant(area, len));

            // Zero means no fault found. It is written on every call, so a good calculation clears
            // an earlier reason.
            InvalidGeometryReason = tensionOrCompressionGeoError;
            return factors;
        }

        /// <summary>
        /// Calculates the cylindrical factors.
        /// </summary>
        /// <param name="dimensions">The dimensions.</param>
        /// <returns>Calculated factors.</returns>
        private ScalarBucket CalculateCylindricalFactors(ScalarBucket dimensions)
        {
            // The stored dimension is a diameter; it is halved here, so this local variable
            // actually holds the radius.
            double diameter = ((SuperValue)dimensions[SolidSample.DiameterDimension.ScalarId]).GetDouble() / 2;
            double len = GetLengthFromDimensions(dimensions);

            // For a 0.00015 m default diameter the radius is 7.5e-5 m, and the area is about
            // 1.767e-8 square metres.
            double area = System.Math.PI * diameter * diameter;
            int tensionOrCompressionGeoError = 0;

            ScalarBucket factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            double linearStressConstant = double.NaN;
            double linearStrainConstant = double.NaN;

            if (!RheologyGeometry.ValueZero(len))
            {
                linearStrainConstant = 1 / len;
            }
            else
            {
                tensionOrCompressionGeoError = ErrorLengthInvalid;
            }

            ((SuperValue)factors[RheologyScalarIds.LinearStrainConstant]).SetValue(linearStrainConstant);

            // Unlike the rectangular path, a zero diameter overwrites a length error, so the
            // diameter error wins.
            if (!RheologyGeometry.ValueZero(diameter))
            {
                linearStressConstant = 1 / area;
            }
            else
            {
                tensionOrCompressionGeoError = ErrorDiameterInvalid;
            }

            ((SuperValue)factors[RheologyScalarIds.LinearStressConstant]).SetValue(linearStressConstant);

            ((SuperValue)factors[RheologyScalarIds.StressConstant]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.StrainConstant]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.NormalForceFactor]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.FluidDensityFactor]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.DielectricConstant]).SetValue(RheologyGeometry.CalculateDielectricConstant(area, len));

            InvalidGeometryReason = tensionOrCompressionGeoError;
            return factors;
        }

        /// <summary>
        /// Calculate the fluid density factor.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="thickness">The thickness.</param>
        /// <param name="length">The length.</param>
        /// <returns>Calculated fluid density factor.</returns>
        private double CalculateFluidDensityFactor(double width, double thickness, double length)
        {
            // This computes t·w·L·(t² + w²)/24. With the defaults, 0.0001 × 0.0125 × 0.035 × (1e-8
            // + 1.5625e-4) / 24 comes to about 2.85e-10.
            return (thickness * width * length * ((thickness * thickness) + (width * width))) / 24;
        }

        #endregion IsValid

        #region defaults

        /// <summary>
        /// Set the default values
        /// </summary>
        private void SetDefaults()
        {
            // These go through the property setters, so each default is written into the dimension
            // storage just like a user edit.
            Length = DefaultLength;
            Width = DefaultWidth;
            Thickness = DefaultThickness;
            Diameter = DefaultDiameter;

            // The AR scalars are added before the show defaults are applied.
            GeometryArHelper.AddArGeometryScalars(this);
            SetShowDefaults();
        }

        /// <summary>
        /// Sets the show defaults.
        /// </summary>
        protected void SetShowDefaults()
        {
            GeometryArHelper.SetShowDefaultsLinearGeometry(this, true, false);
        }

        /// <summary>
        /// Updates the show defaults.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            // The base class runs first; then the linear-geometry show settings are applied on
            // top, so they win over anything the base sets.
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        #endregion defaults

        #region IsCalculated

        /// <summary>
        /// Determines whether the specified scalar id is calculated.
        /// </summary>
        /// <param name="scalarId">The scalar id.</param>
        /// <returns>
        /// <c>true</c> if the specified scalar id is calculated; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsCalculated(Guid scalarId)
        {
            // The dielectric constant is always reported as calculated, since both factor paths
            // derive it from the area and length.
            return base.IsCalculated(scalarId) || scalarId == RheologyScalarIds.DielectricConstant;
        }

        #endregion IsCalculated

        #region IsValueEditable

        /// <summary>
        /// Determines whether the given scalar value is editable for the specified experiment.
        /// </summary>
        /// <param name="guid">The unique unit identifier.</param>
        /// <returns>
        /// True if editable, false if not.
        /// </returns>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            // No scalar can ever be edited in experiment user mode for these fixtures.
            return false;
        }

        /// <summary>
        /// Determines whether this instance is value editable for the specified scalar identifier.
        /// </summary>
        /// <param name="guid">The unique unit identifier.</param>
        /// <returns>
        /// True if editable, false if not.
        /// </returns>
        public override bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                bool retVal = base.IsValueEditable(guid);
                if (!retVal)
                {
                    // Falls back to the shared AR rule only when the base class does not allow the
                    // edit, so either one can grant editing.
                    retVal = GeometryArHelper.IsValueEditable(guid);
                }

                return retVal;
            }
        }

        /// <summary>
        /// Determines whether the given scalar value is editable after a run (or after a file has been opened)
        /// If true, the value may be edited in the experiment but only affects geometry constant calculation.
        /// Note: Write locking is valid during a run.
        /// </summary>
        /// <param name="guid">The id of the value in question</param>
        /// <returns>True if editable after a run/file open even if isValueEditable is false</returns>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // Only the cross-section dimensions for the current shape stay editable after a run;
            // length never does.
            return IsRectangular
                       ? WidthDimension.ScalarId == guid || ThicknessDimension.ScalarId == guid
                       : DiameterDimension.ScalarId == guid;
        }

        #endregion IsValueEditable

        #region interface is<IGeometry>
        #region constant page

        /// <summary>
        /// Gets the constants page.
        /// </summary>
        /// <returns>Constants page view.</returns>
        protected override IGeometryPage GetConstantsPage()
        {
            return GeometryArHelper.GetConstantsPage();
        }
        #endregion constant page

        /// <summary>
        /// Gets the dimension definitions (thickness, width, length, diameter, rectangular or cylindrical).
        /// </summary>
        /// <returns>List of <see cref="GeometryParameterDefinition" />.</returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            // The base version lists thickness first and includes the shape flag. The tension
            // fixture overrides this with its own list, which leaves the flag out.
            return new ReadOnlyCollection<GeometryParameterDefinition>(LocalDimensions);
        }
        #endregion interface is<IGeometry>

        #region partial buckets-properties

        /// <summary>
        /// Gets the dimension scalars.
        /// </summary>
        /// <value>The dimension scalars.</value>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                var info = new List<GeometryDimensionInformation>
                           {
                               GeometryDimensionInformation.CreateString(RheologyScalarIds.GeometryRectangularOrCylindrical,
                                                                  Geometry.RectangularOrCylindrical),
                               GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length,
                                                                  Geometry.Length),
                               GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width,
                                                                  Geometry.Width),
                               GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness,
                                                                  Geometry.Thickness),
                               GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Diameter,
                                                                  Geometry.Diameter),
                               GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance,
                                                                  Geometry.LoadingGap),
                               GeometryDimensionInformation.CreateString(ARScalarIds.ARCompressionFixtureEnvironmentalSystem,
                                Resources.EnvironmentalSystem,
                                Geometry.CompressionFixtureEnvironmentalSystem),
                               GeometryDimensionInformation.CreateString(ARScalarIds.ArTensionFixtureEnvironmentalSystem,
                                Resources.EnvironmentalSystem,
                                Geometry.TensionFixtureEnvironmentalSystem),
                               GeometryDimensionInformation.CreateString(RheologyScalarIds.SurfaceFinish,
                                                                  Geometry.SurfaceFinish)
                           };
                return info;
            }
        }

        /// <summary>
        /// Gets the additional optional parameters, these parameters will only be created if not NaN.
        /// </summary>
        protected override List<OptionalParameter> AdditionalOptionalParameters
        {
            get
            {
                return new List<OptionalParameter>()
                           {
                               new OptionalParameter() { ParameterId = RheologyScalarIds.Width, ShowParameterId = RheologyScalarIds.GeometryRectangularOrCylindrical, Invert = true },
                               new OptionalParameter() { ParameterId = RheologyScalarIds.Thickness, ShowParameterId = RheologyScalarIds.GeometryRectangularOrCylindrical, Invert = true },
                               new OptionalParameter() { ParameterId = RheologyScalarIds.Diameter, ShowParameterId = RheologyScalarIds.GeometryRectangularOrCylindrical },
                               new OptionalParameter() { ParameterId = RheologyScalarIds.SurfaceFinish, ShowParameterId = RheologyScalarIds.ShowSurfaceFinish },
                               new OptionalParameter() { ParameterId = ARScalarIds.ARCompressionFixtureEnvironmentalSystem, ShowParameterId = RheologyScalarIds.ShowSurfaceFinish },
                               new OptionalParameter() { ParameterId = ARScalarIds.ArTensionFixtureEnvironmentalSystem, 
                                   ShowParameterId = RheologyScalarIds.ShowSurfaceFinish, Invert = true }
                           };
            }
        }
        #endregion partial buckets-properties

        #region dimension definitions
        /// <summary>
        /// All dimensions
        /// </summary>
        private static readonly GeometryParameterDefinition[] LocalDimensions = { SolidSample.ThicknessDimension, SolidSample.WidthDimension, SolidSample.LengthDimension, SolidSample.DiameterDimension, SolidSample.RectangularOrCylindricalDimension };
        #endregion dimension definitions
    }
}
