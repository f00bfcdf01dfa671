namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Class that defines a Clamped Bending Dual Specimen.
    /// </summary>
    /// <seealso cref="Specimen" />
    public class ClampedBendingDualSpecimen : Specimen
    {
        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public double Length { get; }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public double Width { get; }

        /// <summary>
        /// Gets the thickness.
        /// </summary>
        /// <value>
        /// The thickness.
        /// </value>
        public double Thickness { get; }

        /// <summary>
        /// Gets the poisson ratio.
        /// </summary>
        /// <value>
        /// The poisson ratio.
        /// </value>
        public double PoissonRatio { get; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ClampedBendingDualSpecimen" /> class.
        /// </summary>
        /// <param name="length">The length.</param>
        /// <param name="width">The width.</param>
        /// <param name="thickness">The thickness.</param>
        /// <param name="poissonRatio">The poisson ratio.</param>
        public ClampedBendingDualSpecimen(double length, double width, double thickness, double poissonRatio, ShapeTypeEnum shapeType, SpecimenDirection direction) : base(shapeType, direction)
        {
            // Shape type and direction go to the Specimen base. The dimensions are stored
            // unchecked.
            Length = length;
            Width = width;
            Thickness = thickness;
            PoissonRatio = poissonRatio;
        }
    }
}
