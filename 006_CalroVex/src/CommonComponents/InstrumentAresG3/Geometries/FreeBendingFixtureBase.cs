/*
 * Computes the geometry factors for a rectangular bar in a free-bending fixture, and leaves the
 * bending-mode details to subclasses through three abstract hooks: effective thickness, strain
 * multiplier and stress multiplier. Length, width, thickness, frame type and clamp type all live
 * in the inherited dimension store as doubles, and the enum properties cast them back. The static
 * FrameSizes and ClampSizes tables turn those enum indices into metres. CalculateFactors reads a
 * dimensions bucket, fills a new factor bucket and records why the geometry is invalid.
 * UpdateClampType and UpdateClampSize keep the clamp size and clamp type scalars in step, and
 * subclasses call them when either one changes.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.Common.InstrumentAres;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Utils;
using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    public abstract class FreeBendingFixtureBase : AresG3SolidSample, IGeometryConstantsShowAresG3
    {
        // Dimension IDs:
        private const int lengthID = 2;
        /// <summary>
        /// Positions inside the float array used by FromArray and ToArray; thickness is slot 0,
        /// width slot 1 and length slot 2.
        /// </summary>
        private const int widthID = 1;
        private const int thicknessID = 0;

        // default values:
        private const double DefaultLength = 45.0 / 1000.0;
        /// <summary>
        /// Defaults are in metres: a 45 mm long, 12.5 mm wide, 0.1 mm thick bar.
        /// </summary>
        private const double DefaultWidth = 12.5 / 1000.0;
        private const double DefaultThickness = 0.0001;

        public static GeometryParameterDefinition FrameTypeDimension = new GeometryParameterDefinition(TartScalarIds.FreeBendingFrame, 0.0, 3.0, 1);
        public static GeometryParameterDefinition ClampTypeDimension = new GeometryParameterDefinition(TartScalarIds.FreeBendingClamp, 0.0, 0.0, 0);
        public static GeometryParameterDefinition ClampSizeDimension = new GeometryParameterDefinition(TartScalarIds.FreeBendingClampSize, 0.0, Double.MaxValue, 0.0);

        /// <summary>
        /// Indexed by the integer value of FrameType. Entry 0 is never returned, because FrameSize
        /// only accepts indices 1 to 3.
        /// </summary>
        private static readonly double[] FrameSizes = new double[] { 0.0, 0.010, 0.025, 0.040 };
        /// <summary>
        /// Holds a single entry, so clamp type index 0 is the only one that maps to a size (6 mm).
        /// </summary>
        private static readonly double[] ClampSizes = new double[] { 0.006 };

        /// <summary>
        /// Subclasses return the thickness that the shear correction in CalculateShearFactor uses.
        /// </summary>
        protected abstract double GetEffectiveThickness(double thickness);

        /// <summary>
        /// Numerator multiplier for the linear strain constant in CalculateFactors.
        /// </summary>
        protected abstract double GetStrainConstantMultiplier();

        /// <summary>
        /// Numerator multiplier for the linear stress constant in CalculateFactors.
        /// </summary>
        protected abstract double GetStressConstantMultiplier();

        public override bool FactorsVary
        {
            get
            {
                lock (key) 
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns Guid.Empty, so these fixtures report no gap dimension.
        /// </summary>
        public override Guid GapDimensionId
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Stored as a double in the dimension store, and the getter casts it back to the enum.
        /// </summary>
        public FreeBendingFrameType FrameType
        {
            get
            {
                lock (key)
                {
                    return (FreeBendingFrameType)GetDimension(FrameTypeDimension.ScalarId);
                }
            }
            set
            {
                lock (key) 
                {
                    SetDimension(FrameTypeDimension.ScalarId, (double)value);
                }
            }
        }

        public FreeBendingClampType ClampType
        {
            get
            {
                lock (key)
                {
                    return (FreeBendingClampType)GetDimension(ClampTypeDimension.ScalarId);
                }
            }
            set
            {
                lock (key) 
                {
                    SetDimension(ClampTypeDimension.ScalarId, (double)value);
                }
            }
        }

        /// <summary>
        /// Kept as a miscellaneous value; the getter returns true for any value that ValueZero does
        /// not treat as zero.
        /// </summary>
        public bool ShowOrientationAngle
        {
            get
            {
                lock (key)
                {
                    return !RheologyGeometry.ValueZero(GetMiscellaneous(RheologyScalarIds.ShowGeometryOrientationAngle));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowGeometryOrientationAngle, value);
                }
            }
        }

        /// <summary>
        /// Kept in the factor store, not among the dimensions.
        /// </summary>
        public double OrientationAngle
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.GeometryOrientationAngle);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.GeometryOrientationAngle, value);
                }
            }
        }

        #region Overrides of AresG3SolidSample

        /// <summary>
        /// Converts FrameType into metres through FrameSizes. For example, index 2 gives 0.025,
        /// while index 0 or any value outside 1 to 3 gives 0.0.
        /// </summary>
        public double FrameSize
        {
            get
            {
                double size = 0.0;
                if ((int)FrameType > 0 && (int)FrameType < FrameSizes.Length)
                {
                    size = FrameSizes[(int)FrameType];
                }

                return size;
            }
        }

        /// <summary>
        /// Converts ClampType into metres. Index 0 gives 0.006, and any other index gives 0.0.
        /// </summary>
        public double ClampSize
        {
            get
            {
                double size = 0.0;
                if ((int)ClampType >= 0 && (int)ClampType < ClampSizes.Length)
                {
                    size = ClampSizes[(int)ClampType];
                }

                return size;
            }
        }

        /// <summary>
        /// The array holds millimetres and the properties hold metres. For example, fg[2] = 45
        /// gives Length = 0.045.
        /// </summary>
        public override void FromArray(float[] fg)
        {
            lock (key)
            {
                Length = fg[lengthID] * 0.001;
                Width = fg[widthID] * 0.001;
                Thickness = fg[thicknessID] * 0.001;
            }
        }

        /// <summary>
        /// Reverse of FromArray: metres are scaled back to millimetres and narrowed to float.
        /// </summary>
        public override void ToArray(float[] fg)
        {
            lock (key)
            {
                fg[lengthID] = (float)(Length * 1000.0);
                fg[widthID] = (float)(Width * 1000.0);
                fg[thicknessID] = (float)(Thickness * 1000.0);
            }
        }

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// InstrumentType must be set before SetDefaults, because SetDefaults uses it to choose
        /// between showing the orientation angle and showing compliance.
        /// </summary>
        protected FreeBendingFixtureBase()
        {
            InstrumentType = GeometryAresG3Helper.GetInstrumentType(MainApp.App);
            SetDefaults();
        }

        #endregion

        #region Overrides of AresG3SolidSample

        /// <summary>
        /// The strain constant is M·t/(S·L²) and the stress constant is M'·L/(w·t²), where L comes
        /// from GetLengthFromDimensions and S from CalculateShearFactor. For example, with M' = 6,
        /// L = 0.02, w = 0.01 and t = 0.001, the stress constant is 0.12/1e-8 = 1.2e7. A constant
        /// whose inputs include a zero stays NaN.
        /// </summary>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            var thickness = ((SuperValue)dimensions[ThicknessDimension.ScalarId]).GetDouble();
            var width = ((SuperValue)dimensions[WidthDimension.ScalarId]).GetDouble();
            var effectiveLength = GetLengthFromDimensions(dimensions);
            var area = thickness * width;

            // if valid, calculate the shear factor and the constants.
            var invalidGeometryReason = 0;
            var factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            var strainConstant = Double.NaN;
            var stressConstant = Double.NaN;

            // Length and thickness both appear in the strain denominator, so the strain constant
            // is computed only when both are nonzero.
            if (!RheologyGeometry.ValueZero(effectiveLength) && !RheologyGeometry.ValueZero(thickness))
            {
                var shearFactor = CalculateShearFactor(thickness, effectiveLength);
                strainConstant = GetStrainConstantMultiplier() * thickness / (shearFactor * effectiveLength * effectiveLength);
            }
            else 
            {
                // A zero length takes precedence (7941); otherwise thickness is the zero value
                // (7943).
                invalidGeometryReason = RheologyGeometry.ValueZero(effectiveLength)
                                            ? 7941
                                            : 7943;
            }

            ((SuperValue)factors[RheologyScalarIds.LinearStrainConstant]).SetValue(strainConstant);

            // The stress denominator needs a nonzero width and thickness.
            if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(thickness))
            {
                stressConstant = GetStressConstantMultiplier() * effectiveLength / (width * thickness * thickness);
            }
            else if (invalidGeometryReason == 0)
            {
                // This only runs when the strain check found no fault. Here a zero width gives
                // 7942 and a zero thickness gives 7943, so the first fault found, in the order
                // length, thickness, width, is the one reported.
                invalidGeometryReason = RheologyGeometry.ValueZero(width) ? 7942 : 7943;
            }

            ((SuperValue)factors[RheologyScalarIds.LinearStressConstant]).SetValue(stressConstant);

            // blank all the non linear properties.
            ((SuperValue)factors[RheologyScalarIds.StressConstant]).SetValue(Double.NaN);
            ((SuperValue)factors[RheologyScalarIds.StrainConstant]).SetValue(Double.NaN);
            ((SuperValue)factors[RheologyScalarIds.NormalForceFactor]).SetValue(Double.NaN);

            // fluid density factors
            ((SuperValue)factors[RheologyScalarIds.FluidDensityFactor]).SetValue(CalculateFluidDensityFactor(width, thickness, effectiveLength));
            ((SuperValue)factors[RheologyScalarIds.DielectricConstant]).SetValue(GeometryAresG3Helper.CalculateDielectricConstant(area, effectiveLength));

            // Zero means the geometry is valid.
            InvalidGeometryReason = invalidGeometryReason;

            return factors;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns t·w·L·(t² + w²)/24. With the defaults (w = 0.0125, t = 0.0001, L = 0.045) this
        /// is about 3.66e-13.
        /// </summary>
        protected double CalculateFluidDensityFactor(double width, double thickness, double length)
        {
            return thickness * width * length * (thickness * thickness + width * width) / 24.0;
        }

        /// <summary>
        /// Shear correction 1 + 0.6·(1+ν)·4·te²/L². For example, ν = 0.5, te = 0.001 and L = 0.02
        /// give 1 + 3.6·0.0025 = 1.009. CalculateFactors calls this only after it has checked that
        /// L is nonzero.
        /// </summary>
        private double CalculateShearFactor(double thickness, double length)
        {
            double effectiveThickness = GetEffectiveThickness(thickness);

            return 1.0 + 0.6 * (1.0 + PoissonsRatio) * 4.0 * effectiveThickness * effectiveThickness / (length * length);
        }

        /// <summary>
        /// Fills in dimensions, frame and clamp types, visibility flags and the RSA scalars, then
        /// applies the show defaults last.
        /// </summary>
        private void SetDefaults()
        {
            Length = DefaultLength;
            Width = DefaultWidth;
            Thickness = DefaultThickness;

            FrameType = FreeBendingFrameType.Size25;
            ClampType = FreeBendingClampType.Size6;

            // On the instruments this helper accepts, the orientation angle is shown and
            // compliance is hidden; on all others it is the reverse.
            var showOrientation = TartInstrumentHelper.IsAresInstrumentType(InstrumentType);
            ShowOrientationAngle = showOrientation;
            ShowCompliance = !showOrientation;
            OrientationAngle = 0.0;

            GeometryAresG3Helper.AddRSAGeometryScalars(this);

            SetShowDefaults();
        }

        /// <summary>
        /// Shared by the constructor path and UpdateShowDefaults, so that both apply the same RSA
        /// visibility settings.
        /// </summary>
        protected void SetShowDefaults()
        {
            GeometryAresG3Helper.SetRSAShowDefaults(this, false, true);
        }

        /// <summary>
        /// The base defaults run first, and the RSA settings then override them.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        #endregion

        /// <summary>
        /// Snaps the stored clamp size to the nearest ClampSizes entry and sets ClampType to its
        /// index. For example, 0.0075 becomes 0.006 with type 0.
        /// </summary>
        protected void UpdateClampType()
        {
            var clampSize = GetDimension(ClampSizeDimension.ScalarId);
            var closestOffset = -1.0;
            var closestIndex = -1;

            for (int i = 0; i < ClampSizes.Length; i++)
            {
                var offset = Math.Abs(clampSize - ClampSizes[i]);
                if (closestIndex < 0 || offset < closestOffset)
                {
                    closestIndex = i;
                    closestOffset = offset;
                }
            }

            // This can only happen if ClampSizes is empty; index 0 is then used.
            if (closestIndex < 0)
            {
                closestIndex = 0;
            }

            SetDimension(ClampSizeDimension.ScalarId, ClampSizes[closestIndex]);
            ClampType = (FreeBendingClampType)closestIndex;
        }

        /// <summary>
        /// The opposite direction to UpdateClampType: it writes the table size for the current
        /// ClampType, and does nothing if the index is outside the table.
        /// </summary>
        protected void UpdateClampSize()
        {
            var type = (int)ClampType;
            if (type >= 0 && type < ClampSizes.Length)
            {
                SetDimension(ClampSizeDimension.ScalarId, ClampSizes[type]);
            }
        }

        #region Overrides of RheologyGeometry

        protected override IGeometryPage GetConstantsPage()
        {
            return new RSAG3ConstantsPage();
        }

        /// <summary>
        /// Also allows the orientation angle, which sits in the factor store, to be edited.
        /// </summary>
        public override bool IsValueEditable(Guid guid)
        {
            return base.IsValueEditable(guid) || guid == RheologyScalarIds.GeometryOrientationAngle;
        }

        /// <summary>
        /// The dielectric constant is produced by CalculateFactors, so it counts as calculated.
        /// </summary>
        public override bool IsCalculated(Guid scalarId)
        {
            return base.IsCalculated(scalarId) || scalarId == RheologyScalarIds.DielectricConstant;
        }

        /// <summary>
        /// Export list of the four numeric dimensions; subclasses put their own entries in front of
        /// it.
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                var dimensions = new List<GeometryDimensionInformation>
                {
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, Common.DataExportSchema.Geometry.Length),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width, Common.DataExportSchema.Geometry.Width),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness, Common.DataExportSchema.Geometry.Thickness),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Common.DataExportSchema.Geometry.LoadingGap),
                };
                return dimensions;
            }
        }

        #endregion
    }
}
