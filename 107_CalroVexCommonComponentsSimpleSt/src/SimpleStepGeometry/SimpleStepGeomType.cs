namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
	/// <summary>
	/// SimpleStepGeomSet Enum is used for dma geometry Set purpose only. 
	/// </summary>
	public enum SimpleStepGeomSet
	{
		Standard = 0,
		Submersion
	};

	/// <summary>
	/// Unnumbered, so values run 0 to 8 in the order listed. Reordering changes the stored values.
	/// </summary>
	public enum SimpleStepGeomType
	{
		Cantilever,
		Film,
		Compression, 
		ShearSandwich,
		ThreePtBend,
		Fiber,
		Penetration,
		Manual,
		SingleCantilever
	};
}
