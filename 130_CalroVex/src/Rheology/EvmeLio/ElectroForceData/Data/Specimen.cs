/*
 * Base for specimen descriptions, holding the shape type and direction.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public abstract class Specimen
{
    /// <summary>
    /// Shared placeholder for no specimen, with shape None and direction Tension; its internal
    /// constructor stops other assemblies from making more.
    /// </summary>
    public static readonly NoneSpecimen None = new();

    public Specimen(ShapeTypeEnum shapeType, SpecimenDirection direction)
    {
        ShapeType = shapeType;
        Direction = direction;
    }

    public ShapeTypeEnum ShapeType { get; }
    public SpecimenDirection Direction { get; }

    public class NoneSpecimen : Specimen
    {
        internal NoneSpecimen() : base(ShapeTypeEnum.None, SpecimenDirection.Tension)
        {
        }
    }
}
