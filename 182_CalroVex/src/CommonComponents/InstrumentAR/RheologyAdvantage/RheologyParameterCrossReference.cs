using System;

namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage
{
    /// <summary>
    /// Immutable class which stores the cross reference information between AR500 Scalars and RheologyAdvantage parameters.
    /// </summary>
    public struct RheologyParameterCrossReference
    {
        private readonly short _advantageParameter;
        private readonly Guid _scalarId;
        private readonly bool _doInvert;
        private readonly double _multiplier;

        #region Constructors

        /// <summary>
        /// Constructor.  Creates a new RheologyAdvantageCrossReference.
        /// </summary>
        /// <param name="advantageParameter">Advantage parameter code.</param>
        /// <param name="scalarId">Scalar ID</param>
        /// <param name="doInvert">Value that determines if we need to invert this value.</param>
        /// <param name="multiplier">Multiplier value.</param>
        public RheologyParameterCrossReference(short advantageParameter, Guid scalarId, bool doInvert = false, double multiplier = 1L)
        {
            // Parameter code 0, an empty Guid, no inversion and a multiplier of 0 are the values
            // held by a default-constructed struct, which bypasses this constructor.
            _advantageParameter = advantageParameter;
            _scalarId = scalarId;
            _doInvert = doInvert;
            _multiplier = multiplier;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the Advantage parameter code.
        /// </summary>
        public short AdvantageParameter
        {
            get { return _advantageParameter; }
        }

        /// <summary>
        /// Gets the Scalar ID.
        /// </summary>
        public Guid ScalarId
        {
            get { return _scalarId; }
        }

        /// <summary>
        /// Gets the value that determines if the data needs to be inverted.
        /// </summary>
        public bool DoInvert
        {
            get { return _doInvert; }
        }

        /// <summary>
        /// Gets the multiplier value.
        /// </summary>
        public Double Multiplier
        {
            get { return _multiplier; }
        }

        #endregion

        /// <summary>
        /// Returns a string representing this advantage crossreference.
        /// </summary>
        public override string ToString()
        {
            // The invert flag and the multiplier are left out, so two entries that differ only in
            // those print the same text.
            return "Parameter =" + AdvantageParameter + " scalar=" + ScalarId;
        }
    }
}
