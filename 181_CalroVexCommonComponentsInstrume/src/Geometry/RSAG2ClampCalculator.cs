/*
 * Applies the RSA-G2 clamp equations. When no dimension is negative, three-point bend and dual
 * cantilever use RSAClampHelpers, while cantilever and all other shapes defer to ClampCalcBase. A
 * negative dimension sets both constants to NaN.
 */
using System;
using System.Linq;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Rheology.EvmeLio.ElectroForceData;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    public class RSAG2ClampCalculator : ClampCalcBase
    {
        private readonly RSAClampHelpers rsaClampHelper;

        public RSAG2ClampCalculator(IElectroForceGeometry g) : base(g)
        {
            // The helper is created once here, so it keeps the geometry values it read at
            // construction.
            rsaClampHelper = new RSAClampHelpers(g);
        }

        public override void UpdateFactors(double deltaLength)
        {
            if (IsValidLengthWidthAndThickness)
                switch (geometry.ShapeType)
                {
                    // Three point bend from rsa-g2 manual, absorbing 0.6*(1+poisson) term into 'b'
                    case ShapeTypeEnum.Shape3PointBend:
                        rsaClampHelper.calcThreePtBending();
                        break;
                    case ShapeTypeEnum.ShapeDualCantilever:
                        {
                            rsaClampHelper.calcDualCantilever();
                        }
                        break;
                    // cantilever - same as base calc
                    case ShapeTypeEnum.ShapeCantilever:
                        // The base class repeats the dimension check and computes the cantilever
                        // constants itself.
                        base.UpdateFactors(deltaLength);
                        break;
                    default:
                        base.UpdateFactors(deltaLength);
                        break;
                }
            else
            {
                geometry.LinearStrainConstant = Double.NaN;
                geometry.LinearStressConstant = Double.NaN;
            }
        }
    }
}
