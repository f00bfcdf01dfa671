using System;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using static CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Holds information related to the Film and Fiber Fixture. Derivative of AresG3Solid sample.
    /// </summary>
    public class FilmFiberFixture : AresG3SolidSample
    {
        #region Default values

        //All in SI
        private const double DefaultLength = 0.03111;
        private const double DefaultWidth = 0.0125;
        private const double DefaultThickness = 0.0001;
        private const double DefaultDiameter = 0.00015;

        /// <summary>
        /// Constant used in the calculation of Tension Round Fiber geometry strain.
        /// </summary>
        private const double RoundFiberTensionStrainConstant = 0.5;

        /// <summary>
        /// Constant used in the calculation of Tension Thin Film geometry strain.
        /// </summary>
        private const double ThinFilmTensionStrainConstant = 0.5;

        #endregion Default values

        #region IGeometry Implementation
        /// <summary>
        /// Gets or sets a value indicating whether values are rectangular or cylindrical.
        /// When this value is changed, the type is changed to <see cref="GeometryType.FilmFiberRectangle"/> or <see cref="GeometryType.FilmFiberRound"/>.
        /// </summary>
        public override bool IsRectangular
        {
            get { return Type == GeometryType.FilmFiberRectangle; }
            set
            {
                // Setting the same value does nothing, so the shape scalar is written only on a
                // real change. This also avoids re-entering OnDimensionChanged.
                if (IsRectangular != value)
                {
                    if (value)
                    {
                        Type = GeometryType.FilmFiberRectangle;
                        // The shape scalar mirrors Type: 0.0 means rectangle and 1.0 means round.
                        // OnDimensionChanged reads it back with a zero test, so the two must stay
                        // in step.
                        SetDimension(RectangularOrCylindricalDimension.ScalarId, 0.0);
                    }
                    else
                    {
                        Type = GeometryType.FilmFiberRound;
                        SetDimension(RectangularOrCylindricalDimension.ScalarId, 1.0);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the appropriate Icon resource from Resource file.
        /// </summary>
        public static System.Drawing.Icon Icon
        {
            get
            {
                return Resources.TensionFiber;
            }
        }

        /// <summary>
        /// Gets the appropriate Icon resource from Resource file.
        /// </summary>
        public override System.Drawing.Icon TypeImage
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
        /// Determines whether or not a dimension is editable.
        /// </summary>
        /// <param name="guid">The id of the scalar representing the dimension of interest.</param>
        /// <returns>True if editable; otherwise false.</returns>
        public override bool IsValueEditable(Guid guid)
        {
            bool isEditable = base.IsValueEditable(guid);
            return isEditable;
        }

        /// <summary>
        /// Determines whether or not a dimension is editable while in user mode.
        /// </summary>
        /// <param name="guid">The id of the scalar representing the dimension of interest.</param>
        /// <returns>True if editable in user mode for experiment setup; otherwise false.</returns>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            // No dimension of this fixture can be edited in user mode during experiment setup.
            return false;
        }

        /// <summary>
        /// Determines whether or not a dimension is editable after the experiment has been stopped.
        /// Width and thickness are editable when rectangular; diameter is editable when cylindrical.
        /// </summary>
        /// <param name="guid">The id of the scalar representing the dimension of interest.</param>
        /// <returns>True if editable after stopping; otherwise false.</returns>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            if (IsRectangular)
            {
                // Only the dimensions that enter the current shape's stress factor can be edited
                // after a run. Length and the shape scalar never can.
                return (WidthDimension.ScalarId == guid || ThicknessDimension.ScalarId == guid);
            }
            else
            {
                return (DiameterDimension.ScalarId == guid);
            }
        }

        /// <summary>
        /// Called when a dimension has changed.
        /// </summary>
        /// <param name="e">Reason of the change.</param>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            // The Type change and the base handling run inside one transaction, so listeners see
            // the shape and the recalculated dimensions together.
            using (Transaction.On(this))
            {
                foreach (SingleEventArgs se in e)
                {
                    ScalarChangedInBucketEventArgs scbe = se as ScalarChangedInBucketEventArgs;
                    if (scbe != null)
                    {
                        // The shape scalar is the stored form of IsRectangular: zero means
                        // rectangle, anything else means round. Type follows it when the shape
                        // scalar is edited directly or loaded, and not only through the property.
                        if (scbe.Id == RectangularOrCylindricalDimension.ScalarId)
                        {
                            Type =
                                RheologyGeometry.ValueZero(
                                    GetDimension(RectangularOrCylindricalDimension.ScalarId)) ?
                                GeometryType.FilmFiberRectangle : GeometryType.FilmFiberRound;
                        }
                    }
                }

                // The base handler runs after Type is set, so any recalculation it triggers sees
                // the new shape.
                base.OnDimensionChanged(e);
            }
        }
        #endregion

        #region IRheologyGeometry Implementation

        #region Creators

        private static readonly GeometryParameterDefinition[] dims =
            {
                LengthDimension,
                WidthDimension,
                ThicknessDimension,
                DiameterDimension,
                RectangularOrCylindricalDimension
            };

        /// <summary>
        /// The id of the Film/Fiber Fixture.
        /// </summary>
        protected override short ObjectTypeId
        {
            get { return 11040; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FilmFiberFixture() : this(true)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="isRectangular">True if rectangular; false if cylindrical</param>
        public FilmFiberFixture(bool isRectangular)
        {
            InstrumentType = InstrumentType.AresG3;

            // Limits must be registered before SetDefaults writes the dimensions and before
            // IsRectangular writes the shape scalar.
            AddLimits(dims);
            // The shape is set after the defaults, because SetDefaults writes the shape scalar's
            // rectangular default; so the shape chosen in the constructor survives.
            SetDefaults();
            IsRectangular = isRectangular;
        }

        /// <summary>
        /// Static constructor for a FilmFiberFixture.
        /// </summary>
        public static IGeometry Create()
        {
            return new FilmFiberFixture();
        }

        #endregion Creators

        /// <summary>
        /// Calculates the factors based on the specified dimensions.
        /// </summary>
        /// <param name="dimensions">The dimension to calculate the factors with.</param>
        /// <returns>The factors resulting from the given dimensions.</returns>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            // The current shape decides which dimensions matter. Width and thickness are ignored
            // for round samples, and diameter is ignored for flat ones.
            return
                IsRectangular
                ? CalculateRectangularFactors(dimensions)
                : CalculateCylindricalFactors(dimensions);
        }

        /// <summary>
        /// Calculates the rectangular factors based on the dimensions given.
        /// </summary>
        /// <param name="dimensions">The dimension to calculate the factors with.</param>
        /// <returns>The factors resulting from the given dimensions.</returns>
        protected ScalarBucket CalculateRectangularFactors(ScalarBucket dimensions)
        {
            #region Initialization

            double thickness = ((SuperValue)dimensions[ThicknessDimension.ScalarId]).GetDouble();
            double width = ((SuperValue)dimensions[WidthDimension.ScalarId]).GetDouble();
            System.Int32 invalidGeometryReason = 0;
            ScalarBucket factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            const double strainConstant = ThinFilmTensionStrainConstant;

            #endregion Initialization

            double stressConstant = double.NaN;
            if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(thickness))
            {
                // Both dimensions must be nonzero before dividing, so a zero never produces an
                // infinite factor. The stress factor scales inversely with cross-section area, for
                // example 0.53316 / (0.0125 * 0.0001) = 426528 with the default width and
                // thickness.
                stressConstant = 0.53316 / (width * thickness);
            }
            else
            {
                // Only one reason can be recorded. When width and thickness are both zero, width
                // is reported.
                invalidGeometryReason = (RheologyGeometry.ValueZero(width) ? InvalidGeometryWidthIsZero : InvalidGeometryThicknessIsZero);
            }


            #region Terminate
            ((SuperValue)factors[RheologyScalarIds.StressConstant]).SetValue(stressConstant);
            ((SuperValue)factors[RheologyScalarIds.StrainConstant]).SetValue(strainConstant);
            ((SuperValue)factors[RheologyScalarIds.NormalForceFactor]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.FluidDensityFactor]).SetValue(0);
            // The reason is reset on every calculation, so a geometry that is valid again clears
            // an earlier zero-dimension flag.
            InvalidGeometryReason = invalidGeometryReason;

            return factors;
            

            #endregion Terminate
        }

        /// <summary>
        /// Calculates the cylindrical factors based on the dimensions given.
        /// </summary>
        /// <param name="dimensions">The dimension to calculate the factors with.</param>
        /// <returns>The factors resulting from the given dimensions.</returns>
        protected ScalarBucket CalculateCylindricalFactors(ScalarBucket dimensions)
        {
            #region Initialization

            // The diameter is halved once here, so the zero test and the factor below both work on
            // the radius.
            double radius = ((SuperValue)dimensions[DiameterDimension.ScalarId]).GetDouble() / 2.0;
            int invalidGeometryReason = 0;
            ScalarBucket factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            const double strainConstant = RoundFiberTensionStrainConstant;

            #endregion Initialization

            double stressConstant;
            // A zero diameter leaves the stress factor as NaN and records the reason instead of
            // dividing by zero.
            if (RheologyGeometry.ValueZero(radius))
            {
                stressConstant = double.NaN;
                invalidGeometryReason = InvalidGeometryDiameterIsZero;
            }
            else
                stressConstant = 0.169711 / (radius * radius);

            #region Terminate
            ((SuperValue)factors[RheologyScalarIds.StressConstant]).SetValue(stressConstant);
            ((SuperValue)factors[RheologyScalarIds.StrainConstant]).SetValue(strainConstant);
            ((SuperValue)factors[RheologyScalarIds.NormalForceFactor]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.DielectricConstant]).SetValue(double.NaN);
            ((SuperValue)factors[RheologyScalarIds.FluidDensityFactor]).SetValue(0);
            // The reason is reset on every calculation, so a geometry that is valid again clears
            // an earlier zero-dimension flag.
            InvalidGeometryReason = invalidGeometryReason;

            return factors;

            #endregion Terminate
        }

        /// <summary>
        /// Sets the default values for the geometry.
        /// </summary>
        private void SetDefaults()
        {
            // Defaults
            Name = Resources.FilmFiberFixtureType;
            Notes = String.Empty;

            // Every dimension in dims is first given a generic default. Then the named properties
            // below overwrite length, width, thickness and diameter with this fixture's values,
            // which are in SI units.
            using (ScalarBucket d = CreateDefaultDimensions(dims))
            {
                SetDimensions(d);
            }

            Length = DefaultLength;
            Width = DefaultWidth;
            Thickness = DefaultThickness;
            // Both the flat and the round dimensions are filled, so switching shapes later always
            // finds a usable nonzero value.
            Diameter = DefaultDiameter;

            SetShowDefaults();
        }

        /// <summary>
        /// Sets default values for displaying properties.
        /// </summary>
        private void SetShowDefaults()
        {
            ShowLength = false;
            ShowLinearConstants = false;
            ShowRotationalConstants = true;
            ShowGeometryThermalCompMode = true;
        }

        /// <summary>
        /// Updates properties based on the type of geometry.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            // The base is applied first and this fixture's display settings second, so these
            // settings win over the base.
            SetShowDefaults();
        }

        /// <summary>
        /// Gets the displayed string name of the geometry type.
        /// </summary>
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

        #endregion

        #region ICloneable Implementation

        /// <summary>
        /// Creates a shallow copy of the user interface geometry object.
        /// </summary>
        /// <returns>An exact copy.</returns>
        public override object Clone()
        {
            lock (key)
            {
                // The copy is built as a rectangle with defaults. CopyFrom then overwrites the
                // dimensions, so the copy ends up matching the source.
                FilmFiberFixture clonedObject = new FilmFiberFixture();
                clonedObject.CopyFrom(this);
                return clonedObject;
            }
        }

        #endregion

        #region CopyFrom and Clone Implementations

        #region CopyFrom

        /// <summary>
        /// Copy values from another FilmFiberFixture FixtureGeometry.
        /// </summary>
        /// <param name="o">FilmFiberFixture from which to copy.</param>       
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                //Check that the object is non-null
                CheckParameter.ForNull(o, null);

                FilmFiberFixture fromMe = o as FilmFiberFixture;
                // Any object that is not a FilmFiberFixture is rejected here, before the base copy
                // runs.
                CheckParameter.ForAsFailure(fromMe, null);

                base.CopyFrom(fromMe);
            }
        }

        #endregion CopyFrom

        #endregion CopyFrom and Clone Implementations

        #region IVariable Implementation

        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return Resources.FilmFiberFixtureNameFull;
            }
        }

        #endregion

    }
}
