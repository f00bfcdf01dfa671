/*
 * Holds a vector along some direction and a vector perpendicular to it, both handed in by the
 * caller, and exposes each vector and its length; nothing here computes that split.
 */
namespace CalroVex.CommonComponents.Graph
{
    class Projection
    {
        private Vector _projectionVector;
        private Vector _perpendicularProjectionVector;
        
        /// <summary>
        /// Stores both vectors as given, and nothing checks that they really are perpendicular, so
        /// that depends on the caller.
        /// </summary>
        public Projection(Vector projectionVector, Vector perpendicularProjectionVector)
        {
            this._projectionVector = projectionVector;
            this._perpendicularProjectionVector = perpendicularProjectionVector;
        }

        /// <summary>
        /// Parameterless constructor for derived classes; it assigns neither vector, so both fields
        /// keep their default values.
        /// </summary>
        protected Projection()
        {
        }

        /// <summary>
        /// Length of projectionVector.
        /// </summary>
        public double ProjectionLength
        {
            get
            {
                // Reads Magnitude on every call instead of storing a length, so it always matches
                // the held vector.
                return this._projectionVector.Magnitude;
            }
        }

        /// <summary>
        /// Length of perpendicularProjectionVector
        /// </summary>
        public double PerpendicularProjectionLength
        {
            get
            {
                return this._perpendicularProjectionVector.Magnitude;
            }
        }

        public Vector ProjectionVector
        {
            get
            {
                return this._projectionVector;
            }
        }

        public Vector PerpendicularProjectionVector
        {
            get
            {
                return this._perpendicularProjectionVector;
            }
        }

        /// <summary>
        /// String representation of object for debugging purposes only.
        /// </summary>
        /// <returns>String representation of object</returns>
        [System.ComponentModel.Localizable(false)]
        public override string ToString()
        {
            // Returns a fixed label and shows neither vector.
            return "Projection";
        }
    }
}
