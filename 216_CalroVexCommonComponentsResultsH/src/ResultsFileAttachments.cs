using System;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// IAttachableTo interface
    /// </summary>
    public interface IAttachableTo
    {
        /// <summary>
        /// The attachment count
        /// </summary>
        int AttachmentCount { get; }

        /// <summary>
        /// Add an attachment
        /// </summary>
        void AddAttachment(Attachment attachment);

        /// <summary>
        /// Insert an attachment
        /// </summary>
        void InsertAttachment(int insertAt, Attachment attachment);

        /// <summary>
        /// Remove an attachment
        /// </summary>
        void RemoveAttachment(int index);

        /// <summary>
        /// Remove all attachments
        /// </summary>
        void RemoveAllAttachments();

        /// <summary>
        /// Get an attachment
        /// </summary>
        Attachment GetAttachment(int index);

        /// <summary>
        /// Set an attachment
        /// </summary>
        void SetAttachment(int index, Attachment attachment);

        /// <summary>
        /// Get attachments object
        /// </summary>
        AttachmentList GetAttachments();

        /// <summary>
        /// Get attachments by type
        /// </summary>
        AttachmentList GetAttachments(AttachmentType type);

        /// <summary>
        /// Get attachments by type and id
        /// </summary>
        AttachmentList GetAttachments(AttachmentType type, Guid id);
    }


    /// <summary>
    /// An interface to resolve a circular reference for the ImageAttachment object.
    /// </summary>
    public interface IAttachmentReader
    {
        /// <summary>
        /// Read an attachment from file.
        /// </summary>
        /// <param name="type">The type of the attachment that needs to be read.</param>
        /// <param name="reader">The BinaryReader</param>
        /// <param name="log">The error log</param>
        /// <param name="o">Any other data</param>
        /// <param name="attachment">The read attachment.</param>
        /// <returns>True on success.</returns>
        bool ReadAttachment(int type, BinaryReader reader, IFastSerializationLog log, object o, out object attachment);
    }


    /// <summary>
    /// IDataBlobAttachmentWrapper
    /// </summary>
    public interface IDataBlobAttachmentWrapper
    {
        /// <summary>
        /// Gets the length of the Data.
        /// </summary>
        /// <value>The length of the data.</value>
        int DataLength { get; }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>The data.</value>
        byte[] Data { get; }

        /// <summary>
        /// Gets a value indicating whether [data needs loading].
        /// </summary>
        /// <value><c>true</c> if [data needs loading]; otherwise, <c>false</c>.</value>
        bool DataNeedsLoading { get; }
    }


    /// <summary>
    /// Larger attachments such as Video clips can be stored on disk rather than consuming memory
    /// all the time, however we don't want users to have want to access larger images or video from
    /// the results research tabs, we need to move the attachment into memory on demand.
    /// <para>This interface defines the way for Results Doc / Analysis Doc / ResultsSearchView to manually
    /// instruct the Attachments to pull the data into memory (if not already there). It provides a method
    /// to try / catch which can also be called to just gracefully check that the data is accessible
    /// for the given fileName.</para>
    /// </summary>
    public interface IPartiallyLoadedAttachmentWrapper : IDataBlobAttachmentWrapper
    {
        /// <summary>
        /// Forces the optional <see cref="Attachment"/> to be placed into memory if populations
        /// are being used. Some docs are only interested in a smaller subset of the attachment such as an
        /// experiment thumbnail image of Results Time, but do not need all of the attachments in memory such
        /// as all experiment attachments such as video cuts and still images in ResultsSearchView,
        /// Analysis and Report Doc.
        /// </summary>
        /// <param name="fileName">Full path to disk from where the attachment can be loaded.</param>
        /// <returns >Returns 'True' if data is loaded into memory or if DataNeedsLoading is already non zero,
        /// and '<see cref="False"/>' otherwise</returns>
        bool ForceIntoMemory(string fileName);
    }
}
