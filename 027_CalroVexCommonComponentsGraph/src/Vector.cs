using System;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// A two-dimensional vector, as split up by Projection.
    /// </summary>
    internal struct Vector
    {
        public Vector(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        /// <summary>
        /// The vector's length.
        /// </summary>
        public double Magnitude
        {
            get { return Math.Sqrt(X * X + Y * Y); }
        }
    }
}
