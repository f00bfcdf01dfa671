using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using SI = CalroVex.CommonComponents.General;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// This UIElement allows for a single cell to contain multiple images.
    /// 
    /// When an image is added, the composite bitmap is created.  This is also
    /// where a list of ToolTips are managed, so GetTooltipText can
    /// be called with a particular offset from the *start* of the cells
    /// image and based on that offset, the correct tooltip is found.
    /// 
    /// This is a hack to allow for it.  There is a per-element tooltip so if
    /// we hook this to a cell, we get 1 tooltip for all images. At some point
    /// we should get a per-image/element tooltip that can have different 
    /// tooltips.
    /// </summary>
    internal class MultiImageUiElement : ImageUIElement
    {
        #region data

        /// <summary>
        /// The composite bitmap currently shown; it is owned here and disposed when it is replaced.
        /// </summary>
        private Bitmap _bitmap;
        private readonly List<Image> _images = new List<Image>();
        /// <summary>
        /// Kept parallel to the image list: the tooltip at index n belongs to the image at index n.
        /// </summary>
        private readonly List<string> _tooltips = new List<string>();

        #endregion data structure

        public MultiImageUiElement(UIElement parent, Image image, string tooltipText)     
            : base(parent, image)
        {
            // The composite is not built here, because the element may not yet be attached to a
            // control to take the DPI from.
            AddImage(image, tooltipText, false);
        }

        public void AddImage(Image imageToAdd, string tooltipText)
        {
            AddImage(imageToAdd, tooltipText, true); // regenerate the composite image
        }

        public void AddImage(Image imageToAdd, string tooltipText, bool doGenerateCompositeImage)
        {
            this._images.Add(imageToAdd);
            this._tooltips.Add(tooltipText);
            if (doGenerateCompositeImage)
            {
                GenerateCompositeImage();
            }
        }

        /// <summary>
        /// This creates the bitmap that is the tiling of all images using
        /// a 32bpp ARGB pixel format at the resolution of the control.
        /// </summary>
        public void GenerateCompositeImage()
        {
            // The old bitmap is disposed only after Image points at the new one, so the element
            // never refers to a disposed bitmap.
            Bitmap oldImage = _bitmap;
            _bitmap = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // HIGH DPI SETTINGS
            using (Graphics container = Parent.Control.CreateGraphics())
            {
                // Matching the bitmap resolution to the control's DPI keeps the icons from being
                // rescaled when drawn.
                _bitmap.SetResolution(container.DpiX, container.DpiY);
            }

            // Images are tiled left to right with their tops aligned; for widths 16 and 20 the
            // second image starts at x = 16.
            using (Graphics graphics = Graphics.FromImage(_bitmap))
            {
                int xOffset = 0;
                foreach (Image image in _images)
                {
                    graphics.DrawImage(image, new Point(xOffset, 0));
                    xOffset += image.Width;
                }
            }
            Image = _bitmap;

            // Clean up
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
        }

        /// <summary>
        /// Remove all the images and tooltips (shouldn't need a regeneration when we're doing this)
        /// </summary>
        public void Clear()
        {
            // The composite bitmap and Image are left as they are until the next regeneration.
            _images.Clear();
            _tooltips.Clear();
        }

        /// <summary>
        /// Total width of all images side by side, e.g. 16 + 20 = 36.
        /// </summary>
        public int Width           // need to account for all images, not just one
        {
            get
            {
                int totalWidth = 0;
                for (int i = 0; i < _images.Count; i++)
                {
                    totalWidth += _images[i].Width;
                }
                return totalWidth;
            }
        }

        /// <summary>
        /// Height of the tallest image; zero when there are no images.
        /// </summary>
        public int Height          // based on the one with the biggest height
        {
            get
            {
                int height = 0;
                for (int i = 0; i < _images.Count; i++)
                {
                    if (_images[i].Height > height)
                    {
                        height = _images[i].Height;
                    }
                }
                return height;
            }
        }

        /// <summary>
        /// Keeping this here logically so we can track the images and their widths
        /// to find the appropriate tooltip.
        /// </summary>
        /// <param name="mouseXOffset">The X offset from the start of the image we're querying</param>
        /// <returns>The Message tooltip</returns>
        public string GetTooltipText(int mouseXOffset)
        {
            Trace.WriteLine("GetTooltipText " + mouseXOffset);
            int imageStartOffset = 0;
            string tooltipText = string.Empty;
            for (int imageIndex = 0; imageIndex < _images.Count; imageIndex++)
            {
                if (mouseXOffset < imageStartOffset + _images[imageIndex].Width)
                {
                    tooltipText = _tooltips[imageIndex];
                    Trace.WriteLine("Hit image " + imageIndex + " tooltip " + tooltipText);
                    break;
                }
                imageStartOffset += _images[imageIndex].Width;
            }

            return tooltipText;
        }
    }

    #region Derived

    /// <summary>
    /// ToolTips for Images in the Header and Event Type images are handled via the CellAppearance StyleAppearanceOverrides
    /// and overriding the Image Appearance image itself with this special UIElement.  Internally, the image created contains 
    /// all the tiled images for a given row/cell.  So we track where the individual image start and thus can determine then
    /// the correct tooltip to show if the mouse is over a given image.
    /// 
    /// Intended for a single column.  At some point I suppose we could have multiple tooltip tracking objects but the default 
    /// Image UI Element is only doing ToolTips at the standard weight field level.
    /// </summary>
    internal abstract class BaseMultiImageUiElement : ImageUIElement
    {
        #region Data

        private readonly int _imageWidth;

        #endregion Data

        protected BaseMultiImageUiElement(UIElement parent, Image image, int imageWidth) : base(parent, image)
        {
            _imageWidth = imageWidth;
        }

        protected int ImageWidth
        {
            get { return _imageWidth; }
        }

        public abstract string GetTooltipText(int mouseXOffset);

        /// <summary>
        /// Assumes every tile has the same width; with a width of 16, offset 40 hits index 2.
        /// Offsets beyond the image width give index 0.
        /// </summary>
        protected int HitTestImage(int mouseXOffset)
        {
            int hitIndex = 0;
            for (int imageIndex = 0, imageOffset = 0; imageOffset < Image.Width; imageIndex++, imageOffset += _imageWidth)
            {
                if (mouseXOffset < imageOffset + _imageWidth)
                {
                    hitIndex = imageIndex;
                    break;
                }
            }

            return hitIndex;
        }

        /// <summary>
        /// This routine will combine all comments of a row into one text.
        /// </summary>
        /// <param name="comments">A list of comments for a given row in the results</param>
        /// <returns>Formatted comments for that results file.</returns>
        protected string CombineComments(SI.CommentList comments)
        {
            // Comment texts are joined with no separator between them.
            if (comments.Count > 1)
            {
                System.Text.StringBuilder tooltip = new System.Text.StringBuilder();
                foreach (SI.Comment comment in comments)
                {
                    tooltip.Append(comment.Text);
                }
                return tooltip.ToString();
            }

            if (comments.Count == 1)
            {
                return comments[0].Text;
            }

            // An empty list gives an empty tooltip.
            return string.Empty;
        }
    }

    /// <summary>
    /// For the BaseMultiImageUiElement, this is the implementation class that determines the appropriate tooltips
    /// to subscribe to for a given image.  This is for the "Header" images of the report (Logo, Lock, Events ... 
    /// </summary>
    internal class RowMultiImageUiElement : BaseMultiImageUiElement
    {
        #region Data

        private readonly SpreadsheetImageCache.RowImageTypes _imageType;

        #endregion

        public RowMultiImageUiElement(UIElement parent, Image image, SpreadsheetImageCache.RowImageTypes imageType, int imageWidth)
            : base(parent, image, imageWidth)
        {
            _imageType = imageType;
        }

        /// <summary>
        /// Call to the SpreadsheetImageCache to return the correct appearance (if we generate ones at runtime)
        /// or the appearance loaded from XAML for that particular column & type.
        /// 
        /// There are some ToolTips stored in the results files as comments and those are retrieved directly from the
        /// element which knows the row its referencing
        /// </summary>
        /// <param name="mouseXOffset"></param>
        /// <returns></returns>
        public override string GetTooltipText(int mouseXOffset)
        {
            // Analyzed-file rows and comment-backed images read their text from the row's results
            // instead of the image cache.
            int hitIndex = HitTestImage(mouseXOffset);

            // get the comments from the row, we know our row index from our parent row element
            if (_imageType == SpreadsheetImageCache.RowImageTypes.AnalyzedFile || SpreadsheetImageCache.Instance.TooltipIsComment(_imageType, hitIndex))
            {
                // Relies on the element sitting inside a row element of a grid whose data source
                // is the spreadsheet text data.
                RowUIElement rowElement = Parent.Parent as RowUIElement;
                UltraGrid ultraGrid = rowElement.Control as UltraGrid;
                TASpreadsheetTextData textData = ultraGrid.DataSource as TASpreadsheetTextData;

                if (_imageType == SpreadsheetImageCache.RowImageTypes.AnalyzedFile)
                {
                    // The analyzed-file tooltip is the stored file path for this row, whatever
                    // image was hit.
                    return textData.Results.GetString(CalroVex.CommonComponents.Variables.VariableConstants.AnalyzedFilePath, rowElement.Row.Index);
                }

                // If a point has more than one comment, we will combine them in one tooltip
                CalroVex.CommonComponents.General.CommentList comments = textData.Results.GetPointComments(rowElement.Row.Index);
                return CombineComments(comments);
            }
 
            return SpreadsheetImageCache.Instance.GetRowTooltip(_imageType, hitIndex);
        }
    }
    #endregion Derived
}
