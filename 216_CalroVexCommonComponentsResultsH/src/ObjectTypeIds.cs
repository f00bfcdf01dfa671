namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Contains class identifier used for serialization and deserialization purposes.  Each class that is serializable
	/// with VeryFastSerialization must be assigned one of these.
	/// </summary>
    internal enum ObjectTypeIds : short
    {
        // Class Id's in DataModelBase project.
		ResultsColumn = 0x2100,
        /// <summary>
        /// Members without an explicit value follow the previous one, so ResultsGroup is 0x2101 and
        /// ResultsPointFlagsList is 0x2109.
        /// </summary>
        ResultsGroup,
        ResultsFile,
        ResultsZone,
        ResultsMatrix,
        ResultsPoint,
        ResultsColumnList,
        ResultsFileList,
        ResultsZoneList,
        ResultsPointFlagsList,
        /// <summary>
        /// Explicit restart at 0x2110; members added above this line must not pass 0x210F or ids
        /// would collide.
        /// </summary>
        ResultsValueFlagsList = 0x2110,
        /// <summary>
        /// ResultsPointAttachments is therefore 0x2111, running up to ResultsMatrixSortOrder at
        /// 0x2116.
        /// </summary>
        ResultsPointAttachments,
        ResultsPointComments,
        ResultsMatrixVariableSubset,
        ResultsMatrixPointSubset,
        ResultsMatrixSubset,
        ResultsMatrixSortOrder,
		/// <summary>
		/// GraphTextItem is 0x21E0, ResultsLog 0x21E1 and ResultsLogItem 0x21E2.
		/// </summary>
		GraphTextItem = 0x21E0,
		ResultsLog,
		ResultsLogItem,
        /// <summary>
        /// Attachment is 0x21F0; AttachmentList is pinned at 0x21F3, leaving 0x21F1 and 0x21F2
        /// unused.
        /// </summary>
        Attachment = 0x21F0,
        /// <summary>
        /// Ids are persisted in serialized data, so existing values must never be renumbered or
        /// reordered.
        /// </summary>
        AttachmentList = 0x21F3,
        /// <summary>
        /// AttachmentImage is 0x21F4; the video types that follow are 0x21F5 to 0x21F7.
        /// </summary>
        AttachmentImage,
		// 3 Video classes can be deserialized, but are not serialized in this order.  One section serializes all list, timestamp, and
		// value objects followed by whatever attachments are of these types.  Followed by all image attachments.
        AttachmentVideo,
		/// <summary>
		/// The enum is backed by short; every id must stay within the short range.
		/// </summary>
		AttachmentVideoValueList,
		/// <summary>
		/// Last member, at 0x21F7.
		/// </summary>
		AttachmentVideoValue
	}
}
