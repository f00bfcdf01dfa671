namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	///	The type used in a free bending test.
	/// </summary>
	public enum FreeBendingFrameType
	{
		/// <summary>
		/// Size40 has the same value as Size25, so the two cannot be told apart.
		/// </summary>
		Other,
		
		Size10,
		
		Size25,
		
		Size40=Size25,
	}
}
