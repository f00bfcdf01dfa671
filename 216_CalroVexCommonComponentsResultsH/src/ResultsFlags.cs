using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
	
	/// <summary>
	/// A flags value for each result value.  Values from here are used in the implementation
	/// of the DM object.  Flags are stored fro analysis.  Flags include invalid point, 
	/// bookmarked, etc.  Use restricts to impact quality of the data.  Point restricts
	/// impact statistical analysis.  All flags are stored with the value file, also.
	/// </summary>
	[Flags]
	public enum ResultsValueStoredFlags
	{
        /// <summary>
        /// Quality
        /// </summary>
		None = 0,
        /// <summary> 
        /// Quality
        /// </summary>
		CloseToMachineLimits = 1,
        /// <summary>
        /// Quality
        /// </summary>
		RequestedValueNotAttained = 2,
        /// <summary>
        /// Quality
        /// </summary>
		InsufficientDataToCalculate = 4,
        /// <summary>
        /// Quality
        /// </summary>
		ErrorDuringCalculation = 8,

        /// <summary>
        /// Value flags: do not use in calculations
        /// </summary>
		ModifiedSinceCreation = 16,
        /// <summary>
        /// Value flags: do not use in calculations
        /// </summary>
		Hidden = 32,
	}

	/// <summary>
	/// Flags for each result value that are not stored with the file.
	/// </summary>
	[Flags]
	public enum ResultsValueUnstoredFlags
	{
		/// <summary>
		/// Unstored value flags are never written to the file.
		/// </summary>
		None = 0,
		/// <summary>
		/// Dirty marks a value changed in memory; it does not persist.
		/// </summary>
		Dirty = 1,
	}
}
