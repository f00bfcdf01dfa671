/*
 * Describes a rectangular specimen's dimensions; the caller passes in the shape type, so it is not
 * fixed.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class RectangularSpecimen : Specimen
{
    public RectangularSpecimen(double length, double thickness, double width, ShapeTypeEnum shapeType,
        SpecimenDirection direction) : base(shapeType, direction)
    {
        Length = length;
        Thickness = thickness;
        Width = width;
        // Computed once in the constructor; for example, width 10 and thickness 2 give 20.
        CrossSectionArea = Width * Thickness;
    }

    public double Length { get; }
    public double Thickness { get; }
    public double Width { get; }
    public double CrossSectionArea { get; }
}
