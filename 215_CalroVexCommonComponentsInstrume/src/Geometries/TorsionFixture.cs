/*
 * Represents a torsion sample fixture that holds either a rectangular bar or a cylinder, on
 * standard or OSP immersion geometry types, and turns its dimensions into the rheology geometry
 * factors. The Type value is the single source of shape: IsRectangular, IsOSP, the icon, the
 * default name and the choice of factor formula all read it. A change to the
 * rectangular/cylindrical dimension is turned back into a new Type in OnDimensionChanged, so shape
 * and dimension stay in step. CalculateFactors sends each type to one of three formula sets, and
 * each set fills the same factor bucket and records an invalid-geometry reason code. FromArray and
 * ToArray move dimensions to and from float arrays, multiplying by 0.001 on the way in and by 1000
 * on the way out.
 */
using System;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using Res = CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources;
using ResultsHandler = CalroVex.CommonComponents.ResultsHandler;
using General = CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    /// <summary>
    /// Torsion fixture for a DMA instrument; its rectangular or cylindrical shape and its OSP flag
    /// both come only from Type.
    /// </summary>
    public sealed class TorsionFixture : AresG2SolidSample
    {
        #region Fields
        /// <summary>
        /// Positions in the float array for a rectangular sample: thickness, width, then length.
        /// </summary>
        private const int thicknessID = 0;
        private const int widthID = 1;
        private const int lengthID = 2;
        /// <summary>
        /// Positions for a cylindrical sample; FromArray and ToArray use the literals 0 and 1
        /// directly instead of these.
        /// </summary>
        private const int diameterID = 0;
        private const int gapID = 1;

        /// <summary>
        /// Default sizes in the units the dimension properties hold. For example, FromArray turns
        /// 45 into 0.045, the default length.
        /// </summary>
        private const double DefaultLength = 0.045;
        private const double DefaultWidth = 0.0125;
        private const double DefaultThickness = 0.00125;
        private const double DefaultDiameter = 0.025;
        #endregion Fields

        #region Constructors
        public TorsionFixture(ResultsHandler.InstrumentGeneral.GeometryType geomType)
            : base()
        {
            // Order matters: Type must be set before SetDefaults, because SetDefaults reads IsOSP
            // to pick the name and the visible fields.
            InstrumentType = ResultsHandler.InstrumentGeneral.InstrumentType.DMA;
            setGeomType(geomType);
            this.SetShowThickness();
            SetDefaults();
        }

        /// <summary>
        /// Stores the type and derives IsRectangular from it; only the two cylinder types make it
        /// false. The return value is always true.
        /// </summary>
        private bool setGeomType(ResultsHandler.InstrumentGeneral.GeometryType geomType)
        {
            Type = geomType;
            bool result = true;
            IsRectangular = !(Type == ResultsHandler.InstrumentGeneral.GeometryType.ImmersionCylinder ||
                   Type == ResultsHandler.InstrumentGeneral.GeometryType.OSPImmersionCylinder);
            return result;
        }
        #endregion Constructors

        #region Properties
        public bool IsOSP => Type == ResultsHandler.InstrumentGeneral.GeometryType.ImmersionOSPRectangle || Type == ResultsHandler.InstrumentGeneral.GeometryType.OSPImmersionCylinder;
        /// <summary>
        /// The getter reads Type alone. The setter writes 0 (rectangular) or 1 (cylindrical) into
        /// the shape dimension, and OnDimensionChanged turns that value into a new Type when it
        /// handles the change.
        /// </summary>
        public override bool IsRectangular
        {
            get => (Type == ResultsHandler.InstrumentGeneral.GeometryType.ImmersionRectangle || Type == ResultsHandler.InstrumentGeneral.GeometryType.ImmersionGapRectangle) || Type == ResultsHandler.InstrumentGeneral.GeometryType.ImmersionOSPRectangle;

            set
            {
                // Returning early when nothing changes avoids rewriting the dimension and starting
                // another round of type updates.
                if (IsRectangular == value) return;
                if (value)
                    SetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId, 0);
                else
                    SetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId, 1);

                SetShowThickness();
            }
        }
        #endregion Properties

        #region Overrides
        public static System.Drawing.Icon Icon => Res.solidSample_rectangular;

        public override System.Drawing.Icon TypeImage
        {
            get
            {
                // The lock on the shared key keeps the shape read consistent with concurrent edits
                // to Type.
                lock (key)
                    return IsRectangular ? Res.solidSample_rectangular : Res.solidSample_cylinder;
            }
        }

        /// <summary>
        /// Handles batched dimension-change events. Only a change to the shape dimension rewrites
        /// Type: a zero value gives a rectangle type and any other value gives a cylinder type, and
        /// the OSP family is kept. For example, on an OSP cylinder, setting the dimension to 0
        /// gives ImmersionOSPRectangle.
        /// </summary>
        protected override void OnDimensionChanged(General.MultipleEventArgs e)
        {
            using (General.Transaction.On(this))
            {
                foreach (General.SingleEventArgs ee in e)
                {
                    General.ScalarChangedInBucketEventArgs se = ee as General.ScalarChangedInBucketEventArgs;
                    if (se != null)
                        if (se.Id == RectangularOrCylindricalDimension.ScalarId)
                        {
                            bool flag = RheologyGeometry.ValueZero(GetDimension(RectangularOrCylindricalDimension.ScalarId));
                            if (IsOSP)
                                Type = flag ? ResultsHandler.InstrumentGeneral.GeometryType.ImmersionOSPRectangle : ResultsHandler.InstrumentGeneral.GeometryType.OSPImmersionCylinder;
                            else
                                Type = flag ? ResultsHandler.InstrumentGeneral.GeometryType.ImmersionRectangle : ResultsHandler.InstrumentGeneral.GeometryType.ImmersionCylinder;
                        }
                }
                // The base handler runs after Type is updated, still inside the transaction, so
                // any later work sees the new shape.
                base.OnDimensionChanged(e);
            }
        }

        protected override short ObjectTypeId => 11030;

        /// <summary>
        /// Array values are multiplied by 0.001. For example, a rectangle array {1.25, 12.5, 45}
        /// gives thickness 0.00125, width 0.0125 and length 0.045. For a cylinder, index 0 is the
        /// diameter and index 1 is the length.
        /// </summary>
        public override void FromArray(float[] fg)
        {
            lock (key)
            {
                if (IsRectangular)
                {
                    Thickness = fg[thicknessID] * .001;
                    Width = fg[widthID]* .001;
                    Length = fg[lengthID]*.001;
                }
                else
                {
                    Length = fg[1]*.001;
                    Diameter = fg[0]* .001;
                }
            }
        }

        /// <summary>
        /// Inverse scaling by 1000. For a rectangle, the third slot is filled from CurrentGap
        /// rather than from Length.
        /// </summary>
        public override void ToArray(float[] fg)
        {
            lock (key)
            {
                if (IsRectangular)
                {
                    fg[thicknessID] = (float)(Thickness * 1000);
                    fg[widthID] = (float)(Width * 1000);
                    fg[lengthID] = (float)(CurrentGap * 1000);
                }
                else
                {
                    fg[1] = (float)(Length * 1000);
                    fg[0] = (float)(Diameter * 1000);
                }
            }
        }

        /// <summary>
        /// Gap last read from the instrument stage by UpdateFromInstrument.
        /// </summary>
        public double CurrentGap { get; set; }
        /// <summary>
        /// Always copies the stage's current gap. Gap takes that value only while it is NaN, so a
        /// gap that was already set is kept. Always returns true.
        /// </summary>
        public override bool UpdateFromInstrument(ITartInstrument instr)
        {
            this.CurrentGap = instr.StageControl.CurrentGap;

            if (double.IsNaN(this.Gap))
                this.Gap = this.CurrentGap;
            return true;
        }

        public static ResultsHandler.InstrumentGeneral.IGeometry Create(ResultsHandler.InstrumentGeneral.GeometryType type)
        {
            return new TorsionFixture(type);
        }

        /// <summary>
        /// Picks the formula set from Type. The OSP variants use the same formulas as their non-OSP
        /// shapes. ImmersionIL and any unlisted type fall through to the enhanced rectangular
        /// formulas.
        /// </summary>
        protected override General.ScalarBucket CalculateFactors(General.ScalarBucket dimensions)
        {
            switch (Type)
            {
                case ResultsHandler.InstrumentGeneral.GeometryType.ImmersionOSPRectangle:
                    return CalculateOSPRectangularFactors(dimensions);
                case ResultsHandler.InstrumentGeneral.GeometryType.OSPImmersionCylinder:
                    return CalculateOSPCylindricalFactors(dimensions);
                case ResultsHandler.InstrumentGeneral.GeometryType.ImmersionCylinder:
                    return CalculateCylindricalFactors(dimensions);
                case ResultsHandler.InstrumentGeneral.GeometryType.ImmersionRectangle:
                    return CalculateRectangularFactors(dimensions);
                case ResultsHandler.InstrumentGeneral.GeometryType.ImmersionGapRectangle:
                    return CalculateRectangularFactorsEnhanced(dimensions);
                case ResultsHandler.InstrumentGeneral.GeometryType.ImmersionIL:
                default:
                    return CalculateRectangularFactorsEnhanced(dimensions);
            }
        }

        private General.ScalarBucket CalculateOSPRectangularFactors(General.ScalarBucket dimensions)
        {
            General.ScalarBucket scalarBucket = CalculateRectangularFactorsEnhanced(dimensions);
            return scalarBucket;
        }

        private General.ScalarBucket CalculateOSPCylindricalFactors(General.ScalarBucket dimensions)
        {
            General.ScalarBucket scalarBucket = CalculateCylindricalFactors(dimensions);
            return scalarBucket;
        }

        /// <summary>
        /// Classic rectangular torsion factors. With the defaults (w=0.0125, t=0.00125, L=0.045),
        /// stress constant = (3+1.8·0.1)/(0.0125·0.00125²) ≈ 1.63e8, normal force factor =
        /// 1/1.5625e-5 = 64000, and strain constant ≈ 0.00125·0.01242/(0.0125·0.045) ≈ 0.0276.
        /// </summary>
        private General.ScalarBucket CalculateRectangularFactors(General.ScalarBucket dimensions)
        {
            double thickness = (((General.SuperValue)dimensions[SolidSample.ThicknessDimension.ScalarId]).GetDouble());
            double width = (((General.SuperValue)dimensions[SolidSample.WidthDimension.ScalarId]).GetDouble());
            double length = GetLengthFromDimensions(dimensions);
            double a = width * thickness;
            // Reason codes are checked in order: zero width gives 7942 and skips everything else.
            // Zero thickness gives 7943. A non-positive length gives 7941 only when no earlier
            // code was set.
            int invalidGeometryReason = 0;

            General.ScalarBucket temp = new General.ScalarBucket(ResultsHandler.InstrumentGeneral.ScalarBucketIdsInstrument.GeometryFactors);

            // Factors that cannot be computed stay NaN in the bucket instead of being left out.
            double sc = double.NaN;
            double stc = double.NaN;
            double nfc = double.NaN;
            if (!RheologyGeometry.ValueZero(width))
            {
                if (!RheologyGeometry.ValueZero(thickness))
                {
                    stc = (3 + 1.8 * thickness / width) / (width * thickness * thickness);
                    nfc = 1 / (width * thickness);
                }
                else
                    invalidGeometryReason = 7943;

                // The strain constant needs only width and length, so it is still computed when
                // the thickness is zero.
                if (RheologyGeometry.ValueGreaterThan(length, 0))
                {
                    double temp2 = (0.3333333333 - (.21 * thickness / width)) * (3 * width + 1.8 * thickness);
                    sc = thickness * temp2 / (width * length);
                }
                else
                {
                    if (invalidGeometryReason == 0)
                        invalidGeometryReason = 7941;
                }
            }
            else
                invalidGeometryReason = 7942;

            temp[RheologyScalarIds.StressConstant].SetValue(stc);
            temp[RheologyScalarIds.StrainConstant].SetValue(sc);
            temp[RheologyScalarIds.NormalForceFactor].SetValue(nfc);

            // The linear constants are checked on their own conditions, so they can be valid while
            // the torsion factors are NaN.
            double linstresscon = double.NaN;
            double lstrainc = double.NaN;
            if (RheologyGeometry.ValueGreaterThan(length, 0))
            {
                lstrainc = 1 / length;
            }
            temp[RheologyScalarIds.LinearStrainConstant].SetValue(lstrainc);
            if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(thickness))
            {
                linstresscon = 1 / a;
            }
            temp[RheologyScalarIds.LinearStressConstant].SetValue(linstresscon);

            temp[RheologyScalarIds.FluidDensityFactor].SetValue(CalculateFluidDensityFactor(width, thickness, length));


            double tempLength = length;

            temp[RheologyScalarIds.DielectricConstant].SetValue(GeometryAresG2Helper.CalculateDielectricConstant(a, tempLength));

            // The reason is published even when it is 0, which clears any code left by an earlier
            // calculation.
            InvalidGeometryReason = invalidGeometryReason;

            return temp;
        }// CalculateRectangularFactors

        /// <summary>
        /// Rectangular factors with the Fs and Fn shape corrections. Any zero among width,
        /// thickness and length leaves all three torsion factors NaN with reason 7941. The linear
        /// and fluid-density values are still computed separately.
        /// </summary>
        private General.ScalarBucket CalculateRectangularFactorsEnhanced(General.ScalarBucket dimensions)
        {
            double thickness = (((General.SuperValue)dimensions[SolidSample.ThicknessDimension.ScalarId]).GetDouble());
            double width = (((General.SuperValue)dimensions[SolidSample.WidthDimension.ScalarId]).GetDouble());
            double length = GetLengthFromDimensions(dimensions);
            double a = width * thickness;
            int invalidGeometryReason = 0;

            General.ScalarBucket temp = new General.ScalarBucket(ResultsHandler.InstrumentGeneral.ScalarBucketIdsInstrument.GeometryFactors);

            double sc = double.NaN;
            double stc = double.NaN;
            double nfc = double.NaN;

            if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(thickness) && !RheologyGeometry.ValueZero(length))
            {
                // The ratio a2 = t/w sets the corrections. With the defaults a2=0.1, so
                // cosh(π/0.2) is very large and Fs ≈ 1, while Fn ≈ 1 − 19.2/306.02·tanh(15.7) ≈
                // 0.937. That gives a strain constant ≈ 0.0278 and a stress constant ≈
                // 1.536e8/0.937 ≈ 1.64e8.
                double a2 = thickness / width;
                double Fs = 1 - 0.8105694691387022 / Math.Cosh(Math.PI / (2 * a2));
                double Fn = 1 - 192 * a2 / 306.01968478528136 * Math.Tanh(Math.PI / (2 * a2));
                //Fs and Fn formulation come from "A General Solution for a Bar of any Rectangular Cross-Section Twisted Under Arbitrary End Conditions."

                sc = thickness / length * Fs;
                stc = 3.0 / (width * thickness * thickness) * Fs / Fn;
                nfc = 1.0 / a;
            }
            else
            {
                invalidGeometryReason = 7941;
            }

            temp[RheologyScalarIds.StressConstant].SetValue(stc);
            temp[RheologyScalarIds.StrainConstant].SetValue(sc);
            temp[RheologyScalarIds.NormalForceFactor].SetValue(nfc);

            double linStressConstant = double.NaN;
            double linStrainConstant = double.NaN;

            // Unlike the torsion check above, a negative length leaves the linear strain constant
            // NaN.
            if (RheologyGeometry.ValueGreaterThan(length, 0))
                linStrainConstant = 1 / length;

            if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(thickness))
                linStressConstant = 1 / a;

            temp[RheologyScalarIds.LinearStrainConstant].SetValue(linStrainConstant);
            temp[RheologyScalarIds.LinearStressConstant].SetValue(linStressConstant);

            temp[RheologyScalarIds.FluidDensityFactor].SetValue(CalculateFluidDensityFactor(width, thickness, length));

            
            double tempLength = length;
            temp[RheologyScalarIds.DielectricConstant].SetValue(GeometryAresG2Helper.CalculateDielectricConstant(a, tempLength));

            InvalidGeometryReason = invalidGeometryReason;
            return temp;
        }// CalculateRectangularFactorsEnhanced

        /// <summary>
        /// Cylinder factors from radius = diameter/2. With a diameter of 0.025 and a length of
        /// 0.045, the strain constant = 0.0125/0.045 ≈ 0.278 and the normal force factor =
        /// 1/(π·0.0125²) ≈ 2037. A zero radius gives reason 7938 and leaves every radius-based
        /// factor NaN.
        /// </summary>
        private General.ScalarBucket CalculateCylindricalFactors(General.ScalarBucket dimensions)
        {
            double radius = (((General.SuperValue)dimensions[SolidSample.DiameterDimension.ScalarId]).GetDouble()) / 2;
            double length = GetLengthFromDimensions(dimensions);
            double a = Math.PI * radius * radius;
            int invalidGeometryReason = 0;

            General.ScalarBucket temp = new General.ScalarBucket(ResultsHandler.InstrumentGeneral.ScalarBucketIdsInstrument.GeometryFactors);

            double sc = double.NaN;
            double stc = double.NaN;
            double nfc = double.NaN;
            if (!RheologyGeometry.ValueZero(radius))
            {
                stc = 0.636619772 / (radius * radius * radius);
                nfc = 1.0 / a;
                // The stress constant and normal force factor depend only on the radius, so they
                // are still set when the length is zero, which records 7941.
                if (!RheologyGeometry.ValueZero(length))
                {
                    sc = radius / length;
                }
                else
                {
                    invalidGeometryReason = 7941;
                }
            }
            else
                invalidGeometryReason = 7938;

            temp[RheologyScalarIds.StressConstant].SetValue(stc);
            temp[RheologyScalarIds.StrainConstant].SetValue(sc);
            temp[RheologyScalarIds.NormalForceFactor].SetValue(nfc);

            double stresscon = double.NaN;
            double linstrainc = double.NaN;
            if (!RheologyGeometry.ValueZero(length))
            {
                linstrainc = 1 / length;
            }
            temp[RheologyScalarIds.LinearStrainConstant].SetValue(linstrainc);
            if (!RheologyGeometry.ValueZero(radius))
            {
                stresscon = 1 / a;
            }
            temp[RheologyScalarIds.LinearStressConstant].SetValue(stresscon);

            // The fluid density factor is defined only for rectangular samples, so a cylinder
            // always stores NaN.
            temp[RheologyScalarIds.FluidDensityFactor].SetValue(double.NaN);

           
            double tempLength = length;

            temp[RheologyScalarIds.DielectricConstant].SetValue(GeometryAresG2Helper.CalculateDielectricConstant(a, tempLength));

            InvalidGeometryReason = invalidGeometryReason;

            return temp;
        }// CalculateCylindricalFactors

        // Differential = Thic*Wid*Len*(Thic^2+Wid^2)/24
        private double CalculateFluidDensityFactor(double width, double thickness, double length)
        {
            // Example with the defaults: 0.00125·0.0125·0.045·(1.5625e-6+1.5625e-4)/24 ≈ 4.62e-12.
            // Zero or negative length returns NaN.
            if (RheologyGeometry.ValueGreaterThan(length, 0))
                return thickness * width * length * (thickness * thickness + width * width) / 24.0;
            else
                return double.NaN;
        }
        #endregion Overrides

        #region SetDefaults
        /// <summary>
        /// Sets all four dimensions whatever the shape, so switching shape later already finds
        /// usable sizes.
        /// </summary>
        private void SetDefaults()
        {
            Name = IsOSP ? Res.TorsionFixtureOSPType : Res.TorsionFixtureType;
            Length = DefaultLength;
            Width = DefaultWidth;
            Thickness = DefaultThickness;
            Diameter = DefaultDiameter;
            SetShowDefaults();
        }

        private void SetShowDefaults()
        {
            // Linear constants and mass are shown only for OSP types. Rotational constants and
            // thermal compensation are always shown.
            ShowLinearConstants = IsOSP;
            ShowMass = IsOSP;
            ShowRotationalConstants = true;
            ShowGeometryThermalCompMode = true;
        }

        /// <summary>
        /// The base defaults are applied first so that these fixture-specific visibility flags
        /// override them.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }
        #endregion SetDefaults

        #region TypeString
        public override string TypeString
        {
            get
            {
                // Returns the non-OSP type string even for OSP fixtures.
                lock (key)
                    return Res.TorsionFixtureType;
            }
        }
        #endregion TypeString

        #region Clone
        public override bool IsCalculated(Guid scalarId)
        {
            // Adds the dielectric constant, which every factor method computes, to the base set of
            // calculated values.
            return base.IsCalculated(scalarId) || scalarId == RheologyScalarIds.DielectricConstant;
        }
        public override object Clone()
        {
            lock (key)
            {
                // The constructor applies defaults for Type, and CopyFrom then overwrites them
                // with this instance's values.
                TorsionFixture TorsionFixture = new TorsionFixture(Type);
                TorsionFixture.CopyFrom(this);
                return TorsionFixture;
            }
        }// Clone

        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // Rejects null and objects that are not TorsionFixture before the base copy runs.
                General.CheckParameter.ForNull(o);
                TorsionFixture TorsionFixture = o as TorsionFixture;
                General.CheckParameter.ForAsFailure(TorsionFixture);
                base.CopyFrom(TorsionFixture);
            }
        }// CopyFrom

        #endregion Clone

        public override string GetDefaultName(CalroVex.CommonComponents.Variables.IVariablesHandler variablesHandler, CalroVex.CommonComponents.Variables.IVariablePreferences preferences)
        {
            lock (key)
            {
                // Picks one of four names from the OSP flag and the shape.
                if(IsOSP)
                    return IsRectangular ? Res.TorsionFixtureOSPNameFullRectangle : Res.TorsionFixtureOSPNameFullCylinder;
                else
                    return IsRectangular ? Res.TorsionFixtureNameFullRectangle : Res.TorsionFixtureNameFullCylinder;
            }
        }// GetDefaultName

        public override bool IsValueEditable(Guid guid)
        {
            bool editable = base.IsValueEditable(guid);
            if (!editable)
            {
                // Mass becomes editable for OSP types even where the base class refuses it.
                editable = guid == RheologyScalarIds.GeometryMass && IsOSP;
            }
            return editable;
        }

        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run, only width and thickness (rectangle) or diameter (cylinder) stay
            // editable; the base class is not consulted.
            return IsRectangular ? SolidSample.WidthDimension.ScalarId == guid || SolidSample.ThicknessDimension.ScalarId == guid : SolidSample.DiameterDimension.ScalarId == guid;
        }
    }//TorsionFixture class
}//namespace
