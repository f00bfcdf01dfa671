/*
 * A contract for objects that hold attachments: add one, remove all of them, or list them,
 * optionally filtered by attachment type.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Summary description for IAttachableTo.
	/// </summary>
	public interface IAttachableTo
	{
		void AddAttachment (Attachment attachment);
		void RemoveAllAttachments ();
		AttachmentList GetAttachments ();
		AttachmentList GetAttachments (AttachmentType type);
	}
}
