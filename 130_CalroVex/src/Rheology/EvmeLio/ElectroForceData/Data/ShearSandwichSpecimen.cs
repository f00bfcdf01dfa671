/*
 * Describes a shear sandwich specimen's length, width and thickness; the shape type is fixed to
 * ShearSand, and the caller chooses the direction.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class ShearSandwichSpecimen : Specimen
{
    public ShearSandwichSpecimen(double length, double width, double thickness, SpecimenDirection direction) : base(
        ShapeTypeEnum.ShearSand, direction)
    {
        Length = length;
        Width = width;
        Thickness = thickness;
    }

    public double Length { get; }
    public double Width { get; }
    public double Thickness { get; }
}
