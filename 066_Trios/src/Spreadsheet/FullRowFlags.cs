using CalroVex.CommonComponents.ResultsHandler;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// This is a simple class to make it easier to pass around all aspects of a Row in the Spreadsheet
    /// or the special values needed for Transient (Magnitude / Phase) rows.
    /// </summary>
    internal class FullRowFlags
    {
        /// <summary>
        /// Bundles a row's attachment bits, its point flags and its image type so they can be
        /// passed as one value.
        /// </summary>
        private readonly RowAttachmentFlags _rowAttachments;
        private readonly ResultsPointFlags _pointFlags;
        private readonly SpreadsheetImageCache.RowImageTypes _imageType;

        public FullRowFlags(RowAttachmentFlags rowAttachments, ResultsPointFlags pointFlags, SpreadsheetImageCache.RowImageTypes imageType)
        {
            _rowAttachments = rowAttachments;
            _pointFlags = pointFlags;
            _imageType = imageType;
        }

        public RowAttachmentFlags RowAttachments
        { get { return _rowAttachments; } }
        /// <summary>
        /// Each Has property tests a single bit, so a row can have an image, point data and an
        /// event at the same time.
        /// </summary>
        public bool HasImage
        {
            get { return (_rowAttachments & RowAttachmentFlags.Image) == RowAttachmentFlags.Image; }
        }
        public bool HasPointData
        {
            get { return (_rowAttachments & RowAttachmentFlags.PointData) == RowAttachmentFlags.PointData; }
        }
        public bool HasEvent
        {
            get { return (_rowAttachments & RowAttachmentFlags.Event) == RowAttachmentFlags.Event; }
        }

        public ResultsPointFlags PointFlags
        { get { return _pointFlags; } }

        public SpreadsheetImageCache.RowImageTypes ImageType
        { get { return _imageType; } }
    }
}
