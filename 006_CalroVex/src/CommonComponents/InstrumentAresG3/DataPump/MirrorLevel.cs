namespace CalroVex.CommonComponents.InstrumentAresG3.DataPump
{
    /// <summary>
    /// Not Active in Python Code 
    /// </summary>

	internal enum dataStateFlag
	{
        /// <summary>
        /// Values follow the order of the data stream, from before data to after it.
        /// </summary>
        None = 0,              // using internal NOT_DATA_READY;		
        PreData = 1,           // using internal PRE_DATA;				
        FirstData = 2,         // using internal FIRST_DATA;			
        PostData = 3,          // using internal POST_DATA;			
	}

    /// <summary>
    /// From "inner" trawl GetBuffTypeStr point where a data point sort of is (but not quite). 
    /// </summary>
    internal enum PointWaveType
    {
        // NON-point known values
        None = 0,                               //<- NONE internal enum

        // Point exactly like this for these types by rhlibpy storage class wise.

        Shear = 1,                              // <- SHEARING_TYPE,              
        /// <summary>
        /// Each value stands for one storage class of measured point, and the numbers must match
        /// that storage mapping.
        /// </summary>
        Linear = 2,                             // <- LINEARS_TYPE,               
        Orthogonal = 3,                         // <- ORTHOGONAL_TYPE 
        LinearOSP = 4,                          // <- LINEAR_OSP_rhlibpy
        DynamicMechanical = 5,
    }
}
