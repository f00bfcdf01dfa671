namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	///	The type of clamp used in a clamped bending test.
	/// </summary>
	public enum ClampedBendingClampType
	{
		/// <summary>
		/// The only clamp type.
		/// </summary>
		Size2,
	}
}
