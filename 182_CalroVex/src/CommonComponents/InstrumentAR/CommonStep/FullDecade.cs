namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	///  Full decade - this is equivalent to Yes/No observable parameter - needed for scripting
	/// </summary>
	public enum FullDecade
	{
		/// <summary>
		///  No.
		/// </summary>
		No,

		/// <summary>
		///  Yes.
		/// </summary>
		Yes,
	}
}
