namespace CalroVex.CommonComponents.ApplicationSupport
{
	/// <summary>
	/// Object Ids written by the procedure doc
	/// </summary>
	public enum ApplicationSupportObjectIds : short
	{
		/// <summary>
		/// These values are written to results files, so an existing id must not change.
		/// </summary>
		ResultsDoc = 0x2500, //9472
		ResultsDocHeader = 0x2508,
		ExperimentDetailsViewSettings = 0x2400, //9216
		SimpleStepViewSettings = 0x2406, //9222
		LegacyExperimentViewSettings	= 9223,
		DataTableDefinition				= 9224,
		DataTableParameters				= 9225
	}
}
