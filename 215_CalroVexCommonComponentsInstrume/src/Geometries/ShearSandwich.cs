using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using static CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    public sealed class ShearSandwich : AresG2SolidSample
    {
        /// <summary>
        /// The thickness index.
        /// </summary>
        private const int thicknessID = 0;
        /// <summary>
        /// The width index.
        /// </summary>
        private const int widthID = 1;
        /// <summary>
        /// The length index.
        /// </summary>
        private const int lengthID = 2;
        /// <summary>
        /// Corner Rounding.
        /// </summary>
        private const int roundRad = 1;

        /// <summary>
        /// The default length
        /// </summary>
        private const double DefaultLength = 45e-3;

        /// <summary>
        /// The default width
        /// </summary>
        private const double DefaultWidth = 12.5e-3;

        /// <summary>
        /// The default thickness
        /// </summary>
        private const double DefaultThickness = 100e-6;

        /// <summary>
        /// The default diameter
        /// </summary>
        private const double DefaultDiameter = 150e-6;

        /// <summary>
        /// The default spacer setting;
        /// </summary>
        private const int DefaultSpacer = 0;

        /// <summary>
        /// Gets the dimension that determines the index into the array of thicknesses.
        /// </summary>
        /// <value>The 0-based element number of the 3-element thicknesses array that describes the current thickness.</value>
        public int Spacer
        {
            get
            {
                lock (key)
                {
                    return (int)GetDimension(SpacerDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(SpacerDimension.ScalarId, (double)value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ShearSandwich"/> is rectangular.
        /// </summary>
        /// <value><c>true</c> if rectangular; otherwise, <c>false</c>.</value>
        public override bool IsRectangular
        {
            get
            {
                return Type == GeometryType.GEOM_ARES_G2_SHEAR_SANDWICH_RECTANGLE;
            }
            set
            {
                // The assignment happens only on a real change, so setting the current value
                // leaves both Type and the stored dimension untouched.
                if (Type != (value ? GeometryType.GEOM_ARES_G2_SHEAR_SANDWICH_RECTANGLE : GeometryType.GEOM_ARES_G2_SHEAR_SANDWICH_CYLINDRICAL))
                {
                    if (value)
                    {
                        Type = GeometryType.GEOM_ARES_G2_SHEAR_SANDWICH_RECTANGLE;
                        // The dimension is kept in step with Type so that OnDimensionChanged,
                        // which derives Type from this value, sets the same type again.
                        SetDimension(RectangularOrCylindricalDimension.ScalarId, 0d);
                    }
                    else
                    {
                        Type = GeometryType.GEOM_ARES_G2_SHEAR_SANDWICH_CYLINDRICAL;
                        SetDimension(RectangularOrCylindricalDimension.ScalarId, 1d);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the icon for a Shear Sandwich.
        /// </summary>
        /// <value>The icon.</value>
        public static Icon Icon
        {
            get
            {
                return Resources.ShearSandwich;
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

        /// <summary>
        /// Gets if the factors vary.
        /// </summary>
        public override bool FactorsVary
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets called when a dimension Changes
        /// </summary>
        /// <param name="e">Contains arguments about the dimension changed event</param>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
			// The type, spacer and thickness updates below all run in one transaction before the
			// base handler, so the dimensions and type are consistent when the base reacts.
			using (Transaction.On(this))
			{
				foreach (SingleEventArgs ae in e)
				{
					ScalarChangedInBucketEventArgs sce = ae as ScalarChangedInBucketEventArgs;
					if (sce != null)
					{
						// A stored value of 0 means rectangle and any other value means cylinder,
						// matching what the IsRectangular setter writes.
						if (sce.Id == RectangularOrCylindricalDimension.ScalarId)
						{
							//need to explicitly set the geometry type if user changes the value as geometry is not set in case of IAppCommon
							Type = ValueZero(GetDimension(RectangularOrCylindricalDimension.ScalarId)) ? GeometryType.GEOM_ARES_G2_SHEAR_SANDWICH_RECTANGLE : GeometryType.GEOM_ARES_G2_SHEAR_SANDWICH_CYLINDRICAL;
						}
						else if (sce.Id == SpacerDimension.ScalarId)
						{
							// As user changes the spacer, update the thickness accordingly.
							switch (Spacer)
							{
								// These thicknesses mirror spacerThicknesses in the same order (2
								// mm, 1 mm, 0.5 mm); editing one list without the other breaks the
								// two-way mapping between spacer and thickness.
								case 0:
									// Setting Thickness here raises a thickness change that maps
									// back to the same spacer index, so the spacer and thickness
									// settle on a matching pair.
									Thickness = 2e-3;
									break;
								case 1:
									Thickness = 1e-3;
									break;
								case 2:
									Thickness = 5e-4;
									break;
							}
						}
						else if (sce.Id == ThicknessDimension.ScalarId)
						{
							// If the user changes the thickness using geometry wizard, make sure the spacer 
							// reflects the right value or is set to custom.
							bool found = false;
							// Map the new thickness back to a spacer index: the first entry of
							// spacerThicknesses that compares equal selects that spacer.
							for (int i = 0; i < spacerThicknesses.Length; ++i)
							{
								if (DoubleRange.AreValuesEqual(Thickness, spacerThicknesses[i]))
								{
									Spacer = i;
									found = true;
									break;
								}
							}
							if (!found)
							{
								// A thickness matching no fixed spacer is marked by the index one
								// past the table (3), which SpacerDimension allows as its maximum.
								// The switch above has no case for 3, so choosing it leaves the
								// thickness as typed.
								Spacer = spacerThicknesses.Length;
							}
						}
					}
				}
				base.OnDimensionChanged(e);
			}
        }

        /// <summary>
        /// Gets the type id to be saved in the serialized file
        /// </summary>
        protected override short ObjectTypeId
        {
            get { return 11044; }
        }

        /// <summary>
        /// Gets the file name of the XAML file
        /// </summary>
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-ShearSandwich";
                }
            }
        }

        /// <summary>
        /// Gets the file name of the XAML file
        /// </summary>
        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-ShearSandwich";
                }
            }
        }

        /// <summary>
        /// Fills the geometry with the values in the float array
        /// </summary>
        /// <param name="fg">Values in the float array</param>
        public override void FromArray(float[] fg)
        {
            lock (key)
            {
                // The array holds millimetres and the dimensions hold metres, so each value is
                // scaled by 0.001. Index 1 holds the width for rectangles and the diameter for
                // cylinders, so IsRectangular must be set before this is called.
                Thickness = fg[thicknessID] * 0.001;
                if (IsRectangular)
                {
                    Width = fg[widthID] * 0.001;
                    Length = fg[lengthID] * 0.001;
                }
                else
                    Diameter = fg[widthID] * 0.001;
            }
        }

        /// <summary>
        /// Populates a float array with the values in the geometry
        /// </summary>
        /// <param name="fg">values array</param>
        public override void ToArray(float[] fg)
        {
            lock (key)
            {
                // This is the inverse of FromArray, converting metres to millimetres in float
                // precision, so a round trip can lose precision.
                fg[thicknessID] = (float)(Thickness * 1000d);
                if (IsRectangular)
                {
                    fg[widthID] = (float)(Width * 1000d);
                    fg[lengthID] = (float)(Length * 1000d);
                }
                else
                    fg[widthID] = (float)(Diameter * 1000d);
            }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShearSandwich"/> class, defaulting to rectangular mode.
        /// </summary>
        public ShearSandwich()
            : this(true)
        {

        }

        public ShearSandwich(bool isRectangular)
        {
            InstrumentType = InstrumentType.GENERAL_ANALYZER_ARES_G2_ARESRSA;
            // Type must be set before the defaults so that SetShowDefaults shows the length only
            // for rectangles.
            IsRectangular = isRectangular;
            SetDefaults();
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Creates an instance with the given type.
        /// </summary>
        /// <param name="type">The geometry type.</param>
        /// <returns>The new instance.</returns>
        public static IGeometry Create(GeometryType type)
        {
            return new ShearSandwich(type == GeometryType.GEOM_ARES_G2_SHEAR_SANDWICH_RECTANGLE);
        }

        /// <summary>
        /// Calculates the factors.
        /// </summary>
        /// <param name="dimensions">The dimensions.</param>
        /// <returns>The factors</returns>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            return IsRectangular ? CalculateRectangularFactors(dimensions) : CalculateCylindricalFactors(dimensions);
        }

        /// <summary>
        /// Calculates the factors for rectangular solid samples.
        /// </summary>
        /// <param name="dimensions">The dimensions.</param>
        /// <returns>The factors</returns>
        private ScalarBucket CalculateRectangularFactors(ScalarBucket dimensions)
        {
            double thickness = dimensions[ThicknessDimension.ScalarId].GetDouble();
            double width = dimensions[WidthDimension.ScalarId].GetDouble();
            double length = dimensions[LengthDimension.ScalarId].GetDouble();
            int errorID = 0;
            ScalarBucket factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            double lsc = Double.NaN;
            double shearStressConstant = Double.NaN;
            // A zero thickness leaves the strain factor as NaN and records error 7943, which takes
            // priority over width or length errors.
            if (!ValueZero(thickness))
            {
                // The strain factor is 1 / thickness; with the default 100e-6 m thickness this is
                // 10000 per metre.
                shearStressConstant = 1 / thickness;
            }
            else
            {
                errorID = 7943;
            }
            factors[RheologyGeneral.RheologyScalarIds.LinearStrainConstant].SetValue(shearStressConstant);
            // Stress is shared by two sample faces, hence the 2 in 2 * length * width. With the
            // defaults 45e-3 m by 12.5e-3 m the area is 5.625e-4 m², giving about 888.9 per square
            // metre.
            if (!ValueZero(width) && !ValueZero(length))
            {
                lsc = 1 / (2 * length * width);
            }
            else if (errorID == 0)
            {
                // Only the first problem found is reported; when both width and length are zero
                // the width error 7942 is reported.
                errorID = ValueZero(width) ? 7942 : 7941;
            }
            factors[RheologyGeneral.RheologyScalarIds.LinearStressConstant].SetValue(lsc);
            factors[RheologyScalarIds.StressConstant].SetValue(Double.NaN);
            factors[RheologyScalarIds.StrainConstant].SetValue(Double.NaN);
            factors[RheologyScalarIds.NormalForceFactor].SetValue(Double.NaN);
            factors[RheologyScalarIds.FluidDensityFactor].SetValue(CalculateFluidDensityFactor(width, thickness, length));
            InvalidGeometryReason = errorID;
            return factors;
        }

        /// <summary>
        /// Calculates the factors for cylindrical solid samples.
        /// </summary>
        /// <param name="dimensions">The dimensions.</param>
        /// <returns>The factors.</returns>
        private ScalarBucket CalculateCylindricalFactors(ScalarBucket dimensions)
        {
            double radius = dimensions[DiameterDimension.ScalarId].GetDouble() / 2;
            double thickness = dimensions[ThicknessDimension.ScalarId].GetDouble();
            double area = Math.PI * radius * radius;
            int errorID = 0;
            ScalarBucket factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            double lsc = Double.NaN;
            double shearStressConstant = Double.NaN;
            if (!ValueZero(thickness))
            {
                shearStressConstant = 1 / thickness;
            }
            else
            {
                errorID = 7943;
            }
            factors[RheologyGeneral.RheologyScalarIds.LinearStrainConstant].SetValue(shearStressConstant);
            // Unlike the rectangular path, a zero radius replaces any earlier thickness error with
            // 7938.
            if (!ValueZero(radius))
            {
                // The two faces give 2 * pi * r². With the 150e-6 m default diameter, r is 75e-6
                // m, the area is about 1.767e-8 m², and the factor is about 2.83e7 per square
                // metre.
                lsc = 1 / (2 * area);
            }
            else
            {
                errorID = 7938;
            }
            factors[RheologyGeneral.RheologyScalarIds.LinearStressConstant].SetValue(lsc);
            factors[RheologyScalarIds.StressConstant].SetValue(Double.NaN);
            factors[RheologyScalarIds.StrainConstant].SetValue(Double.NaN);
            factors[RheologyScalarIds.NormalForceFactor].SetValue(Double.NaN);
            // The fluid density factor is given only for rectangular samples.
            factors[RheologyScalarIds.FluidDensityFactor].SetValue(Double.NaN);
            InvalidGeometryReason = errorID;
            return factors;
        }

        private double CalculateFluidDensityFactor(double width, double thickness, double length)
        {
            // This is t * w * l * (t² + w²) / 24, using lengths in metres.
            return thickness * width * length * (thickness * thickness + width * width) / 24;
        }

        /// <summary>
        /// Sets the default values
        /// </summary>
        private void SetDefaults()
        {
            Name = Resources.ShearSandwichType;
            Length = DefaultLength;
            Width = DefaultWidth;
            Thickness = DefaultThickness;
            Diameter = DefaultDiameter;
            // Spacer is assigned last among the sizes; if it raises a dimension change, the 0
            // spacer replaces the default thickness with 2 mm.
            Spacer = DefaultSpacer;
            GeometryAresG2Helper.AddRSAGeometryScalars(this);
            GeometryAresG2Helper.SetTartDefaults(this);
            SetShowDefaults();
        }

        /// <summary>
        /// Sets the show defaults.
        /// </summary>
        private void SetShowDefaults()
        {
            GeometryAresG2Helper.SetRSAShowDefaults(this, true, false);
            // Length exists only for rectangles; a cylinder uses the diameter instead.
            ShowLength = IsRectangular;
            ShowThickness = true;
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        #endregion Private Methods

        #region IGeometryAresRSA

        /// <summary>
        /// Gets the string that defines the geometry
        /// </summary>
        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.ShearSandwichType;
                }
            }
        }

        /// <summary>
        /// Index i here is the spacer value i; the array length (3) is the spacer value for a
        /// custom thickness.
        /// </summary>
        private static readonly double[] spacerThicknesses = new double[] { 2e-3, 1e-3, 5e-4 };

        /// <summary>
        /// Spacer range is 0 to 3: values 0 to 2 pick a fixed thickness and 3 means custom.
        /// </summary>
        public static GeometryParameterDefinition SpacerDimension = new GeometryParameterDefinition(TartScalarIds.ShearSandwichSpacer, 0, 3, DefaultSpacer);
        /// <summary>
        /// The GeometryParameterDefinition objects for the ShearSandwich solid sample geometry.
        /// </summary>
        private static readonly GeometryParameterDefinition[] dims = new GeometryParameterDefinition[]
            {
                LengthDimension,
                WidthDimension,
                ThicknessDimension,
                DiameterDimension,
                RectangularOrCylindricalDimension,
                SpacerDimension,
            };

        /// <summary>
        /// Gets the wizard pages used to present wizard page definitions.
        /// </summary>
        /// <returns>A sequence of wizard pages.</returns>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                List<GeometryPageDefinition> pages = new List<GeometryPageDefinition>();
                pages.Add(new GeometryPageDefinition(new ShearSandwichDimensionsPage(), Resources.SolidSampleDimensionsTitle, Resources.SolidSampleDimensionsDescription));
                pages.Add(GetConstantsPageDefinition());
                pages.Add(GetNameAndNotesPage());
                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        /// <summary>
        /// Gets an GeometryPage object allowing a user to change the geometry constants for this geometry.
        /// </summary>
        /// <returns>A GeometryPage for the user to edit the geometry constants.</returns>
        protected override IGeometryPage GetConstantsPage()
        {
            return new RSAG2ConstantsPage();
        }

        /// <summary>
        /// Gets the GeometryDimensionDefinition objects that describe the dimensions for a ShearSandwich geometry.
        /// </summary>
        /// <returns>
        /// A sequence of GeometryParameterDefinition objects, ordered by how they should appear in the UI.
        /// </returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                return new ReadOnlyCollection<GeometryParameterDefinition>(dims);
            }
        }

        #endregion IGeometry

        #region ICloneable

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            lock (key)
            {
                // The parameterless constructor makes a rectangle; CopyFrom is relied on to bring
                // over the type of the source.
                var clone = new ShearSandwich();
                clone.CopyFrom(this);
                return clone;
            }
        }

        #endregion ICloneable

        #region ICopyFrom

        /// <summary>
        /// Copies the values from the param <paramref name="o" /> into the implementing instance.
        /// </summary>
        /// <param name="o">The value being copied into this instance.</param>
        /// <exception cref="ArgumentException">o</exception>
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o, null);
                ShearSandwich that = o as ShearSandwich;
                // Only another ShearSandwich is accepted as the copy source.
                CheckParameter.ForAsFailure(that, null);
                base.CopyFrom(that);
            }
        }

        #endregion ICopyFrom

        #region IHaveName

        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return IsRectangular ? Resources.ShearSandwichNameFullRectangle : Resources.ShearSandwichNameFullCylinder;
            }
        }

        #endregion

        #region IGeometryValidator

        /// <summary>
        /// Gets a value indicating whether the geometry is valid).
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region IDimensionEditable

        /// <summary>
        /// Gets a value indicating whether the value associated with the GUID can be edited.
        /// </summary>
        /// <param name="guid">The GUID of an object that represents a single dimension.</param>
        /// <returns>True if this value is editable by the user, false otherwise.</returns>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the value associated with the GUID can be edited.
        /// </summary>
        /// <param name="guid">The GUID of an object that represents a single dimension.</param>
        /// <returns>True if this value is editable by the user, false otherwise.</returns>
        public override bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                bool valueIsEditable = base.IsValueEditable(guid);
                if (!valueIsEditable)
                {
                    valueIsEditable = GeometryAresG2Helper.IsRSAValueEditable(guid);
                }
                return valueIsEditable;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the value associated with the given
        /// guid can be edited after the experiment has been run.
        /// </summary>
        /// <param name="guid">A guid corresponding to a scalar value.</param>
        /// <returns>True if the value is editable. False otherwise.</returns>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run only the width and thickness (rectangle) or the diameter (cylinder) may
            // be changed, never the length or the spacer.
            return IsRectangular ?
                WidthDimension.ScalarId == guid || ThicknessDimension.ScalarId == guid
                : DiameterDimension.ScalarId == guid;
        }

        #endregion

        #region DimensionScalars
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                List<GeometryDimensionInformation> dInfo = base.DimensionScalars;
                dInfo.AddRange(
                    new List<GeometryDimensionInformation>()
                    {
                        // The spacer is added to the base dimension list so it is handled
                        // together with the sizes.
                        GeometryDimensionInformation.CreateDouble(TartScalarIds.ShearSandwichSpacer, Common.DataExportSchema.Geometry.Spacer)
                    }
                    );
                return dInfo;
            }
        }

        #endregion DimensionScalars
    }
}
