using System;

namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage
{
    /// <summary>
    /// Immutable class which stores the cross reference information between AR500 variables and RheologyAdvantage variables.
    /// </summary>
    public struct RheologyVariableCrossReference
    {
        private readonly short _advantageVariable;
        private readonly Guid _triosVariableId;
        private readonly double _multiplier;

        #region Constructors

        /// <summary>
        /// Constructor.  Creates a new RheologyAdvantageCrossReference.
        /// </summary>
        /// <param name="advantageVariable">Advantage variable code.</param>
        /// <param name="triosVariableId">Trios variable ID</param>
        /// <param name="multiplier">Multiplier value.</param>
        public RheologyVariableCrossReference(short advantageVariable, Guid triosVariableId,  double multiplier = 1L)
        {
            // A default-constructed struct bypasses this constructor and has a multiplier of 0,
            // not the default of 1.
            _advantageVariable = advantageVariable;
            _triosVariableId = triosVariableId;
            _multiplier = multiplier;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the Advantage variable code.
        /// </summary>
        public short AdvantageVariable
        {
            get { return _advantageVariable; }
        }

        /// <summary>
        /// Gets the Trios variable ID.
        /// </summary>
        public Guid TriosVariableId
        {
            get { return _triosVariableId; }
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
            // The multiplier is left out, so two entries that differ only in it print the same
            // text.
            return "RAVariable =" + AdvantageVariable + " triosVariable=" + TriosVariableId;
        }
    }
}
