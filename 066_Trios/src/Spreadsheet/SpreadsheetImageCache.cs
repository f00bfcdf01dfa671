using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using Trios.Properties;

namespace Trios.Spreadsheet
{
	/// <summary>
	/// The SpredsheetCellBitmapCache static class caches images for the Spreadsheet.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	public class SpreadsheetImageCache
	{
		#region enums

		/// <summary>
		/// RowImageTypes is a bitmap of the possible row types.
		/// </summary>
		[Flags]
		public enum RowImageTypes
		{
			/// <summary>
			/// The Row is not flagged.
			/// </summary>
			None = 0,

			/// <summary>
			/// The Row is marked as invalid.
			/// </summary>
			Invalid = 1,

			/// <summary>
			/// The Row has comments.
			/// </summary>
			Comment = 2,
			
			/// <summary>
			/// The Row has point data.
			/// </summary>
			PointData = 4,

			/// <summary>
			/// The Row has a png screenshot.
			/// </summary>
			Image = 8,

			/// <summary>
			/// The Row is bookmarked.
			/// </summary>
			Bookmark = 16,

			/// <summary>
			/// Externally analyzed
			/// </summary>
			AnalyzedFile = 32,
		};

		/// <summary>
		/// ColumnImageTypes is a bitmap of the possible column types.
		/// </summary>
		[Flags]
		public enum ColumnImageTypes
		{
			/// <summary>
			/// The Column is not flagged.
			/// </summary>
			None = 0,

			/// <summary>
			/// The Column has comments.
			/// </summary>
			Comment = 1,
		};

		/// <summary>
		/// CellImageTypes is a bitmap of the possible cell types.
		/// </summary>
		[Flags]
		public enum CellImageTypes
		{
			/// <summary>
			/// The Cell is not flagged.
			/// </summary>
			None = 0,

			/// <summary>
			/// The Cell is marked as invalid.
			/// </summary>
			Invalid = 1,
		};
		#endregion enums

		#region static readonly Fields

		private static readonly SpreadsheetImageCache SingleInstance = new SpreadsheetImageCache( );
		#endregion

		#region consts and constants

		private const string InvalidImageName = @"flag_red";
		private const string BookmarkImageName = @"bookmark";
		private const string CommentImageName = @"note";
		private const string PointDataImageName = @"chart";
		private const string CameraImageName = @"camera";
		private const string AnalyzedFileImageName = @"analyzedFile";

		private  const int ValueFlaggedValid = 1;

		private  const int ValueFlaggedInvalid = 2;

		private  const int ValueEntriesCount = 2;


		private  const int RowEntriesStart = ValueEntriesCount + 1;

		private  const int RowEntriesCount = 64;

		private  const int ColumnEntriesStart = ValueEntriesCount + RowEntriesCount;

		private  const int ColumnEntriesCount = 2;

		private  const int ColumnHasComments = 1;



		private  const int TotalEntries = ValueEntriesCount + RowEntriesCount + ColumnEntriesCount + 1;

		/// <summary>
		/// The width of the modified only image.
		/// </summary>
		/// <remarks>Note that the ModifiedFlashWidth is also the number of pixels you 
		/// should hit test to register a modifed portion.</remarks>
		public const int ModifiedFlashWidth = 6;

		/// <summary>
		/// The maximum height that an image can be
		/// </summary>
		/// <remarks>
		/// This constant should only be used as the default height of an image. 
		/// The height of the images can vary if the required height of the images is larger 
		/// than MaxImageHeight.
		/// </remarks>
		public const int MaxImageHeight = ModifiedFlashWidth * 2;
		#endregion consts and constants

		#region Fields

		private readonly ImageList _icons;
		private Image[] _images;
		private Image[] _imagesModified;
		private Color _modifiedFlashColor;

		#endregion Fields

		#region Constructors

		private SpreadsheetImageCache( ) 
		{
			_images = new Image[TotalEntries];
			_imagesModified = new Image[TotalEntries];

			_modifiedFlashColor = DefaultModifiedFlashColor;

			// These are all 16 pixel images
			_icons = new ImageList{TransparentColor = Color.Transparent,ImageSize = new Size(16, 16)};
			_icons.Images.Add(InvalidImageName, (Image)Resources.flag_red16);
			_icons.Images.Add(BookmarkImageName, (Image)Resources.bookmark16);
			_icons.Images.Add(CommentImageName, (Image)Resources.note16);
			_icons.Images.Add(PointDataImageName, (Image)Resources.chart16);
			_icons.Images.Add(CameraImageName, (Image)Resources.camera16);
			_icons.Images.Add(AnalyzedFileImageName, (Image)Resources.analyzedFile16);
		}

		#endregion Constructors

		#region public static Properties

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static SpreadsheetImageCache Instance
		{
			get
			{
				return SingleInstance;
			}
		}

		/// <summary>
		/// Gets the tool tip string to display for a flagged spreadsheet data point having this flag.
		/// </summary> 
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public static string MarkedInvalidToolTip
		{
			get
			{
                return Resources.MarkedInvalidToolTip;
			}
		}

		/// <summary>
		/// Gets the tool tip string to display for a flagged spreadsheet data point having this flag.
		/// </summary> 
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public static string CloseToMachineLimitsTooltip
		{
			get
			{
                return Resources.CloseToMachineLimitsTooltip;
			}
		}

		/// <summary>
		/// Gets the tool tip string to display for a flagged spreadsheet data point having this flag.
		/// </summary> 
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public static string RequestedValueNotAttainedTooltip
		{
			get
			{
                return Resources.RequestedValueNotAttainedTooltip;
			}
		}

		/// <summary>
		/// Gets the tool tip string to display for a flagged spreadsheet data point having this flag.
		/// </summary> 
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public static string ErrorDuringCalculationTooltip
		{
			get
			{
                return Resources.ErrorDuringCalculationTooltip;
			}
		}

		/// <summary>
		/// Gets the tool tip string to display for a flagged spreadsheet data point having this flag.
		/// </summary> 
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public static string InsufficientDataToCalculateTooltip
		{
			get
			{
				return Resources.InsufficientDataToCalculateTooltip;
			}
		}

		/// <summary>
		/// Gets the tool tip string to display for a flagged spreadsheet data point having this flag.
		/// </summary> 
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public static string BookmarkTooltip
		{
			get
			{
				return Resources.BookmarkTooltip;
			}
		}

		/// <summary>
		/// Gets the tool tip string to display for a flagged spreadsheet data point having this flag.
		/// </summary> 
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public static string PointDataTooltip
		{
			get
			{
				return Resources.PointDataTooltip;
			}
		}

		/// <summary>
		/// Gets the tool tip string to display for a flagged spreadsheet data point having this flag.
		/// </summary> 
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public static string ImageTooltip
		{
			get
			{
				return Resources.ImageTooltip;
			}
		}

		/// <summary>
		/// Gets the tool tip string to display for a flagged spreadsheet data point having this flag.
		/// </summary> 
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public static string AnalyzedFileTooltip
		{
			get
			{
				return Resources.AnalyzedFileTooltip;
			}
		}

		/// <summary>
		/// The default color for a flashed modified image.
		/// </summary>
		public static Color DefaultModifiedFlashColor
		{
			get
			{
				return Color.Red;
			}
		}
		#endregion

		#region public InstanceProperties

		/// <summary>
		/// Gets the width of the images.
		/// </summary>
		/// <value>The width of the image.</value>
		public int ImageWidth
		{
			get
			{
				return _icons.Images[0].Width;
			}
		}

		/// <summary>
		/// Gets or sets the color of the modified flash.
		/// </summary>
		/// <value>The color of the modified flash.</value>
		public Color ModifiedFlashColor
		{
			get
			{
				return _modifiedFlashColor;
			}
			set
			{
				_modifiedFlashColor = value;
			}
		}
		#endregion

		#region public static InstanceMethods

		/// <summary>
		/// Uses an image created by the image cache and find out which image type it is.
		/// </summary>
		/// <param name="image">an image created using the image Cache.</param>
		/// <param name="mouseOffset">The mouse X offset within the image.</param>
		/// <param name="skipModified">if true, skip the first entries which are used for the modified flag.</param>
		/// <returns>The index of the hit, or 0 if it missed all the icons.</returns>
		public static int HitTestImage( Image image, int mouseOffset, bool skipModified)
		{
			CheckParameter.ForNull(image);

			int start = 0;
			if ( skipModified )
			{
				start = ModifiedFlashWidth;
			}

			int height = image.Height;
			int retval = 0;

			for ( int x = start, idx = 0; x < image.Width; ++idx, x += height )
			{
				if ( mouseOffset < x+height )
				{
					retval = idx;
					break;
				}
			}
		

			return retval;
		}

		/// <summary>
		/// Decodes the mouse coordinates into the row type and returns the number of the icon that
		/// was clicked.
		/// </summary>
		/// <param name="image">an image created using the image Cache.</param>
		/// <param name="flags">The result point flags that Were used to create the image</param>
		/// <param name="attachments">The Additional Data attachments thaat are present on the point</param>
		/// <param name="filePathPresent"></param>
		/// <param name="mouseX">The mouse X coordinate that the image was clicked on.</param>
		/// <returns>SpreadsheetImageCache.RowImageType</returns>
		public static SpreadsheetImageCache.RowImageTypes GetRowImageType( Image image, ResultsPointFlags flags, RowAttachmentFlags attachments, bool filePathPresent, int mouseX)
		{
			SpreadsheetImageCache.RowImageTypes rowTypes = PointFlagsToImageType(flags, attachments, filePathPresent);
			int hitImageIndex = HitTestImage(image, mouseX, false);
			SpreadsheetImageCache.RowImageTypes retval = GetImageType(rowTypes, hitImageIndex);
			return retval;
		}


		/// <summary>
		/// Decodes the imageType and the click coordinate into the image that was clicked.
		/// </summary>
		/// <param name="imageType">A Bitmap of the types of images required.</param>
		/// <param name="hitImageIndex">The image that was clicked. (0 clicked left bitmap).</param>
		/// <returns></returns>
		public static SpreadsheetImageCache.RowImageTypes GetImageType(RowImageTypes imageType, int hitImageIndex)
		{
			int imageCount = -1; // We need to skip the modified count.

			if ((imageType & RowImageTypes.Invalid) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return RowImageTypes.Invalid;
				}

			}

			if ((imageType & RowImageTypes.Bookmark) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return RowImageTypes.Bookmark;
				}

			}

			if ((imageType & RowImageTypes.Comment) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return RowImageTypes.Comment;
				}
			}
			if ((imageType & RowImageTypes.PointData) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return RowImageTypes.PointData;
				}
			}

			if ((imageType & RowImageTypes.Image) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return RowImageTypes.Image;
				}
			}

			if ((imageType & RowImageTypes.AnalyzedFile) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return RowImageTypes.AnalyzedFile;
				}
			}

			return RowImageTypes.None;
		}

		/// <summary>
		/// Translates the PointFlags into the equivalent RowImageType
		/// </summary>
		/// <param name="flags">The flags stored in the file</param>
		/// <param name="attachments">The additional data attachments</param>
		/// <param name="filePathPresent"></param>
		/// <returns>SpreadsheetImageCache.RowImageType</returns>
		public static SpreadsheetImageCache.RowImageTypes PointFlagsToImageType( ResultsPointFlags flags, RowAttachmentFlags attachments, bool filePathPresent)
		{
			SpreadsheetImageCache.RowImageTypes retval = SpreadsheetImageCache.RowImageTypes.None;

			// check point Flags
			if (flags.Invalid)
			{
				retval |= SpreadsheetImageCache.RowImageTypes.Invalid;
			}
			if (flags.HasComments)
			{
				retval |= SpreadsheetImageCache.RowImageTypes.Comment;
			}
			if (flags.Bookmarked)
			{
				retval |= SpreadsheetImageCache.RowImageTypes.Bookmark;
			}

			// Check additional data attachments
			if ( RowAttachmentFlags.PointData == (attachments & RowAttachmentFlags.PointData ) )
			{
				retval |= SpreadsheetImageCache.RowImageTypes.PointData;
			}

			if ( RowAttachmentFlags.Image == (attachments & RowAttachmentFlags.Image ) )
			{
				retval |= SpreadsheetImageCache.RowImageTypes.Image;
			}

			if (filePathPresent)
			{
				retval |= SpreadsheetImageCache.RowImageTypes.AnalyzedFile;
			}

			return retval;
		}

		/// <summary>
		/// Gets the column tooltip.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="flags">The flags.</param>
		/// <param name="mouseX">The mouse X offset of the tooltip, used to check for the modified flag.</param>
		/// <param name="isComment">true if the column has a comment.</param>
		/// <returns></returns>
		public static string GetColumnTooltip( Image image, ResultsColumnFlags flags, int mouseX, out bool isComment)
		{
			isComment = false;

			
			if (mouseX < ModifiedFlashWidth)
			{
				if ( flags.ModifiedSinceCreation )
				{
                    return Resources.ModifiedTooltip;
				}
			}

			int imageIndex = ColumnFlagsToImageIndex(flags);
			if ( imageIndex >= 0 ) // Right Column
			{
				isComment = true;
				return string.Empty;
			}

			return string.Empty;

		}

		/// <summary>
		/// Gets the type of the image for a column.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="flags">The flags.</param>
		/// <param name="mouseX">The mouse X offset of the tooltip, used to check for the modified flag.</param>
		/// <returns></returns>
		public static SpreadsheetImageCache.ColumnImageTypes GetColumnImageType(Image image, ResultsColumnFlags flags, int mouseX)
		{
			SpreadsheetImageCache.ColumnImageTypes retval = SpreadsheetImageCache.ColumnImageTypes.None;

			//expand the hit boundary for the modified icon.
			if (mouseX >= ModifiedFlashWidth)
			{
				SpreadsheetImageCache.ColumnImageTypes types = ColumnFlagsToImageType(flags);
				int index = HitTestImage(image, mouseX, true);
				retval = GetImageType(types, index);
			}
			return retval;
		}

		/// <summary>
		/// Decodes the imageType and the click coordinate into the image that was clicked.
		/// </summary>
		/// <param name="imageType">A Bitmap of the types of images required.</param>
		/// <param name="hitImageIndex">The image that was clicked. (0 clicked left bitmap)</param>
		/// <returns></returns>
		public static SpreadsheetImageCache.ColumnImageTypes GetImageType(SpreadsheetImageCache.ColumnImageTypes imageType, int hitImageIndex)
		{
			int imageCount = -1; // We need to skip the modified count.

			if ((imageType & SpreadsheetImageCache.ColumnImageTypes.Comment) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return SpreadsheetImageCache.ColumnImageTypes.Comment;
				}
			}

			return SpreadsheetImageCache.ColumnImageTypes.None;
		}

		/// <summary>
		/// Translates the PointFlags into the equivalent ColumnImage.
		/// </summary>
		/// <param name="flags">The Flags to convert</param>
		/// <returns></returns>
		public static SpreadsheetImageCache.ColumnImageTypes ColumnFlagsToImageType( ResultsColumnFlags flags )
		{
			SpreadsheetImageCache.ColumnImageTypes retval = SpreadsheetImageCache.ColumnImageTypes.None;

			// Much simpler, but return a bitmap for consistency.
			if (flags.HasComments)
			{
				retval |= SpreadsheetImageCache.ColumnImageTypes.Comment;
			}

			return retval;
		}
		#endregion

		#region public InstanceMethods

		/// <summary>
		/// Returns a boolean if any images are required for the given flags.
		/// </summary>
		/// <param name="flags">ResultsPointFlags for a spreadsheet column.</param>
		/// <returns>true if any images are required</returns>
		public bool AnyImages( ResultsValueFlags flags )
		{
			return ValueFlagsToImageIndex( flags ) != -1;
		}

		/// <summary>
		/// Gets the type of the image for a value.
		/// </summary>
		/// <param name="flags">The flags.</param>
		/// <returns>An image.</returns>
		public Image GetValueImage(ResultsValueFlags flags) 
		{
			int imageIndex = ValueFlagsToImageIndex(flags);
			bool isModified = flags.GetFlag(ResultsValueStoredFlags.ModifiedSinceCreation);

			if ( imageIndex >= 0 ) 
			{
				if ( ! isModified )
				{
					if (_images[imageIndex]==null) 
					{
						CreateValueImages(imageIndex, false);
					}
					return _images[imageIndex];
				}
				if (_imagesModified[imageIndex]==null) 
				{
					CreateValueImages(imageIndex, true);
				}
				return _imagesModified[imageIndex];
			}
			if ( isModified )
			{
				if ( _imagesModified[0] == null)
				{
					CreateModifiedOnlyImage();
				}
				return _imagesModified[0];
			}
			return null;
		}

		/// <summary>
		/// Gets the name of the appearance used for a value.
		/// </summary>
		/// <param name="flags">The flags.</param>
		/// <returns></returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
		[System.ComponentModel.Localizable(false)]
		public string GetValueAppearanceName(ResultsValueFlags flags) 
		{
			string appearanceName;
			int imageIndex = ValueFlagsToImageIndex(flags);
			bool isModified = flags.GetFlag(ResultsValueStoredFlags.ModifiedSinceCreation);

			if ( imageIndex >= 0 ) 
			{
				appearanceName = isModified?"CellFlaggedModified":"CellFlagged";
			} 
			else 
			{
				appearanceName =  isModified?"CellModified":"CellNone";
			}
			return appearanceName;
		}

		/// <summary>
		/// Gets the value tooltip.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="flags">The flags.</param>
		/// <param name="mouseX">The mouse X offset of the tooltip, used to check for the modified flag and fixed icon.</param>
		/// <returns></returns>
		public string GetValueTooltip( Image image, ResultsValueFlags flags, int mouseX)
		{
			if (mouseX < ModifiedFlashWidth)
			{
				if ( flags.ModifiedSinceCreation )
				{
                    return Resources.ModifiedTooltip;
				}
			}

			int hit = HitTestImage(image, mouseX, true);
			int index = ValueFlagsToImageIndex(flags);
			if ( index >= 0 )
			{
				if ( (index & (ValueFlaggedValid|ValueFlaggedInvalid)) != 0 )
				{
					if ( hit == 0 ) // The left image matches the CellImage.
					{
						if ( flags.GetFlag(ResultsValueStoredFlags.ValidityCloseToMachineLimits) )
						{
							return SpreadsheetImageCache.CloseToMachineLimitsTooltip;
						}
						if ( flags.GetFlag(ResultsValueStoredFlags.ValidityRequestedNotAttained) )
						{
							return SpreadsheetImageCache.RequestedValueNotAttainedTooltip;
						}
						if ( flags.GetFlag(ResultsValueStoredFlags.ValidityErrorDuringCalc) )
						{
							return SpreadsheetImageCache.ErrorDuringCalculationTooltip;
						}
						if ( flags.GetFlag(ResultsValueStoredFlags.ValidityInsufficientData) )
						{
							return SpreadsheetImageCache.InsufficientDataToCalculateTooltip;
						}
					}
				}
			}
			
			// Just return an empty string
			return string.Empty;
		}

		/// <summary>
		/// Returns a boolean if a comment icon is displayed at mouseX.
		/// </summary>
		/// <param name="imageType">Row Image Types for current row</param>
		/// <param name="hitImageIndex">The Image Index of the hit test.</param>
		/// <returns><c>true</c> if the comment image was clicked, <c>false</c> otherwise.</returns>
		public bool TooltipIsComment(SpreadsheetImageCache.RowImageTypes imageType, int hitImageIndex)
		{
			return GetImageType(imageType, hitImageIndex) == SpreadsheetImageCache.RowImageTypes.Comment;
		}

		/// <summary>
		/// Gets the image for a row.
		/// </summary>
		/// <param name="flags">ResultsPointFlags for Result in the file</param>
		/// <param name="attachments">Additional data attachments for result</param>
		/// <param name="analyzedFilePresent">Point has been analyzed in external app</param>
		/// <param name="height">The height of the row that the image is to be displayed in.</param>
		/// <returns></returns>
		public Image GetRowImage(ResultsPointFlags flags, RowAttachmentFlags attachments, bool analyzedFilePresent, int height)
		{
			return GetRowImage(PointFlagsToImageType(flags, attachments, analyzedFilePresent), height);
		}

		/// <summary>
		/// Gets the image for a row.
		/// </summary>
		/// <param name="imageType">The image types required in this image.</param>
		/// <param name="height">The height of the row that the image is to be displayed in.</param>
		/// <returns></returns>
		public Image GetRowImage(SpreadsheetImageCache.RowImageTypes imageType, int height)
		{
			if ( imageType > 0 )
			{
				int imageIndex = (int)imageType + RowEntriesStart - 1;
				if (_images[imageIndex] == null)
				{
					CreateRowImages(imageType, imageIndex, height);
				}
				return _images[imageIndex];
			}
			return null;
		}

		/// <summary>
		/// Gets the row tooltip.
		/// </summary>
		/// <param name="imageType">Row Image types for this Row.</param>
		/// <param name="hitImageIndex">The Image Index within the image of the tooltip.</param>
		/// <returns></returns>
		public string GetRowTooltip(SpreadsheetImageCache.RowImageTypes imageType, int hitImageIndex)
		{
			int imageCount = -1;

			if ((imageType & SpreadsheetImageCache.RowImageTypes.Invalid) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return SpreadsheetImageCache.MarkedInvalidToolTip;
				}
			}

			if ((imageType & SpreadsheetImageCache.RowImageTypes.Bookmark) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return SpreadsheetImageCache.BookmarkTooltip;
				}
			}

			if ((imageType & SpreadsheetImageCache.RowImageTypes.Comment) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return string.Empty;
				}
			}

			if ((imageType & SpreadsheetImageCache.RowImageTypes.PointData) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return SpreadsheetImageCache.PointDataTooltip;
				}
			}

			if ((imageType & SpreadsheetImageCache.RowImageTypes.Image) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return SpreadsheetImageCache.ImageTooltip;
				}
			}

			if ((imageType & SpreadsheetImageCache.RowImageTypes.AnalyzedFile) != 0)
			{
				imageCount++;
				if (imageCount == hitImageIndex)
				{
					return SpreadsheetImageCache.AnalyzedFileTooltip;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Gets the type of the image for a column.
		/// </summary>
		/// <param name="flags">The flags.</param>
		/// <returns></returns>
		public Image GetColumnImage(ResultsColumnFlags flags) 
		{
			int imageIndex = ColumnFlagsToImageIndex(flags);
			bool isModified = flags.GetFlag(ResultsColumnStoredFlags.ModifiedSinceCreation);
			if ( imageIndex >= 0 ) 
			{
				if ( ! isModified )
				{
					if (_images[imageIndex+ColumnEntriesStart]==null) 
					{
						CreateColumnImages(imageIndex, false);
					}
					return _images[imageIndex+ColumnEntriesStart];
				}
				if (_imagesModified[imageIndex+ColumnEntriesStart]==null) 
				{
					CreateColumnImages(imageIndex, true);
				}
				return _imagesModified[imageIndex+ColumnEntriesStart];
			}
			if ( isModified)
			{
				if ( _imagesModified[0] == null)
				{
					CreateModifiedOnlyImage();
				}
				return _imagesModified[0];
			}
			return null;
		}
		#endregion

		#region internal instanceMethods

		/// <summary>
		/// Removes the cached images. This should only be used for unit testing.
		/// </summary>
		internal void ClearCachedImages()
		{
			_images = new Image[TotalEntries];
			_imagesModified = new Image[TotalEntries];
		}

		#endregion

		#region private instanceMethods
		private static int ColumnFlagsToImageIndex(ResultsColumnFlags flags)
		{
			int imageIndex = -1; // Default is none.

			if (flags.GetFlag(ResultsColumnStoredFlags.HasComments))
			{
				imageIndex = ColumnHasComments;
			}
			return imageIndex;
		}

		private int ValueFlagsToImageIndex(ResultsValueFlags flags)
		{
			int imageIndex = -1; // Default is none.

			if ( flags.GetFlag(ResultsValueStoredFlags.ValidityCloseToMachineLimits) ||
				 flags.GetFlag(ResultsValueStoredFlags.ValidityRequestedNotAttained) )
			{
				imageIndex = ValueFlaggedValid;
			} 
			else if ( flags.GetFlag(ResultsValueStoredFlags.ValidityErrorDuringCalc) ||
					  flags.GetFlag(ResultsValueStoredFlags.ValidityInsufficientData) )
			{
                imageIndex = ValueFlaggedInvalid;
			}
			return imageIndex;
		}

		private void CreateValueImages(int index, bool modified) 
		{
			List<string> images = new List<string>();

			if ( ( index & ValueFlaggedValid ) != 0 || ( index & ValueFlaggedInvalid ) != 0 )
			{
				images.Add(InvalidImageName);
			}

			if ( ! modified )
			{
				_images[index] = CreateImage(MaxImageHeight, images, false, true);
				return;
			}
			_imagesModified[index] = CreateImage(MaxImageHeight, images, true, true);
		}

		private void CreateColumnImages(int index, bool modified) 
		{
			List<string> images = new List<string>();

			if ( ( index & ColumnHasComments ) != 0 )
			{
				images.Add(CommentImageName);
			}

			if ( ! modified )
			{
				_images[index+ColumnEntriesStart] = CreateImage(MaxImageHeight, images, false, true);
				return;
			}
			_imagesModified[index+ColumnEntriesStart] = CreateImage(MaxImageHeight, images, true, true);
		}

		private Image CreateImage(int imageHeight, List<string> imageNames, bool modified, bool includeModifiedFlash) 
		{
			int imageWidth = imageHeight * imageNames.Count;
			if (includeModifiedFlash)
			{
				imageWidth += ModifiedFlashWidth;
			}

			Bitmap retval = new Bitmap( imageWidth, imageHeight, PixelFormat.Format32bppArgb);
            using (System.Drawing.Graphics graphics = EuphylliaAppWrap.Instance.MainForm.CreateGraphics())
			{
				retval.SetResolution( graphics.DpiX, graphics.DpiY );
			}

			using ( Graphics imageGraphics = Graphics.FromImage(retval))
			{
				if ( modified && includeModifiedFlash ) 
				{
					DrawModifiedFlash(imageGraphics);
				}
				int x = includeModifiedFlash ? ModifiedFlashWidth : 0;
				for (int imageCount = 0; imageCount < imageNames.Count; imageCount++)
				{
					Image image = _icons.Images[imageNames[imageCount]];
					if (image != null)
					{
						imageGraphics.DrawImage(image, new Rectangle(x, 0, imageHeight, imageHeight), new Rectangle(0,0, image.Width, image.Height), GraphicsUnit.Pixel);
					}
					x += imageHeight;
				}
			}
			return retval;
		}

		private void DrawModifiedFlash(Graphics imageGraphics)
		{
			using (Brush brush = new SolidBrush(_modifiedFlashColor))
			{
				imageGraphics.FillPolygon( brush, new[] { new Point(0, 0),
														 new Point(ModifiedFlashWidth, 0),
														 new Point(0, ModifiedFlashWidth)  });
			}
		}

		private void CreateModifiedOnlyImage() 
		{
			Bitmap retval = new Bitmap( ModifiedFlashWidth, SpreadsheetImageCache.MaxImageHeight, PixelFormat.Format32bppArgb);
            using (System.Drawing.Graphics graphics = EuphylliaAppWrap.Instance.MainForm.CreateGraphics())
			{
				retval.SetResolution( graphics.DpiX, graphics.DpiY );
			}

			using ( Graphics imageGraphics = Graphics.FromImage(retval))
			{
				DrawModifiedFlash(imageGraphics);
			}
			_imagesModified[0]=retval;
		}

		private void CreateRowImages(SpreadsheetImageCache.RowImageTypes imageType, int index, int height) 
		{
			List<string> images = new List<string>();

			if ((imageType & SpreadsheetImageCache.RowImageTypes.Invalid) != 0)
			{
				images.Add(InvalidImageName);
			}

			if ((imageType & SpreadsheetImageCache.RowImageTypes.Bookmark) != 0)
			{
				images.Add(BookmarkImageName);
			}

			if ((imageType & SpreadsheetImageCache.RowImageTypes.Comment) != 0)
			{
				images.Add(CommentImageName);
			}

			if ((imageType & SpreadsheetImageCache.RowImageTypes.PointData) != 0)
			{
				images.Add(PointDataImageName);
			}

			if ((imageType & SpreadsheetImageCache.RowImageTypes.Image) != 0)
			{
				images.Add(CameraImageName);
			}

			if ((imageType & SpreadsheetImageCache.RowImageTypes.AnalyzedFile) != 0)
			{
				images.Add(AnalyzedFileImageName);
			}

			_images[index] = CreateImage(height, images, false, false);
		}
		#endregion
	}
}
