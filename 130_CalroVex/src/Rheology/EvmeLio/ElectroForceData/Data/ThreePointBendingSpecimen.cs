/*
 * Describes a three-point bending specimen's length, width, thickness and Poisson ratio; the shape
 * type is fixed to ThreePtBend, and the caller picks the direction.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class ThreePointBendingSpecimen : Specimen
{
    public ThreePointBendingSpecimen(double length, double width, double thickness, double poissonRatio,
        SpecimenDirection direction) : base(ShapeTypeEnum.ThreePtBend, direction)
    {
        Length = length;
        Width = width;
        Thickness = thickness;
        PoissonRatio = poissonRatio;
    }

    public double Length { get; }
    public double Width { get; }
    public double Thickness { get; }
    public double PoissonRatio { get; }
}
