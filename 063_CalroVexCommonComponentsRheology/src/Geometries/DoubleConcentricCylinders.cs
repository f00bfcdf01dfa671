using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    /// Inheritance class for Double Concentric geometries, DIN A, B and E
    ///  
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes")]  // This is a small library
    public abstract class DoubleConcentricCylinders : GeometryWithMaterialFinish
    {
        #region Public Members
        #region Public Dimensions

        /// <summary>
        /// Gap distance is the difference in radii between the Inside Cup and Outside Bob diameters
        /// </summary>
        public override double Gap
        {
            get { lock (key) return GetDimension(GapDimension.ScalarId); }
            set { lock (key) SetDimension(GapDimension.ScalarId, value); }
        }

        /// <summary>
        /// Determines if the Gap can be manually entered
        /// </summary>
        public bool ShowGap
        {
            get { lock (key) return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowGap)); }
            protected set { lock (key) SetMiscellaneous(RheologyScalarIds.ShowGap, value); }
        }

        /// <summary>
        /// Diameter of the external part of the Bob.
        /// </summary>
        public double OutsideBobDiameter
        {
            get { lock (key) return GetDimension(OutsideBobDiameterDimension.ScalarId); }
            set { lock (key) SetDimension(OutsideBobDiameterDimension.ScalarId, value); }
        }

        /// <summary>
        /// Diameter of the internal part of the Bob.
        /// </summary>
        public double InsideBobDiameter
        {
            get { lock (key) return GetDimension(InsideBobDiameterDimension.ScalarId); }
            set { lock (key) SetDimension(InsideBobDiameterDimension.ScalarId, value); }
        }

        /// <summary>
        /// Diameter of the internal part of the Cup.
        /// </summary>
        public double InsideCupDiameter
        {
            get { lock (key) return GetDimension(InsideCupDiameterDimension.ScalarId); }
            set { lock (key) SetDimension(InsideCupDiameterDimension.ScalarId, value); }
        }

        /// <summary>
        /// Diameter of the external part of the Cup.
        /// </summary>
        public double OutsideCupDiameter
        {
            get { lock (key) return GetDimension(OutsideCupDiameterDimension.ScalarId); }
            set { lock (key) SetDimension(OutsideCupDiameterDimension.ScalarId, value); }
        }

        /// <summary>
        /// Determines if the OutSideCupDiameter can be manually entered
        /// </summary>
        public bool ShowOutsideCupDiameter
        {
            get { lock (key) return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowOutsideCupDiameter)); }
            protected set { lock (key) SetMiscellaneous(RheologyScalarIds.ShowOutsideCupDiameter, value); }
        }
        /// <summary>
        /// The length of the Bob.
        /// </summary>
        public double BobLength
        {
            get { lock (key) return GetDimension(BobLengthDimension.ScalarId); }
            set { lock (key) SetDimension(BobLengthDimension.ScalarId, value); }
        }

        /// <summary>
        /// Distance between the bobs top and the Sample top
        /// </summary>
        public double InnerCylinderHeight
        {
            get { lock (key) return GetDimension(InnerCylinderHeightDimension.ScalarId); }
            set { lock (key) SetDimension(InnerCylinderHeightDimension.ScalarId, value); }
        }

        /// <summary>
        /// Determines if the Material (from IGeometry2) can be manually entered or displayed
        /// </summary>
        public bool ShowMaterial
        {
            get { lock (key) return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowMaterial)); }
            protected set { lock (key) SetMiscellaneous(RheologyScalarIds.ShowMaterial, value); }
        }

        /// <summary>
        /// Special Sample Volume Text for Double Wall
        /// </summary>
        public override string SampleVolumeDisplayText
        {
            get
            {
                IVariableDisplay variable = RheologyGeometry.VariablesHandler.GetVariable(RheologyVariableConstants.SampleVolume);
                string value = variable.Format(this.SampleVolume, RheologyGeometry.VariablePreferences,
                                               null, false, 0, false);
                string virtualUnits = variable.GetCurrentUnits(RheologyGeometry.VariablePreferences, null);



                string template = Properties.Resources.MinimumSampleVolume;
                return string.Format(CultureInfo.CurrentCulture, template, value, virtualUnits);
            }
        }

        #endregion
        #region Basic Get Functions


        /// <summary>
        /// Icon representing this plate
        /// </summary>
        public static Icon Icon
        {
            get
            {
                return Properties.Resources.doubleConcentric;
            }
        }

        /// <summary>
        /// Returns an Icon representing the fixture type
        /// </summary>
        public override Icon TypeImage
        {
            get { lock (key) return Icon; }
        }

        public override bool IsValueEditable(Guid guid)
        {
            bool enabled = base.IsValueEditable(guid);

            if (guid == BobLengthDimension.ScalarId)
            {
                // The length of the bob is always calculated in this fixture
                enabled = false;
            }

            return enabled;
        }


        #endregion

        #region Serialization
        /// <summary>
        /// Gets the string used to write the data to disk
        /// </summary>
        public override string TypeString
        {
            get { lock (key) return Properties.Resources.DoubleWallCouetteType; }
        }

        public override Guid GapDimensionId
        {
            get { return Guid.Empty; }
        }

        #endregion

        #endregion

        #region Protected Members
        #region Constructor
        /// <summary>
        /// Empty instantiation of DoubleConcentricCylinders
        /// </summary>
        protected DoubleConcentricCylinders() : base()
        {
            Type = GeometryType.DoubleWallCouette;
            SetDefaults();
        }
        #endregion

        #region Pages

        /// <summary>
        /// Gets the pages for the user wizard to prompt for new parameters
        /// </summary>
        /// <returns>a readonly collection of page definitions</returns>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                List<GeometryPageDefinition> pages = new List<GeometryPageDefinition>();
                pages.Add(new GeometryPageDefinition(
                              new DoubleConcentricCylindersDimensionsPage(),
                              Resources.WizardDimensionsTitle,
                              Resources.WizardDimensionsDescription));
                pages.Add(GetConstantsPageDefinition());
                pages.Add(GetNameAndNotesPage());
                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }
        #endregion

        #region Factors
        /// <summary>
        /// Calculates the stress and strain factors
        /// </summary>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            // First get all the dimensions that we will use to keep them
            // on a central stage.
            double innerCupRadius = dimensions[InsideCupDiameterDimension.ScalarId].GetDouble() / 2; // (R1)
            double innerBobRadius = dimensions[InsideBobDiameterDimension.ScalarId].GetDouble() / 2; // (R2)
            double outerCupRadius = dimensions[OutsideCupDiameterDimension.ScalarId].GetDouble() / 2; // (R3)
            double outerBobRadius = dimensions[OutsideBobDiameterDimension.ScalarId].GetDouble() / 2; // (R4)
            double Lb = dimensions[BobLengthDimension.ScalarId].GetDouble();

            int reason = 0;

            #region Shear Stress Factor

            ScalarBucket factorValues = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

            double shearStressFactor;
            // Both bob radii appear squared in the denominator, so either one at zero would divide
            // by zero; the factor is left NaN and the reason records a zero bob diameter.
            if (ValueZero(outerBobRadius) || ValueZero(innerBobRadius))
            {
                shearStressFactor = Double.NaN;
                reason = InvalidGeometryBobDiameterIsZero;
            }
            else
            {
                // The torque is shared by both bob walls, so the stress uses the sum of the
                // squared outer and inner bob radii. With the default radii of 8.75 mm and 8 mm
                // and a length of 53 mm, this gives 1 / (2π · 0.053 · (7.656e-5 + 6.4e-5)) ≈ 21.4
                // per m³ before the StressConstantFactor division.
                shearStressFactor = 1.0 / (TwoPi * Lb * (outerBobRadius * outerBobRadius + innerBobRadius * innerBobRadius));
                shearStressFactor /= StressConstantFactor;
            }
            factorValues[RheologyScalarIds.StressConstant].SetValue(shearStressFactor);

            #endregion
            #region Shear Strain
            double shearStrainFactor;
            // Only the inner cup radius and outer bob radius are used as divisors here. A zero
            // outer cup radius gives fe = infinity, and the strain factor comes out as 0 instead
            // of NaN.
            if (ValueZero(innerCupRadius) || ValueZero(outerBobRadius))
            {
                shearStrainFactor = Double.NaN;
                // This overwrites any reason set by the stress check, so when both checks fail,
                // the strain reason is what gets recorded.
                reason = ValueZero(innerCupRadius) ? InvalidGeometryCupDiameterIsZero : InvalidGeometryBobDiameterIsZero;
            }
            else
            {
                // The inner gap ratio is bob over cup because the inner cup wall sits inside the
                // inner bob wall (R1 < R2). This makes fd greater than 1, and fd - 1 is positive.
                // With the defaults, fd = (8 / 7.55)² ≈ 1.1227.
                double fd = innerBobRadius / innerCupRadius; // (fd = k)
                fd *= fd;

                // The outer ratio has the bob inside the cup (R4 < R3), so fe is less than 1 and 1
                // - fe is positive. With the defaults, fe = (8.75 / 9)² ≈ 0.9452.
                double fe = outerBobRadius / outerCupRadius;
                fe *= fe;

                // A ratio of 1 means that gap has zero width, and its term would divide by zero.
                // The strain factor is left NaN, but no invalid reason is set for this case.
                if (ValuesEqual(fd, 1.0) || ValuesEqual(fe, 1.0))
                {
                    shearStrainFactor = Double.NaN;
                }
                else
                {
                    // Each gap adds its own term. With the defaults, this is 1 / 0.1227 + 1 /
                    // 0.0548 ≈ 8.15 + 18.25 ≈ 26.4.
                    shearStrainFactor = 1 / (fd - 1) + 1 / (1 - fe);
                }
            }
            // Set strain factor value.
            factorValues[RheologyScalarIds.StrainConstant].SetValue(shearStrainFactor);

            #endregion
            #region Normal Force Factor
            // Normal force factor
            factorValues[RheologyScalarIds.NormalForceFactor].SetValue(Double.NaN);
            #endregion

            #region Fluid Density Factor
            // (Fluid density constant)
            double r2 = innerBobRadius * innerBobRadius;
            // The squared radii are named to match the R1 to R4 labels above: r1 is the inner cup,
            // r2 the inner bob, r3 the outer cup and r4 the outer bob.
            double r3 = outerCupRadius * outerCupRadius;
            double r1 = innerCupRadius * innerCupRadius;
            double r4 = outerBobRadius * outerBobRadius;
            // rr and rr2 are the squared-radius spans of the inner and outer gaps. They are zero
            // when a gap closes, and this block has no guard, so the density factor becomes
            // infinite or NaN in that case.
            double rr = r2 - r1;
            double rr2 = r3 - r4;
            double inertiaConstant =
                r1 * r2 / rr +
                r4 * r3 / rr2;
            // The fluid density factor is the density constant divided by this value. The 4πLb
            // term therefore reappears as a multiplier, and a zero bob length gives infinity here.
            double rotationalInertiaFactor = 1 / (inertiaConstant * 4 * Math.PI * Lb);
            double fluidDensityConstant =
                -1 / (2 * inertiaConstant) *
                    ((r2 * r2 / rr * ((3 * r1 - r2) / 4 + r1 * r1 / rr * Math.Log(innerCupRadius / innerBobRadius))) +
                    (r4 * r4 / rr2 * ((3 * r3 - r4) / 4 + r3 * r3 / rr2 * Math.Log(outerBobRadius / outerCupRadius)))
                    );
            // This is always written, even when the stress or strain factor is NaN, so the density
            // factor can hold a non-finite value without changing the invalid reason.
            double fluidDensityFactor = fluidDensityConstant / rotationalInertiaFactor;
            factorValues[RheologyScalarIds.FluidDensityFactor].SetValue(fluidDensityFactor);
            #endregion
            // This is assigned last, so a geometry that passes both checks resets any earlier
            // reason to 0.
            InvalidGeometryReason = reason;
            return factorValues;
        }
        #endregion
        #region Sample Volume Calculation
        /// <summary>
        /// Calculates the default sample volume
        /// </summary>
        protected override double CalculateSampleVolume()
        {
            double cupID = InsideCupDiameter;
            double bobID = InsideBobDiameter;
            double cupOD = OutsideCupDiameter;
            double bobOD = OutsideBobDiameter;
            double bobLength = BobLength;
            double fillHeight = InnerCylinderHeight;


            // These are squared diameters, not radii. The 0.25 factor on the return turns d² into
            // r², so π·d²/4 gives each circular area.
            double bigRadiusSquared = cupOD * cupOD;
            double smallRadiusSquared = cupID * cupID;

            // Volume is found by subtracting the product of the cross-sectional area of the bob and the 
            // height immersed from the total volume (i.e. volume of the cup up to fillHeight)

            double outerVolume = bigRadiusSquared * fillHeight;
            // Subtracting the inner cup disk leaves the annulus between the two cup walls, which
            // is the only part that holds sample, filled to InnerCylinderHeight.
            double innerCupVolume = smallRadiusSquared * fillHeight;
            // The bob wall is an annulus of bob material immersed over its whole length. Because
            // BobLength is InnerCylinderHeight minus Gap, the displaced volume follows whenever
            // either of those changes.
            double bobVolume =
                    (bobOD * bobOD - bobID * bobID) * bobLength;
            // With the default diameters and heights, this is π/4 · ((3.24e-4 - 2.2801e-4) · 0.055
            // - (3.0625e-4 - 2.56e-4) · 0.053) ≈ π/4 · (5.28e-6 - 2.66e-6) ≈ 2.05e-6 m³, about
            // 2.05 mL.
            return .25 * Math.PI * (outerVolume - innerCupVolume - bobVolume);
        }
        #endregion

        #region Utilities
        void SetDefaults()
        {
            // default name initializes to specific names on SetSampleGeometry
            Name = Resources.DoubleWallCouetteType;

            SetShowDefaults();
        }

        // sets up defaults for the show functions
        private void SetShowDefaults()
        {
            ShowCompliance = false;
            ShowStressConstantFactor = true;
            ShowGapTemperatureCompensation = false;
            ShowGeometryThermalCompMode = false;
            ShowFluidDensityConstant = true;
            ShowGap = true;
            ShowMaterial = false;
            ShowOutsideCupDiameter = true;
            ShowSurfaceFinish = false;
            ShowDisposable = false;
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }
        #endregion
        #endregion


        #region Dimension Validation
        /// <summary>
        /// Validate the specified dimensions
        /// </summary>
        /// <param name="dimensions">Dimensions</param>
        /// <param name="errorMessage">Error</param>
        /// <returns>True if OK</returns>
        public override bool ValidateDimensions(ScalarBucket dimensions, out String errorMessage)
        {
            lock (key)
            {
                CheckParameter.ForNull(dimensions, "dimensions");

                double innerCupDiameter = dimensions[InsideCupDiameterDimension.ScalarId].GetDouble();
                double innerBobDiameter = dimensions[InsideBobDiameterDimension.ScalarId].GetDouble();
                double outerBobDiameter = dimensions[OutsideBobDiameterDimension.ScalarId].GetDouble();
                double outerCupDiameter = dimensions[OutsideCupDiameterDimension.ScalarId].GetDouble();
                bool ok = true;
                errorMessage = String.Empty;

                // This enforces the bob wall ordering. The inner bob diameter must be strictly
                // smaller than the outer one, or the bob wall has no thickness.
                if (innerBobDiameter >= outerBobDiameter)
                {
                    ok = false;
                    errorMessage = Resources.OuterBobDiameterWrong;
                }
                else if (innerCupDiameter >= innerBobDiameter)
                {
                    ok = false;
                    errorMessage = Resources.InnerBobDiameterWrong;
                }
                else if (outerBobDiameter >= outerCupDiameter)
                {
                    ok = false;
                    errorMessage = Resources.OuterCupDiameterWrong;
                }

                return ok;
            }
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
                return
                    Resources.DoubleWallCouetteNameFull;
            }
        }
        #endregion

        /// <summary>
        /// Handles any changes to the dimensions
        /// </summary>
        /// <param name="e">Info about change</param>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {

            // Each changed dimension is handled inside one transaction, so a Gap or height change
            // and the BobLength it drives are applied together before the base handler runs.
            using (Transaction.On(this))
            {
                foreach (SingleEventArgs single in e)
                {
                    Guid scalarId = ScalarEventHelper.GetScalarIdFromEventArgs(single);
                    if (scalarId != Guid.Empty)
                    {
                        OnDimensionChanged(scalarId);
                    }
                }
                base.OnDimensionChanged(e);
            }
        }
        /// <summary>
        /// Handles any changes to a dimension
        /// </summary>
        /// <param name="scalarId">Scalar which has changed</param>
        protected virtual void OnDimensionChanged(Guid scalarId)
        {
            // BobLength is never entered directly (IsValueEditable blocks it) and is always
            // derived from these two values.
            if (scalarId == GapDimension.ScalarId || scalarId == InnerCylinderHeightDimension.ScalarId)
            {
                CalculateBobLength();               
            }
        }


        /// <summary>
        /// Calculate the BobLength as InnerCylinderHeight - Gap
        /// </summary>
        private void CalculateBobLength()
        {
            // The check skips the update while the height has not been stored yet or is not
            // positive. This avoids writing a zero or negative bob length during setup.
            if (DimensionsBucket.Contains(InnerCylinderHeightDimension.ScalarId) && InnerCylinderHeight > 0)
            {
                // With the defaults, 0.055 - 0.002 = 0.053, which matches the BobLength default.
                // Because GapDimension allows values down to -0.02, the bob can come out longer
                // than the fill height.
                BobLength = InnerCylinderHeight - Gap;
            }
        }

        protected override void OnMiscellaneousChanged(Guid scalarId)
        {
            base.OnMiscellaneousChanged(scalarId);

            // The stress factor is divided by StressConstantFactor, so changing that setting
            // requires the factors to be recalculated.
            if (scalarId == RheologyGeometry.StressConstantFactorDefinition.ScalarId)
            {
                CalculateAndStoreFactors();
            }
        }

        /// <summary>
        /// Parameters which can be imported and exported to XML files
        /// </summary>
        /// <remarks>To export new parameter create a new entry where the XML Name matches
        /// the parameters ending property name and the Description points at this
        /// list. You can picker the appropriate type out of the type property.  To see the
        /// expected XML use the DataExportPresenter and the "Test Data Schema Generation" button</remarks>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // Nothing else in this class
                return new List<GeometryDimensionInformation>(
                    new GeometryDimensionInformation[] {
                        GeometryDimensionInformation.CreateDouble(
                            RheologyScalarIds.GeometryCupInsideDiameter,
                            Resources.CupInsideDiameter, Geometry.CupInsideDiameter),
                        GeometryDimensionInformation.CreateDouble(
                            RheologyScalarIds.GeometryBobInsideDiameter,
                            Resources.BobInsideDiameter, Geometry.BobInsideDiameter),
                        GeometryDimensionInformation.CreateDouble(
                            RheologyScalarIds.GeometryBobOutsideDiameter,
                            Resources.BobOutsideDiameter, Geometry.BobOutsideDiameter),
                        GeometryDimensionInformation.CreateDouble(
                            RheologyScalarIds.GeometryCupOutsideDiameter,
                            Resources.CupOutsideDiameter, Geometry.CupOutsideDiameter),
                        GeometryDimensionInformation.CreateDouble(
                            RheologyScalarIds.GeometryInnerCylinderHeight,
                            Resources.InnerCylinderHeight, Geometry.InnerCylinderHeight),
                        GeometryDimensionInformation.CreateDouble(
                            RheologyScalarIds.GeometryBobLength,
                            Resources.ImmersedHeight, Geometry.ImmersedHeight),
                        GeometryDimensionInformation.CreateDouble(
                            RheologyScalarIds.Gap, Geometry.Gap),
                        GeometryDimensionInformation.CreateDouble(
                            RheologyScalarIds.BackoffDistance, Geometry.LoadingGap),
                    }
                );
            }
        }

        #region Parameter Definitions
        /// <summary>
        /// Outside bob diameter
        /// </summary>
        /// <remarks>to be consumed outside the class </remarks>
        public static GeometryParameterDefinition OutsideBobDiameterDimension = new GeometryParameterDefinition(
            RheologyScalarIds.GeometryBobOutsideDiameter, 0.001, 0.1, 0.0175);
        /// <summary>
        /// inside bob diameter( immersed)
        /// </summary>
        /// <remarks>to be consumed outside the class </remarks>
        public static GeometryParameterDefinition InsideBobDiameterDimension = new GeometryParameterDefinition(
            RheologyScalarIds.GeometryBobInsideDiameter, 0.001, 0.1, 0.0160);
        /// <summary>
        /// inside cup diameter
        /// </summary>
        /// <remarks>to be consumed outside the class </remarks>
        public static GeometryParameterDefinition InsideCupDiameterDimension = new GeometryParameterDefinition(
            RheologyScalarIds.GeometryCupInsideDiameter, 0.001, 0.1, 0.0151);
        /// <summary>
        /// outside cup diameter
        /// </summary>
        /// <remarks>to be consumed outside the class </remarks>
        public static GeometryParameterDefinition OutsideCupDiameterDimension = new GeometryParameterDefinition(
            RheologyScalarIds.GeometryCupOutsideDiameter, 0.001, 0.1, 0.0180);
        /// <summary>
        /// length of the bob
        /// </summary>
        /// <remarks>to be consumed outside the class </remarks>
        public static GeometryParameterDefinition BobLengthDimension = new GeometryParameterDefinition(
            RheologyScalarIds.GeometryBobLength, 0.001, 0.1, 0.053);


        /// <summary>
        /// inner cylinder height
        /// </summary>
        /// <remarks>to be consumed outside the class </remarks>
        public static GeometryParameterDefinition InnerCylinderHeightDimension = new GeometryParameterDefinition(
            RheologyScalarIds.GeometryInnerCylinderHeight, 0.001, 0.1, 0.055);

        ///<summary>
        /// Gap length parameter
        ///</summary>
        /// <remarks>to be consumed outside the class </remarks>
        public static GeometryParameterDefinition GapDimension = new GeometryParameterDefinition(
            RheologyScalarIds.Gap, -0.02, 0.05, 0.002);

        #endregion
    }
}
