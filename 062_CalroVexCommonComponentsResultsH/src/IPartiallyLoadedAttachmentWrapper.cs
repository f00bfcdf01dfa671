namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Some objects (like video attachments) do not need to have all their data held in 
	/// memory. Video attached is saved separately because of this fact.
	/// </summary>
	public interface IPartiallyLoadedAttachmentWrapper : IDataBlobAttachmentWrapper
	{
		/// <summary>
		/// Used when a file is being saved to override the 
		/// partial loading, so that all data is held in memory
		/// before saving.
		/// </summary>
        bool ForceIntoMemory(string fileName);
    }
}
