/*
 * Describes a clamp specimen geometry for a force-testing instrument. Shape type, dimensions,
 * constants, zero corrections and display flags live as scalars in the base class's misc,
 * dimension and factor buckets, and every accessor reads or writes them under the shared `key`
 * lock. The constructors either map a specimen description onto a shape type, with millimeter
 * dimensions converted to meters, and then call UpdateFactors, or they fill the scalars from
 * instrument metadata. UpdateFactors passes the work to a clamp calculator that SetClampCalculator
 * picks from ClampEquationSet, so a calculator has to exist before factors are computed. Print and
 * import/export rules share one table of per-shape bitmasks that decides which dimensions apply to
 * the current shape.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Globalization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using SuperValue = CalroVex.CommonComponents.General.SuperValue;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Common.DataExportSchema;
using CalroVex.Utils;
using ExportGeometry = CalroVex.Common.DataExportSchema.Geometry;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    /// <summary>
    /// implements geometry for clamps.
    /// </summary>
    public partial class ElectroForceClampGeometry : GeometryBase, IElectroForceGeometry
    {
        #region Declarations
        /// <summary>
        /// Calculator that UpdateFactors passes its work to. SetClampCalculator replaces it with a
        /// new instance built around this geometry, and the default constructor, which every other
        /// constructor chains to, always assigns it before returning.
        /// </summary>
        private IClampCalculator clampCalculator;
        /// <summary>
        /// Scale factor from millimeters to meters, e.g. a 12.5 mm specimen length is stored as
        /// 12.5 * 0.001 = 0.0125. It also links DisplacementZeroCorrection to
        /// ExtensionalStrainZeroCorrection.
        /// </summary>
        private const double toMeters = 0.001;//millimeters.
        /// <summary>
        /// Set to true only while CopyFrom copies the scalar pool, and cleared in a finally block
        /// so it resets even if the copy throws. Being protected, other parts of the class
        /// hierarchy can read it.
        /// </summary>
        protected bool Cloning { get; set; }


        #region Limits
        /// <summary>
        /// Limits pool created once per instance and handed out by the Limits property under the
        /// lock.
        /// </summary>
        private readonly GeometryLimits _limits = new GeometryLimits();

        /// <summary>
        /// Maps each dimension scalar id to an int bitmask in which bit n is set when the scalar
        /// applies to the ShapeTypeEnum member whose integer value is n. For example, Diameter sets
        /// only the two cylindrical bits, so for a rectangular shape ScalarsMustNotPrint hides
        /// Diameter. AdditionalOptionalParameters reuses the same masks, cast to uint, so printing
        /// and import use one applicability rule.
        /// </summary>
        private readonly Dictionary<Guid, int> _scalarPrintWithShapeType = new Dictionary<Guid, int>
        {
            { RheologyScalarIds.Length, (1 << (int)ShapeTypeEnum.LinearTensionRectangular) | (1 << (int)ShapeTypeEnum.LinearTensionCylindrical) |
                (1 << (int)ShapeTypeEnum.CompressionRectangular) | (1 << (int)ShapeTypeEnum.CompressionCylindrical) |
                (1 << (int)ShapeTypeEnum.MixedClampedBendingDual) | (1 << (int)ShapeTypeEnum.MixedClampedBendingSingle) |
                (1 << (int)ShapeTypeEnum.ClampedBendingDual) | (1 << (int)ShapeTypeEnum.ClampedBendingSingle) | (1 << (int)ShapeTypeEnum.ShearSandwich) |
                (1 << (int)ShapeTypeEnum.LapShear) | (1 << (int)ShapeTypeEnum.ThreePointBending) | (1 << (int)ShapeTypeEnum.FourPointBending)},
            { RheologyScalarIds.Width, (1 << (int)ShapeTypeEnum.LinearTensionRectangular) | (1 << (int)ShapeTypeEnum.CompressionRectangular) |
                (1 << (int)ShapeTypeEnum.MixedClampedBendingDual) | (1 << (int)ShapeTypeEnum.MixedClampedBendingSingle) |
                (1 << (int)ShapeTypeEnum.ClampedBendingDual) | (1 << (int)ShapeTypeEnum.ClampedBendingSingle) | (int)(1 << (int)ShapeTypeEnum.ShearSandwich) |
                (1 << (int)ShapeTypeEnum.LapShear) | (1 << (int)ShapeTypeEnum.ThreePointBending) | (1 << (int)ShapeTypeEnum.FourPointBending)},
            { RheologyScalarIds.Thickness, (1 << (int)ShapeTypeEnum.LinearTensionRectangular) | (1 << (int)ShapeTypeEnum.CompressionRectangular) |
                (1 << (int)ShapeTypeEnum.MixedClampedBendingDual) | (1 << (int)ShapeTypeEnum.MixedClampedBendingSingle) |
                (1 << (int)ShapeTypeEnum.ClampedBendingDual) | (1 << (int)ShapeTypeEnum.ClampedBendingSingle) | (int)(1 << (int)ShapeTypeEnum.ShearSandwich) |
                (1 << (int)ShapeTypeEnum.LapShear) | (1 << (int)ShapeTypeEnum.ThreePointBending) | (1 << (int)ShapeTypeEnum.FourPointBending)},
            { RheologyScalarIds.Diameter, (1 << (int)ShapeTypeEnum.LinearTensionCylindrical) | (1 << (int)ShapeTypeEnum.CompressionCylindrical)},
            { RheologyScalarIds.ClampSpacerThickness, 1 << (int)ShapeTypeEnum.FourPointBending },
            { RheologyScalarIds.LinearStressConstantDim, (1 << (int)ShapeTypeEnum.SpecialGeometry)},
            { RheologyScalarIds.LinearStrainConstantDim, (1 << (int)ShapeTypeEnum.SpecialGeometry)},
        };
        #endregion Limits

        #endregion


        #region Constructors

        /// <summary>
        /// Sets neutral defaults: SpecialGeometry, unit factor constants and zero corrections. The
        /// order matters. ShapeType is assigned before GeomMaskBits is derived from it,
        /// LinearStrainConstant is assigned before DisplacementZeroCorrection uses it, and
        /// ClampEquationSet is assigned before SetClampCalculator reads it. Specimen constructors
        /// then overwrite these values.
        /// </summary>
        public ElectroForceClampGeometry()
        {
            // Among the constructors here, only the metadata constructor changes this flag; the
            // specimen constructors leave it false.
            IsValid = false;
            LoadingGap = AirGap = 0;
            // Default ratio. The clamped-bending-dual and three-point-bending constructors replace
            // it with the specimen's value, and the metadata path replaces it with the parsed
            // value or NaN.
            PoissonsRatio = 0.4;
            {
                // Dimensions start at zero, so Area returns NaN for every shape until real
                // dimensions are set.
                Length = Width = Thickness = Diameter = 0;
                // Manual constants used by the SpecialGeometry shape. The SpecialGeometry,
                // none-specimen and metadata paths overwrite them.
                LinearStrainConstDim = 1.111100;
                LinearStressConstDim = 1.0;
                ShapeType = ShapeTypeEnum.SpecialGeometry;
                ClampEquationSet = ClampEquationSetEnum.ElectroForce;
                // ShapeType is SpecialGeometry at this point, which falls to the default branch of
                // setGeomMaskBits and yields GeomMaskDef.All.
                GeomMaskBits = setGeomMaskBits(ShapeType);
                LinearStrainConstant = 1.0;
                LinearStressConstant = 1.0;
                StressConstant = 1.0;
                StrainConstant = 1.0;
                ShowPoissonsRatio = true;
                ShowSampleDensity = false;
                ShowInertia = false;
                ShowCompliance = false;
                // The setter also writes ExtensionalStrainZeroCorrection as 0 * 0.001 *
                // LinearStrainConstant = 0, so both corrections start at zero and agree with each
                // other.
                DisplacementZeroCorrection = 0;
                ExtensionalStrainZeroAdjustment = 0;
                ExtensionalStressZeroAdjustment = 0;
                UseExtensometerStrain = true;
                Direction = SpecimenDirection.Axial;
                // Must run after ClampEquationSet is set above, so the ElectroForce calculator is
                // built. Every later UpdateFactors call from the specimen constructors depends on
                // it.
                SetClampCalculator();
            }
        }

        /// <summary>
        /// Builds a rectangular geometry. An Axial specimen becomes LinearTensionRectangular and
        /// any other direction becomes CompressionRectangular. Dimensions are converted from
        /// millimeters to meters, e.g. a 10 mm width becomes 0.01. UpdateFactors(0) then recomputes
        /// the factors with no length change, using the calculator created by the chained
        /// constructor.
        /// </summary>
        public ElectroForceClampGeometry(RectangularSpecimen specimen) : this()
        {
            ShapeType = specimen.Direction == SpecimenDirection.Axial ?
                ShapeTypeEnum.LinearTensionRectangular : ShapeTypeEnum.CompressionRectangular;
            CalcType = GeometryCalcType.MeanLinear;
            this.Length = specimen.Length * toMeters;//millimeters.
            this.Width = specimen.Width * toMeters;//millimeters.
            this.Thickness = specimen.Thickness * toMeters;//millimeters.
            Direction = specimen.Direction;
            UpdateFactors(0);
        }

        /// <summary>
        /// Same pattern for round specimens, choosing tension or compression by direction. Width
        /// and Thickness keep their zero defaults, and Area for these shapes uses only Diameter.
        /// </summary>
        public ElectroForceClampGeometry(CylindricalSpecimen specimen) : this()
        {
            ShapeType = specimen.Direction == SpecimenDirection.Axial ?
                ShapeTypeEnum.LinearTensionCylindrical : ShapeTypeEnum.CompressionCylindrical;
            CalcType = GeometryCalcType.MeanLinear;
            this.Length = specimen.Length * toMeters;//millimeters.
            this.Diameter = specimen.Diameter * toMeters;//millimeters.
            Direction = specimen.Direction;
            UpdateFactors(0);
        }

        /// <summary>
        /// Clamped dual bending geometry. SpacerWidth is set explicitly to NaN, and Poisson's ratio
        /// is taken from the specimen instead of the 0.4 default.
        /// </summary>
        public ElectroForceClampGeometry(ClampedBendingDualSpecimen specimen) : this()
        {
            ShapeType = ShapeTypeEnum.ClampedBendingDual;
            CalcType = GeometryCalcType.MeanLinear;
            this.Length = specimen.Length * toMeters;//millimeters.
            this.Width = specimen.Width * toMeters;//millimeters.
            this.Thickness = specimen.Thickness * toMeters;//millimeters.
            this.SpacerWidth = double.NaN;
            PoissonsRatio = specimen.PoissonRatio;
            Direction = specimen.Direction;
            UpdateFactors(0);
        }

        /// <summary>
        /// Three-point bending geometry. Length, width and thickness are converted to meters, and
        /// Poisson's ratio comes from the specimen.
        /// </summary>
        public ElectroForceClampGeometry(ThreePointBendingSpecimen specimen) : this()
        {
            ShapeType = ShapeTypeEnum.ThreePointBending;
            CalcType = GeometryCalcType.MeanLinear;
            this.Length = specimen.Length * toMeters;//millimeters.
            this.Width = specimen.Width * toMeters;//millimeters.
            this.Thickness = specimen.Thickness * toMeters;//millimeters.
            PoissonsRatio = specimen.PoissonRatio;
            Direction = specimen.Direction;
            UpdateFactors(0);
        }

        /// <summary>
        /// Four-point bending uses two spans: Length1 becomes Length and Length2 becomes
        /// SpacerWidth, which is backed by the ClampSpacerThickness scalar. Poisson's ratio is not
        /// copied, so it stays at the 0.4 default.
        /// </summary>
        public ElectroForceClampGeometry(FourPointBendingSpecimen specimen) : this()
        {
            ShapeType = ShapeTypeEnum.FourPointBending;
            CalcType = GeometryCalcType.MeanLinear;
            this.Length = specimen.Length1 * toMeters;//millimeters.
            this.Width = specimen.Width * toMeters;//millimeters.
            this.Thickness = specimen.Thickness * toMeters;//millimeters.
            this.SpacerWidth = specimen.Length2 * toMeters;//millimeters.
            Direction = specimen.Direction;
            UpdateFactors(0);
        }
        /// <summary>
        /// AddedShear geometry
        /// </summary>
        public ElectroForceClampGeometry(ShearSandwichSpecimen specimen) : this()
        {
            // The only specimen constructor that selects HarmonicLinear; all the others select
            // MeanLinear. Area for this shape doubles Width * Length.
            ShapeType = ShapeTypeEnum.ShearSandwich;
            CalcType = GeometryCalcType.HarmonicLinear;
            this.Length = specimen.Length * toMeters;//millimeters.
            this.Width = specimen.Width * toMeters;//millimeters.
            this.Thickness = specimen.Thickness * toMeters;//millimeters.
            Direction = specimen.Direction;
            UpdateFactors(0);
        }

        /// <summary>
        /// No physical dimensions are set. The manual strain and stress constants come straight
        /// from the specimen, and dimensions stay at zero.
        /// </summary>
        public ElectroForceClampGeometry(SpecialGeometrySpecimen specimen) : this()
        {
            ShapeType = ShapeTypeEnum.SpecialGeometry;
            CalcType = GeometryCalcType.MeanLinear;
            LinearStrainConstDim = specimen.StrainConstant;
            LinearStressConstDim = specimen.StressConstant;
            Direction = specimen.Direction;
            UpdateFactors(0);
        }
        /// <summary>
        /// Marks the geometry as UnknownGeometry with unit manual constants. setGeomMaskBits maps
        /// this shape to GeomMaskDef.All.
        /// </summary>
        public ElectroForceClampGeometry(Specimen.NoneSpecimen specimen) : this()
        {
            ShapeType = ShapeTypeEnum.UnknownGeometry;
            CalcType = GeometryCalcType.MeanLinear;
            LinearStrainConstDim = 1;
            LinearStressConstDim = 1;
            Direction = specimen.Direction;
            UpdateFactors(0);
        }

        /// <summary>
        /// IsValid takes the result of parseMetaData, which returns true on every path. This path
        /// does not call UpdateFactors, and ClampEquationSet stays ElectroForce from the default
        /// constructor.
        /// </summary>
        public ElectroForceClampGeometry(ElectroForceMetaHelper metaHelper) : this()
        {
            IsValid = parseMetaData(metaHelper);
        }

        #endregion Constructors



        /// <summary>
        /// This override does nothing, so changing a dimension does not by itself recompute factors
        /// here; UpdateFactors has to be called.
        /// </summary>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
        }

        /// <summary>
        /// The misc bucket holds ShapeType and ClampEquationSet. When it changes, the calculator is
        /// rebuilt for the current equation set and the mask is re-derived from the current shape.
        /// </summary>
        protected override void OnMiscellaneousChanged(MultipleEventArgs e)
        {
            SetClampCalculator();

            GeomMaskBits = setGeomMaskBits(this.ShapeType);
        }

        protected override void OnFactorsChanged(MultipleEventArgs e)
        {
        }

        /// <summary>
        /// Each call builds a new calculator bound to this geometry, dropping the previous one. Any
        /// value not listed, including ElectroForce itself, falls through to
        /// ElectroForceClampBaseCalc.
        /// </summary>
        public void SetClampCalculator()
        {
            switch (this.ClampEquationSet)
            {
                case ClampEquationSetEnum.Q800:
                    clampCalculator = new Q800ClampCalculator(this);
                    break;
                case ClampEquationSetEnum.RSAG2:
                    clampCalculator = new RSAG2ClampCalculator(this);
                    break;
                case ClampEquationSetEnum.ElectroForce:
                default:
                    clampCalculator = new ElectroForceClampBaseCalc(this);
                    break;
            }
        }

        /// <summary>
        /// True only while the calculator is updating factors. Code reached from inside that update
        /// can check it to tell a factor recalculation apart from other changes.
        /// </summary>
        public bool UpdatingFactors { get; protected set; }

        /// <summary>
        /// deltaLength is passed straight to the calculator; every constructor passes 0. The
        /// finally block clears the flag even when the calculator throws. A nested call would clear
        /// the flag when the inner call returns, while the outer update is still running.
        /// </summary>
        public void UpdateFactors(double deltaLength)
        {
            UpdatingFactors = true;
            try
            {
                clampCalculator.UpdateFactors(deltaLength);
            }
            finally
            {
                UpdatingFactors = false;
            }
        }

        #region Static dimensions

        /// <summary>
        /// Stored as a short in the misc bucket and cast back to the enum without a range check. A
        /// stored value that matches no member still comes back, and GetNameFromShapeType reports
        /// such values outside its list as "Unknown".
        /// </summary>
        public ShapeTypeEnum ShapeType
        {
            get
            {
                lock (key)
                {
                    return (ShapeTypeEnum)((SuperValue)MiscBucket[ElectroForceScalarIds.ShapeTypeEnum]).GetShort();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)MiscBucket[ElectroForceScalarIds.ShapeTypeEnum]).SetValue((short)value);
                }
            }
        }

        /// <summary>
        /// Stored as a short. SetClampCalculator reads this value, so setting it takes effect only
        /// once the calculator is rebuilt.
        /// </summary>
        public ClampEquationSetEnum ClampEquationSet
        {
            get
            {
                lock (key)
                {
                    return (ClampEquationSetEnum)((SuperValue)MiscBucket[ElectroForceScalarIds.ClampEquationSet]).GetShort();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)MiscBucket[ElectroForceScalarIds.ClampEquationSet]).SetValue((short)value);
                }
            }
        }
        /// <summary>
        /// Mask of which dimensions the geometry uses, stored as an int in the misc bucket. It is
        /// recomputed from ShapeType by setGeomMaskBits in the default constructor, parseMetaData
        /// and OnMiscellaneousChanged.
        /// </summary>
        public GeomMaskDef GeomMaskBits
        {
            get
            {
                lock (key)
                {
                    return (GeomMaskDef)((SuperValue)MiscBucket[ElectroForceScalarIds.ProcedureGeomMaskBits]).GetInt();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)MiscBucket[ElectroForceScalarIds.ProcedureGeomMaskBits]).SetValue((int)value);
                }
            }
        }
        //Length of tension sample.
        public double Length
        {
            // Stored in meters: the specimen constructors and parseMetaData multiply millimeter
            // input by 0.001. Missing metadata stores NaN.
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[RheologyScalarIds.Length]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[RheologyScalarIds.Length]).SetValue(value);
                }
            }
        }

        //Width of tension Sample.
        public double Width
        {
            // Meters. Used by Area for rectangular, shear sandwich and lap shear shapes.
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[RheologyScalarIds.Width]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[RheologyScalarIds.Width]).SetValue(value);
                }
            }
        }

        //Thickness of tension sample.
        public double Thickness
        {
            // Meters. Multiplied by Width in Area for the rectangular shapes.
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[RheologyScalarIds.Thickness]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[RheologyScalarIds.Thickness]).SetValue(value);
                }
            }
        }

        //Diamater of the cylindrical specimems.
        public double Diameter
        {
            // Meters. Used by Area only for the two cylindrical shapes.
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[RheologyScalarIds.Diameter]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[RheologyScalarIds.Diameter]).SetValue(value);
                }
            }
        }

        //Diameter/Width/Size of the spacer.
        public double SpacerWidth
        {
            // Backed by the ClampSpacerThickness scalar. For four-point bending it holds the
            // specimen's second span, Length2, in meters.
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[RheologyScalarIds.ClampSpacerThickness]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[RheologyScalarIds.ClampSpacerThickness]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// Manually entered constant for mean stress for "other geometry" option.
        /// </summary>
        public double LinearStressConstDim
        {
            // When the shape is SpecialGeometry, parseMetaData copies this value into
            // LinearStressConstant.
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[RheologyScalarIds.LinearStressConstantDim]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[RheologyScalarIds.LinearStressConstantDim]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// Manually entered constant for mean strain for "other geometry" option.
        /// </summary>
        public double LinearStrainConstDim
        {
            // When the shape is SpecialGeometry, parseMetaData copies this value into
            // LinearStrainConstant.
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[RheologyScalarIds.LinearStrainConstantDim]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[RheologyScalarIds.LinearStrainConstantDim]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// Entered poisson's ratio for sample.
        /// </summary>
        public double PoissonsRatio
        {
            // Unlike the dimensions, this value is not scaled when read from metadata, and it is
            // stored as NaN when the metadata lacks it.
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[RheologyScalarIds.PoissonsRatio]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[RheologyScalarIds.PoissonsRatio]).SetValue(value);
                }
            }
        }

        //loading gap in Electroforce - Read Only
        public double LoadingGap { get; set; }

        //Air gap in ElectroForce - Read Only
        public double AirGap { get; set; }

        /// <summary>
        /// Area of the specimen in square meters.
        /// </summary>
        public double Area
        {
            // Returns square meters because the dimensions are in meters. A cylinder of diameter
            // 0.01 gives 0.25 * π * 0.0001 ≈ 7.854e-5, and a shear sandwich of 0.01 by 0.02 gives
            // 2 * 0.0002 = 4e-4, twice the lap shear value. A zero or negative dimension returns
            // NaN. A NaN dimension passes the `<= 0` test, because comparisons with NaN are false,
            // but the NaN carries through the product anyway. Bending and special shapes always
            // return NaN.
            get
            {
                switch (ShapeType)
                {
                    case ShapeTypeEnum.LinearTensionCylindrical:
                    case ShapeTypeEnum.CompressionCylindrical:
                        if (Diameter <= 0) return double.NaN;
                        return 0.25 * Math.PI * Diameter * Diameter;
                    case ShapeTypeEnum.LinearTensionRectangular:
                    case ShapeTypeEnum.CompressionRectangular:
                        if (Width <= 0 || Thickness <= 0) return double.NaN;
                        return Width * Thickness;
                    case ShapeTypeEnum.ShearSandwich:
                        if (Width <= 0 || Length <= 0) return double.NaN;
                        return 2 * Width * Length;
                    case ShapeTypeEnum.LapShear:
                        if (Width <= 0 || Length <= 0) return double.NaN;
                        return Width * Length;
                    default:
                        return double.NaN;
                }
            }
        }

        /// <summary>
        /// DisplacementZeroCorrection
        /// </summary>
        public double DisplacementZeroCorrection
        {
            // Dimension-bucket value that is linked to ExtensionalStrainZeroCorrection.
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[ElectroForceScalarIds.DisplacementZeroCorrection]).GetDouble();
                }
            }
            // Also writes the strain correction as value * 0.001 * LinearStrainConstant, e.g. 2 *
            // 0.001 * 50 = 0.1. The two corrections stay in step only through these setters;
            // changing LinearStrainConstant later does not recompute either one.
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[ElectroForceScalarIds.DisplacementZeroCorrection]).SetValue(value);
                    ((SuperValue)DimBucket[ElectroForceScalarIds.ExtensionalStrainZeroCorrection]).SetValue(
                        value * toMeters * LinearStrainConstant);
                }
            }
        }

        /// <summary>
        /// ExtensionalStrainZeroCorrection
        /// </summary>
        public double ExtensionalStrainZeroCorrection
        {
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[ElectroForceScalarIds.ExtensionalStrainZeroCorrection]).GetDouble();
                }
            }
            // Inverse of the DisplacementZeroCorrection setter: 0.1 / 0.001 / 50 = 2. If
            // LinearStrainConstant is 0, the displacement becomes ±Infinity, or NaN when the value
            // is also 0.
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[ElectroForceScalarIds.ExtensionalStrainZeroCorrection]).SetValue(value);
                    ((SuperValue)DimBucket[ElectroForceScalarIds.DisplacementZeroCorrection]).SetValue(
                        value / toMeters / LinearStrainConstant);
                }
            }
        }

        /// <summary>
        /// ExtensionalStrainZeroAdjustment
        /// </summary>
        public double ExtensionalStrainZeroAdjustment
        {
            // Independent of the two correction properties; setting it writes only its own scalar.
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[ElectroForceScalarIds.ExtensionalStrainZeroAdjustment]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[ElectroForceScalarIds.ExtensionalStrainZeroAdjustment]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// ExtensionalStressZeroAdjustment
        /// </summary>
        public double ExtensionalStressZeroAdjustment
        {
            // Independent scalar. The default constructor starts it at zero.
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[ElectroForceScalarIds.ExtensionalStressZeroAdjustment]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[ElectroForceScalarIds.ExtensionalStressZeroAdjustment]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// Use Extensometer strain if not reverted back to load displacement
        /// </summary>
        public bool UseExtensometerStrain
        {
            // Stored as a bool in the dimension bucket and defaults to true in the default
            // constructor.
            get
            {
                lock (key)
                {
                    return ((SuperValue)DimBucket[ElectroForceScalarIds.UseExtensometerStrain]).GetBool();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[ElectroForceScalarIds.UseExtensometerStrain]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// Stored as an int. Each specimen constructor copies the specimen's direction here, and
        /// for rectangular and cylindrical specimens the direction also chose tension or
        /// compression.
        /// </summary>
        public SpecimenDirection Direction
        {
            get
            {
                lock (key)
                {
                    return (SpecimenDirection)((SuperValue)DimBucket[ElectroForceScalarIds.SpecimenDirection]).GetInt();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)DimBucket[ElectroForceScalarIds.SpecimenDirection]).SetValue((int)value);
                }
            }
        }
        #endregion Static dimensions

        #region Static Factors

        /// <summary>
        /// Constant true, independent of shape or calculator.
        /// </summary>
        public bool FactorsVary
        {
            get { return true; }
        }

        #endregion Static Factors

        #region Scalar support

        /// <summary>
        /// Stored as an int in the misc bucket. Shear sandwich, and lap shear on the metadata path,
        /// use HarmonicLinear; every other shape uses MeanLinear.
        /// </summary>
        public GeometryCalcType CalcType
        {
            get
            {
                lock (key)
                {
                    return (GeometryCalcType)((SuperValue)MiscBucket[ElectroForceScalarIds.CalcType]).GetInt();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)MiscBucket[ElectroForceScalarIds.CalcType]).SetValue((int)value);
                }
            }
        }

        /// <summary>
        /// Mean Stress constant
        /// </summary>
        public double LinearStressConstant
        {
            // Kept in the factors bucket, separate from the manually entered LinearStressConstDim.
            // The metadata path sets it directly for SpecialGeometry.
            get
            {
                lock (key)
                {
                    return ((SuperValue)FactorsBucket[RheologyScalarIds.LinearStressConstant]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)FactorsBucket[RheologyScalarIds.LinearStressConstant]).SetValue(value);
                }
            }
        }


        /// <summary>
        /// Mean Strain constant
        /// </summary>
        public double LinearStrainConstant
        {
            // Used as a multiplier by the zero-correction conversions above, so changing it
            // changes how later correction writes convert between displacement and strain.
            get
            {
                lock (key)
                {
                    return ((SuperValue)FactorsBucket[RheologyScalarIds.LinearStrainConstant]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)FactorsBucket[RheologyScalarIds.LinearStrainConstant]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// Harmonic Stress constant
        /// </summary>
        public double StressConstant
        {
            // Harmonic counterpart of LinearStressConstant. ScalarsMustNotPrint hides it whenever
            // ShowLinearConstants is true.
            get
            {
                lock (key)
                {
                    return ((SuperValue)FactorsBucket[RheologyScalarIds.StressConstant]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)FactorsBucket[RheologyScalarIds.StressConstant]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// Harmonic Strain constant
        /// </summary>
        public double StrainConstant
        {
            // Harmonic counterpart of LinearStrainConstant, and printed under the same rule as
            // StressConstant.
            get
            {
                lock (key)
                {
                    return ((SuperValue)FactorsBucket[RheologyScalarIds.StrainConstant]).GetDouble();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)FactorsBucket[RheologyScalarIds.StrainConstant]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// Backed by the ShowSampleFluidDensity scalar id; the default constructor sets it to
        /// false.
        /// </summary>
        public bool ShowSampleDensity
        {
            get
            {
                lock (key)
                {
                    return ((SuperValue)MiscBucket[ScalarIds.ShowSampleFluidDensity]).GetBool();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)MiscBucket[ScalarIds.ShowSampleFluidDensity]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// Backed by the ShowSamplePoissonsRatio scalar id; the default constructor sets it to
        /// true.
        /// </summary>
        public bool ShowPoissonsRatio
        {
            get
            {
                lock (key)
                {
                    return ((SuperValue)MiscBucket[ScalarIds.ShowSamplePoissonsRatio]).GetBool();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)MiscBucket[ScalarIds.ShowSamplePoissonsRatio]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// When false, ScalarsMustNotPrint adds the Inertia scalar to the hidden list.
        /// </summary>
        public bool ShowInertia
        {
            get
            {
                lock (key)
                {
                    return ((SuperValue)MiscBucket[RheologyScalarIds.ShowInertia]).GetBool();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)MiscBucket[RheologyScalarIds.ShowInertia]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// When false, ScalarsMustNotPrint hides the Compliance scalar.
        /// </summary>
        public bool ShowCompliance
        {
            get
            {
                lock (key)
                {
                    return ((SuperValue)MiscBucket[RheologyScalarIds.ShowCompliance]).GetBool();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)MiscBucket[RheologyScalarIds.ShowCompliance]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// Chooses which constant pair prints: true hides StressConstant and StrainConstant, false
        /// hides the linear pair. The default constructor does not set it; parseMetaData sets it to
        /// true.
        /// </summary>
        public bool ShowLinearConstants
        {
            get
            {
                lock (key)
                {
                    return ((SuperValue)MiscBucket[RheologyScalarIds.ShowLinearConstants]).GetBool();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)MiscBucket[RheologyScalarIds.ShowLinearConstants]).SetValue(value);
                }
            }
        }

        #endregion Scalar support
        #region Event handlers

        /// <summary>
        /// Forwards a scalar change to the OnChanged handler, and does nothing if no handler is
        /// set.
        /// </summary>
        private void ScalarChanged(object sender, MultipleEventArgs e)
        {
            if (Events.OnChanged == null) return;
            Events.OnChanged(sender, e);
        }
        #endregion Event handlers

        #region Geometry Setup
        /// <summary>
        /// Fills the geometry from metadata keys. A missing shape key leaves the shape as
        /// SpecialGeometry. When the key is present, Enum.TryParse matches names case-insensitively
        /// and also accepts numeric text; if parsing fails it writes the enum's default value, not
        /// SpecialGeometry.
        /// </summary>
        private bool parseMetaData(ElectroForceMetaHelper metaHelper)
        {
            ShapeTypeEnum metaShapeType = ShapeTypeEnum.SpecialGeometry;
            string helperStr;
            if (metaHelper.TryGetMetaValue("Shape type enumeration", out helperStr))
            {
                ShapeTypeEnum.TryParse(helperStr, true, out metaShapeType);
            }
            ShapeType = metaShapeType;
            // Re-derived here because ShapeType has just been replaced.
            GeomMaskBits = setGeomMaskBits(this.ShapeType);

            ShowLinearConstants = true;

            // Only the two shear shapes switch to HarmonicLinear, mirroring IsLinear.
            CalcType = this.ShapeType == ShapeTypeEnum.ShearSandwich || this.ShapeType == ShapeTypeEnum.LapShear
                ? GeometryCalcType.HarmonicLinear
                : GeometryCalcType.MeanLinear;

            double helperDbl;
            // Each millimeter value is scaled to meters, e.g. a "Length" of 25 is stored as 0.025.
            // A missing key stores NaN, which Area then passes through.
            this.Length = metaHelper.TryGetMetaValue("Length", out helperDbl) ? toMeters * helperDbl : double.NaN;
            this.Width = metaHelper.TryGetMetaValue("Width", out helperDbl) ? toMeters * helperDbl : double.NaN;
            this.Thickness = metaHelper.TryGetMetaValue("Thickness", out helperDbl) ? toMeters * helperDbl : double.NaN;
            this.Diameter = metaHelper.TryGetMetaValue("Diameter", out helperDbl) ? toMeters * helperDbl : double.NaN;
            this.SpacerWidth = metaHelper.TryGetMetaValue("Spacer", out helperDbl) ? toMeters * helperDbl : double.NaN;
            // LoadingGap and AirGap are plain auto-properties, so these values stay outside the
            // scalar pool and CopyFrom does not copy them.
            this.LoadingGap = metaHelper.TryGetMetaValue("LoadingGap", out helperDbl) ? toMeters * helperDbl : double.NaN;
            this.AirGap = metaHelper.TryGetMetaValue("AirGap", out helperDbl) ? toMeters * helperDbl : double.NaN;
            // Stored without scaling; a missing key stores NaN.
            this.PoissonsRatio = metaHelper.TryGetMetaValue("Poisson's Ratio", out helperDbl) ? helperDbl : double.NaN;
            // Name comes from the shape table, so it can read "Unknown" when the parsed value lies
            // outside the list.
            Name = GetNameFromShapeType(ShapeType);

            // No UpdateFactors call is made on this path, so for SpecialGeometry the manual
            // constants are written straight into the linear factors. Missing keys leave NaN in
            // both the manual constant and its factor.
            if (ShapeType == ShapeTypeEnum.SpecialGeometry)
            {
                this.LinearStressConstDim = metaHelper.TryGetMetaValue("Stress constant (linear)", out helperDbl) ? helperDbl : double.NaN;
                this.LinearStrainConstDim = metaHelper.TryGetMetaValue("Strain constant (linear)", out helperDbl) ? helperDbl : double.NaN;
                this.LinearStressConstant = this.LinearStressConstDim;
                this.LinearStrainConstant = this.LinearStrainConstDim;
            }
            // Returns true on every path, including when some keys were missing.
            return true;
        }

        /// <summary>
        /// Obtain name from shape type.
        /// </summary>
        private string GetNameFromShapeType(ShapeTypeEnum shapeType)
        {
            // Indexed by the enum's integer value, so the entries have to stay in the same order
            // as the ShapeTypeEnum numbering.
            List<string> shapeList = new List<string>
            {
                    "Invalid / unknown geometry type",
                    "Linear Tension Rectangular",
                    "Linear Tension Cylindrical",
                    "Compression Rectangular",
                    "Compression Cylindrical",
                    "Three Point Bending",
                    "Mixed Clamp Bending Single",
                    "Mixed Clamp Bending Dual",
                    "Clamped Bending Single",
                    "Clamped Bending Dual",
                    "Shear Sandwich",
                    "Lap Shear",
                    "Four Point Bending",
                    "Special / user geometry"
            };
            int ii = (int)shapeType;
            // Values outside the list, e.g. -1 or 14, give "Unknown" instead of throwing.
            return (ii < 0 || ii >= shapeList.Count) ? "Unknown" : shapeList[ii];
        }

        /// <summary>
        /// Return geometry mask bits for a shape type.
        /// </summary>
        private static GeomMaskDef setGeomMaskBits(ShapeTypeEnum shapeType)
        {
            // Currently same for all linear types.
            switch (shapeType)
            {
                // Rectangular shapes use length, width and thickness; cylindrical shapes use
                // length and diameter; bending and shear shapes use length, width and thickness;
                // four-point bending adds the spacer. SpecialGeometry, UnknownGeometry and any
                // unlisted value return GeomMaskDef.All.
                case ShapeTypeEnum.CompressionRectangular:
                case ShapeTypeEnum.LinearTensionRectangular:
                    return GeomMaskDef.Length | GeomMaskDef.Width | GeomMaskDef.Thickness;
                case ShapeTypeEnum.CompressionCylindrical:
                case ShapeTypeEnum.LinearTensionCylindrical:
                    return GeomMaskDef.Length | GeomMaskDef.Diameter;
                case ShapeTypeEnum.ThreePointBending:
                case ShapeTypeEnum.MixedClampedBendingSingle:
                case ShapeTypeEnum.MixedClampedBendingDual:
                case ShapeTypeEnum.ClampedBendingSingle:
                case ShapeTypeEnum.ClampedBendingDual:
                case ShapeTypeEnum.ShearSandwich:
                case ShapeTypeEnum.LapShear:
                    return GeomMaskDef.Length | GeomMaskDef.Width | GeomMaskDef.Thickness;
                case ShapeTypeEnum.FourPointBending:
                    return GeomMaskDef.Length | GeomMaskDef.Width | GeomMaskDef.Thickness | GeomMaskDef.SpacerWidth;
                default:
                    return GeomMaskDef.All;
            }
        }

        /// <summary>
        /// Return true if shape type is considered linear.
        /// </summary>
        private static bool IsLinear(ShapeTypeEnum shapeType)
        {
            // Only the two shear shapes count as non-linear. SpecialGeometry and UnknownGeometry
            // count as linear, so AdditionalOptionalParameters adds no harmonic constants for
            // them.
            return shapeType != ShapeTypeEnum.ShearSandwich && shapeType != ShapeTypeEnum.LapShear;
        }

        /// <summary>
        /// This and the following auto-properties live in plain fields, not in the scalar pool, so
        /// neither CopyFrom nor Clone carries them over.
        /// </summary>
        public double NormalForceFactor { get; set; }

        public double FluidDensityFactor { get; set; }

        /// <summary>
        /// Constant false.
        /// </summary>
        public bool FluidInertiaCorrectionRequired
        {
            get { return false; }
        }

        public double Inertia { get; set; }

        public double Mass { get; set; }

        public double Compliance { get; set; }

        public double LowerCompliance { get; set; }

        public double GapTemperatureCompensation { get; set; }

        public bool GapTemperatureCompensationEnabled { get; set; }

        public int GeometryThermalCompMode { get; set; }

        /// <summary>
        /// Exposes the lock object used by every locked accessor here, so callers can hold it
        /// across several reads or writes.
        /// </summary>
        public object Key
        {
            get { return key; }
        }



        /// <summary>
        /// Has a private setter. Within this class it is set only by the constructors, and only the
        /// metadata constructor can make it true.
        /// </summary>
        public bool IsValid
        {
            get;
            private set;
        }

        public int InvalidGeometryReason { get; set; }

        /// <summary>
        /// Both icons are null.
        /// </summary>
        public Icon TypeImageActive
        {
            get { return null; }
        }

        public Icon TypeImageCalibrating
        {
            get { return null; }
        }

        /// <summary>
        /// Both XAML view names return the same string.
        /// </summary>
        public string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "ElectroForceGeometry";
                }
            }
        }

        public string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "ElectroForceGeometry";
                }
            }
        }

        /// <summary>
        /// Returns the per-instance limits pool created with the object.
        /// </summary>
        public ILimitsPool Limits
        {
            get
            {
                lock (key)
                {
                    return _limits;
                }
            }
        }

        /// <summary>
        /// Read and written directly on the scalar pool instead of a bucket, so CopyFrom's pool
        /// copy includes it.
        /// </summary>
        public string Notes
        {
            get
            {
                lock (key)
                {
                    return ((SuperValue)ScalarPool[ScalarIds.Notes]).GetString();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)ScalarPool[ScalarIds.Notes]).SetValue(value);
                }
            }
        }

        /// <summary>
        /// Returns the scalar without locking; the Name accessors add the lock around it.
        /// </summary>
        public Scalar NameScalar
        {
            get { return ScalarPool[ScalarIds.Name]; }
        }

        public string Name
        {
            get
            {
                lock (key)
                {
                    return ((SuperValue)NameScalar).GetString();
                }
            }
            set
            {
                lock (key)
                {
                    ((SuperValue)NameScalar).SetValue(value);
                }
            }
        }

        /// <summary>
        /// Fixed values regardless of shape or calculator.
        /// </summary>
        public InstrumentType InstrumentType
        {
            get { return InstrumentType.ElectroForceENVISION; }
        }

        public GeometryType Type
        {
            get { return GeometryType.ElectroForceClampGeometry; }
        }

        /// <summary>
        /// Auto-property outside the scalar pool, so CopyFrom does not copy it.
        /// </summary>
        public double SerialNumber
        {
            get; set;
        }

        public bool ShowSerialNumber
        {
            get; set;
        }

        #region Nag/Wizard Methods

        /// <summary>
        /// Returns an empty string whatever handler or preferences are given.
        /// </summary>
        public string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns an empty string, like GetDefaultName.
        /// </summary>
        public string GetDefaultNotes(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Every scalar is reported editable in every view.
        /// </summary>
        public bool ValueEditableInView(Guid guid, int viewType)
        {
            return true;
        }

        /// <summary>
        /// Performs no checks and writes nothing to the builder.
        /// </summary>
        public void CheckLockConsistency(StringBuilder builder, object mainKey)
        {
        }
        #endregion


        /// <summary>
        /// Has an empty body and changes no constants.
        /// </summary>
        public void UpdateDefaultConstants()
        {
        }
        #endregion Geometry Setup


        #region Getter/setter functions
        /// <summary>
        /// Has an empty body; changes to related scalars are not acted on here.
        /// </summary>
        public void OnRelatedScalarChanged(Guid scalarId, ScalarPool scalars)
        {
        }

        /// <summary>
        /// Adds no cleanup of its own beyond the base class.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion Getter/setter functions

        /// <summary>
        /// Builds a new empty list on every read, so the caller can modify it without affecting
        /// later reads.
        /// </summary>
        public List<Guid> ScalarsMustPrint 
        {
            get
            {
                // Empty list so base behavior proceeds.
                List<Guid> mustPrint = new List<Guid>();
                // Add case specific items.
                return mustPrint;
            }
        }

        /// <summary>
        /// Built fresh on each read. A table dimension is hidden when the bit for the current shape
        /// is clear in its mask. For FourPointBending, Length, Width, Thickness and
        /// ClampSpacerThickness stay visible, while Diameter and both manual constants are hidden.
        /// The flag-driven entries follow, and GeometryMass is always hidden.
        /// </summary>
        public List<Guid> ScalarsMustNotPrint
        {
            get
            {
                List<Guid> mustNotPrint = new List<Guid>();
                foreach (Guid id in _scalarPrintWithShapeType.Keys)
                {
                    int showShapes = _scalarPrintWithShapeType[id];
                    // Bit n stands for the enum member with value n. For an int, C# uses only the
                    // low five bits of the shift count, so members numbered 32 or higher would
                    // reuse earlier bits.
                    int mask = 1 << (int)ShapeType;
                    if ((showShapes & mask) == 0)
                    {
                        mustNotPrint.Add(id);
                    }
                }
                // "Must" then "Must not" - if both true, Must not overrides.
                AddMustNotPrint(RheologyScalarIds.Compliance, ShowCompliance, mustNotPrint);
                // Inertia is hidden unless ShowInertia is true, the same rule the line above
                // applies to compliance.
                AddMustNotPrint(RheologyScalarIds.Inertia, ShowInertia, mustNotPrint);
                // Added without any condition, so mass never prints for this geometry.
                mustNotPrint.Add(RheologyScalarIds.GeometryMass);
                // Because one call passes the negated flag and the other passes it directly,
                // exactly one constant pair is hidden. ShowLinearConstants true hides the harmonic
                // pair, false hides the linear pair.
                AddMustNotPrint(RheologyScalarIds.StressConstant, !ShowLinearConstants, mustNotPrint);
                AddMustNotPrint(RheologyScalarIds.StrainConstant, !ShowLinearConstants, mustNotPrint);
                AddMustNotPrint(RheologyScalarIds.LinearStressConstant, ShowLinearConstants, mustNotPrint);
                AddMustNotPrint(RheologyScalarIds.LinearStrainConstant, ShowLinearConstants, mustNotPrint);
                return mustNotPrint;
            }
        }

        /// <summary>
        /// Adds the id only when doShow is false. Callers pass a negated flag to hide a scalar when
        /// that flag is true.
        /// </summary>
        private void AddMustNotPrint(Guid scalarId, bool doShow, List<Guid> mustNotPrint)
        {
            if (!doShow)
            {
                mustNotPrint.Add(scalarId);
            }
        }

        public List<ScalarNameReplacement> ScalarNameReplacements 
        { 
            get 
            { // Empty list so base behavior proceeds.
                // A new empty list on each read, so no scalar gets a replacement name.
                List<ScalarNameReplacement> replacementList = new List<ScalarNameReplacement>();
                // Add case specific items.
                return replacementList;
            } 
        }

        #region Name lookups

        public virtual string TypeString
        {
            get
            {
                lock (key)
                {
                    // Same lookup as the Name assigned during metadata parsing, but reflects the
                    // current ShapeType on every read.
                    return GetNameFromShapeType(this.ShapeType);
                }
            }
        }

        #endregion // Name lookups




        #region Versioning
        public override byte Version 
        { 
            get { return 1; }
        }
        #endregion   // Versioning

        #region IReconstructable Members

        protected override short ObjectTypeId
        {
            get { return 11394; }
        }

        #endregion

        #region IDeepCopyableFrom Members

        /// <summary>
        /// Define a shallow object clone function, used by experiment instance.
        /// </summary>
        public object Clone()
        {
            // Builds a default instance, which runs the full default constructor including
            // SetClampCalculator, and then copies the scalar pool into it. CopyFrom does not
            // itself rebuild the clone's calculator, and the auto-properties keep their defaults.
            lock (key)
            {
                ElectroForceClampGeometry clone = new ElectroForceClampGeometry();
                clone.CopyFrom(this);
                return clone;
            }
        }

        /// <summary>
        /// Copy values from another ElectroForceClampGeometry.
        /// </summary>
        public void CopyFrom(object sourceObj)
        {
            // Locks only this destination's key, not the source's. The first check tests the raw
            // argument. The second tests the cast result, which is null when the argument is some
            // other type, and the if below proceeds only for a matching type.
            lock (key)
            {
                CheckParameter.ForNull(sourceObj);

                ElectroForceClampGeometry src = sourceObj as ElectroForceClampGeometry;
                CheckParameter.ForNull(src);

                if (src != null)
                {
                    try
                    {
                        // Set just before the pool copy so that, for the duration of the copy,
                        // Cloning shows the scalars are being bulk-copied; the finally clears it
                        // even if the copy throws.
                        Cloning = true;
                        src.ScalarPool.CopyScalarsTo(ScalarPool);
                    }
                    finally
                    {
                        Cloning = false;
                    }
                }
            }
        }


        #endregion

        #region IScalarsEditable Members

        /// <summary>
        /// Determine whether or not a scalar should be editable.
        /// </summary>
        /// <param name="id">scalar id</param>
        /// <param name="viewType">editor type</param>
        /// <returns>whether or not scalar is editable</returns>
        public bool IsScalarEditable(Guid id, int viewType)
        {
            // Assume GeometryPage / GeometryDialog handles view type check.
            return true;
        }

        /// <summary>
        /// Validate whether a value is within bounds for related scalar.
        /// </summary>
        /// <returns>False if value is out-of-bounds</returns>
        public bool IsValueInRange(Guid id, double value, out string errorMessage)
        {
            // Accepts every value for every scalar and always clears the message.
            errorMessage = String.Empty;
            // No limits to accomodate "Other Geometry" style geometries.
            return true;
        }
        #endregion

        #region IScalarsPrint Members
        public override string ToString()
        {
            // Uses Low detail and the current culture. Since that format text does not name the
            // comma separator, the output uses a tab.
            return ToString(FileExportDetails.Low.ToString(), System.Globalization.CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Override of the ToString method
        /// </summary>
        /// <param name="format">FileExportDetails, TextColumnSeparator as details/separator</param>
        /// <param name="formatProvider">IFormatprovider as current culture</param>
        /// <returns>a string of name scalar appended to a sting. Supports only comma or tab separator.</returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // A format beginning with the Off member name suppresses output entirely.
            if (format.StartsWith(FileExportDetails.Off.ToString()))
            {
                return string.Empty;
            }

            // A comma is used when the format text contains the Comma member name; any other
            // format uses a tab. For example, a comma format with Name "Clamp" gives "Name,Clamp"
            // followed by CRLF.
            char printSeparator = format.Contains(TextColumnSeparator.Comma.ToString()) ? ',' : '\t';

            StringBuilder sb = new StringBuilder();
            sb.Append("Name");
            sb.Append(printSeparator);
            sb.Append(Name);
            sb.Append("\r\n");
            return sb.ToString();
        }
        #endregion


        #region DcmImportGeometry Members
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // Pairs each stored scalar with its export field; the two enum-backed scalars are
                // exported as strings and the rest as doubles. The manual *ConstDim scalars map to
                // the export schema's LinearStressConstant and LinearStrainConstant fields. A new
                // list is built on each read.
                return new List<GeometryDimensionInformation>
                {
                    GeometryDimensionInformation.CreateString(ElectroForceScalarIds.ShapeTypeEnum, ExportGeometry.ShapeType),
                    GeometryDimensionInformation.CreateString(ElectroForceScalarIds.ClampEquationSet, ExportGeometry.ClampEquationSet),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, ExportGeometry.Length),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width, ExportGeometry.Width),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness, ExportGeometry.Thickness),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Diameter, ExportGeometry.Diameter),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.ClampSpacerThickness, ExportGeometry.ClampSpacerThickness),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstantDim, ExportGeometry.LinearStressConstant),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstantDim, ExportGeometry.LinearStrainConstant),
                    GeometryDimensionInformation.CreateDouble(ElectroForceScalarIds.DisplacementZeroCorrection, ExportGeometry.DisplacementZeroCorrection),
                    GeometryDimensionInformation.CreateDouble(ElectroForceScalarIds.ExtensionalStrainZeroCorrection, ExportGeometry.ExtensionalStrainZeroCorrection),
                    GeometryDimensionInformation.CreateDouble(ElectroForceScalarIds.ExtensionalStrainZeroAdjustment, ExportGeometry.ExtensionalStrainZeroAdjustment),
                    GeometryDimensionInformation.CreateDouble(ElectroForceScalarIds.ExtensionalStressZeroAdjustment, ExportGeometry.ExtensionalStressZeroAdjustment)
                };
            }
        }

        /// <summary>
        /// List of scalars associated with geometry dimensions that are a maybe type.
        /// Passed from DcmImportGeometry to DcmImportGeometryMeta.
        /// </summary>
        protected override List<OptionalParameter> AdditionalOptionalParameters
        {
            get
            {
                // Each dimension is tied to the shape type scalar through the same bitmask that
                // ScalarsMustNotPrint uses, so a dimension counts as optional exactly when it
                // would be hidden from printing. The int masks are cast to uint for MaskValue.
                List<OptionalParameter> optParams = new List<OptionalParameter>()
                {
                    new OptionalParameter { ParameterId = RheologyScalarIds.Length, ShowParameterId = ElectroForceScalarIds.ShapeTypeEnum, UseMask = true, MaskValue = (uint)_scalarPrintWithShapeType[RheologyScalarIds.Length] },
                    new OptionalParameter { ParameterId = RheologyScalarIds.Width, ShowParameterId = ElectroForceScalarIds.ShapeTypeEnum, UseMask = true, MaskValue = (uint)_scalarPrintWithShapeType[RheologyScalarIds.Width] },
                    new OptionalParameter { ParameterId = RheologyScalarIds.Thickness, ShowParameterId = ElectroForceScalarIds.ShapeTypeEnum, UseMask = true, MaskValue = (uint)_scalarPrintWithShapeType[RheologyScalarIds.Thickness] },
                    new OptionalParameter { ParameterId = RheologyScalarIds.Diameter, ShowParameterId = ElectroForceScalarIds.ShapeTypeEnum, UseMask = true, MaskValue = (uint)_scalarPrintWithShapeType[RheologyScalarIds.Diameter] },
                    new OptionalParameter { ParameterId = RheologyScalarIds.ClampSpacerThickness, ShowParameterId = ElectroForceScalarIds.ShapeTypeEnum, UseMask = true, MaskValue = (uint)_scalarPrintWithShapeType[RheologyScalarIds.ClampSpacerThickness] },
                    new OptionalParameter { ParameterId = RheologyScalarIds.LinearStressConstantDim, ShowParameterId = ElectroForceScalarIds.ShapeTypeEnum, UseMask = true, MaskValue = (uint)_scalarPrintWithShapeType[RheologyScalarIds.LinearStressConstantDim] },
                    new OptionalParameter { ParameterId = RheologyScalarIds.LinearStrainConstantDim, ShowParameterId = ElectroForceScalarIds.ShapeTypeEnum, UseMask = true, MaskValue = (uint)_scalarPrintWithShapeType[RheologyScalarIds.LinearStrainConstantDim] },
                };
                // Only for the two shear shapes, the harmonic constants are tied to
                // ShowLinearConstants with Invert set. This matches ScalarsMustNotPrint, which
                // hides those two constants when ShowLinearConstants is true.
                if (!IsLinear(this.ShapeType))
                {
                    optParams.Add(new OptionalParameter() { ParameterId = RheologyScalarIds.StressConstant, ShowParameterId = RheologyScalarIds.ShowLinearConstants, Invert = true });
                    optParams.Add(new OptionalParameter() { ParameterId = RheologyScalarIds.StrainConstant, ShowParameterId = RheologyScalarIds.ShowLinearConstants, Invert = true });
                }
                return optParams;
            }
        }

        #endregion
    }
}
