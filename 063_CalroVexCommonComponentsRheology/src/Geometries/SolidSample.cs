/*
 * Models a solid test specimen as a geometry whose shape is either rectangular or cylindrical,
 * stored as a 0 or 1 dimension scalar, with length serving as the gap. Dimension and show
 * properties read and write scalars while holding the shared key lock. A change to the shape flag,
 * whether made directly or arriving in a dimension-change event, recomputes which dimensions are
 * shown. The optional-parameter list ties diameter, width and thickness to that shape scalar.
 * Static helpers derive sample volume and the rectangular stress and strain factors from width,
 * thickness and length.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    using System;
    using System.Collections.Generic;

    using CalroVex.Common.DataExportSchema;
    using CalroVex.CommonComponents.General;
    using CalroVex.Common.PublicInterfaces;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.Variables;

    public abstract class SolidSample : GeometryWithMaterialFinishSolventTrap
    {
        /// <summary>
        /// Gap is an alias for Length, so gap reads and writes go to the length scalar, and
        /// GapDimensionId returns that same id.
        /// </summary>
        public override double Gap
        {
            get
            {
                lock (key)
                    return Length;
            }

            set
            {
                lock (key)
                    Length = value;
            }
        }

        /// <summary>
        /// Gap takes the lock and then Length takes it again on the same thread, which works
        /// because a C# lock is re-entrant.
        /// </summary>
        public double Length
        {
            get
            {
                lock (key)
                    return GetDimension(LengthDimension.ScalarId);
            }

            set
            {
                lock (key)
                    SetDimension(LengthDimension.ScalarId, value);
            }
        }

        /// <summary>
        /// Show flags are stored as 1 or 0 in a miscellaneous scalar. Any value that ValueZero does
        /// not treat as zero reads back as true.
        /// </summary>
        public bool ShowLength
        {
            get
            {
                lock (key)
                    return !RheologyGeometry.ValueZero(GetMiscellaneous(RheologyScalarIds.ShowLength));
            }

            set
            {
                lock (key)
                    SetMiscellaneous(RheologyScalarIds.ShowLength, value ? 1 : 0);
            }
        }

        public bool ShowThickness
        {
            get
            {
                lock (key)
                    return !RheologyGeometry.ValueZero(GetMiscellaneous(RheologyScalarIds.ShowThickness));
            }

            set
            {
                lock (key)
                    SetMiscellaneous(RheologyScalarIds.ShowThickness, value ? 1 : 0);
            }
        }

        public double Width
        {
            get
            {
                lock (key)
                    return GetDimension(WidthDimension.ScalarId);
            }

            set
            {
                lock (key)
                    SetDimension(WidthDimension.ScalarId, value);
            }
        }

        public double Thickness
        {
            get
            {
                lock (key)
                    return GetDimension(ThicknessDimension.ScalarId);
            }

            set
            {
                lock (key)
                    SetDimension(ThicknessDimension.ScalarId, value);
            }
        }

        public double Diameter
        {
            get
            {
                lock (key)
                    return GetDimension(DiameterDimension.ScalarId);
            }

            set
            {
                lock (key)
                    SetDimension(DiameterDimension.ScalarId, value);
            }
        }

        /// <summary>
        /// Rectangular is encoded as 0 and cylindrical as 1, so the getter treats any value
        /// ValueZero accepts as rectangular.
        /// </summary>
        public virtual bool IsRectangular
        {
            get { return RheologyGeometry.ValueZero(GetDimension(RectangularOrCylindricalDimension.ScalarId)); }
            set
            {
                // Setting the shape it already has returns early, so the scalar is not rewritten
                // and thickness visibility is not reset.
                if (IsRectangular == value)
                    return;

                SetDimension(RectangularOrCylindricalDimension.ScalarId, value ? 0 : 1);
                // Thickness is only shown for rectangular samples, so its visibility is refreshed
                // after every real shape change.
                SetShowThickness();
            }
        }

        /// <summary>
        /// Reports true whatever the dimensions are.
        /// </summary>
        public override bool FactorsVary
        {
            get
            {
                lock (key)
                    return true;
            }
        }

        public override Guid GapDimensionId
        {
            get { return LengthDimension.ScalarId; }
        }

        protected SolidSample()
        {
            SetDefaults();
        }

        /// <summary>
        /// Returns false for every id, so no value of this geometry is editable in a user-mode
        /// experiment.
        /// </summary>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return false;
        }

        /// <summary>
        /// Prefers a Gap entry when the bucket has one. Otherwise the bucket must hold a Length
        /// entry, and both are read through a SuperValue cast.
        /// </summary>
        protected double GetLengthFromDimensions(ScalarBucket dimensions)
        {
            return dimensions.Contains(RheologyScalarIds.Gap) ? ((SuperValue)dimensions[RheologyScalarIds.Gap]).GetDouble() : ((SuperValue)dimensions[LengthDimension.ScalarId]).GetDouble();
        }

        /// <summary>
        /// Example for a rectangle: width 0.01, thickness 0.002 and length 0.04 give 8e-7. For a
        /// cylinder, diameter 0.02 gives radius 0.01, so π × 1e-4 × 0.04 ≈ 1.257e-5.
        /// </summary>
        protected override double CalculateSampleVolume()
        {
            if (IsRectangular)
                return Thickness * Width * Length;

            // Cylindrical
            var radius = Diameter / 2.0;
            return Math.PI * radius * radius * Length;
        }

        /// <summary>
        /// Computes 3/(w·t²) scaled by A2A/B2A, where both corrections use the ratio t/w. Doubles
        /// do not throw, so zero inputs give infinity or NaN instead of an exception.
        /// </summary>
        protected static double CalculateShearStressFactor(double width, double thickness)
        {
            return 3.0 / (width * thickness * thickness) * (CalculateA2A(width, thickness) / CalculateB2A(width, thickness));
        }

        /// <summary>
        /// Example: t = 0.002, w = 0.01 and L = 0.04 give a ratio of 0.2 and cosh(7.854) ≈ 1288, so
        /// A2A ≈ 0.99937. The factor is then 0.05 × 0.99937 ≈ 0.04997.
        /// </summary>
        protected static double CalculateShearStrainFactor(double width, double thickness, double length)
        {
            return (thickness / length) * CalculateA2A(width, thickness);
        }

        /// <summary>
        /// As the thickness-to-width ratio shrinks, π/(2·ratio) grows, the cosh term vanishes, and
        /// A2A tends to 1.
        /// </summary>
        protected static double CalculateA2A(double width, double thickness)
        {
            var a2a = thickness / width;

            return (1 - (0.8105694691387022 / Math.Cosh(Math.PI / (2.0 * a2a))));
        }

        /// <summary>
        /// At a ratio of 1, tanh(π/2) ≈ 0.917, so B2A ≈ 1 − 0.627 × 0.917 ≈ 0.425, well below the
        /// value for thin sections.
        /// </summary>
        protected static double CalculateB2A(double width, double thickness)
        {
            // At a ratio of 0.1, tanh is about 1, so B2A ≈ 1 − 192 × 0.1 / 306.02 ≈ 0.937.
            var a2a = thickness / width;

            return 1 - 192d * a2a / 306.01968478528136d * Math.Tanh(Math.PI / (2.0 * a2a));
        }

        /// <summary>
        /// These static definitions are shared by every instance. The new keyword hides same-named
        /// base statics, so code that reaches them through the base type gets the base definitions
        /// instead.
        /// </summary>
        public new static GeometryParameterDefinition LengthDimension = new GeometryParameterDefinition(RheologyScalarIds.Length, 0, 0.1, 0.045, LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr);
        public new static GeometryParameterDefinition WidthDimension = new GeometryParameterDefinition(RheologyScalarIds.Width, 0, 0.05, 0.0125, LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr);
        public new static GeometryParameterDefinition ThicknessDimension = new GeometryParameterDefinition(RheologyScalarIds.Thickness, 0, 0.05, 0.00125, LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr);
        public new static GeometryParameterDefinition DiameterDimension = new GeometryParameterDefinition(RheologyScalarIds.Diameter, 0, 0.05, 0.025, LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr);
        public new static GeometryParameterDefinition RectangularOrCylindricalDimension = new GeometryParameterDefinition(RheologyScalarIds.GeometryRectangularOrCylindrical, 0, 1, 0);

        private void SetDefaults()
        {
            SetShowDefaults();
        }

        /// <summary>
        /// Shows length and sets thickness from the shape, then hides solvent trap, material,
        /// finish and disposable. It runs from the constructor and again after every base
        /// show-default reset.
        /// </summary>
        private void SetShowDefaults()
        {
            ShowLength = true;
            SetShowThickness();
            ShowSolventTrap = false;
            ShowMaterial = false;
            ShowSurfaceFinish = false;
            ShowDisposable = false;
        }

        protected void SetShowThickness()
        {
            ShowThickness = IsRectangular;
        }

        /// <summary>
        /// The base defaults are applied first and this class's settings second, so the
        /// solid-sample visibility choices win.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        /// <summary>
        /// The whole batch and the base handling run inside one transaction. A shape change resets
        /// show defaults before the base handler sees the events.
        /// </summary>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            using (var transaction = Transaction.On(this))
            {
                foreach (var singleEvent in e)
                {
                    // Entries that are not scalar-change events are skipped.
                    var scalarEvent = singleEvent as ScalarChangedInBucketEventArgs;
                    if (scalarEvent == null)
                        continue;

                    if (scalarEvent.Id == RectangularOrCylindricalDimension.ScalarId)
                        UpdateShowDefaults();
                }

                base.OnDimensionChanged(e);
            }
        }

        public override GapCheckType GapCheckType => GapCheckType.GapDefined;

        /// <summary>
        /// The shape, sample dimensions and backoff distance (captioned as loading gap) are
        /// inserted at index 0 of the base list, so they come first and keep this order.
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars {
            get {
                List<GeometryDimensionInformation> newDimensions = base.DimensionScalars;
                newDimensions.InsertRange(0, new List<GeometryDimensionInformation>
                    {
                        GeometryDimensionInformation.CreateString(RheologyScalarIds.GeometryRectangularOrCylindrical, Geometry.RectangularOrCylindrical),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, Geometry.Length),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width, Geometry.Width),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness, Geometry.Thickness),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Diameter, Geometry.Diameter),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Geometry.LoadingGap)
                    });

                return newDimensions;
            }
        }

        /// <summary>
        /// Diameter follows the shape scalar directly. Width and thickness use Invert, so they
        /// respond the opposite way, matching rectangular = 0.
        /// </summary>
        protected override List<OptionalParameter> AdditionalOptionalParameters {
            get {
                List<OptionalParameter> newOptionalParameters = base.AdditionalOptionalParameters;
                newOptionalParameters.InsertRange(0, new List<OptionalParameter>
                    {
                       new OptionalParameter() { ParameterId = RheologyScalarIds.Diameter, ShowParameterId = RheologyScalarIds.GeometryRectangularOrCylindrical},
                       new OptionalParameter() { ParameterId = RheologyScalarIds.Width, ShowParameterId = RheologyScalarIds.GeometryRectangularOrCylindrical, Invert = true},
                       new OptionalParameter() { ParameterId = RheologyScalarIds.Thickness, ShowParameterId = RheologyScalarIds.GeometryRectangularOrCylindrical, Invert = true}
                    });

                return newOptionalParameters;
            }

        }
    }
}
