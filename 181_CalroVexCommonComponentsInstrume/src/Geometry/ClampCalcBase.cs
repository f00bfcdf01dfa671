/*
 * Turns the dimensions of a selected geometry into strain and stress constants and writes them
 * back onto that geometry. UpdateFactors picks a calculation from the shape type. Each calculation
 * derives the constants, copies precomputed ones, or sets them to NaN to mark them unusable. All
 * writes go through protected setters that cast the geometry to IRheologyGeometry and set the
 * plain and linear version of a constant together, so the two stay equal. Derived classes override
 * UpdateFactors for further shapes and fall back to this one.
 */
using System.Diagnostics;
using ShapeTypeEnum = CalroVex.Rheology.EvmeLio.ElectroForceData.ShapeTypeEnum;


namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    public partial class ClampCalcBase : IClampCalculator
    {
        /// <summary>
        /// Every calculation reads dimensions from this geometry and writes its results back onto
        /// it; no other state is kept here.
        /// </summary>
        protected readonly IElectroForceGeometry geometry;     // the selected geometry

        public ClampCalcBase(IElectroForceGeometry g) => geometry = g;


        public virtual void UpdateFactors(double deltaLength)
        {
            switch (geometry.ShapeType)
            {
                case ShapeTypeEnum.TensionFilm:            // Tension Film
                case ShapeTypeEnum.TensionFibers:          // Tension Fibers
                case ShapeTypeEnum.TensionTorsionFilm:     // TTFilm
                case ShapeTypeEnum.Compression:            // Compression
                    calcTenComp(deltaLength);
                    break;

                case ShapeTypeEnum.Shear:                  // Shear
                case ShapeTypeEnum.ShearSandwich:
                    calcShearArea();
                    break;

                case ShapeTypeEnum.UnBending:          // Unidirectional Bending
                case ShapeTypeEnum.LogarithmicDecre:   // Log Decrement
                    calcSpecialGeom();
                    break;

                default:
                    calcInvalidGeom();
                    break;
            }

            // Reads back the linear constants, which match the plain ones because each setter
            // writes both.
            Trace.WriteLine("ClampCalcBase UpdateFactors( " + geometry.ShapeType.ToString() + " ) StressK = " + ((CalroVex.CommonComponents.RheologyGeneral.Geometries.IRheologyGeometry)geometry).LinearStressConstant.ToString() + " StrainK = " + ((CalroVex.CommonComponents.RheologyGeneral.Geometries.IRheologyGeometry)geometry).LinearStrainConstant.ToString());
        }

        /// <summary>
        /// Both setters cast geometry to IRheologyGeometry, so a geometry without that interface
        /// throws InvalidCastException on the first write.
        /// </summary>
        protected double StrainConstant
        {
            set
            {
                ((CalroVex.CommonComponents.RheologyGeneral.Geometries.IRheologyGeometry)geometry).StrainConstant = value;
                ((CalroVex.CommonComponents.RheologyGeneral.Geometries.IRheologyGeometry)geometry).LinearStrainConstant = value;
            }
        }

        protected double StressConstant
        {
            set
            {
                ((CalroVex.CommonComponents.RheologyGeneral.Geometries.IRheologyGeometry)geometry).StressConstant = value;
                ((CalroVex.CommonComponents.RheologyGeneral.Geometries.IRheologyGeometry)geometry).LinearStressConstant = value;
            }
        }

        protected double LinearStrainConstant { set { ((CalroVex.CommonComponents.RheologyGeneral.Geometries.IRheologyGeometry)geometry).StrainConstant = value; ((CalroVex.CommonComponents.RheologyGeneral.Geometries.IRheologyGeometry)geometry).LinearStrainConstant = value; } }
        protected double LinearStressConstant { set { ((CalroVex.CommonComponents.RheologyGeneral.Geometries.IRheologyGeometry)geometry).StressConstant = value; ((CalroVex.CommonComponents.RheologyGeneral.Geometries.IRheologyGeometry)geometry).LinearStressConstant = value; } }


        private void calcShearArea()
        {
            if (IsValidLengthWidthAndThickness)
            {
                // Thickness 2 gives 0.5 and Area 50 gives 0.02. Area is outside the validity
                // check, so a NaN area simply yields a NaN stress constant through the division.
                StrainConstant = 1.0 / geometry.Thickness;
                StressConstant = 1.0 / geometry.Area;
            }
            else
            {
                invalidShear();
            }
        }

        protected void calcTenComp(double deltaLength)
        {
            if (IsValidDimension(geometry.Length) && IsValidDimension(geometry.Area))
            {
                // Length 10 with deltaLength -0.5 gives 9.5 and a strain constant of 1/9.5 ≈
                // 0.105. deltaLength itself is not checked, so a NaN delta also yields NaN.
                var length = (geometry.Length + deltaLength);  //get effective length
                LinearStrainConstant = 1.0 / length;
                LinearStressConstant = 1.0 / geometry.Area;
            }
            else
            {
                invalidLinear();
            }
        }

        /// <summary>
        /// Needs geometry to be a GeometryBase, since otherwise the as-cast gives null and
        /// DumpScalars throws. The precomputed constants are copied without any NaN check.
        /// </summary>
        private void calcSpecialGeom()
        {
            (geometry as GeometryBase).DumpScalars();
            LinearStrainConstant = geometry.LinearStrainConstDim;
            LinearStressConstant = geometry.LinearStressConstDim;
        }

        /// <summary>
        /// Only NaN is rejected: zero, negative and infinite dimensions pass, so a zero thickness
        /// gives an infinite constant, not NaN.
        /// </summary>
        protected bool IsValidDimension(double x) => !double.IsNaN(x);

        protected bool IsValidLengthWidthAndThickness =>
            IsValidDimension(geometry.Length) &&
            IsValidDimension(geometry.Width) &&
            IsValidDimension(geometry.Thickness);



        // for Anything that uses a Linear Strain - we are not doing stress/strain in a known way, set constants to NaN
        protected void invalidLinear()
        {
            LinearStrainConstant = double.NaN;
            LinearStressConstant = double.NaN;
        }

        protected void invalidShear()
        {
            StrainConstant = double.NaN;
            StressConstant = double.NaN;
        }
        /// <summary>
        /// Used for unsupported shapes here and by the derived class, leaving all four constants
        /// NaN.
        /// </summary>
        protected void calcInvalidGeom()
        {
            LinearStrainConstant = double.NaN;
            LinearStressConstant = double.NaN;
            StrainConstant = double.NaN;
            StressConstant = double.NaN;
        }
    }
}
