/*
 * Holds a results document's attachments as a SuperList registered under type id 8691, whose
 * factory supplies an empty Attachment for each item being read. The GetAttachments overloads and
 * Clone build new lists. FastWriteContent decides at save time whether image and video attachments
 * reach the output, based on the save settings passed as the write context.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CalroVex.CommonComponents.General;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.Common.LegacyTriFileFormat;
    using static CalroVex.Utils.AppDocBase;
    using Immutable2;

    /*************************************************************************/
    public class AttachmentList : SuperList<Attachment>
    {
        /*************************************************************************/
        /*************************************************************************/

        public AttachmentList()
            : base(8691, () => new Attachment())
        {}

        /// <summary>
        /// The new list holds the same Attachment objects, not copies, so a change to an item shows
        /// in both lists.
        /// </summary>
        public AttachmentList GetAttachments()
        {
            // Return a new list containing attachments in this list
            AttachmentList retVal = new AttachmentList();
            retVal.AddRange(this);          
            return retVal;
        }


        /******************************************************************************/

        public AttachmentList GetAttachments(AttachmentType type)
        {
            // Return a new list containing attachments in this list
            AttachmentList retVal = new AttachmentList();
            // Keeps the source order; when no attachment has the requested type, an empty list is
            // returned.
            retVal.AddRange(this.Where(attachment => attachment.Type == type));
            return retVal;
        }


        /******************************************************************************/

        public override Object Clone()
        {
            // Return a new list containing attachments in this list
            AttachmentList retVal = new AttachmentList();
            retVal.CopyFrom(this);            
            return retVal;
        }


        /******************************************************************************/

        protected override void FastWriteContent(IWriter writer, EntityId entityId, Object context, Keyword a)
        {
            CheckParameter.ForNull(writer);
            // Images and videos are written unless the context is an AppDocSave whose
            // AdditionalSettings is a ResultsDocSaveSettings with ExcludeImages set; any other
            // context writes the full list.
            bool writeToFile = true;
            AppDocSave save = context as AppDocSave;
            if (save != null)
            {
                var resultsDocSaveSettings = save.AdditionalSettings as ResultsDocSaveSettings;
                if (resultsDocSaveSettings != null && resultsDocSaveSettings.ExcludeImages == true)
                {
                    writeToFile = false;
                }
            }
            var attachmentListKeyWord = (Keyword)(Object) Fields.Attachment.KeyInstance;
            if (writeToFile == false)
            {
                // Example: a list holding a matrix, an image and a video, saved with
                // ExcludeImages, writes only the matrix; null entries are dropped in this branch
                // as well.
                var attachments = new List<Attachment>();
                for (int i = 0, n = this.Count; i < n; ++i)
                {
                    var item = this[i];
                    if (item != null)
                    {
                        if (item.Type != AttachmentType.Image && item.Type != AttachmentType.Video)
                        {
                            attachments.Add(item);
                        }
                    }
                }
                SuperList<Attachment>.FastWriteContent(writer, entityId, context, attachments, attachmentListKeyWord);
            }
            else
            {
                SuperList<Attachment>.FastWriteContent(writer, entityId, context, this, attachmentListKeyWord);
            }
        }
    }
}
