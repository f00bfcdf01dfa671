namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// The column count of each kind of file read by MatrixFromFile.
	/// </summary>
	public enum MatrixFromFileTypes
	{
		/// <summary>
		/// A heat capacity file: temperature and heat capacity.
		/// </summary>
		Cpfile = 2,
	}
}
