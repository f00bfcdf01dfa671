/*
 * Models a torsion fixture for solid samples, which can be rectangular or cylindrical and ordinary
 * or oscillatory according to its GeometryType. Type drives the rest of the class: IsRectangular
 * and IsOSP are derived from it, CalculateFactors picks a factor formula by it, and
 * OnDimensionChanged rewrites it when the rectangular-or-cylindrical dimension changes. Dimensions
 * are held in metres and are exchanged with float arrays in millimetres through FromArray and
 * ToArray. Each factor method fills a GeometryFactors bucket, leaves NaN where its inputs are
 * zero, and stores a code in InvalidGeometryReason. Several members lock on key.
 */
using System;
using System.Drawing;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using static CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample;
using CalroVex.Rheology.ARES;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
    {
    /// <summary>
    /// Describesd the data for torsion fixtures
    /// </summary>
    public sealed class TorsionFixture : AresG3SolidSample
        {
        /// <summary>
        /// These are array slots for FromArray and ToArray. Rectangular and cylindrical layouts
        /// share slots: thickness and diameter both use index 0, and width and gap both use index
        /// 1, so which value a slot holds depends on IsRectangular.
        /// </summary>
        private const int thicknessID = 0;
        private const int widthID = 1;
        private const int lengthID = 2;
        private const int diameterID = 0;
        private const int gapID = 1;

        /// <summary>
        /// With these defaults, thickness over width is 1.25/12.5 = 0.1, which is the x used in the
        /// worked numbers below.
        /// </summary>
        private const double DefaultLength = 45/1000.0;     // [m] depth of working fluid
        private const double DefaultWidth = 12.5 / 1000.0;  /* [m] fluid width, this is the norm if actual is not known. */
        private const double DefaultThickness = 1.25 / 1000.0; /* [m] fluid thickness */
        private const double DefaultDiameter = 25/1000.0;   // [m] Cylindrical diameter     

        /// <summary>
        /// Create a TorsionFixture geometry
        /// </summary>
        /// <param name="geomType"> type of geometry for torsion fixture</param>
        public TorsionFixture(GeometryType geomType)
            {
            // Type must be set before SetDefaults, because SetDefaults reads IsOSP, and IsOSP is
            // computed from Type.
            InstrumentType = InstrumentType.AresG3;
            setGeomType(geomType);
            SetShowThickness();
            SetDefaults();
            }

        private bool setGeomType(GeometryType geomType)
            {
            Type = geomType;
            bool retVal = true;
            // This assigns through the IsRectangular setter, which acts only when the computed
            // value differs from what the getter derives from Type. That happens for a type listed
            // in neither test, such as CylindricalSolidSampleEnhanced. In that case the setter
            // writes the rectangular-or-cylindrical dimension, which may in turn change Type
            // through OnDimensionChanged.
            IsRectangular = (Type != GeometryType.CylindricalSolidSample) && (!(Type == GeometryType.CylindricalSolidSampleOscillatory)); //all else is rectangular for ares
            return retVal;
            }
        /// <summary>
        /// Determines if fixture is an oscillatory type
        /// </summary>
        public bool IsOSP
            {
            get { return Type == GeometryType.CylindricalSolidSampleOscillatory || Type == GeometryType.RectangularSolidSampleOscillatory; }
            }
        /// <summary>
        /// Determines if fixture is rectangular
        /// </summary>
        public override bool IsRectangular
            {
            // The getter is derived from Type alone, so the setter below can change it only
            // indirectly, by writing a dimension that OnDimensionChanged turns into a new Type.
            get { return Type  == GeometryType.RectangularSolidSample || Type == GeometryType.RectangularSolidSampleEnhanced || Type == GeometryType.RectangularSolidSampleOscillatory; }  //added ares Osp
            set
                {
                if (IsRectangular != value)
                    {
                    // The scalar is written as 0 for rectangular and 1 for cylindrical. This
                    // matches OnDimensionChanged, where a zero value selects a rectangular type
                    // and a non-zero value selects a cylindrical one.
                    if (value)
                        SetDimension(RectangularOrCylindricalDimension.ScalarId, 0);
                    else
                        SetDimension(RectangularOrCylindricalDimension.ScalarId, 1);

                    SetShowThickness();
                    }
                }
            }

        /// <summary>
        /// The icon for the editor
        /// </summary>
        public static Icon Icon
            {
            get { return Resources.solidSample_rectangular; }
            }

        /// <summary>
        /// Returns the iconn based on the type  (IGeometry)  overridden
        /// </summary>
        public override Icon TypeImage
            {
            get
                {
                lock (key)
                    {
                    return IsRectangular ? Resources.solidSample_rectangular : Resources.solidSample_cylinder;
                    }
                }
            }
        /// <summary>
        /// overridden method
        /// sets type and overreads values
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDimensionChanged(MultipleEventArgs e)
            {
            // Type changes and the base handling run inside one transaction on this object, so the
            // new Type is in place before the base class reacts to the change.
            using (var trans = Transaction.On(this))
                {
                foreach (SingleEventArgs item in e)
                    {
                    var args = item as ScalarChangedInBucketEventArgs;

                    if (args != null)
                        {
                        // Only a change to the rectangular-or-cylindrical scalar retypes the
                        // fixture. The oscillatory flag is kept: an OSP fixture stays OSP, and a
                        // non-OSP fixture becomes the plain cylindrical type or the enhanced
                        // rectangular type.
                        bool bRect = args.Id == RectangularOrCylindricalDimension.ScalarId;
                        if (bRect)
                             {
                            bool hasWidth = !RheologyGeometry.ValueZero(GetDimension(RectangularOrCylindricalDimension.ScalarId));
                            if (IsOSP)  //if thin gap hack osp
                                {
                                Type = hasWidth ? GeometryType.CylindricalSolidSampleOscillatory : GeometryType.RectangularSolidSampleOscillatory;            //ares osp
                                }
                            else
                                Type = hasWidth ? GeometryType.CylindricalSolidSample : GeometryType.RectangularSolidSampleEnhanced;            //enhanced
                             }
                        }
                    }
                // The base class is called once, after all events in the batch have been examined.
                base.OnDimensionChanged(e);
                }
            }
        /// <summary>
        /// Id of the geometry
        /// </summary>
        protected override short ObjectTypeId
            {
            get { return 11030; }
            }


        /// <summary>
        /// Populate the geometry by extracting values from the array
        /// </summary>
        /// <param name="fg"></param>
        public override void FromArray(float[] fg)
            {
            // Array values are in millimetres. For example, fg[0] = 1.25 gives a thickness of
            // 0.00125 m for a rectangular fixture, while the same slot gives the diameter for a
            // cylindrical one.
            lock (key)
                {
                if (IsRectangular)
                    {
                    Thickness = fg[thicknessID] * 0.001;
                    Width = fg[widthID] * 0.001;
                    Length = fg[lengthID] * 0.001;
                    }
                else
                    {
                    Length = fg[gapID] * 0.001;
                    Diameter = fg[diameterID] * 0.001;
                    }
                }
            }

        /// <summary>
        /// Export the geometry data to an array.
        /// </summary>
        /// <param name="fg"></param>
        public override void ToArray(float[] fg)
            {
            lock (key)
                {
                if (IsRectangular)
                    {
                    fg[thicknessID] = (float)(Thickness * 1000);
                    fg[widthID] = (float)(Width * 1000);
                    // On the rectangular side, slot 2 takes CurrentGap scaled to millimetres, not
                    // Length.
                    fg[lengthID] = (float)(CurrentGap * 1000);
                    }
                else
                    {
                    fg[gapID] = (float)(Length * 1000);
                    fg[diameterID] = (float)(Diameter * 1000);
                    }
                }
            }
        /// <summary>
        /// Gets the current current Gap
        /// </summary>
        public double CurrentGap { get; set; }

        /// <summary>
        /// updates from last gap for IAR
        /// </summary>
        /// <param name="instr"></param>
        /// <returns></returns>
        public override bool UpdateFromInstrument(ITartInstrument instr)
            {
            // CurrentGap always follows the instrument, but Gap is filled from it only while Gap
            // is still NaN, so a gap that has already been set is kept.
            CurrentGap = instr.StageControl.CurrentGap;
            if (Double.IsNaN(Gap))
                Gap = this.CurrentGap;
            return true;
            }


        /// <summary>
        /// Create a new torsion fixture geometry
        /// </summary>
        public static IGeometry Create(GeometryType type)
            {
            return new TorsionFixture(type);
            }

        /// <summary>
        /// Calulate factors basec on dimensions.
        /// </summary>
        /// <param name="dimensions"></param>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
            {

            // Both oscillatory types reuse the non-oscillatory formulas: rectangular OSP uses the
            // enhanced rectangular formula, and cylindrical OSP uses the cylindrical formula.
            switch (this.Type)
                {
                case GeometryType.RectangularSolidSampleOscillatory: return CalculateOSPRectangularFactors(dimensions);
                case GeometryType.CylindricalSolidSampleOscillatory: return CalculateOSPCylindricalFactors(dimensions) ;
                case GeometryType.CylindricalSolidSample: return CalculateCylindricalFactors(dimensions);
                case GeometryType.RectangularSolidSample: return CalculateRectangularFactors(dimensions);
                case GeometryType.RectangularSolidSampleEnhanced: return CalculateRectangularFactorsEnhanced(dimensions);
                case GeometryType.CylindricalSolidSampleEnhanced: return CalculateRectangularFactorsEnhanced(dimensions);
                }
            // Any type not listed above falls through to the enhanced rectangular formula.
            return CalculateRectangularFactorsEnhanced(dimensions);
            }
        private ScalarBucket CalculateOSPRectangularFactors(ScalarBucket dimensions)
            {
                return this.CalculateRectangularFactorsEnhanced(dimensions);
            }
        private ScalarBucket CalculateOSPCylindricalFactors(ScalarBucket dimensions)
            {
            return CalculateCylindricalFactors(dimensions);
            }
        /// <summary>
        /// Default worked numbers: h = 0.00125, w = 0.0125, L = 0.045. Stress = (3 + 0.18)/(0.0125
        /// × 1.5625e-6) ≈ 1.628e8. Strain = 0.00125 × (0.3333 − 0.021) × 0.03975 / (0.0125 × 0.045)
        /// ≈ 0.0276.
        /// </summary>
        private ScalarBucket CalculateRectangularFactors(ScalarBucket dimensions)
            {
            //Retrieve the dimensions
            double height = ((SuperValue)dimensions[ThicknessDimension.ScalarId]).GetDouble();
            double width = ((SuperValue)dimensions[WidthDimension.ScalarId]).GetDouble();
            double length = (double)GetLengthFromDimensions(dimensions);
            double CS = height * width;


            // Only the first failure is recorded. Zero width gives 7942. Zero height gives 7943,
            // and the length check then leaves that code in place. A length that is not positive
            // gives 7941 only when no earlier code was set.
            int invalid = 0;
            ScalarBucket factor = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            double stressconstant = double.NaN;
            double strainconstant = double.NaN;
            double normalForceConstant = double.NaN;

            if (!RheologyGeometry.ValueZero(width))
                {
                if (!RheologyGeometry.ValueZero(height))
                    {
                    //stressconstant
                    stressconstant = (3 + 1.8 * height / width) / (width * height * height);

                    //normalForceConstant
                    normalForceConstant = 1.0 / (width * height);
                    }
                else
                    invalid = 7943;

                if (RheologyGeometry.ValueGreaterThan(length, 0))
                    {
                    //strainconstant
                    double tempStrainConstant = (0.3333333333 - (0.21 * height / width)) * (3 * width + 1.8 * height);

                    strainconstant = height * tempStrainConstant / (width * length);
                    }
                else
                    {
                    if (invalid == 0)
                        invalid = 7941;
                    }
                }
            else
                invalid = 7942;

            ((SuperValue)factor[RheologyScalarIds.StressConstant]).SetValue(stressconstant);
            ((SuperValue)factor[RheologyScalarIds.StrainConstant]).SetValue(strainconstant);
            ((SuperValue)factor[RheologyScalarIds.NormalForceFactor]).SetValue(normalForceConstant);

            // The linear constants are computed separately from the checks above. A positive
            // length still yields 1/L even when width is zero.
            double linearStressConstant = double.NaN;
            double linearStrainConstant = double.NaN;

            //linearStrainConstant
            if (RheologyGeometry.ValueGreaterThan(length, 0))
                linearStrainConstant = 1.0 / length;
            ((SuperValue)factor[RheologyScalarIds.LinearStrainConstant]).SetValue(linearStrainConstant);
            

            //linearStressConstant
            if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(height))
                linearStressConstant = 1.0 / CS;
            ((SuperValue)factor[RheologyScalarIds.LinearStressConstant]).SetValue(linearStressConstant);

            ((SuperValue)factor[RheologyScalarIds.FluidDensityFactor]).SetValue(CalculateFluidDensityFactor(width, height, length));


            //dielectric constant
            var L = length;
            ((SuperValue)factor[RheologyScalarIds.DielectricConstant]).SetValue(GeometryAresG3Helper.CalculateDielectricConstant(CS, L));

            // The bucket is always returned, even for an invalid geometry, with NaN in the factors
            // that could not be computed.
            InvalidGeometryReason = invalid;
            return factor;
            }

        /// <summary>
        /// All three dimensions must be non-zero, or none of the stress, strain or normal-force
        /// factors is set and the code is 7941. With the defaults, x = 0.1, π/(2x) ≈ 15.7, the cosh
        /// term is very large, and so g(x) ≈ 1.
        /// </summary>
        private ScalarBucket CalculateRectangularFactorsEnhanced(ScalarBucket dimensions)
            {
            //Retrieve the dimensions
            double height = ((SuperValue)dimensions[ThicknessDimension.ScalarId]).GetDouble();
            double width = ((SuperValue)dimensions[WidthDimension.ScalarId]).GetDouble();
            double length = GetLengthFromDimensions(dimensions);
            double crossSectionalArea = width * height;

            int invalid = 0;
            var factor = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

            // Stress Constant: σ = S * F_N
            // Strain Constant: γ = S * Δx
            // Normal Force Factor: N1 = S * F_n
            double strainConstant = double.NaN;
            double stressConstant = double.NaN;
            double normalForceConstant = double.NaN;

            if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(height) && !RheologyGeometry.ValueZero(length))
            {
                // x = bulge factor
                double x = height / width;

                // g(x) = 1 - 0.8105694691387022 * sech(π/(2x))
                double gx = 1 - 0.8105694691387022 / Math.Cosh(Math.PI / (2 * x));
                // With the defaults, the strain constant is about h/L = 0.00125/0.045 ≈ 0.0278.
                strainConstant = height / length * gx;

                // h(x) = 1 - 192x/306.01968478528136 * tanh(π/(2x))
                double hx = 1 - 192 * x / 306.01968478528136 * Math.Tanh(Math.PI / (2 * x));
                // The stress factor is 3 / (w h^2) scaled by g/h. With x = 0.1, tanh is about 1,
                // so h(x) is about 1 - 19.2/306 = 0.937.
                stressConstant = 3 / (width * height * height) * gx / hx;

                // NormalForceFactor (inverse unit is [N^-1])
                normalForceConstant = 1 / (width * height);
            }
            else
            {
                if (invalid == 0)
                    invalid = 7941;
            }

            ((SuperValue)factor[RheologyScalarIds.StressConstant]).SetValue(stressConstant);
            ((SuperValue)factor[RheologyScalarIds.StrainConstant]).SetValue(strainConstant);
            ((SuperValue)factor[RheologyScalarIds.NormalForceFactor]).SetValue(normalForceConstant);

            double linearStrainConstant = double.NaN;
            double linearStressConstant = double.NaN;

            // LinearStrainConstant
            if (RheologyGeometry.ValueGreaterThan(length, 0))
                linearStrainConstant = 1.0 / length;

            // LinearStressConstant
            if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(height))
                linearStressConstant = 1.0 / crossSectionalArea;
            ((SuperValue)factor[RheologyScalarIds.LinearStrainConstant]).SetValue(linearStrainConstant);
            ((SuperValue)factor[RheologyScalarIds.LinearStressConstant]).SetValue(linearStressConstant);


            ((SuperValue)factor[RheologyScalarIds.FluidDensityFactor]).SetValue(CalculateFluidDensityFactor(width,height,length));

            // dialectric constant
            var L = length;
            ((SuperValue)factor[RheologyScalarIds.DielectricConstant]).SetValue(GeometryAresG3Helper.CalculateDielectricConstant(crossSectionalArea, L));

            InvalidGeometryReason = invalid;
            return factor;
            }

        /// <summary>
        /// returns cyl factors
        /// </summary>
        private ScalarBucket CalculateCylindricalFactors(ScalarBucket dimensions)
            {
            // The diameter is halved to get the radius. Default: radius 0.0125 m, area ≈ 4.909e-4
            // m², force constant ≈ 2037, strain constant = 0.0125/0.045 ≈ 0.278.
            double radius = ((SuperValue)dimensions[DiameterDimension.ScalarId]).GetDouble() / 2.0;
            double length = GetLengthFromDimensions(dimensions);
            double area = Math.PI * radius * radius;

            int invalid = 0;
            ScalarBucket factor = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

            double strainconstant = double.NaN;
            double stressconstant = double.NaN;
            double forceconstant = double.NaN;

            // Zero radius gives 7938 and leaves all three factors NaN. A radius with zero length
            // sets stress and force but gives 7941 and no strain constant.
            if (!RheologyGeometry.ValueZero(radius))
                {
                //stressconstant
                stressconstant = .636619772 / (radius * radius * radius);

                //forceconstant
                forceconstant = 1.0 / area;

                if (!RheologyGeometry.ValueZero(length))
                    {
                    //strainconstant
                    strainconstant = (radius / length);
                    }
                else
                    {
                    invalid = 7941;
                    }
                }
            else
                {
                invalid = 7938;
                }

            ((SuperValue)factor[RheologyScalarIds.StressConstant]).SetValue(stressconstant);
            ((SuperValue)factor[RheologyScalarIds.StrainConstant]).SetValue(strainconstant);
            ((SuperValue)factor[RheologyScalarIds.NormalForceFactor]).SetValue(forceconstant);

            double lfconstant = double.NaN;
            double lsconstant = double.NaN;

            //linearStrainConstant
            if (!RheologyGeometry.ValueZero(length))
                {
                lsconstant = 1 / length;
                }
            ((SuperValue)factor[RheologyScalarIds.LinearStrainConstant]).SetValue(lsconstant);
            //normalforce linear constant
            if (!RheologyGeometry.ValueZero(radius))
                {
                lfconstant = 1 / area;
                }
            ((SuperValue)factor[RheologyScalarIds.LinearStressConstant]).SetValue(lfconstant);
            ((SuperValue)factor[RheologyScalarIds.FluidDensityFactor]).SetValue(double.NaN);


            //dielectric constant
            var crossSectionalArea = area;
            var L = length;
            ((SuperValue)factor[RheologyScalarIds.DielectricConstant]).SetValue(GeometryAresG3Helper.CalculateDielectricConstant(crossSectionalArea, L));

            InvalidGeometryReason = invalid;
            return factor;
            }

        /// <summary>
        /// This is thickness × width × length × (thickness² + width²) / 24. With the defaults it is
        /// 7.031e-7 × 1.578e-4 / 24 ≈ 4.62e-12. It is NaN when the length is not positive.
        /// </summary>
        private double CalculateFluidDensityFactor(double width, double thickness, double length)
            {
            if (RheologyGeometry.ValueGreaterThan(length, 0))
                return ((thickness * width * length) * ((thickness * thickness) + (width * width))) / 24;
            return double.NaN;
            }


        void SetDefaults()
            {
            // The name depends on IsOSP, so it relies on Type already being set by the
            // constructor.
            Name = this.IsOSP ? CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.TorsionFixtureOSPType : CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.TorsionFixtureType;
            Length = DefaultLength;
            Width = DefaultWidth;
            Thickness = DefaultThickness;
            Diameter = DefaultDiameter;

            SetShowDefaults();
            }
        void SetShowDefaults()
            {
            // Linear constants and mass are shown only for oscillatory fixtures.
            ShowLinearConstants = IsOSP;
            ShowMass = IsOSP;
            ShowRotationalConstants = true;  // always available.
            ShowGeometryThermalCompMode = true;
            }
        protected override void UpdateShowDefaults()
            {
            // The base defaults are applied first, so this fixture's settings override them.
            base.UpdateShowDefaults();
            SetShowDefaults();
            }

        /// <summary>
        /// Returns formatted type string
        /// </summary>
        public override string TypeString
            {
            get
                {
                lock (key)
                    {
                    // The same resource is returned whatever the Type; GetDefaultName is the
                    // member that varies by type.
                    return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.TorsionFixtureType;
                    }
                }
            }

        /// <summary>
        /// Is the scaler id calculated for the fixture?
        /// </summary>
        /// <param name="scalarId">id of value to check</param>
        /// <returns>true if it is calculated</returns>
        public override bool IsCalculated(Guid scalarId)
            {
            // The dielectric constant is reported as calculated because every factor method writes
            // it from the cross-section and length.
            return base.IsCalculated(scalarId) || scalarId == RheologyScalarIds.DielectricConstant;  //add dielectric constant to calculated
            }

        /// <summary>
        /// Creates a clone
        /// </summary>
        public override object Clone()
            {
            lock (key)
                {
                // The constructor applies defaults for the same Type, and CopyFrom then overwrites
                // them with this instance's values.
                TorsionFixture c = new TorsionFixture(this.Type);
                c.CopyFrom(this);
                return c;
                }
            }

        /// <summary>
        /// Copies from object
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(object o)
            {
            lock (key)
                {
                // A null argument and a non-TorsionFixture argument are each passed to
                // CheckParameter before base.CopyFrom runs.
                CheckParameter.ForNull(o);
                TorsionFixture c = o as TorsionFixture;
                CheckParameter.ForAsFailure(c);
                base.CopyFrom(c);
                }
            }

        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
            {
            lock (key)
                {
                if (IsOSP)
                    return IsRectangular ? CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.TorsionFixtureOSPNameFullRectangle : CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.TorsionFixtureOSPNameFullCylinder;
                return IsRectangular ? CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.TorsionFixtureNameFullRectangle : CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.TorsionFixtureNameFullCylinder;
                }
            }

        public override bool IsValueEditable(Guid guid)
                {
                // Mass becomes editable for OSP fixtures even when the base class refuses it;
                // other values follow the base result.
                bool isEditable = base.IsValueEditable(guid);
                if (!isEditable)
                    isEditable = (guid == RheologyScalarIds.GeometryMass) && IsOSP;
                return isEditable;
                }

        /// <summary>
        /// is the value editable after a test
        /// </summary>
        /// <returns></returns>
        public override bool IsValueEditableAfterRun(System.Guid guid)      //allow changes after a test
            {
            // After a run, only the cross-section dimensions can be edited: width or thickness for
            // a rectangular fixture, diameter for a cylindrical one. This ignores the base class.
            return IsRectangular ? (WidthDimension.ScalarId == guid || ThicknessDimension.ScalarId == guid)
            : DiameterDimension.ScalarId == guid;
            }
        }

    }
