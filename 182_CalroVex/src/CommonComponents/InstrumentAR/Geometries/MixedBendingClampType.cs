namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	///	The type of clamp used in a mixed bending test.
	/// </summary>
	public enum MixedBendingClampType
	{
		/// <summary>
		/// The only clamp type.
		/// </summary>
		Size2,
	}
}
