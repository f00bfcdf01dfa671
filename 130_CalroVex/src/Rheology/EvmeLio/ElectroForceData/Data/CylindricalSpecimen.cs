namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// A cylindrical specimen with diameter and length geometry.
    /// </summary>
    public class CylindricalSpecimen : Specimen
    {
        /// <summary>
        /// Gets the cylinder diameter in millimeters.
        /// </summary>
        public double Diameter { get; }

        /// <summary>
        /// Gets the specimen length in millimeters.
        /// </summary>
        public double Length { get; }

        /// <summary>
        /// Initializes a cylindrical specimen after size and orientation constants are known.
        /// </summary>
        public CylindricalSpecimen(double diameterMm, double lengthMm, ShapeTypeEnum shapeType, SpecimenDirection direction)
            : base(shapeType, direction)
        {
            // Values are stored as given; no range checks are made.
            this.Diameter = diameterMm;
            this.Length = lengthMm;
        }
    }
}
