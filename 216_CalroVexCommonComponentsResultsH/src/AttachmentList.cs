namespace CalroVex.CommonComponents.ResultsHandler
{
    using System.Collections.Generic;
    using System.IO;
    using General;
    using General.FastSerialization;
    using System;
    using System.Linq;
    using Utils.AppDocBase;

    /// <summary>
    /// This is an attachment to a results file.
    /// </summary>
    public class AttachmentList : SuperList<Attachment>
    {
        /// <summary>
        /// The constructor
        /// </summary>
        public AttachmentList( )
            : base( 8691 )
        {
        }

        /// <summary>
        /// Gets all the attachments.
        /// </summary>
        /// <returns>The attachments</returns>
        public AttachmentList GetAttachments( )
        {
            // Returns a new list, so changes to the result do not alter this one, although the
            // Attachment objects themselves are shared.
            AttachmentList result = new AttachmentList( );
            result.AddRange( this );
            return result;
        }

        /// <summary>
        /// Gets attachments of a specific type
        /// </summary>
        /// <param name="type">The type of attachment</param>
        /// <returns>The attachments</returns>
        public AttachmentList GetAttachments( AttachmentType type )
        {
            AttachmentList result = new AttachmentList( );
            // This filters by exact type, and an empty result is returned, not null, when nothing
            // matches.
            result.AddRange( this.Where( attachment => attachment.Type == type ) );
            return result;
        }

        /// <summary>
        /// Gets attachments of a specific type and identifier
        /// </summary>
        /// <param name="type">The type of attachment</param>
        /// <param name="id">The type of identifier</param>
        /// <returns>The attachments</returns>
        public AttachmentList GetAttachments( AttachmentType type , Guid id )
        {
            AttachmentList result = new AttachmentList( );
            result.AddRange( this.Where( attachment => attachment.Type == type && attachment.Id == id ) );
            return result;
        }

        /// <summary>
        /// Clones ourself (userful for when we passin these vectors by value into a framework object which will own that list thereafter)
        /// </summary>
        /// <returns>A clone of ourself</returns>
        public override object Clone()
        {
            AttachmentList returnResult = new AttachmentList();
            returnResult.CopyFrom( this );
            return returnResult;
        }

        protected override void FastWriteContent( BinaryWriter writer , object o )
        {
            CheckParameter.ForNull( writer , "writer" );

            // Everything is saved unless the save context is an AppDocSave whose
            // ResultsDocSaveSettings asks to exclude images.
            bool shouldSave = true;
            var appDocSave = o as AppDocSave;
            if ( appDocSave != null )
            {
                var saveSettings = appDocSave.AdditionalSettings as ResultsDocSaveSettings;
                if ( saveSettings != null )
                {
                    if ( saveSettings.ExcludeImages )
                    {
                        shouldSave = false;
                    }
                }
            }
           
            if (!shouldSave)
            {
                // Create a copy of this list that doesn't contain any images or videos
                List<Attachment> attachList = new List<Attachment>();
                // Null entries are dropped as well as images and videos, so the saved count can be
                // smaller than Count even without any media.
                for (int i = 0, iMax = this.Count; i < iMax; ++i)
                {
                    Attachment result = this[i];
                    if (result != null)
                    {
                        if (result.Type != AttachmentType.Image &&
                            result.Type != AttachmentType.Video)
                        {
                            attachList.Add(result);
                        }
                    }
                }

                // The in-memory list keeps every item; only the written copy is filtered.
                base.FastWriteContent(writer, o, attachList);
            }
            else
            {
                base.FastWriteContent( writer , o , this );
            }
        }
    }
}
