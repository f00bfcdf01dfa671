/*
 * Models an ARES-G2 solid-sample fixture that holds either a rectangular film or a round fiber in
 * tension. The shape lives in two places kept in step: the geometry Type (FilmTension or
 * FiberTension) and a rectangular-or-cylindrical dimension holding 0 or 1. The IsRectangular
 * setter writes both, and OnDimensionChanged re-derives Type when that dimension changes directly.
 * CalculateFactors picks the film or fiber routine by the current shape, turns the sizes into
 * stress and strain constants, and records an invalid-geometry reason when a needed size is zero.
 */
using System;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    public class FilmFiberFixture : AresG2SolidSample
    {
        private const double DefaultLength = 0.03111;
        private const double DefaultWidth = 0.0125;
        private const double DefaultThickness = 0.0001;
        private const double DefaultDiameter = 0.00015;
        private const double RoundFiberTensionStrainConstant = 0.5;
        private const double ThinFilmTensionStrainConstant = 0.5;

        /// <summary>
        /// The constructor uses these five definitions to register limits, and SetDefaults uses
        /// them to build the default dimension bucket, so the shape flag is stored like any size.
        /// </summary>
        private static readonly GeometryParameterDefinition[] dims = new GeometryParameterDefinition[]
        {
            SolidSample.LengthDimension,
            SolidSample.WidthDimension,
            SolidSample.ThicknessDimension,
            SolidSample.DiameterDimension,
            SolidSample.RectangularOrCylindricalDimension
        };

        /// <summary>
        /// With no arguments the fixture is a rectangular film; Create and Clone both start from
        /// this path.
        /// </summary>
        public FilmFiberFixture() : this(true)
        {
        }

        public FilmFiberFixture(bool isRectangular)
        {
            base.InstrumentType = InstrumentType.AresG2;
            base.AddLimits(dims);
            // The shape is set after the defaults, because SetDefaults writes the shape flag's
            // rectangular default; SetDefaults writes all four sizes whichever shape is active.
            SetDefaults();
            IsRectangular = isRectangular;
        }

        public override bool IsRectangular
        {
            get
            {
                // Any Type other than FilmTension reads as not rectangular, so the getter depends
                // only on Type, never on the flag dimension.
                return base.Type == GeometryType.FilmTension;
            }
            set
            {
                // Returning early when the shape is unchanged avoids rewriting Type and the flag
                // dimension.
                if (IsRectangular == value)
                {
                    return;
                }
                if (value)
                {
                    base.Type = GeometryType.FilmTension;
                    // A flag of 0 means film and 1 means fiber, the same meaning
                    // OnDimensionChanged applies when the flag is edited directly.
                    base.SetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId, 0d);
                }
                else
                {
                    base.Type = GeometryType.FiberTension;
                    base.SetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId, 1d);
                }
            }
        }

        public static Icon Icon
        {
            get
            {
                return Resources.TensionFiber;
            }
        }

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

        protected override short ObjectTypeId
        {
            get
            {
                return 11040;
            }
        }

        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.FilmFiberFixtureType;
                }
            }
        }

        public static IGeometry Create()
        {
            return new FilmFiberFixture();
        }

        public override bool IsValueEditable(Guid guid)
        {
            return base.IsValueEditable(guid);
        }

        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            // No dimension is editable in user-mode experiments, whatever the id.
            return false;
        }

        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run, only the cross-section sizes of the active shape stay editable: width
            // and thickness for a film, diameter for a fiber; length and the shape flag are never
            // editable.
            if (IsRectangular)
            {
                return SolidSample.WidthDimension.ScalarId == guid || SolidSample.ThicknessDimension.ScalarId == guid;
            }
            return SolidSample.DiameterDimension.ScalarId == guid;
        }

        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            // The Type changes and the base handling run inside one transaction on this object.
            using (Transaction.On(this))
            {
                foreach (SingleEventArgs singleArgs in e)
                {
                    ScalarChangedInBucketEventArgs scalarArgs = singleArgs as ScalarChangedInBucketEventArgs;
                    if (scalarArgs != null && scalarArgs.Id == SolidSample.RectangularOrCylindricalDimension.ScalarId)
                    {
                        // Any flag value that ValueZero does not treat as zero means a fiber; for
                        // example, 1 gives FiberTension and 0 gives FilmTension. Only the flag's
                        // own change event re-derives Type.
                        bool isCylindrical = !RheologyGeometry.ValueZero(base.GetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId));
                        base.Type = isCylindrical ? GeometryType.FiberTension : GeometryType.FilmTension;
                    }
                }
                // The base handling runs after Type is updated, so it sees the new shape.
                base.OnDimensionChanged(e);
            }
        }

        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            return IsRectangular ? CalculateRectangularFactors(dimensions) : CalculateCylindricalFactors(dimensions);
        }

        protected ScalarBucket CalculateRectangularFactors(ScalarBucket dimensions)
        {
            double thickness = ((SuperValue)dimensions[SolidSample.ThicknessDimension.ScalarId]).GetDouble();
            double width = ((SuperValue)dimensions[SolidSample.WidthDimension.ScalarId]).GetDouble();
            int invalidReason = 0;
            ScalarBucket factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            double stressConstant = double.NaN;
            // With the default width 0.0125 and thickness 0.0001, the product is 1.25e-6, and the
            // stress constant is 0.53316 / 1.25e-6 = 426528.
            if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(thickness))
            {
                stressConstant = 0.53316 / (width * thickness);
            }
            else
            {
                // Width is checked first, so when both sizes are zero the width reason is
                // recorded. The stress constant stays NaN.
                invalidReason = RheologyGeometry.ValueZero(width) ? 7942 : 7943;
            }
            ((SuperValue)factors[RheologyScalarIds.StressConstant]).SetValue(stressConstant);
            ((SuperValue)factors[RheologyScalarIds.StrainConstant]).SetValue(ThinFilmTensionStrainConstant);
            ((SuperValue)factors[RheologyScalarIds.NormalForceFactor]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.FluidDensityFactor]).SetValue(0d);
            // A reason of 0 is written on success, so a valid recalculation clears any earlier
            // invalid reason.
            base.InvalidGeometryReason = invalidReason;
            return factors;
        }

        protected ScalarBucket CalculateCylindricalFactors(ScalarBucket dimensions)
        {
            // The formula uses the radius, which is half the stored diameter.
            double radius = ((SuperValue)dimensions[SolidSample.DiameterDimension.ScalarId]).GetDouble() / 2d;
            int invalidReason = 0;
            // This routine also writes the dielectric constant as NaN, which the rectangular
            // routine does not.
            ScalarBucket factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            double stressConstant;
            if (RheologyGeometry.ValueZero(radius))
            {
                stressConstant = double.NaN;
                invalidReason = 7938;
            }
            else
            {
                // With the default diameter 0.00015, the radius is 7.5e-5 and its square is
                // 5.625e-9, which gives a stress constant of about 3.017e7.
                stressConstant = 0.169711 / (radius * radius);
            }
            ((SuperValue)factors[RheologyScalarIds.StressConstant]).SetValue(stressConstant);
            ((SuperValue)factors[RheologyScalarIds.StrainConstant]).SetValue(RoundFiberTensionStrainConstant);
            ((SuperValue)factors[RheologyScalarIds.NormalForceFactor]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.DielectricConstant]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.FluidDensityFactor]).SetValue(0d);
            base.InvalidGeometryReason = invalidReason;
            return factors;
        }

        private void SetDefaults()
        {
            base.Name = Resources.FilmFiberFixtureType;
            base.Notes = string.Empty;
            // The bucket from CreateDefaultDimensions is applied and then disposed. The explicit
            // default sizes set next overwrite the values it produced.
            ScalarBucket defaultDimensions = base.CreateDefaultDimensions(dims);
            this.SetDimensions(defaultDimensions);
            defaultDimensions.Dispose();
            base.Length = DefaultLength;
            base.Width = DefaultWidth;
            base.Thickness = DefaultThickness;
            base.Diameter = DefaultDiameter;
            SetShowDefaults();
        }

        private void SetShowDefaults()
        {
            // Length and linear constants are hidden, while rotational constants and
            // thermal-compensation mode are shown.
            base.ShowLength = false;
            base.ShowLinearConstants = false;
            base.ShowRotationalConstants = true;
            base.ShowGeometryThermalCompMode = true;
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            // The base show defaults are applied first, and this fixture's settings then override
            // those four flags.
            SetShowDefaults();
        }

        public override object Clone()
        {
            lock (key)
            {
                // The copy is first built as a default rectangular fixture, and CopyFrom then
                // replaces its state with the source's state.
                FilmFiberFixture copy = new FilmFiberFixture();
                copy.CopyFrom(this);
                return copy;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // CheckParameter rejects a null argument and any object that is not a
                // FilmFiberFixture before the base copy runs.
                CheckParameter.ForNull(o, null);
                FilmFiberFixture source = o as FilmFiberFixture;
                CheckParameter.ForAsFailure(source, null);
                base.CopyFrom(source);
            }
        }

        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return Resources.FilmFiberFixtureNameFull;
            }
        }
    }
}
