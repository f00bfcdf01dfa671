namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	///	The type used in a clamped bending test.
	/// </summary>
	public enum ClampedBendingType
	{
		/// <summary>
		/// SingleCantilever is 0, so it is the default.
		/// </summary>
		SingleCantilever,
		
		DualCantilever,
	}
}
