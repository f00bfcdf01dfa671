/*
 * A specimen whose shape type and direction go to the base class, keeping five generic shape
 * values and a Poisson value exactly as given. No meaning is assigned to any slot and none of the
 * values is checked.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public class UnknownSpecimen : Specimen
    {
        public double Shape1 { get; }
        public double Shape2 { get; }
        public double Shape3 { get; }
        public double Shape4 { get; }
        public double Shape5 { get; }
        public double Poisson { get; }
        
        public UnknownSpecimen(ShapeTypeEnum shapeType, double shape1, double shape2, double shape3, double shape4, 
            double shape5, double poisson, SpecimenDirection direction)
            : base(shapeType, direction)
        {
            Shape1 = shape1;
            Shape2 = shape2;
            Shape3 = shape3;
            Shape4 = shape4;
            Shape5 = shape5;
            Poisson = poisson;
        }
    }
}
