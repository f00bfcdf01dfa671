using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Resources;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    /// EVF Fixture
    /// </summary>
    public abstract class ExtensionalFixture : GeometryWithMaterialFinish
    {
        #region Constructor
        protected const double DefaultDrumDiameter = 0.0103;
        protected const double DrumSeparation = 0.0127;
        #endregion
        #region Public Members
        #region Public Dimensions
        /// <summary>
        /// There is no gap for the EVF
        /// </summary>
        public override double Gap
        {
            get { lock (key) return 0; }
            set { }
        }

        /// <summary>
        /// Width of sample.  We really know 2 out of the 3 of 
        /// Length, Width, and Height.  This pulls the Ultradrum and EVF together.
        /// </summary>
        public double Width
        {
            get { lock (key) return GetDimension(WidthDimension.ScalarId); }
            set { lock (key) SetDimension(WidthDimension.ScalarId, value); }
        }

        /// <summary>
        /// Thickness of sample.  We really know 2 out of the 3 of 
        /// Length, Width, and Height.  This pulls the Ultradrum and EVF together.
        /// </summary>
        public double Thickness
        {
            get { lock (key) return GetDimension(ThicknessDimension.ScalarId); }
            set { lock (key) SetDimension(ThicknessDimension.ScalarId, value); }
        }

        /// <summary>
        /// Diameter of the drum
        /// </summary>
        public virtual double DrumDiameter
        {
            // The getter always returns the constant and ignores any stored value. The setter's
            // value therefore does not reach the factors or the prestretch timing unless a
            // subclass overrides this.
            get { lock (key) return DefaultDrumDiameter; }
            set { lock (key) SetDimension(DrumDiameterDimension.ScalarId, value); }
        }

        /// <summary>
        /// True if the drum diameter should be shown
        /// </summary>
        public bool ShowDrumDiameter
        {
            get { lock (key) return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowDrumDiameter)); }
            protected set { lock (key) SetMiscellaneous(RheologyScalarIds.ShowDrumDiameter, value); }
        }


        #endregion
        #region Basic Get Functions
        /// <summary>
        /// Icon representing this fixture
        /// </summary>
        public static Icon Icon
        {
            get
            {
                return Resources.EVF;
            }
        }

        /// <summary>
        /// Returns an Icon representing the fixture type
        /// </summary>
        public override Icon TypeImage
        {
            get { lock (key) return Icon; }
        }

        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return false;
        }

        #endregion

        #region Serialization
        /// <summary>
        /// Gets the string used to write the data to disk
        /// </summary>
        public override string TypeString
        {
            get { lock (key) return Resources.ExtensionalFixtureType; }
        }

        public override Guid GapDimensionId
        {
            get { return Guid.Empty; }
        }
        #endregion

        public override bool IsValid
        {
            get {
                // Only the stress and strain constants are checked. With DrumDiameter fixed, these
                // become infinity, not NaN, when width or thickness is zero, so they still count
                // as valid.
                if (double.IsNaN(StressConstant)) return false;
                else if (double.IsNaN(StrainConstant)) return false;
                else return true;
            }
        }

        #endregion
        #region Protected Members
        #region Constructor
        protected ExtensionalFixture()
        {
            Type = GeometryType.ExtensionalFixture;
            SetDefaults();
        }

        public override GapCheckType GapCheckType
        {
            get
            {
                return GapCheckType.None;
            }
        }
        #endregion
        #region Factors
        /// <summary>
        /// Calculates the stress and strain factors
        /// </summary>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            double width = dimensions[WidthDimension.ScalarId].GetDouble();
            double thickness = dimensions[ThicknessDimension.ScalarId].GetDouble();

            ScalarBucket factorValues = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

            // The cross-section is width times thickness. Both ranges allow 0, which makes the
            // stress constant infinite.
            double area = width * thickness;
            // The force at the drum surface is torque divided by the radius, so torque × 2/D. With
            // the default 10.3 mm drum, this is ≈ 194.2 per m. The same factor is stored as the
            // normal force factor.
            double extensionalStressFactor = 2.0 / DrumDiameter;
            double stressConstant = extensionalStressFactor / area;
            factorValues[RheologyScalarIds.StressConstant].SetValue(stressConstant);

            // The Hencky strain rate is drum surface speed over drum separation, so the strain
            // constant is D / separation = 0.0103 / 0.0127 ≈ 0.811.
            factorValues[RheologyScalarIds.StrainConstant].SetValue(DrumDiameter / DrumSeparation);
            factorValues[RheologyScalarIds.NormalForceFactor].SetValue(extensionalStressFactor);
            factorValues[RheologyScalarIds.FluidDensityFactor].SetValue(0);

            return factorValues;
        }
        #endregion
        #region Utilities
        void SetDefaults()
        {
            // default name initializes to specific names on SetSampleGeometry
            Name = Resources.ExtensionalFixtureType;
            Notes = string.Empty;

            SetShowDefaults();
        }

        // sets up defaults for the show functions
        private void SetShowDefaults()
        {
            ShowInertia = false;
            ShowCompliance = false;
            ShowMaterial = false;
            ShowSurfaceFinish = false;
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }
        #endregion
        #endregion

        #region Prestretch Calculations

        /// <summary>
        /// Calculates information used in the Extensional prestretch.
        /// </summary>
        /// <param name="prestretchRate">The desired prestretch rate.</param>
        /// <param name="densityRatio">Density of sample / Densitiy of water.  This accounts for expansion / contraction of hyrdogels and other swellable materials.  Density and Width share a 1/3 power relationship.</param>
        /// <param name="prestretchTime">The prestretch time required to "cancel out" the prestretch displacement.  In a positive time scheme, we would subtract this time from the actual sweep time.  In a negative time scheme, this is the time point from which we start.</param>
        /// <returns>Prestretch displacement</returns>
        public double CalculatePrestretchDetails(double prestretchRate, double densityRatio, out double prestretchTime)
        {
            double prestretchAmount = Double.NaN;
            prestretchTime = Double.NaN;
            // A density ratio below 1 or a rate of zero or less leaves both results NaN. A ratio
            // of exactly 1 gives zero displacement and zero time.
            if (prestretchRate > 0 && densityRatio >= 1.0)
            {
                // A linear dimension scales as the cube root of density. For example, a ratio of
                // 1.331 gives a cube root of 1.1, so the displacement is 0.0127 · 0.1 = 1.27 mm.
                prestretchAmount = DrumSeparation * (Math.Pow(densityRatio, 1.0 / 3.0) - 1.0);
                // Arc length divided by diameter gives half the drum rotation angle in radians.
                // This matches the 2/D stress factor convention, not the true radian value.
                double prestretchAmount_Radians = prestretchAmount / DrumDiameter;
                // This divides by the stored strain constant, not D / separation directly. The
                // factors must already be calculated, or the result is NaN.
                double prestretchRateInRadiansPerSec = prestretchRate / GetFactor(RheologyScalarIds.StrainConstant);
                prestretchTime = Math.Abs(prestretchAmount_Radians / prestretchRateInRadiansPerSec);
            }
            return prestretchAmount;
        }
        #endregion

        #region Wizard

        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                // prepare a collection of pages
                List<GeometryPageDefinition> pages = new List<GeometryPageDefinition>();

                // every geometry will have to have a dimensions page
                pages.Add(new GeometryPageDefinition(GetDimensionsPage(),
                                                      Resources.WizardDimensionsTitle,
                                                      Resources.WizardSampleDimensionsDescription));


                // construction of pages which are missing some technical data
                if ((ShowCompliance || ShowInertia) ||
                    ShowGapTemperatureCompensation)
                {
                    pages.Add(GetConstantsPageDefinition());
                }

                pages.Add(GetNameAndNotesPage());

                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        protected virtual IGeometryPage GetDimensionsPage()
        {
            return new ExtensionalFixtureDimensionsPage();
        }
        #endregion

        #region Names
        /// <summary>
        /// Gets the name of the resource based on the type and other variables in the geometry
        /// </summary>
        /// <param name="variablesHandler">Variables handler</param>
        /// <param name="preferences">The event preferences for scalar display.</param>
        /// <returns>a localized full name of this resource</returns>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return string.Format(Resources.ExtensionalFixtureNameFull,
                    this.EnvironmentalSystemName, this.SerialNumberText);
            }
        }
        #endregion

        /// <summary>
        /// This fixture is designed to test polymer films that are
        /// similar to parallel plates in geometry. Follow the model 
        /// set by the parallel plate geometry to create this test fixture.
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // List for output
                List<GeometryDimensionInformation> out_Data = base.DimensionScalars;
                // The fixture's own fields go ahead of the inherited export list. Gap is added
                // here even though it always reads 0.
                out_Data.InsertRange(0,
                    new GeometryDimensionInformation[]{
                    GeometryDimensionInformation.CreateDouble(
                        RheologyScalarIds.Width, Geometry.Width),
                    GeometryDimensionInformation.CreateDouble(
                        RheologyScalarIds.Thickness, Geometry.Thickness),
                    GeometryDimensionInformation.CreateDouble(
                        RheologyScalarIds.DrumDiameter, Geometry.DrumDiameter),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Gap,
                                                              Geometry.Gap),
                    });
                return out_Data;
            }
        }

        #region Parameter Definitions
        /// <summary>
        /// Width of the sample
        /// </summary>
        /// <remarks>to be consumed outside the class </remarks>
        public static GeometryParameterDefinition WidthDimension = new GeometryParameterDefinition(
            RheologyScalarIds.Width, 0, 0.020, 0.005);
        /// <summary>
        /// Thickness of the sample
        /// </summary>
        /// <remarks>to be consumed outside the class </remarks>
        public static GeometryParameterDefinition ThicknessDimension = new GeometryParameterDefinition(
            RheologyScalarIds.Thickness, 0, 0.005, 0.0001);
        /// <summary>
        /// Diameter of the drum
        /// </summary>
        /// <remarks>to be consumed outside the class </remarks>
        public static GeometryParameterDefinition DrumDiameterDimension = new GeometryParameterDefinition(
            RheologyScalarIds.DrumDiameter, 0, 0.020, DefaultDrumDiameter);
        #endregion
    }
}
