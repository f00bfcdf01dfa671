/*
 * Declares per-point attachment access on a results matrix. A point's AttachmentList can be read
 * whole or filtered by AttachmentType, and presence can be tested per point or per type across the
 * matrix. A point's list can be set with SetPointAttachments or extended through the two Add
 * methods.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface IResultsMatrixAttachments
    {
        AttachmentList                  GetPointAttachments                 ( int pointNumber );
        AttachmentList                  GetPointAttachments                 ( int pointNumber, AttachmentType type);
        bool                            HasAttachmentsOfType                ( AttachmentType type);
        bool                            PointHasAttachments                 ( int pointNumber );

        void                            SetPointAttachments                 ( int pointNumber, AttachmentList collection );
        void                            AddPointAttachments(int pointNumber, AttachmentList newAttachments);
        void                            AddPointAttachment(int pointNumber, Attachment newAttachment);
    }
}
