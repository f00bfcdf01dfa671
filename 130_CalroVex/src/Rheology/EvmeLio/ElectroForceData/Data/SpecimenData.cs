/*
 * Holds specimen settings as raw numbers: integer codes for type and direction, five unnamed shape
 * values, and a Poisson ratio. This class does not map the codes to the Specimen subclasses.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class SpecimenData
{
    public SpecimenData(int specimenType, int direction, double shape1, double shape2, double shape3, double shape4,
        double shape5, double poisson)
    {
        SpecimenType = specimenType;
        Direction = direction;
        Shape1 = shape1;
        Shape2 = shape2;
        Shape3 = shape3;
        Shape4 = shape4;
        Shape5 = shape5;
        Poisson = poisson;
    }

    public int SpecimenType { get; }
    public int Direction { get; }
    public double Shape1 { get; }
    public double Shape2 { get; }
    public double Shape3 { get; }
    public double Shape4 { get; }
    public double Shape5 { get; }
    public double Poisson { get; }
}
