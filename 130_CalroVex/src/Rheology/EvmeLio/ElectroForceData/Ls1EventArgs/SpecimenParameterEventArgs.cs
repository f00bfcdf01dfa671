using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs
{
    /// <summary>
    /// EventArgs to raise geometry data to RhLabApp after FX file is loaded
    /// </summary>
    public class SpecimenParameterEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the shape of the specimen.
        /// </summary>
        /// <value>
        /// The type of the shape.
        /// </value>
        public ShapeTypeEnum ShapeType { get; private set; }

        /// <summary>
        /// Gets the length of the specimen.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public double Length { get; private set; }

        /// <summary>
        /// Gets the width of the specimen.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public double Width { get; private set; }

        /// <summary>
        /// Gets the thickness of the specimen.
        /// </summary>
        /// <value>
        /// The thickness.
        /// </value>
        public double Thickness { get; private set; }

        /// <summary>
        /// Gets the diameter of the specimen.
        /// </summary>
        /// <value>
        /// The diameter.
        /// </value>
        public double Diameter { get; private set; }

        /// <summary>
        /// Gets the second length to define irregularly quadrilateral shapes.
        /// </summary>
        /// <value>
        /// The second length.
        /// </value>
        public double Length2 { get; private set; }

        /// <summary>
        /// Poisson's ratio
        /// </summary>
        /// <value>
        /// The Poisson's ratio.
        /// </value>
        public double PoissonsRatio { get; private set; }

        /// <summary>
        /// Stress value
        /// </summary>
        public double Stress { get; private set; }
        /// <summary>
        /// Strain value
        /// </summary>
        public double Strain { get; private set; }

        /// <summary>
        /// SpecimenParameterEventArgs constructor
        /// </summary>
        public SpecimenParameterEventArgs(
            ShapeTypeEnum shapeType = ShapeTypeEnum.Invalid,
            double length = 0.0,
            double width = 0.0,
            double thickness = 0.0,
            double outerDiameter = 0.0,
            double outerLength = 0.0,
            double poissonRatio = 0.0,
            double stressConstant = 0.0,
            double strainConstant = 0.0)
        {
            // Every argument has a default. A bare new() therefore gives the Invalid shape with
            // all dimensions and the stress and strain values at zero.
            ShapeType = shapeType;
            Length = length;
            Width = width;
            Thickness = thickness;
            Diameter = outerDiameter;
            // Length2 only has meaning for shapes that need a second length. For other shapes it
            // stays at its default of 0.0.
            Length2 = outerLength;
            PoissonsRatio = poissonRatio;
            Stress = stressConstant;
            Strain = strainConstant;
        }
    }
}
