// General
namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Describes attachment properties that need to be supported by all matrices so that the Docs are aware that a given
    /// matrix can hold attachments.  Also acts as docs which will delegate calls to matrices that support attachments.
	/// </summary>
	public interface IResultsMatrixAttachments
	{
		/// <summary>
		/// Returns a collection of all attachments marked for this point.  Duplicates the list, if any.  Never
		/// returns null.
		/// </summary>
		/// <param name="pointNumber">Point number to return list for.</param>
		/// <returns></returns>
		AttachmentList GetPointAttachments ( int pointNumber );
		/// <summary>
		/// Returns only the attachments of the given type; the list may be empty.
		/// </summary>
		AttachmentList GetPointAttachments ( int pointNumber, AttachmentType type );
		bool HasAttachmentsOfType(AttachmentType type);

		/// <summary>
		/// Use these checks before GetPointAttachments to avoid copying a list just to test for
		/// presence.
		/// </summary>
		bool PointHasAttachments ( int pointNumber );
		bool PointHasAttachments ( int pointNumber, AttachmentType type );
		/// <summary>
		/// The returned list lines up with types by position: entry i answers types[i].
		/// </summary>
		System.Collections.Generic.List<bool> PointHasAttachments ( int pointNumber, System.Collections.Generic.List<AttachmentType> types );

		/// <summary>
		/// Creates a copy of the given list and assigns that copy to the given point.
		/// </summary>
		/// <param name="pointNumber">Point number to set the list for.</param>
		/// <param name="collection">A list to make a copy of and assign to the point.</param>
		void SetPointAttachments ( int pointNumber, AttachmentList collection );

		/// <summary>
		/// Appends the given list of attachments to the end of this point's list.
		/// </summary>
		/// <param name="pointNumber">Point number to append the list for.</param>
		/// <param name="newAttachments">A list of attachments to append.</param>
		void AddPointAttachments ( int pointNumber, AttachmentList newAttachments );

		/// <summary>
		/// Appends the given attachment to the end of this point's list.
		/// </summary>
		/// <param name="pointNumber">Point number to append the attachment for.</param>
		/// <param name="newAttachment">Attachment to append.</param>
		void AddPointAttachment ( int pointNumber, Attachment newAttachment );
	}
}
