namespace CalroVex.ThermalCommon
{
	/// <summary>
	/// Sample dimensions.
	/// </summary>
	public struct Dimensions
	{
		/// <summary>First size</summary>
		public double Size1;

		/// <summary>Second size</summary>
		public double Size2;

		/// <summary>Third size</summary>
		public double Size3;
	}

	/// <summary>
	/// Sample factors.
	/// </summary>
	public struct Factors
	{
		/// <summary>Geometry factor</summary>
		public double Geometry;

		/// <summary>Strain factor</summary>
		public double Strain;

		/// <summary>Stress factor</summary>
		public double Stress;
	}
}
