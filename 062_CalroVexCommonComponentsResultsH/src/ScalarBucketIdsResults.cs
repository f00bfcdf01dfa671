using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Holds the two bucket keys that split scalars by lifetime: those tied to a zone and those
	/// tied to the whole results file.
	/// </summary>
	public sealed class ScalarBucketIdsResults
	{
		/// <summary>
		/// the bucket key for the scalars that can be calculated during the zone
		/// life, and so are shown during the entire zone duration. These scalars 
		/// are stored and saved, for example, in the TRI file 
        /// Cannot inherits from ResultFile because Zone is not a result file!
		/// </summary>
        
        public static readonly Guid ResultsZoneScalars  = new Guid("EBC8A4E9-945E-4c42-81AC-CC2CA90D24D7");

		/// <summary>
		/// the bucket key for the scalars that store parameters of the results
		/// file (e.g the instrument serial number, the instrument type, etc).
		/// User defined scalars are always visible during the ENTIRE results file live
		/// and so they are forced into this category too.
		/// </summary>
		public static readonly Guid ResultsFileScalars  = new Guid("70E2BB31-2C6C-4ce4-94A8-A084C8BC1B9F");
	}
}
