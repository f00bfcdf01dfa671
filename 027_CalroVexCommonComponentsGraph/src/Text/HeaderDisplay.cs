/*
 * Lays out and draws a graph's header as lines of text items in left, centre and right columns.
 * CacheItems turns each header item into display text via GetItemText, keeps only those meant for
 * the current output (screen or printer), and stores each with its measured width. GetRequiredSize
 * counts lines from that cache to report the header's height. Draw draws the border and then lays
 * the cached items out, shortening any that overflow their column. The item cache and size are
 * keyed on the drawing width and the screen-or-print mode; GetRequiredSize records that key, and
 * ClearCache or OnContentsChanged drops the cache.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Text
{
   /// <summary>
   /// This layer is between the Header and the user interface object. It provides information to the
   /// user interface object on how to display itself, without requiring that that object know too
   /// much about the results data itself.
   /// </summary>
   internal class HeaderDisplay : BorderedDisplayObject
   {
      /// <summary>
      /// Source of the items, font, colour and layout flags; it stays null only through the
      /// parameterless constructor.
      /// </summary>
      private readonly Header _header;
      /// <summary>
      /// Items whose text is non-empty and allowed for the current output, in header order, each
      /// with its width measured in the header font; null means it must be rebuilt.
      /// </summary>
      private List<CachedHeaderItem> _cachedItems;
      /// <summary>
      /// SizeF.Empty marks the size as not yet computed, so GetRequiredSize cannot return the
      /// cached value.
      /// </summary>
      private SizeF _cachedSize = SizeF.Empty;
      /// <summary>
      /// Width and screen flag recorded by GetRequiredSize; GetRequiresCache compares them with the
      /// current values to decide whether the cached items and size are stale.
      /// </summary>
      private float _cachedWidth;
      private bool _cachedForScreen;

      protected HeaderDisplay()
      {
      }

      public HeaderDisplay(MainGraph parent, Header header)
         : base(parent, header)
      {
         CheckParameter.ForNull(header, null);

         _header = header;
      }

      /// <summary>
      /// Returns true whenever the header is enabled for this drawing, even if the clip rectangle
      /// misses it and nothing is painted.
      /// </summary>
      public override bool Draw(Graphics graphics,  RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph graphObject)
      {
         CheckParameter.ForNull(graphics, null);

         CheckParameter.ForNull(graphObject, null);
         CheckParameter.ForNull(_header, null);

         bool ret;
         if (_header.ShouldDraw(whatToDraw))
         {
            if (clipRectangle.IntersectsWith(RedrawBounds))
            {
               // DrawBorder returns the area inside the border, which bounds all text below.
               RectangleF drawRect = DrawBorder(graphics, clipRectangle, boundingRect, whatToDraw);
               // Rebuilds the cache only if it is missing or stale, so a preceding GetRequiredSize
               // call for the same width and output leaves it as is.
               CacheItems(graphics, whatToDraw);
               DrawItems(graphics, drawRect);
            }
            ret = true;
         }
         else
         {
            ret = false;
         }
         return ret;
      }

      private void DrawItems(Graphics graphics, RectangleF drawRect)
      {
         if (_cachedItems != null)
         {
            using (Font font = GetFont())
            using (Brush brush = new SolidBrush(_header.HeaderTextColor))
            {
               // Column widths are the widest item in each column, reduced so the columns fit side
               // by side.
               GetWidths(graphics, drawRect, font, out var maxWidthLeft, out var maxWidthRight, out var maxWidthCenter);

               // When the right column is not right-justified, every right item starts at this
               // shared x, so the column is left-aligned against the widest right item.
               float rightJustifyBase = drawRect.Right - maxWidthRight;
               float verticalSpacing = font.GetHeight(graphics);

               // currentPosition holds the previous item's position as an int; -1 means no item
               // yet, so the first item never starts a new line.
               int currentPosition = -1;
               float currentY = 0;
               bool needNewLine = false;
               for (int i = 0; i < _cachedItems.Count; i++)
               {
                  GraphTextPosition position = _cachedItems[i].Item.Position;
                  // A new line starts when an item's position value does not exceed the previous
                  // item's, or when LeftFullWidth follows Left, and only if text was drawn since
                  // the last break.
                  if (currentPosition != -1 && (((int) position <= currentPosition) ||
                                                ((position == GraphTextPosition.LeftFullWidth) &&
                                                 (currentPosition == (int) GraphTextPosition.Left))) &&
                      needNewLine)
                  {
                     currentY += verticalSpacing;
                     needNewLine = false;
                  }

                  string itemText = _cachedItems[i].Text;
                  if (itemText.Length > 0)
                  {
                     // Measured before any shrinking; only the Center case uses this width
                     // unchanged, and centred text is never shortened.
                     SizeF textMeasure = graphics.MeasureString(itemText, font);
                     switch (position)
                     {
                        case GraphTextPosition.Left:
                           if (_cachedItems[i].Width > maxWidthLeft)
                           {
                              itemText = ShrinkText(i, graphics, font, maxWidthLeft);
                           }

                           if (!string.IsNullOrEmpty(itemText))
                           {
                              graphics.DrawString(itemText, font, brush,
                                                  new PointF(drawRect.Left, currentY + drawRect.Top));
                           }

                           break;

                        case GraphTextPosition.LeftFullWidth:
                           // LeftFullWidth items are not counted in GetWidths and may use the
                           // whole inner width.
                           if (_cachedItems[i].Width > drawRect.Width)
                           {
                              itemText = ShrinkText(i, graphics, font, drawRect.Width);
                           }

                           if (!string.IsNullOrEmpty(itemText))
                           {
                              graphics.DrawString(itemText, font, brush, new PointF(drawRect.Left, currentY + drawRect.Top));
                           }
                           break;

                        case GraphTextPosition.Right:
                           if (_cachedItems[i].Width > maxWidthRight)
                           {
                              itemText = ShrinkText(i, graphics, font, maxWidthRight);
                           }

                           if (!string.IsNullOrEmpty(itemText))
                           {
                              if (_header.RightJustifyRightHandColumn)
                              {
                                 // Measured again because ShrinkText may have shortened the text;
                                 // each right item then ends exactly at the right edge.
                                 textMeasure = graphics.MeasureString(itemText, font);
                                 graphics.DrawString(itemText, font, brush,
                                    new PointF(drawRect.Right - textMeasure.Width, currentY + drawRect.Top));
                              }
                              else
                              {
                                 graphics.DrawString(itemText, font, brush,
                                                     new PointF(rightJustifyBase, currentY + drawRect.Top));
                              }
                           }

                           break;

                        case GraphTextPosition.Center:
                           graphics.DrawString(itemText, font, brush,
                                               new PointF(drawRect.Left + drawRect.Width / 2 - textMeasure.Width / 2,
                                                          currentY + drawRect.Top));
                           break;
                     }
                     needNewLine = true;
                  }

                  // Updated even for items with empty text, although CacheItems only stores items
                  // whose text is non-empty.
                  currentPosition = (int) position;
               }
            }
         }
      }

      private Font GetFont()
      {
         return _header.Font.GetFont(FontRatio);
      }

      /// <summary>
      /// Shortens one cached item to fit maxWidth; full file names get path-aware shortening and
      /// every other item is trimmed from the end.
      /// </summary>
      private string ShrinkText(int itemNumber, Graphics graphics, Font font, float maxWidth)
      {
         string ret = _cachedItems[itemNumber].Text;
         if (ret.Length > 1)
         {
            // Example: "C:\a\b\c\file.txt" splits into five parts, and the loop tries
            // "C:\...\b\c\file.txt" and then "C:\...\c\file.txt", keeping the drive, the last
            // directory and the file name.
            if (_cachedItems[itemNumber].Item.Id == ScalarIds.GraphTextFullFileName)
            {
               // Special case. Try to keep the drive letter, last directory, and at least
               // a little of the left hand side - not just "C:\..." because the "..." tells
               // the user nothing.
               string[] subStrings = ret.Split(Path.DirectorySeparatorChar);
               string newText = null;
               if (subStrings.Length > 1)
               {
                  bool foundDesiredString = false;
                  // Runs only when there are at least four parts; with two or three parts newText
                  // stays null and the whole string is trimmed by characters instead.
                  for (int i = 1; i < (subStrings.Length - 2); i++)
                  {
                     StringBuilder sb = new StringBuilder(subStrings[0]);
                     sb.Append(Path.DirectorySeparatorChar);
                     sb.Append("...");
                     sb.Append(Path.DirectorySeparatorChar);
                     for (int j = (i + 1); j < (subStrings.Length - 1); j++)
                     {
                        sb.Append(subStrings[j]);
                        sb.Append(Path.DirectorySeparatorChar);
                     }

                     sb.Append(subStrings[subStrings.Length - 1]);
                     newText = sb.ToString();
                     SizeF textMeasure = graphics.MeasureString(newText, font);
                     if (textMeasure.Width <= maxWidth)
                     {
                        foundDesiredString = true;
                        break;
                     }
                  }

                  // When no path form fits, the shortest path form tried is trimmed further by
                  // characters.
                  ret = foundDesiredString ? newText : ShrinkText(newText ?? ret, graphics, font, maxWidth);
               }
               else
               {
                  ret = ShrinkText(ret, graphics, font, maxWidth);
               }
            }
            else
            {
               ret = ShrinkText(ret, graphics, font, maxWidth);
            }
         }

         return ret;
      }

      /// <summary>
      /// Removes one more character from the end on each pass and appends "...", returning the
      /// first result that fits; for "Temperature" the candidates run from "Temperatur..." down to
      /// "Te...". If none fits, or the text has two characters or fewer, the text is returned
      /// unchanged.
      /// </summary>
      private string ShrinkText(string text, Graphics graphics, Font font, float maxWidth)
      {
         string ret = text;
         if (text.Length > 1)
         {
            for (int i = 1; i < (text.Length - 1); i++)
            {
               string newText = text.Substring(0, text.Length - i) + "...";
               SizeF textMeasure = graphics.MeasureString(newText, font);
               if (textMeasure.Width <= maxWidth)
               {
                  ret = newText;
                  break;
               }
            }
         }

         return ret;
      }

      /// <summary>
      /// maxWidthCenter is only the widest centre item and is never reduced; the left and right
      /// widths are only ever lowered from the widest item in each column.
      /// </summary>
      private void GetWidths(Graphics graphics, RectangleF drawRect, Font font, out float maxWidthLeft, out float maxWidthRight, out float maxWidthCenter)
      {
         maxWidthLeft = 0;
         maxWidthRight = 0;
         maxWidthCenter = 0;
         foreach (CachedHeaderItem item in _cachedItems)
         {
            GraphTextPosition position = item.Item.Position;
            switch (position)
            {
               case GraphTextPosition.Left:
                  maxWidthLeft = Math.Max(maxWidthLeft, item.Width);
                  break;

               case GraphTextPosition.Right:
                  maxWidthRight = Math.Max(maxWidthRight, item.Width);
                  break;

               case GraphTextPosition.Center:
                  maxWidthCenter = Math.Max(maxWidthCenter, item.Width);
                  break;
            }
         }

         // Example: inner width 600, centre 200, margin 30 gives at most 300-100-30 = 170 for the
         // left column and 600-200-60 = 340 for the right.
         if (maxWidthCenter > 0)
         {
            // We need to fit left, center and right - some shrinkage may be necessary if any
            // of these individually isn't going to fit
            SizeF oneLetterSpace = graphics.MeasureString("XXX", font); // Some left/right space to keep from hitting the edges
            // The left column gets the free space left of the centred text, less a margin. The
            // right column gets what remains after the centre and two margins.
            float maxAllowableLeft = (drawRect.Width / 2) - (maxWidthCenter / 2) - oneLetterSpace.Width;
            maxWidthLeft = Math.Min(maxWidthLeft, maxAllowableLeft);
            float maxAllowableRight = drawRect.Width - maxWidthCenter - (oneLetterSpace.Width * 2);
            maxWidthRight = Math.Min(maxWidthRight, maxAllowableRight);
         }
         else
         {
            // See if we can possibly fit left and right
            float widthDifference = drawRect.Width - (maxWidthRight + maxWidthLeft);
            // Example: inner width 400 with left 250 and right 200 overflows by 50, so each column
            // loses 25 plus a 30 margin, leaving 195 and 145.
            if (widthDifference < 0) // Too wide - shrinkage necessary
            {
               SizeF oneLetterSpace = graphics.MeasureString("XXX", font); // Some left/right space to keep from hitting the edges
               widthDifference = (widthDifference / 2) - oneLetterSpace.Width;
               maxWidthLeft = maxWidthLeft + widthDifference;
               maxWidthRight = maxWidthRight + widthDifference;
            }
         }
      }

      /// <summary>
      /// Returns an empty string when the parent has no scalar for the item, or when a non-string
      /// scalar has no variable to format it; CacheItems then drops the item.
      /// </summary>
      private string GetItemText(GraphTextItem item, out Scalar scalar)
      {
         string ret = string.Empty;
         scalar = Parent.GetInformationScalar(new GraphFileTextItem() { TextItem = item });
         if (scalar != null)
         {
            IVariableDisplay variableDisplay = null;
            if (scalar.VariableId != Guid.Empty)
            {
               // Looks up the display of the scalar's own variable.
               variableDisplay = VariablesManager.Instance.FindVariable(scalar.VariableId);
            }

            if (scalar.StorageType == ValueStorageType.String)
            {
               ret = scalar.GetString();
            }
            else
            {
               if (variableDisplay != null)
               {
					// Numeric values are formatted with the current preferences, and any units are
					// appended after a space.
					ret = variableDisplay.Format(scalar.GetDouble(), Parent.ParentControl.Preferences, null, false);
					string units = variableDisplay.GetCurrentUnits(Parent.ParentControl.Preferences);
					if (units.Length > 0)
					   ret += " " + units;
				   }
            }

            // The name prefix needs non-blank text, the header's DisplayItemNames flag, and no
            // NoItemName bit in the item's WhenToShow flags.
            if (ret.Trim().Length > 0 && _header.DisplayItemNames && (item.WhenToShow & GraphTextShow.NoItemName) == 0) // don't put "First Temp:" before an area start time - its redundant
            {
               string name = string.Empty;
               // The name comes first from the variable of the item's scalar definition, and
               // otherwise from the scalar's own variable; the result reads "Name: value".
               ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(item.Id);
               if (definition.VariableId != Guid.Empty)
               {
                  IVariableDisplay variable = VariablesManager.Instance.FindVariable(definition.VariableId);
                  if (variable != null)
                  {
					  name = variable.GetCurrentName(Parent.ParentControl.Preferences, "{0}");
				  }

               }

               if (string.IsNullOrEmpty(name) && (variableDisplay != null))
               {
				   name = variableDisplay.GetCurrentName(Parent.ParentControl.Preferences, "{0}");
               }

               if (!string.IsNullOrEmpty(name))
               {
                  ret = name + ": " + ret;
               }
            }
         }

         return ret;
      }

      /// <summary>
      /// Height is whole lines of font height plus half a line of padding. Example: a font height
      /// of 14 with two lines gives 14*2 + 7 = 35. The width is always the parent's current width
      /// without scroll bars.
      /// </summary>
      public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
      {
         CheckParameter.ForNull(graphics, null);

         CheckParameter.ForNull(_header, null);
         float width = Parent.GetBoundingRectangleWithoutScrollBars(whatToDraw).Width;
         // The cached height is reused only while the width and output mode match the stored key
         // and a size has been computed.
         if (!GetRequiresCache(whatToDraw))
         {
            if (_cachedSize != SizeF.Empty)
            {
               return new SizeF(width, _cachedSize.Height);
            }
         }

         CacheItems(graphics, whatToDraw);
         if ((_cachedItems != null) && (_cachedItems.Count > 0))
         {
            int currentPosition = -1;
            int currentLine = 0;
            bool needNewLine = false;
            bool foundText = false;
            int maxLinesWithText = -1;
            // Lines are counted with GetTextPositionForComparison, so Left, Center and Right share
            // a line and the next Left starts another; the sequence Left, Right, Left, Center
            // therefore makes two lines.
            foreach (CachedHeaderItem item in _cachedItems)
            {
               int thisTextPosition = GetTextPositionForComparison(item.Item.Position);
               if (currentPosition != -1 && (thisTextPosition <= currentPosition) && needNewLine)
               {
                  currentLine++;
                  needNewLine = false;
               }

               string itemText = item.Text;
               if (itemText.Length > 0)
               {
                  needNewLine = true;
                  foundText = true;
                  maxLinesWithText = currentLine;
               }

               currentPosition = thisTextPosition;
            }

            int lines = 0;
            if (foundText)
            {
               lines = maxLinesWithText + 1;
            }
            using (Font font = GetFont())
            {
               float verticalSpacing = font.GetHeight(graphics);

               // With no cached items this is skipped and the stored size stays as it was, which
               // is SizeF.Empty after ClearCache.
               _cachedSize = new SizeF(width, (verticalSpacing * lines) + (verticalSpacing / 2));
            }
         }

         // Records the key only after CacheItems has run, so the items and size now both belong to
         // this width and output mode.
         _cachedWidth = width;
         _cachedForScreen = whatToDraw.Enabled(DrawingPart.ToScreen);
         return _cachedSize;
      }

      /// <summary>
      /// Maps Left, LeftFullWidth and any other position to 0, Center to 1 and Right to 2, giving
      /// the order used to find line breaks when sizing.
      /// </summary>
      private int GetTextPositionForComparison(GraphTextPosition position)
      {
         switch(position)
         {
            case GraphTextPosition.Center:
               return 1; // Sorts in line with left hand side

            case GraphTextPosition.Right:
               return 2; // Sorts at end of line

            default:
               return 0;
         }
      }

      public override void CacheTextFromUiThread(Graphics graphics, GraphObjectsEnabled whatToDraw)
      {
         CheckParameter.ForNull(graphics, null);

         // Building the item cache and size here means a later Draw with the same width and output
         // mode finds them ready and does not rebuild them.
         GetRequiredSize(graphics, whatToDraw);
         base.CacheTextFromUiThread(graphics, whatToDraw);
      }

      /// <summary>
      /// Rebuilds when the cache has been cleared or its key is stale; until GetRequiredSize
      /// records a new key, every call rebuilds.
      /// </summary>
      private void CacheItems(Graphics graphics, IGraphObjectsEnabled whatToDraw)
      {
         if (GetRequiresCache(whatToDraw))
         {
            _cachedItems = null;
         }
         if (_cachedItems == null)
         {
            _cachedItems = new List<CachedHeaderItem>();
            List<GraphTextItem> textItems = _header.Items;
            if (textItems != null)
            {
               using (Font font = GetFont())
               {
                  foreach (GraphTextItem item in textItems)
                  {
                     Scalar scalar;
                     string itemText = GetItemText(item, out scalar);
                     if (itemText.Length > 0)
                     {
                        bool forScreen = whatToDraw.Enabled(DrawingPart.ToScreen);
                        bool showIfScreen = ((item.WhenToShow & GraphTextShow.Screen) != 0);
                        bool showIfPrint = ((item.WhenToShow & GraphTextShow.Printer) != 0);

                        // WhenToShow is a bit set, so an item can be enabled for the screen, the
                        // printer, both, or neither.
                        if ((forScreen && showIfScreen) || (!forScreen && showIfPrint))
                        {
                           SizeF textMeasure = graphics.MeasureString(itemText, font);

                           CachedHeaderItem cachedItem =
                              new CachedHeaderItem()
                              {
                                 Scalar = scalar,
                                 Text = itemText,
                                 Item = item,
                                 Width = textMeasure.Width
                              };
                           _cachedItems.Add(cachedItem);
                        }
                     }
                  }
               }
            }
         }
      }
      
      /// <summary>
      /// One display-ready header item: its source item and scalar, the final text, and that text's
      /// width in the header font when it was cached.
      /// </summary>
      class CachedHeaderItem
      {
         public GraphTextItem Item { get; set; }

         public CalroVex.CommonComponents.General.Scalar Scalar { get; set; }

         public string Text { get; set; }

         public float Width { get; set; }

         public override string ToString()
         {
            return "Text=" + Text + ", Scalar=" + Scalar + ", Item.WhenToShow=" + Item.WhenToShow;
         }
      }

      private bool GetRequiresCache(IGraphObjectsEnabled whatToDraw)
      {
         bool forScreen = whatToDraw.Enabled(DrawingPart.ToScreen);
         // Width comparison goes through FloatRange.AreValuesEqual, not ==, so tiny floating-point
         // differences do not force a rebuild.
         bool sizeChanged = !FloatRange.AreValuesEqual(Parent.GetBoundingRectangleWithoutScrollBars(whatToDraw).Width, _cachedWidth);
         return (_cachedForScreen != forScreen) || sizeChanged;
      }

      public void OnContentsChanged()
      {
         ClearCache();
      }

      /// <summary>
      /// Leaves the recorded width and screen flag alone; the empty size and null item list alone
      /// force both to be rebuilt on next use.
      /// </summary>
      public override void ClearCache()
      {
         _cachedSize = SizeF.Empty;
         _cachedItems = null;
      }
   }
}
