namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	///	The type used in a free bending test.
	/// </summary>
	public enum FreeBendingFrameType
	{
		Other,
		
		Size10,
		
		Size25,
		
		Size40,
	}
}
