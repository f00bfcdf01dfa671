using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.Properties;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// AR Solid Sample Rectangular implementation
    /// </summary>
    [Serializable]
    public class ArSolidSampleRectangular : ArSolidSample
    {
        /// <summary>
        /// Gets the object type id of this guy.  
        /// </summary>
        /// <value>The object type id.</value>
        protected override short ObjectTypeId => 10773;

        /// <summary>
        /// Gets the image for the type
        /// </summary>
        /// <value>The type image.</value>
        public static Icon Icon => Resources.solidSample_rectangular1;

        /// <summary>
        /// Gets the image for the type
        /// </summary>
        /// <value>The type image.</value>
        public override Icon TypeImage
        {
            get
            {
                lock (key)
                {
                    return Icon;
                }
            }
        }

        /// <summary>
        /// Gets the geometry type string
        /// </summary>
        /// <value>The type string.</value>
        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.SolidSampleRectangularType;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating if you allow BearingFrictionCalibration
        /// </summary>
        /// <value><c>true</c> if [allow calibrate bearing friction]; otherwise, <c>false</c>.</value>
        public override bool AllowCalibrateBearingFriction => false;

        /// <summary>
        /// Default length dimension for solid sample geometry - 25 millimeters.
        /// </summary>
        private const double DefaultLength = 0.025;

        /// <summary>
        /// Default width dimension for solid sample geometry - 10 millimeters.
        /// </summary>
        private const double DefaultWidth = 0.010;

        /// <summary>
        /// Default thickness dimension for solid sample geometry - 3.0 millimeters.
        /// </summary>
        private const double DefaultThickness = 0.003;

        /// <summary>
        /// Immutable dimensions definitions.
        /// </summary>
        private static readonly GeometryParameterDefinition[] LocalDimensions =
            {
                CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample.ThicknessDimension,
                CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample.WidthDimension,
                CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample.LengthDimension
            };

        /// <summary>
        /// Gets a value indicating if show spacer
        /// </summary>
        /// <value><c>true</c> if [show spacer]; otherwise, <c>false</c>.</value>
        public bool ShowSpacer
        {
            get => !GetMiscellaneousIsZero(ARScalarIds.ARShowGeometrySpacer);
            private set => SetMiscellaneous(ARScalarIds.ARShowGeometrySpacer, value ? 1.0 : 0.0);
        }

        /// <summary>
        /// Gets the clamp face
        /// </summary>
        /// <value>The clamp face.</value>
        public double ClampFace
        {
            get => GetMiscellaneous(ARScalarIds.ARGeometryClampFace);
            private set => SetMiscellaneous(ARScalarIds.ARGeometryClampFace, value);
        }

        /// <summary>
        /// Gets the spacer
        /// </summary>
        /// <value>The spacer.</value>
        public double Spacer
        {
            get => GetMiscellaneous(ARScalarIds.ARGeometrySpacer);
            private set => SetMiscellaneous(ARScalarIds.ARGeometrySpacer, value);
        }

        /// <summary>
        /// Gets the clamp face dimension.
        /// </summary>
        /// <value>The clamp face dimension.</value>
        public static GeometryParameterDefinition ClampFaceDimension => LocalClampFaceDimension;

        /// <summary>
        /// Gets the spacer dimension.
        /// </summary>
        /// <value>The spacer dimension.</value>
        public static GeometryParameterDefinition SpacerDimension => LocalSpacerDimension;

        /// <summary>
        /// Gets the show spacer dimension.
        /// </summary>
        /// <value>The show spacer dimension.</value>
        public static GeometryParameterDefinition ShowSpacerDimension => LocalShowSpacerDimension;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArSolidSampleRectangular"/> class.
        /// </summary>
        public ArSolidSampleRectangular()
        {
            // Limits for the three dimensions must be registered before SetDefaults, because
            // SetDefaults writes those dimensions and then derives the spacer settings from
            // Thickness.
            Type = GeometryType.SolidSampleRectangular;
            AddLimits(LocalDimensions);
            SetDefaults();
        }

        /// <summary>
        /// Creates a new ArSolidSampleRectangular with the specified type.
        /// </summary>
        /// <param name="type">The geometry type to create.</param>
        /// <returns>Instance of new geometry.</returns>
        public static IGeometry Create(GeometryType type)
        {
            // The type argument is ignored; this factory always builds a rectangular solid sample.
            return new ArSolidSampleRectangular();
        }

        /// <summary>
        /// Update the corrected shear stress, shear strain, and fluid density factor, if
        /// applicable.
        /// </summary>
        /// <param name="dimensionsToUse">All required geometry dimensions</param>
        /// <returns>Bucket of new factors</returns>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensionsToUse)
        {
            // All three dimensions must be present in the bucket as SuperValue entries, or the
            // lookup and cast here fail before any factor is computed.
            double thickness = ((SuperValue)(dimensionsToUse[CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample.ThicknessDimension.ScalarId])).GetDouble();
            double width = ((SuperValue)(dimensionsToUse[CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample.WidthDimension.ScalarId])).GetDouble();
            double length = ((SuperValue)(dimensionsToUse[CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample.LengthDimension.ScalarId])).GetDouble();

            // Strain Calculation Factor - Calculate using both the width and the length to determine
            // the time constants.
            var factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            // The strain factor uses the length as well as width and thickness, while the stress
            // factor below uses only width and thickness.
            factors[RheologyScalarIds.StrainConstant].SetValue(SolidSample.CalculateShearStrainFactor(width, thickness, length));
            factors[RheologyScalarIds.StressConstant].SetValue(SolidSample.CalculateShearStressFactor(width, thickness));
            // With the defaults (width 0.010, thickness 0.003, length 0.025) this gives 0.003 ×
            // 0.010 × 0.025 × (0.000009 + 0.0001) / 24 = 7.5e-7 × 1.09e-4 / 24 ≈ 3.406e-12.
            factors[RheologyScalarIds.FluidDensityFactor].SetValue(CalculateFluidDensityFactor(width, thickness, length));

            return factors;
        }
        /// <summary>
        /// Immutable clamp face.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalClampFaceDimension =
            new GeometryParameterDefinition(ARScalarIds.ARGeometryClampFace, 0.0, 0, 0);

        /// <summary>
        /// Immutable spacer.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalSpacerDimension =
            new GeometryParameterDefinition(ARScalarIds.ARGeometrySpacer, 0.0, 0, 0);
        /// <summary>
        /// Immutable show spacer.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalShowSpacerDimension =
            new GeometryParameterDefinition(ARScalarIds.ARShowGeometrySpacer, 0.0, 0, 0);
        /// <summary>
        /// Sets the default values for the geometry
        /// </summary>
        private void SetDefaults()
        {
            Name = Resources.SolidSampleRectangularType;
            Notes = string.Empty;
            // Dimensions here are in metres (25 mm is stored as 0.025), so this backoff distance
            // is 55 mm on the same scale.
            BackoffDistance = 0.055;

            // default dimensions
            var defaultDimensions = CreateDefaultDimensions(LocalDimensions);
            // Applying the generic defaults first gives every dimension a value. The typed setters
            // below then overwrite length, thickness and width with this geometry's own defaults.
            SetDimensions(defaultDimensions);
            // The default bucket is released as soon as it has been applied and is not used after
            // this point.
            defaultDimensions.Dispose();

            Length = DefaultLength;
            Thickness = DefaultThickness;
            Width = DefaultWidth;

            // The spacer settings are recalculated explicitly so they match the default thickness.
            // The constructor has no dimension-changed path that would do this.
            CalculateSpacerSettings();
        }
        /// <summary>
        /// Informally describes what the geometry is.  This may be a default name
        /// that can be part of the Name property for a geometry.  This method
        /// is virtual because each geometry specialization must identify itself
        /// properly.
        /// </summary>
        /// <param name="variablesHandler">The variables handler.</param>
        /// <param name="preferences">The preferences.</param>
        /// <returns>String representationally describing this geometry.</returns>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.SolidSampleRectangularNameFull, SerialNumberText);
            }
        }
        /// <summary>
        /// One row of the spacer table: the largest sample thickness the row covers, with the clamp
        /// face and spacer to use for it, all in metres.
        /// </summary>
        private struct SolidSampleSettings
        {
            private readonly double _thickness;

            public SolidSampleSettings(double thickness, double clampFace, double spacer)
            {
                _thickness = thickness;
                ClampFace = clampFace;
                Spacer = spacer;
            }

            public double Thickness => _thickness;

            public double ClampFace { get; }

            public double Spacer { get; }
        }

        /// <summary>
        /// Specifies which geometry scalars may be edited in CTA applications.
        /// </summary>
        /// <returns>True if the scalar is editable in applications.</returns>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run only width and thickness can be edited, plus whatever the AR helper
            // allows. Length is not editable here even though it feeds the strain and fluid
            // density factors.
            return GeometryArHelper.IsValueEditableAfterRun(guid)
                   || CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample.WidthDimension.ScalarId == guid
                   || CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample.ThicknessDimension.ScalarId == guid;
        }

        /// <summary>
        /// Called when [dimension changed].
        /// </summary>
        /// <param name="e">The <see cref="MultipleEventArgs"/> instance containing the event data.</param>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            // The transaction groups the spacer changes with the base handling, so listeners see a
            // single change rather than one per scalar.
            using (Transaction.On(this))
            {
                foreach (var single in e)
                {
                    var args = single as ScalarChangedInBucketEventArgs;
                    if (args != null)
                    {
                        // Only a thickness change affects the clamp face and spacer; width and
                        // length changes go straight to the base handling.
                        if (args.Id == CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample.ThicknessDimension.ScalarId)
                        {
                            CalculateSpacerSettings();
                        }
                    }
                }
                // The base call comes after the spacer settings are updated, so base handling sees
                // clamp face and spacer values that already match the new thickness.
                base.OnDimensionChanged(e);
            }
        }

        /// <summary>
        /// Updates the scalars.
        /// </summary>
        protected override void UpdateScalars()
        {
            // The spacer settings are recalculated only if one of the three scalars is missing
            // from the pool. When all three are present, the stored values are kept as they are.
            if (!ScalarPool.ContainsScalar(ShowSpacerDimension.ScalarId) ||
                !ScalarPool.ContainsScalar(SpacerDimension.ScalarId) ||
                !ScalarPool.ContainsScalar(ClampFaceDimension.ScalarId))
            {
                // A thickness outside the supported range still sets ShowSpacer to false here,
                // which creates that scalar even when no clamp or spacer row is chosen.
                CalculateSpacerSettings();
            }
        }

        /// <summary>
        /// Spacer settings from manufacturing
        /// Do not change the settings without approval from manufacturing.
        /// This was a carefully considered settings.
        /// </summary>
        private static readonly SolidSampleSettings[] SpacerSettings = 
            {
                new SolidSampleSettings(0.0007, 0.0055, 0.00025),  // 0.70mm
                new SolidSampleSettings(0.0010, 0.0055, 0), // 1.00mm
                new SolidSampleSettings(0.0012, 0.0045, 0.001), // 1.20mm
                new SolidSampleSettings(0.0017, 0.0045, 0.00075), // 1.70mm
                new SolidSampleSettings(0.0022, 0.0045, 0.0005), // 2.20mm
                new SolidSampleSettings(0.0027, 0.0045, 0.00025), // 2.70mm
                new SolidSampleSettings(0.0030, 0.0045, 0), // 3.00mm
                new SolidSampleSettings(0.0032, 0.0035, 0.001), // 3.20mm
                new SolidSampleSettings(0.0037, 0.0035, 0.00075), // 3.70mm
                new SolidSampleSettings(0.0042, 0.0035, 0.0005), // 4.20mm
                new SolidSampleSettings(0.0047, 0.0035, 0.00025), // 4.70mm
                new SolidSampleSettings(0.0050, 0.0035, 0), // 5.00mm
            };


        /// <summary>
        /// Determine settings based on thickness
        /// </summary>
        private void CalculateSpacerSettings()
        {
            double thickness = Thickness;

            // if we can't show, clear this out so that we don't display.
            if (thickness >= 0.0005 && thickness <= 0.005)
            {
                // the epsilon value here was really, really small.  let's toss some rounding at it
                if (thickness <= 0.001)
                {
                    thickness = Math.Round(thickness * 20000) / 20000;
                }
                else
                {
                    // Rounding to 0.1 mm removes floating-point noise so the value compares equal
                    // to a table row. For example, 0.00170000001 becomes 0.0017 and picks the 1.70
                    // mm row instead of falling through to the 2.20 mm row.
                    thickness = Math.Round(thickness * 10000) / 10000;
                }

                // This scan depends on SpacerSettings being sorted by ascending thickness. The
                // first row whose thickness is at least the sample's thickness wins. For example,
                // 1.5 mm picks the 1.70 mm row: clamp face 4.5 mm, spacer 0.75 mm. Because
                // thickness is capped at 5.0 mm above and the last row is 5.00 mm, a row is always
                // found.
                for (short lp = 0; lp < SpacerSettings.Length; lp++)
                {
                    // Any thickness from 0.5 mm up to 0.7 mm falls on the first row (0.70 mm).
                    if (thickness <= SpacerSettings[lp].Thickness)
                    {
                        ClampFace = SpacerSettings[lp].ClampFace;
                        Spacer = SpacerSettings[lp].Spacer;
                        break;
                    }
                }

                // ShowSpacer is set after the table lookup, so the flag is turned on only once
                // ClampFace and Spacer have been assigned.
                ShowSpacer = true;
            }
            else
            {
                ShowSpacer = false;
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Called when the geometry needs to create a copy of the geometry.  This copy should not store 
        /// the Id related to the original, so that any new geometry that is created
        /// from this clone will be completely recreated, and will have its own Id.  This method
        /// can call CopyFrom to copy the data members, but should also then set the new members
        /// instance Id to the new instances Id.
        /// </summary>
        /// <returns>The new ArSolidSampleRectangular instance.</returns>
        public override object Clone()
        {
            var result = new ArSolidSampleRectangular();
            // The new instance first runs its own constructor defaults, then CopyFrom overwrites
            // them with this geometry's data.
            result.CopyFrom(this);
            return result;
        }

        /// <summary>
        /// Called when one geometry needs to copy itself based on the specified IGeometry.
        /// </summary>
        /// <param name="o">Where to copy from.</param>
        public override void CopyFrom(object o)
        {
            // A null argument is rejected before the type check.
            CheckParameter.ForNull(o, null);

            var otherGeometry = o as ArSolidSampleRectangular;
            // Only another ArSolidSampleRectangular is accepted; any other geometry type fails
            // this check.
            CheckParameter.ForAsFailure(otherGeometry, null);

            // Base data is copied first; the DHR data is copied afterwards from the same source.
            base.CopyFrom(otherGeometry);

            // Copy the data members
            GeometryArHelper.CopyDhrDataFrom(otherGeometry, this);
        }

        #endregion

        #region IGeometry Members

        /// <summary>
        /// Callback used to retrieve all possible dimensions supported by a geometry.
        /// </summary>
        /// <returns>The collection of dimension definitions.</returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            // This wraps the shared static array in a new read-only view, so callers cannot change
            // the dimension list through it.
            return new ReadOnlyCollection<GeometryParameterDefinition>(LocalDimensions);
        }

        #endregion
        /// <summary>
        /// Calculates the fluid density factor from dimensions.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="thickness">The thickness.</param>
        /// <param name="length">The length.</param>
        /// <returns>The outcome of the calculation.</returns>
        protected static double CalculateFluidDensityFactor(double width, double thickness, double length)
        {
            // Fluid density factor = t·w·l·(t² + w²) / 24, with t, w and l in metres.
            return (thickness * width * length * ((thickness * thickness) + (width * width))) / 24.0d;
        }
    }
}
