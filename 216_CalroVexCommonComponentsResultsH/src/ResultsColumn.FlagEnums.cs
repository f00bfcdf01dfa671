using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// A bitflag of things we note about the column.
    /// </summary>
    [Flags]
	public enum ResultsColumnStoredFlags
	{
        /// <summary>
        /// Stored flags: don't use in calculations
        /// </summary>
		None = 0, 

        /// <summary>
        /// Stored flags: don't use in calculations
        /// </summary>
        ModifiedSinceCreation = 1,

        /// <summary>
        /// Stored flags: don't use in calculations
        /// </summary>
		HiddenFromUser = 2,

        /// <summary>
        /// Stored flags: don't use in calculations
        /// </summary>
		HasComments = 4,
    }

    /// <summary>
    /// A bitflag of things we note about the column.
    /// </summary>
    [Flags]
    public enum ResultsColumnUnstoredFlags
    {
        /// <summary>
        /// Unstored: this can be used in calculations.  All of these properties are parent column
        /// things read from teh Variable Repositories for the column.
        /// </summary>
        None = 0,

        /// <summary>
        /// Special case: true if the variable is not actually stored with the rest of the values
        /// </summary>
        NotStoredWithFile = 1,

        /// <summary>
        /// Special case: true if the variable is calculated.
        /// </summary>
        Calculated = 4,
    }
}
