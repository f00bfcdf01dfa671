using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX
{
    /// <summary>
    /// Curie point temperature response
    /// </summary>
    public class CuriePoint : System.ICloneable, IDeepCopyableFrom
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public CuriePoint()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="correct">Correct (expected) temperature</param>
        /// <param name="measured">Measured temperature</param>
        public CuriePoint(float correct, float measured)
        {
            // This pairs an expected Curie temperature with the one the instrument measured, for
            // example 358.0 correct against 354.2 measured.
            this.Correct = correct;
            this.Measured = measured;
        }

        /// <summary>
        /// (Vertical) Correct temperature
        /// </summary>
        public float Correct { get; set; }
        /// <summary>
        /// (Horizontal) measured temperature
        /// </summary>
        public float Measured { get; set; }

        #region IDeepCopyableFrom Interface
        /// <summary>
        /// Copies the value of an object of the same type to this new object
        /// </summary>
        /// <remarks>We need to override the default since things like the CheckParamereter
        /// function work from the attributes of the argument, not from the object this call
        /// is made on. </remarks>
        /// <param name="o">object should be of same type as the original object</param>
        public void CopyFrom(object o)
        {
            // A null or wrong-type argument is rejected before any field changes, so a failed copy
            // leaves this point as it was.
            CheckParameter.ForNull(o);
            CuriePoint cp = o as CuriePoint;
            CheckParameter.ForAsFailure(cp);

            this.Correct = cp.Correct;
            this.Measured = cp.Measured;
        }
        #endregion


        #region ICloneable Members

        /// <summary>
        /// Creates an instance of the current object that has the same value as the current instance.
        /// </summary>
        /// <returns>A new object initialised to this instance</returns>
        public object Clone()
        {
            // Both members are floats, so copying the values gives a fully separate point.
            CuriePoint cp = new CuriePoint();
            cp.CopyFrom(this);
            return cp;
        }

        #endregion
    }
}
