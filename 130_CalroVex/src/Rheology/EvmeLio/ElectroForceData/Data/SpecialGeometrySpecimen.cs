/*
 * Describes a specimen by stress and strain constants instead of dimensions; the shape type is
 * fixed to SpecialGeom, and only the direction varies.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class SpecialGeometrySpecimen : Specimen
{
    public SpecialGeometrySpecimen(double stressConstant, double strainConstant, SpecimenDirection direction) : base(
        ShapeTypeEnum.SpecialGeom, direction)
    {
        StressConstant = stressConstant;
        StrainConstant = strainConstant;
    }

    public double StressConstant { get; }
    public double StrainConstant { get; }
}
