namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	///	The frame type used in a clamped bending test.
	/// </summary>
	public enum ClampedBendingFrameType
	{
		/// <summary>
		/// Other is 0, so it is the default.
		/// </summary>
		Other,

		Size34,
		Material = Other,
	}
}
