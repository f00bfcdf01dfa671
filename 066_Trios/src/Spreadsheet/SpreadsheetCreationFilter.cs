using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios.Spreadsheet {

  /// <summary>
  /// Allows the row header to have images, and the header to have rich text.
  /// </summary>
  /// <remarks>
  /// The column header is drawn using a TextUIElement. This is, tragically, the only class that is responsible
  /// for creating the elements that are drawn by the grid. We can change the instance of the UIElement that
  /// is created, but the only way to do this is to have a class that implements the IUIElementCreationFilter
  /// interface.
  /// </remarks>
  public class SpreadsheetCreationFilter : IUIElementCreationFilter {
    private readonly UltraGrid _grid;
    public bool ShowRowImages
    {
      get { return _showRowImages; }
      set { _showRowImages = value; }
    }
    bool _showRowImages = true;
    private readonly List<FullRowFlags> _flagsCache = new List<FullRowFlags>();

    internal SpreadsheetCreationFilter(UltraGrid grid) {
      _grid = grid;
    }

    #region IUIElementCreationFilter Members

    /// <summary>
    /// Returning false lets the grid create its default children, which AfterCreateChildElements
    /// then replaces or extends.
    /// </summary>
    public bool BeforeCreateChildElements(UIElement parent) {
      return false;
    }

    /// <summary>
    /// See interface Description
    /// </summary>
    /// <param name="parent"></param>
    public void AfterCreateChildElements(UIElement parent) {
      HeaderUIElement headerElement = parent as HeaderUIElement;

      if (headerElement != null) {
        ReplaceHeaderUIElements(headerElement);
      }
      else {
        RowSelectorUIElement rowElement = parent as RowSelectorUIElement;

        if (rowElement != null && _showRowImages) {
          AddRowUiElements(rowElement);
        }
      }
    }

    #endregion

    private void ReplaceHeaderUIElements(HeaderUIElement headerElement) {
      // The collection is changed inside the loop, but only by swapping the item at the same
      // index, so the count stays the same.
      foreach (UIElement element in headerElement.ChildElements) {
        TextUIElement textElement = element as TextUIElement;

        if (textElement != null) {
          RichTextRecordCollection cachedText = null;

          if (headerElement.Header.Column.Tag != null) {
            SpreadsheetColumn column = headerElement.Header.Column.Tag as SpreadsheetColumn;

            CheckParameter.ForAsFailure(column);
            if (column != null) {
              cachedText = column.CachedText;
            }
          }

          // The new element takes the old text element's rectangle, so the header layout is kept.
          RichTextUiElement newElement = new RichTextUiElement(headerElement, textElement.Text, cachedText) { Rect = textElement.Rect };

          ReplaceUiElement(headerElement, textElement, newElement);
          continue;
        }
      }
    }

    private void AddRowUiElements(RowSelectorUIElement rowElement) {
      TASpreadsheetTextData tableData = _grid.DataSource as TASpreadsheetTextData;


      if (tableData != null && tableData.Results != null) {
        // Guards against row selectors for indexes outside the current row collection.
        if (rowElement.Row.Index >= 0 && rowElement.Row.Index < _grid.DisplayLayout.Rows.Count) {
          FullRowFlags rowFlags = _grid.DisplayLayout.Rows[rowElement.Row.Index].Tag as FullRowFlags;

          // if we haven't cached the attachments and point flags or the enable flags for this row,
          // then get the values and calculate what image we want to draw in the row's header
          if (rowFlags == null) {
            RowAttachmentFlags attachments;
            ResultsPointFlags pointFlags = tableData.GetPointFlags(rowElement.Row.Index, out attachments);
            bool hasAnalysisFile = tableData.Results.ContainsVariable(CalroVex.CommonComponents.Variables.VariableConstants.AnalyzedFilePath);
            SpreadsheetImageCache.RowImageTypes imageType = SpreadsheetImageCache.PointFlagsToImageType(pointFlags,
                                                                                                        attachments,
                                                                                                        hasAnalysisFile);

            // Rows with the same flags share one FullRowFlags instance taken from the cache.
            rowFlags = GetRowFlags(attachments, ref pointFlags, imageType);
            // Stored in the row Tag so later repaints skip the flag lookup; clearing the Tag
            // forces it to be computed again.
            _grid.DisplayLayout.Rows[rowElement.Row.Index].Tag = rowFlags;
          }

          if (rowFlags.ImageType != SpreadsheetImageCache.RowImageTypes.None) {
              // need to give a size to the image - get the height from one of the text
            // elements as its probably set correctly - otherwise just use a stupidly
            // large value and hope it looks ok
            int height = 16;

            foreach (UIElement childElement in rowElement.ChildElements) {
              TextUIElement textElement = childElement as TextUIElement;

              if (textElement != null) {
                height = Math.Min(height, textElement.Rect.Height);
              }
            }

            Image rowImage = SpreadsheetImageCache.Instance.GetRowImage(rowFlags.ImageType, height);
            // create a position for the image, so we know it will be fully visible use the
            // RectInsideBorders property to provide the boundaries. The x position is the position

            // inbetween the row selectors, use a width of the image width, plus the width between

            // the images. We will never have an x pos of 0, as there will be the variation image
            // next to the row header.
            // The y position is at the top of the row, in line with the header.

            RowMultiImageUiElement newElement = new RowMultiImageUiElement(rowElement, rowImage, rowFlags.ImageType,
                                                                           SpreadsheetImageCache.Instance.ImageWidth);

            // Right-aligned inside the selector, with one image width left as a gap at the right
            // edge.
            int x = rowElement.RectInsideBorders.Right - rowImage.Width - SpreadsheetImageCache.Instance.ImageWidth;
            int y = rowElement.RectInsideBorders.Top;

            newElement.Rect = new Rectangle(x, y, rowImage.Width, rowImage.Height);
            rowElement.ChildElements.Add(newElement);
          }
        }
      }
    }

    private FullRowFlags GetRowFlags(RowAttachmentFlags attachments, ref ResultsPointFlags pointFlags, SpreadsheetImageCache.RowImageTypes imageType) {
      // A linear search, with one entry per distinct combination of flags seen so far; the cache
      // is never cleared.
      foreach (FullRowFlags rowFlags in _flagsCache) {
        if (rowFlags.PointFlags == pointFlags &&
            rowFlags.RowAttachments == attachments &&
            rowFlags.ImageType == imageType) {
          return rowFlags;
        }
      }

      FullRowFlags newFlags = new FullRowFlags(attachments, pointFlags, imageType);
      
      _flagsCache.Add(newFlags);
      return newFlags;
    }

    private static void ReplaceUiElement(UIElement parent, UIElement oldElement, UIElement newElement) {
      // The new element is inserted at the old element's index so the drawing order stays the
      // same.
      int oldIndex = parent.ChildElements.IndexOf(oldElement);

      parent.ChildElements.RemoveAt(oldIndex);
      parent.ChildElements.Insert(oldIndex, newElement);
    }
  }

}
