namespace CalroVex.Mercury.TmaUI.ResultsFile
{
	/// <summary>
	/// There is code that accesses behavior from this interface using dynamic typing instead of associating the
	/// actual class to be an IThermal_Mercury_Tma_Container_TmaContainerUI_ModalDialogDefaultResultProvider and
	/// calling methods that are defined in this interface directly.
	/// Consequently, if you change this interface, verify that nothing breaks at runtime via the WPF UI.
	/// </summary>
	public interface IThermal_Mercury_Tma_Container_TmaContainerUI_ModalDialogDefaultResultProvider
	{
        /// <summary>
        /// A message appears prompting to replace the existing shuttle calibration with the results of the shuttle calibration now
        /// associated with this run.
        /// </summary>
		System.Windows.Forms.DialogResult Mercury_TmaUI_ResultsFile_TmaResultsExperimentViewModel_PromptReplaceShuttleCal();
	}
}
