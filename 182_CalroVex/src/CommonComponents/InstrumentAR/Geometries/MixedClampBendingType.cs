namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	///	The clamp type used in a mixed bending test.
	/// </summary>
	public enum MixedClampBendingType
	{
		/// <summary>
		/// Single is 0, so it is the default.
		/// </summary>
		Single,
		
		Dual,
		OnePoint = Single,
		TwoPoint = Dual,
	}
}
