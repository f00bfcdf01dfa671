namespace CalroVex.CommonComponents.ResultsHandler
{
	///<summary>
	/// Returns rows of a table that need to be displayed based on the datapoint selected in the graph 
	/// The table row is formatted appropriately.
	///</summary>

	public interface IPointAttachmentHandler
	{
		/// <summary>
		/// Returns the attachments for a single point of the matrix.
		/// </summary>
		AttachmentList GetPointAttachments(ResultsMatrix data, int pointNumber); 
	}				
}
