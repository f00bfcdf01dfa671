namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// A four-point bending specimen with geometry parameters.
    /// </summary>
    public class FourPointBendingSpecimen : Specimen
    {
        /// <summary>
        /// Gets the first specimen segment length in millimeters.
        /// </summary>
        public double Length1 { get; }

        /// <summary>
        /// Gets the specimen width in millimeters.
        /// </summary>
        public double Width { get; }

        /// <summary>
        /// Gets the specimen thickness in millimeters.
        /// </summary>
        public double Thickness { get; }

        /// <summary>
        /// Gets the second specimen segment length in millimeters.
        /// </summary>
        public double Length2 { get; }

        /// <summary>
        /// Initializes a four-point bending specimen after geometry parameters are known.
        /// </summary>
        public FourPointBendingSpecimen(double length1, double width, double thickness, double length2, SpecimenDirection direction)
            : base(ShapeTypeEnum.FourPtBend, direction)
        {
            // Geometry values are stored as given with no checks.
            this.Length1 = length1;
            this.Width = width;
            this.Thickness = thickness;
            this.Length2 = length2;
        }
    }
}
