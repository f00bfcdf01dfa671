namespace CalroVex.Common.ReportViews.Classes.Document
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.Common.PublicInterfaces.Core.Interfaces;
    using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
    using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
    using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using CalroVex.Common.ReportViews.Interfaces;
    using TXTextControl;
    using Unity;

    /// <summary>
    /// This class encapsulates handling graph images within a report document.
    /// </summary>
    /// <typeparam name="TEnum">Legacy content enum.</typeparam>
    internal partial class ReportDocumentImages<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext> : IReportDocumentImages<TEnum>, IDisposable
        where TEnum : struct, IComparable, IConvertible, IFormattable
        where TObjectPositions : ILegacyObjectPositionsDeserializer<TObjectPositionsLoadContext>, IWritable, new()
    {
        /// <summary>
        /// Local version of CommonText.
        /// </summary>
        private readonly ICommonText _txCommon;

        /// <summary>
        /// Local version of the txtControl's formatted text control.
        /// </summary>
        private readonly IFormattedText _txFormatted;

        /// <summary>
        /// Builds a second view over the same document that shares the source's graph records, not
        /// copies of them.
        /// </summary>
        public ReportDocumentImages(IUnityContainer container, ICommonText txCommon, IReportDocumentImages<TEnum> source)
            : this(container, txCommon)
        {
            // Copy other document's image records.
            GraphBlocks.Clear();
            foreach (var graph in source.GraphBlocks)
            {
                GraphBlocks.Add(graph);
            }
        }

        public ReportDocumentImages(IUnityContainer container, ICommonText txCommon)
        {
            Container = container ?? throw new ArgumentNullException();
            _txCommon = txCommon ?? throw new ArgumentNullException();

            // Falls back to null when the text wrapper does not also implement IFormattedText.
            // Most members here use _txFormatted without checking.
            _txFormatted = txCommon as IFormattedText;

            Notifier = Container.Resolve<INotifyable2>();
            GraphBlocks = Container.Resolve<IGraphBlocks<TEnum>>();

            // Subscribing in the constructor means Dispose must run to detach, or the text control
            // keeps this object alive.
            ConnectImageEvents();
        }

        private IUnityContainer Container { get; }

        /// <summary>
        /// Notification service.
        /// </summary>
        private INotifyable2 Notifier { get; }

        /// <summary>
        /// List of graphs currently in the report control.
        /// </summary>
        public IGraphBlocks<TEnum> GraphBlocks { get; }

        #region Private Methods

        #region General

        /// <summary>
        /// Updates an existing image with a new image.
        /// </summary>
        /// <param name="graph">Graph to update the image for.</param>
        /// <param name="imageToUpdate">Image to update.</param>
        /// <param name="imageSize">Size to scale the image to.</param>
        /// <param name="sourceGraphSize">Size to make the image that the adapter adds to the report.</param>
        /// <param name="scrollToGraph">If true, scroll to the updated graph.</param>
        /// <param name="makingFullWidth">
        /// Set to true if the caller is going to resize the image to the full page width. This method
        /// just needs to set the location to 0.
        /// </param>
        private void UpdateImage(IGraphBlock<TEnum> graph, TXTextControl.Image imageToUpdate, ISize<float> imageSize, ISize<int> sourceGraphSize, bool scrollToGraph, bool makingFullWidth)
        {
            if (graph != null && imageToUpdate != null)
            {
                // Replaces the image by adding a new one at the same text position, copying its
                // mode, location and ID, and then removing the old one. The new image must exist
                // before the old one is removed.
                InputPosition oldPosition = PositionAtImage(imageToUpdate);

                bool removeMargins = false;
                // An empty size means "use the image's current displayed size". If the image has
                // no size yet, the whole page with margin removal is used instead.
                ISize<float> pageSize = imageSize.IsEmpty ? GetMaxImageSize(imageToUpdate, ref removeMargins) : imageSize;

                ISize<float> targetImageSize;
                ISize<int> actualSourceSize;
                TXTextControl.Image newImage = AddImageToControl(graph.Source, pageSize, sourceGraphSize, imageToUpdate.TextPosition, removeMargins, out targetImageSize, out actualSourceSize);

                if (newImage != null)
                {
                    // Update the graph with the new image.
                    newImage.InsertionMode = imageToUpdate.InsertionMode;
                    // Full width keeps only the vertical position. The caller's size already spans
                    // the usable width.
                    newImage.Location = (makingFullWidth == true) ? new System.Drawing.Point(0, imageToUpdate.Location.Y) : imageToUpdate.Location;

                    // Assign the previous ID.
                    newImage.ID = imageToUpdate.ID;

                    // Update the record with the graph's new size and dpi.
                    ISize<float> newImageSize = Container.Resolve<ISize<float>>();
                    newImageSize.Width = targetImageSize.Width;
                    newImageSize.Height = targetImageSize.Height;
                    graph.ImageSize = newImageSize;

                    // Remove the previous image.
                    _txFormatted.Images.Remove(imageToUpdate);

                    // Position the input to the selected graph.
                    if (scrollToGraph == true)
                    {
                        // The old image object still holds its text position after removal, so it
                        // is used to place the caret at the new image.
                        PositionAtImage(imageToUpdate);
                        _txCommon.InputPosition.ScrollTo();
                    }
                    else
                    {
                        _txCommon.InputPosition = oldPosition;
                    }
                }
                else
                {
                    // The call to AddImageToControl may result in the image's Add to control call
                    // failing. This is probably because the image is already in the control. We
                    // must not remove since that would cause other blocks to get updated - and our
                    // caller would not understand this.
                    Notifier.NotifyNoDialog(NotificationLevel.High, 999, Properties.Resources.ReportFailedGraphUpdate);
                }

                graph.UpdateComplete();
            }
        }

        /// <summary>
        /// Gets the maximum size of an image.
        /// </summary>
        /// <param name="imageToUpdate">Image to check </param>
        /// <param name="removeMargins">Set to true if we want to remove margins.</param>
        /// <returns>Size as an ISize.</returns>
        private ISize<float> GetMaxImageSize(TXTextControl.Image imageToUpdate, ref bool removeMargins)
        {
            ISize<float> pageSize;
            if (imageToUpdate.Size != System.Drawing.Size.Empty)
            {
                pageSize = Container.Resolve<ISize<float>>();
                // Size is in twips scaled by a percentage. For example, 7200 twips at 50% gives
                // 3600 twips, which is 250 hundredths of an inch.
                pageSize.Width = TwipsToCentiInches(imageToUpdate.Size.Width * imageToUpdate.HorizontalScaling / 100.0);
                pageSize.Height = TwipsToCentiInches(imageToUpdate.Size.Height * imageToUpdate.VerticalScaling / 100.0);
            }
            else
            {
                pageSize = GetCurrentPageSize();
                removeMargins = true;
            }

            return pageSize;
        }

        /// <summary>
        /// Sets the text position to an images text position.
        /// </summary>
        /// <param name="image">Image to set the text position to.</param>
        /// <returns>Pre-existing input position.</returns>
        private InputPosition PositionAtImage(TXTextControl.Image image)
        {
            InputPosition oldInputPosition = _txCommon.InputPosition;
            int newPosition = image.TextPosition;
            // Moves the caret by setting a zero-length selection at the image. The returned
            // position is read before the move, so the caller can restore it.
            _txFormatted.Selection.Start = newPosition;
            _txFormatted.Selection.Length = 0;

            return oldInputPosition;
        }

        /// <summary>
        /// Adds an image created by the adapter to the TXControl.
        /// </summary>
        /// <param name="adapter">Adapter object.</param>
        /// <param name="maxImageSize">Maximum page size.</param>
        /// <param name="sourceGraphSize">Size of the image.</param>
        /// <param name="textPosition">Text position to put image at.</param>
        /// <param name="matchSourceAspectRatio">
        /// If true, use the image that matches the aspect ratio so we can use this image in the viewer.
        /// </param>
        /// <param name="targetImageSize">Resulting image size that matches maximum page width and height and the original chart's aspect ratio</param>
        /// <param name="actualSourceSize">Source image size savedas a width and height in points. Will be non-zero width and height if size or source size were not empty (meaning we wanted a specific image size).</param>
        /// <returns>New image.</returns>
        private TXTextControl.Image AddImageToControl(IGraphAdapter<TEnum> adapter, ISize<float> maxImageSize, ISize<int> sourceGraphSize, int textPosition, bool matchSourceAspectRatio, out ISize<float> targetImageSize, out ISize<int> actualSourceSize)
        {
            int imageScale;
            System.Drawing.Image image;

            byte[] imageStream;

            // With aspect matching, the adapter reports the size it actually used. Without it, the
            // maximum size is returned unchanged as the target.
            if (matchSourceAspectRatio == true)
            {
                imageStream = adapter.GetImage(maxImageSize, sourceGraphSize, out targetImageSize, out imageScale, out actualSourceSize);
            }
            else
            {
                // We still get back the actual aspect ratio used for the image, but it is not the same as the source. It actually respects the maxImage size.
                imageStream = adapter.GetImage(maxImageSize, sourceGraphSize, out imageScale, out actualSourceSize);
                targetImageSize = maxImageSize;
            }

            try
            {
                // The bytes are tried as a metafile first. Any failure falls back to
                // ImageConverter, which accepts bitmap formats. An exception from that fallback
                // reaches the caller.
                image = new System.Drawing.Imaging.Metafile(new MemoryStream(imageStream));
            }
            catch
            {
                // This conversion since sometimes the memory stream was recognized as a bitmap versus a metafile.
                ImageConverter iconver = new ImageConverter();
                image = (System.Drawing.Image)iconver.ConvertFrom(imageStream);
            }

            if (image == null)
            {
                // It appears that adapters may return null.
                return null;
            }

            var tXControlImage = new TXTextControl.Image(image);

            if (tXControlImage == null)
            {
                // It appears that adapters may return null.
                return null;
            }

            // The ID must be unique among images already in the document, because blocks and
            // reloads find images by ID alone.
            tXControlImage.ID = GenerateUnusedGraphId();
            tXControlImage.Name = "Graph" + tXControlImage.ID.ToString();

            // One scale is used for both axes, so the picture keeps the proportions of the
            // rendered stream.
            tXControlImage.HorizontalScaling = imageScale;
            tXControlImage.VerticalScaling = imageScale;

            // The image is anchored left, at the given text position, and moves with the text.
            _txFormatted.Images.Add(tXControlImage, TXTextControl.HorizontalAlignment.Left, textPosition, ImageInsertionMode.MoveWithText);

            return tXControlImage;
        }

        /// <summary>
        /// Gets an ID for a new image that is not already used by an image in the formatted control.
        /// </summary>
        /// <returns>New image ID.</returns>
        private int GenerateUnusedGraphId()
        {
            // Get all the ids.
            List<int> ids = new List<int>();
            // ID 0 is left out, matching RemoveAllGraphs, which treats it as not being a graph.
            foreach(TXTextControl.Image image in _txFormatted.Images)
            {
                if (image.ID != 0)
                {
                    ids.Add(image.ID);
                }
            }

            // Loop as long as necessary to create an unused ID.
            int newId = GenerateRandomId();

             // If the range 10..32766 is already full, this loop never ends.
             if (ids.Count > 0)
            {
                while (ids.Contains(newId))
                {
                    newId = GenerateRandomId();
                }
            }

            return newId;
        }

        /// <summary>
        /// Gets a random id to use for a new image.
        /// </summary>
        /// <returns>Random id.</returns>
        private static int GenerateRandomId()
        {
            // A new Random is seeded from the clock on every call, so calls close together can
            // return the same value. The retry loop above absorbs that.
            Random rd = new Random();
            return rd.Next(10, 32767);
        }

        /// <summary>
        /// Subscribes to report doc events.
        /// </summary>
        private void ConnectImageEvents()
        {
            _txCommon.ImageSized += TxCommonImageSized;

            // Move events exist only on display wrappers. Non-display wrappers get size events
            // only.
            if (_txCommon is ICommonTextDisplay)
            {
                ((ICommonTextDisplay)_txCommon).ImageMoved += TxCommonImageMoved;
            }
        }

        /// <summary>
        /// Dissubscribes to report doc events.
        /// </summary>
        private void DisconnectImageEvents()
        {
            _txCommon.ImageSized -= TxCommonImageSized;

            if (_txCommon is ICommonTextDisplay)
            {
                ((ICommonTextDisplay)_txCommon).ImageMoved -= TxCommonImageMoved;
            }
        }

        /// <summary>
        /// Invoked when an image is sized.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event args.</param>
        private void TxCommonImageSized(object sender, ImageEventArgs e)
        {
            try
            {
                // The lookup result is not used. Only its exceptions are reported.
                var graph = GraphBlocks.FindGraphForImage(e.Image);
            }
            catch (Exception ex)
            {
                Notifier.NotifyNoDialog(NotificationLevel.Low, 999, Properties.Resources.NotifyReportImageSizedFailed, ex, true);
            }
        }

        /// <summary>
        /// Called when an image is moved by the user.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event args.</param>
        private void TxCommonImageMoved(object sender, ImageEventArgs e)
        {
            try
            {
                IGraphBlock<TEnum> graph = GraphBlocks.FindGraphForImage(e.Image);

                if (graph != null)
                {
                    // Bounds come from the section at the input position, in page units, and are
                    // converted to twips to match Location and Size.
                    ISize<float> pageSize = this.GetCurrentPageSizeWithoutMargins();

                    int pageWidthInTwips = this.PageUnitsToTwips(pageSize.Width);
                    int pageHeightInTwips = this.PageUnitsToTwips(pageSize.Height);

                    int imageLeft = e.Image.Location.X;
                    // The displayed width is the raw width times the percentage scaling. For
                    // example, 2880 at 50 gives 1440 twips.
                    int imageWidthInTwips = (int)((float)e.Image.Size.Width * (float)e.Image.HorizontalScaling / 100);

                    if (imageLeft + imageWidthInTwips > pageWidthInTwips)
                    {
                        // Keeps the right edge inside the page. The left clamp below takes
                        // priority when the image is wider than the page.
                        imageLeft = pageWidthInTwips - imageWidthInTwips;
                    }

                    if (imageLeft < 0)
                    {
                        imageLeft = 0;
                    }

                    int imageTop = e.Image.Location.Y;
                    int imageHeightInTwips = (int)((float)e.Image.Size.Height * (float)e.Image.VerticalScaling / 100);

                    // Only the bottom edge is clamped. A negative top is left as it is.
                    if (imageTop + imageHeightInTwips > pageHeightInTwips)
                    {
                        imageTop = pageHeightInTwips - imageHeightInTwips;
                    }

                    e.Image.Location = new System.Drawing.Point(imageLeft, imageTop);
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced, never shown, so a failed move leaves the image where the
                // user dropped it.
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Adds a portrait section at the current position and returns the size of the resulting section.
        /// </summary>
        /// <returns> The size of the resulting section. </returns>
        protected ISize<float> AddPortraitSection()
        {
            // Both branches set the same value. The measurement is taken afterwards so it reflects
            // the portrait size.
            if (_txCommon.InputPosition.TextPosition != 0)
            {
                _txFormatted.Selection.SectionFormat.Landscape = false;
            }
            else
            {
                // We need this since the txcontrol won't remove the landscape section assignment and a section character
                _txFormatted.Selection.SectionFormat.Landscape = false;
            }

            return GetCurrentPageSize();
        }

        protected ISize<float> GetCurrentPageSize()
        {
            var pageSize = Container.Resolve<ISize<float>>();
            // Page size is read from the section at the selection and converted from PageUnit to
            // hundredths of an inch.
            pageSize.Width = PageUnitsToCentiInches(_txFormatted.Selection.SectionFormat.PageSize.Width);
            pageSize.Height = PageUnitsToCentiInches(_txFormatted.Selection.SectionFormat.PageSize.Height);
            return pageSize;
        }

        /// <summary>
        /// Gets the current page size for the section we are currently in and removes the margins from it.
        /// </summary>
        /// <returns>Page size without margins.</returns>
        protected ISize<float> GetCurrentPageSizeWithoutMargins()
        {
            var pageSize = GetCurrentPageSize();

            return RemoveMargins(pageSize);
        }

        /// <summary>
        /// Converts twips to 1/100 of an inch.
        /// </summary>
        /// <param name="twips">Twips value.</param>
        /// <returns>Size in 1/100 of an inch.</returns>
        private int TwipsToCentiInches(double twips)
        {
            // There are 1440 twips per inch. For example, 720 twips gives 50, and the fraction is
            // truncated.
            return (int)((twips * 100) / (double)1440);
        }

        /// <summary>
        /// Converts current page unit to twips.
        /// </summary>
        /// <param name="size">Measurement size.</param>
        /// <returns>Size in twips.</returns>
        private int PageUnitsToTwips(float size)
        {
            switch (_txCommon.PageUnit)
            {
                case MeasuringUnit.HundredthsOfAnInch:
                    // One hundredth of an inch is 14.4 twips. For example, 850 gives 12240.
                    return (int)(size * 14.4);

                case MeasuringUnit.Centimeters:
                    // 1440 divided by 2.54 gives about 566.93 twips per centimeter. A millimeter
                    // is a tenth of that.
                    return (int)(size * 566.929133858);

                case MeasuringUnit.Millimeters:
                    return (int)(size * 56.692913386);

                case MeasuringUnit.Points:
                    // 20 twips per point.
                    return (int)(size * 20f);

                case MeasuringUnit.Twips:
                    return (int)size;

                default:
                    // Other units go through the divisor, which is 1 for any unit not listed, so
                    // the value is treated as inches.
                    double divisor = this.GetPageUnitsDivisor();

                    return (int)(size * 1440 / divisor);
            }
        }

        /// <summary>
        /// Converts page units to 1/100 of an inch.
        /// </summary>
        /// <param name="size">Measurement size.</param>
        /// <returns>Size in 1/100 of an inch.</returns>
        private float PageUnitsToCentiInches(double size)
        {
            switch (_txCommon.PageUnit)
            {
                case MeasuringUnit.HundredthsOfAnInch:
                    // This cast drops the fraction for this unit only.
                    return (int)(size);

                case MeasuringUnit.Centimeters:
                    return (float)(size * 39.37007874);

                case MeasuringUnit.Millimeters:
                    return (float)(size * 3.937007874);

                case MeasuringUnit.Points:
                    // 100 divided by 72 gives about 1.389 hundredths of an inch per point.
                    return (float)(size * 1.388888889);

                case MeasuringUnit.Twips:
                    return (float)(TwipsToCentiInches(size));

                default:
                    // Other units pass through unconverted.
                    return (float)size;
            }
        }

        /// <summary>
        /// Gets the divisor for the current page units.
        /// </summary>
        /// <returns></returns>
        private double GetPageUnitsDivisor()
        {
            double divisor = 1;

            switch (_txCommon.PageUnit)
            {
                case MeasuringUnit.HundredthsOfAnInch:
                    divisor = 100;
                    break;

                case MeasuringUnit.Centimeters:
                    divisor = 1;
                    break;
            }

            return divisor;
        }

        /// <summary>
        /// Adds an image record to our list.
        /// </summary>
        /// <param name="adapter">Adapter for graph.</param>
        /// <param name="image">New image.</param>
        /// <param name="targetImageSize">Size.</param>
        /// <param name="actualSourceSize">Size of source image.</param>
        /// <returns>Added image record.</returns>
        private IGraphBlock<TEnum> AddImageRecord(IGraphAdapter<TEnum> adapter, TXTextControl.Image image, ISize<float> targetImageSize, ISize<int> actualSourceSize)
        {
            // 96 dpi is the default. It is overwritten only when the adapter is a twin adapter.
            float dpiX = 96f,
            dpiY= 96f;

            (adapter as ITwinGraphAdapter<TEnum>)?.GetDpi(out dpiX, out dpiY);

            var imageRecord = Container.Resolve<IGraphBlock<TEnum>>();
            imageRecord.Source = adapter;
            imageRecord.AdditionalId = imageRecord.Source.AdditionalId;
            imageRecord.Id = image.ID;
            imageRecord.ImageSize = targetImageSize;
            // Initial sizes and the current size share one instance, so later in-place edits to
            // ImageSize would also change them.
            imageRecord.InitialImageSize = targetImageSize;
            imageRecord.InitialSourceImageSize = actualSourceSize;
            imageRecord.DpiX = dpiX;
            imageRecord.DpiY = dpiY;

            GraphBlocks.Add(imageRecord);

            return imageRecord;
        }

        /// <summary>
        /// Inserts text.
        /// </summary>
        /// <param name="text">Text to insert.</param>
        private void InsertText(string text)
        {
            // Collapses any selection first, so existing text is never replaced. The caret ends up
            // after the inserted text.
            this.PositionAtEndOfSelection();
            _txFormatted.Selection.Text = text;
            this.PositionAtEndOfSelection();
        }

        /// <summary>
        /// Positions the input position and selection at the text position after any selection.
        /// </summary>
        private void PositionAtEndOfSelection()
        {
            _txFormatted.Selection.Start = _txFormatted.Selection.Start + _txFormatted.Selection.Length;
            _txFormatted.Selection.Length = 0;
        }

        /// <summary>
        /// Positions the input position at the given text position. Does not change selection.
        /// </summary>
        /// <param name="textPosition">Text position to position at.</param>
        private void PositionInput(int textPosition)
        {
            _txFormatted.Selection.Start = textPosition;
            _txFormatted.Selection.Length = 0;
        }

        /// <summary>
        /// Removes section margins form the passed in page size.
        /// </summary>
        /// <param name="pageSize">Page size.</param>
        /// <returns>Page size with margins removed.</returns>
        public ISize<float> RemoveMargins(ISize<float> pageSize)
        {
            float footerHeight;
            float headerHeight = GetHeaderAndFooterHeight(out footerHeight);

            // Use whichever is bigger, the header or the margin.
            if (_txCommon.PageMargins.Top > headerHeight)
            {
                headerHeight = (float)_txCommon.PageMargins.Top;
            }

            // Use whichever is bigger, the footer or the margin.
            if (_txCommon.PageMargins.Bottom > footerHeight)
            {
                footerHeight = (float)_txCommon.PageMargins.Bottom;
            }

            ISize<float> newSize = Container.Resolve<ISize<float>>();
            // Left and right margins are taken off the width. The height loses whichever is
            // larger, the header or the top margin, plus the same choice for the bottom.
            newSize.Width = (float)(pageSize.Width - _txCommon.PageMargins.Left - _txCommon.PageMargins.Right);
            newSize.Height = pageSize.Height - headerHeight - footerHeight;

            return newSize;
        }

        /// <summary>
        /// Gets the header and footer height.
        /// </summary>
        /// <param name="footerHeight">Resulting footer height.</param>
        /// <returns>Header height.</returns>
        private float GetHeaderAndFooterHeight(out float footerHeight)
        {
            float headerHeight = 0;
            footerHeight = 0;

            Section section = _txCommon.Sections.GetItem();

            if (section != null)
            {
                foreach (HeaderFooter element in section.HeadersAndFooters)
                {
                    // 128 and 32768 are extra header and footer type values compared directly as
                    // integers.
                    if (element.Type == HeaderFooterType.Header || element.Type == HeaderFooterType.FirstPageHeader || (int)element.Type == 128)
                    {
                        headerHeight = Math.Max(headerHeight, GetHeight(element));
                    }

                    if (element.Type == HeaderFooterType.Footer || element.Type == HeaderFooterType.FirstPageFooter || (int)element.Type == 32768)
                    {
                        footerHeight = Math.Max(footerHeight, GetHeight(element));
                    }
                }
            }

            return headerHeight;
        }

        /// <summary>
        /// Gets the height of a header or footer.
        /// </summary>
        /// <param name="headerFooter">Header or footer to get the height of.</param>
        /// <returns>Total height in 1/100 of an inch.</returns>
        private float GetHeight(HeaderFooter headerFooter)
        {
            if (headerFooter == null)
            {
                return 0;
            }

            float heightInControlUnits = 0;
            foreach (Line line in headerFooter.Lines)
            {
                if (line is Line)
                {
                    // The deepest line bottom gives the text height of the header or footer.
                    heightInControlUnits = Math.Max(heightInControlUnits, line.TextBounds.Top + line.TextBounds.Height);
                }
            }

            float imageMaximumHeight = 0;

            foreach (TXTextControl.Image image in headerFooter.Images)
            {
                // Inline images already count in the line heights, so only floating ones are
                // added.
                if (image.InsertionMode != ImageInsertionMode.AsCharacter)
                {
                    imageMaximumHeight = Math.Max(imageMaximumHeight, image.Size.Height * image.VerticalScaling / 100.0f + image.Location.Y);
                }
            }

            var headerHeight = headerFooter.Distance + Math.Max(heightInControlUnits, imageMaximumHeight);
            // Distance plus content height, in twips, converted to hundredths of an inch. For
            // example, 1440 gives 100.
            return headerHeight * 100 / 1440;
        }

        /// <summary>
        /// Gets the max image size as centinches without any margins; width only. This will consider the columns of the current
        /// section to get the smallest width.
        /// </summary>
        /// <returns></returns>
        private ISize<float> GetMaxImageSize()
        {
            SectionFormat format = _txCommon.Sections.GetItem().Format;

            // Assumes the section has at least one column width. Width is limited by the narrowest
            // column, while height uses the whole printable height.
            int minColumnWidth = format.ColumnWidths[0];

            for (int i = 1; i < format.Columns; i++)
            {
                minColumnWidth = Math.Min(minColumnWidth, format.ColumnWidths[i]);
            }

            ISize<float> pageSize = GetCurrentPageSizeWithoutMargins();

            ISize<float> size = Container.Resolve<ISize<float>>();
            size.Width = TwipsToCentiInches(minColumnWidth);
            size.Height = pageSize.Height;

            return size;
        }

        #endregion

        #endregion
    }
}
