using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;

namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// RichTextBox that lays out its own contents on any Graphics through EM_FORMATRANGE, measures
    /// them, and can batch text changes with redraw and change events suspended.
    /// </summary>
    public class RichTextBoxWithRendering : RichTextBox
    {
        /// <summary>
        /// 1440 twips per inch, so one hundredth of an inch is 14.4 twips.
        /// </summary>
        private const double HundredthInchToTwipsFactor = 14.4;
        private int _updateCounter = 0;
        private IntPtr _eventMask = IntPtr.Zero;

        /// <summary>
        /// Returns the EM_FORMATRANGE result, the index of the first character that did not fit, so
        /// paging callers can continue from there.
        /// </summary>
        public int Render(Graphics graphics, Rectangle printArea, Rectangle pageArea, RectangleUnits units)
        {
            return Render(0, TextLength, graphics, printArea, pageArea, units);
        }

        /// <summary>
        /// charFrom and charTo are character indexes into the control text.
        /// </summary>
        public int Render(int charFrom, int charTo, Graphics graphics, Rectangle printArea, Rectangle pageArea, RectangleUnits units)
        {
            NativeMethods.FORMATRANGE formatRange = MakeFormatRange(charFrom, charTo, graphics, printArea, pageArea, units);
            IntPtr hdc = formatRange.hdc;

            // Sizefix: Need to call with (charFrom == charTo) on first pass to avoid exception.
            IntPtr wParam = (IntPtr)1;

            // Allocate and copy a pointer for the formatRange structure
            IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(formatRange));
            Marshal.StructureToPtr(formatRange, lParam, false);
            // A nonzero wParam makes EM_FORMATRANGE draw into the device context; FormatRange
            // passes zero to only measure.
            IntPtr result = (IntPtr)NativeMethods.SendMessage(this.Handle, NativeMethods.EM_FORMATRANGE,
                wParam, lParam);

            Marshal.FreeCoTaskMem(lParam);

            // MakeFormatRange took this hdc with GetHdc, and the Graphics cannot be drawn on again
            // until it is released.
            graphics.ReleaseHdc(hdc);

            // Release cached information - REQUIRED otherwise EM_FORMATRANGE will not return in another call.
            lParam = (IntPtr)0;
            NativeMethods.SendMessage(this.Handle, NativeMethods.EM_FORMATRANGE, wParam, lParam);

            return (int)result;
        }

        public Size MeasureText(Graphics graphics, Rectangle printArea, Rectangle pageArea, RectangleUnits units)
        {
            // TextLength is read before MeasureText appends its newline, so the measured range
            // excludes that newline.
            return MeasureText(0, TextLength, graphics, printArea, pageArea, units);
        }

        /// <summary>
        /// Each call inserts another newline at the end of the control contents. Width comes from
        /// the RTF measure plus 2, height from the EM_FORMATRANGE layout plus 4.
        /// </summary>
        public Size MeasureText(int charFrom, int charTo, Graphics graphics, Rectangle printArea, Rectangle pageArea, RectangleUnits units)
        {
            Size currentSize = Size;

            // RTF doesn't define the final char as being a newline.  By convention, we assume that a newline is present.
            Select(TextLength, 0);
            SelectedRtf = RichTextHandler.MakeRichTextPackage(Environment.NewLine, new FontSettings(Font), Color.Black, Color.White);
            // Restores the size captured before the insert, so measuring leaves the control
            // dimensions as they were.
            Size = currentSize;

            // Render doesn't properly handle RTL cases and extra newlines.  Measure should handle these cases + more.
            RichTextSizes size = RichTextHandler.Measure(graphics, Rtf, 0, printArea, RichTextProcessingStates.None, null);
            Size formatRangeSize = FormatRange(charFrom, charTo, graphics, printArea, pageArea, units);

            // Return the width from measure, but use the current control setting for height because it will reflect a rendering of the line.
            return new Size((int)Math.Ceiling(size.NonRotatedSize.Width + 2), formatRangeSize.Height + 4); // +2, +4 is to properly account for descenders in lower case letters
        }

        private Size FormatRange(int charFrom, int charTo, Graphics graphics, Rectangle printArea, Rectangle pageArea, RectangleUnits units)
        {
            float xPPI = graphics.DpiX;
            float yPPI = graphics.DpiY;

            NativeMethods.FORMATRANGE formatRange = MakeFormatRange(charFrom, charTo, graphics, printArea, pageArea, units);
            IntPtr hdc = formatRange.hdc;

            // Allocate and copy a pointer for the formatRange structure. Message will re-copy
            // data back into the structure, so we don't have freeCoTaskMem after the SendMessage call
            IntPtr formatRangeStructurePtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(formatRange));
            Marshal.StructureToPtr(formatRange, formatRangeStructurePtr, false);
            IntPtr dummyParam = (IntPtr)0;
            NativeMethods.SendMessage(this.Handle, NativeMethods.EM_FORMATRANGE, dummyParam, formatRangeStructurePtr);

            // Read the structure back because the measuring pass updates rc to the area actually
            // used; its height is the laid-out text height.
            formatRange = (NativeMethods.FORMATRANGE)Marshal.PtrToStructure(formatRangeStructurePtr, typeof(NativeMethods.FORMATRANGE));
            Size textRenderingSize = new Size(ConvertFromTwips(formatRange.rc.Right - formatRange.rc.Left, xPPI, units),
                                              ConvertFromTwips(formatRange.rc.Bottom - formatRange.rc.Top, yPPI, units));

            Marshal.FreeCoTaskMem(formatRangeStructurePtr);

            graphics.ReleaseHdc(hdc);

            // Release cached information - REQUIRED otherwise EM_FORMATRANGE will not return in another call.
            formatRangeStructurePtr = (IntPtr)0;
            NativeMethods.SendMessage(this.Handle, NativeMethods.EM_FORMATRANGE, dummyParam, formatRangeStructurePtr);

            return textRenderingSize;
        }

        /// <summary>
        /// Width and Height are pushed to int.MaxValue so nothing wraps, and the control keeps that
        /// size afterwards. GetPositionFromCharIndex gives left edges only, so the widest
        /// single-character step stands in for the last character's width. Example: first char at
        /// x=1, rightmost position 50, widest step 8 gives 59.
        /// </summary>
        public int GetTextWidth()
        {
            // This code prevents RichTextBox from raising its ContentsResized event.  We record the
            // PositionFromCharIndex at each character, and take the largest.
            Width = int.MaxValue;
            Height = int.MaxValue;

            int textWidth = -1;

            int maxCharOffset = 0;
            int firstXOffset = 0;
            int lastX = 0;
            // Runs to TextLength inclusive so the position just past the last character is counted
            // too.
            for (int i = 0; i <= TextLength; ++i)
            {
                Point currentPos = GetPositionFromCharIndex(i);
                textWidth = Math.Max(textWidth, currentPos.X);

                if (i == 0)
                {
                    firstXOffset = currentPos.X;
                }
                else
                {
                    int xOffset = (currentPos.X - lastX); // distance between current character and last char
                    if (xOffset > maxCharOffset)
                    {
                        maxCharOffset = xOffset;
                    }
                }

                lastX = currentPos.X;
            }

            return textWidth + firstXOffset + maxCharOffset;
        }

        /// <summary>
        /// Only Height is forced, so text wraps at the current width. Height is the top of the last
        /// character's line plus the first Y offset, with no line height added. With empty text
        /// textHeight stays -1.
        /// </summary>
        public System.Drawing.Size GetTextSize()
        {
            // This code prevents RichTextBox from raising its ContentsResized event.  We record the
            // PositionFromCharIndex at each character, and take the largest.
            Height = int.MaxValue;

            int textWidth = -1;
            int textHeight = -1;

            int maxCharOffset = 0;
            int firstXOffset = 0, firstYOffset = 0;
            int lastX = 0, lastY = 0;
            for (int i = 0; i <= TextLength; ++i)
            {
                Point currentPos = GetPositionFromCharIndex(i);
                textWidth = Math.Max(textWidth, currentPos.X);

                if (i == 0)
                {
                    firstXOffset = currentPos.X;
                    firstYOffset = currentPos.Y;
                }
                else if (i < TextLength - 1)
                {
                    int xOffset = (currentPos.X - lastX); // distance between current character and last char
                    if (xOffset > maxCharOffset)
                    {
                        maxCharOffset = xOffset;
                    }
                }

                lastX = currentPos.X;
                lastY = currentPos.Y;
                if (i == TextLength - 1)
                    textHeight = lastY;
            }

            return new Size(textWidth + firstXOffset + maxCharOffset, textHeight + firstYOffset);
        }


        #region: Update and Event procesing methods

        /// <summary>
        /// Call prior to updating the text contents of the control to avoid flickering.
        /// </summary>
        public void BeforeUpdate()
        {
            IntPtr tempHandle = Handle; // Force creation of control

            // Nested calls are counted; only the outermost BeforeUpdate saves the event mask and
            // stops redraw, and every call needs a matching AfterUpdate.
            if (_updateCounter == 0)
            {
                // Stop redrawing
                NativeMethods.SendMessage(Handle, NativeMethods.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
                // Stop sending of events
                _eventMask = (IntPtr)NativeMethods.SendMessage(Handle, NativeMethods.EM_GETEVENTMASK, IntPtr.Zero, IntPtr.Zero);
                // turn off change event notification
                NativeMethods.SendMessage(Handle, NativeMethods.EM_SETEVENTMASK, IntPtr.Zero, IntPtr.Zero);
            }
            _updateCounter++;
        }

        /// <summary>
        /// Call after updating the text contents of the control to avoid flickering.
        /// </summary>
        public void AfterUpdate()
        {
            // An unmatched AfterUpdate is ignored, so the counter never goes negative.
            if (_updateCounter > 0)
            {
                _updateCounter--;
                IntPtr tempHandle = Handle; // Force creation of control

                if (_updateCounter == 0)
                {
                    // turn on change notifications
                    NativeMethods.SendMessage(this.Handle, NativeMethods.EM_SETEVENTMASK, IntPtr.Zero, _eventMask);

                    // Resume drawing
                    NativeMethods.SendMessage(Handle, NativeMethods.WM_SETREDRAW, (IntPtr)1, IntPtr.Zero);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// True if in update.
        /// </summary>
        public bool InUpdate
        {
            get { return _updateCounter > 0; }
        }


        /// <summary>
        /// Lets callers raise ContentsResized themselves, since GetTextWidth and GetTextSize resize
        /// the control to keep it from firing.
        /// </summary>
        public void OnTextHeightChanged(Size newSize)
        {
            OnContentsResized(new ContentsResizedEventArgs(new Rectangle(this.Location, newSize)));
        }

        #endregion

        #region: Private helpers

        /// <summary>
        /// The caller owns the returned hdc and must call ReleaseHdc on graphics. The same hdc
        /// serves as render and target device.
        /// </summary>
        private NativeMethods.FORMATRANGE MakeFormatRange(int charFrom, int charTo, Graphics graphics, Rectangle printArea, Rectangle pageArea, RectangleUnits units)
        {
            NativeMethods.RECT rectanglePrintArea;
            rectanglePrintArea.Top = ConvertToTwips(printArea.Top, graphics.DpiY, units);
            rectanglePrintArea.Bottom = ConvertToTwips(printArea.Bottom, graphics.DpiY, units);
            rectanglePrintArea.Left = ConvertToTwips(printArea.Left, graphics.DpiX, units);
            rectanglePrintArea.Right = ConvertToTwips(printArea.Right, graphics.DpiX, units);

            NativeMethods.RECT rectanglePageArea;
            rectanglePageArea.Top = ConvertToTwips(pageArea.Top, graphics.DpiY, units);
            rectanglePageArea.Bottom = ConvertToTwips(pageArea.Bottom, graphics.DpiY, units);
            rectanglePageArea.Left = ConvertToTwips(pageArea.Left, graphics.DpiX, units);
            rectanglePageArea.Right = ConvertToTwips(pageArea.Right, graphics.DpiX, units);

            IntPtr hdc = graphics.GetHdc(); // Gets the device context associated with this Graphics object.

            NativeMethods.FORMATRANGE formatRange = new NativeMethods.FORMATRANGE();
            formatRange.chrg.cpMax = charTo;
            formatRange.chrg.cpMin = charFrom;
            formatRange.hdc = hdc;
            formatRange.hdcTarget = hdc;
            formatRange.rc = rectanglePrintArea;
            formatRange.rcPage = rectanglePageArea;

            return formatRange;
        }

        // Convert from Pixels Per Inch to Twips
        private int ConvertToTwips(int n, float dpi, RectangleUnits units)
        {
            // Pixels go to hundredths of an inch, then to twips. Example: 96 px at 96 dpi gives
            // 100 hundredths, 1440 twips. Other units are taken as hundredths of an inch. Casting
            // truncates toward zero.
            if (units == RectangleUnits.Pixels)
                return (int)(n * 100.0F / dpi * HundredthInchToTwipsFactor);
            else
                return (int)(n * HundredthInchToTwipsFactor);
        }

        private int ConvertFromTwips(int n, float dpi, RectangleUnits units)
        {
            // Rounds up so a measured size is never smaller than the laid-out text. Example: 1440
            // twips at 96 dpi gives 96 px.
            if (units == RectangleUnits.Pixels)
                return (int)Math.Ceiling((n / HundredthInchToTwipsFactor * dpi) / 100);
            else
                return (int)Math.Ceiling((n / HundredthInchToTwipsFactor));
        }

        #endregion

        /// <summary>
        /// In a single-line box paging and up/down keys are swallowed before the base handler sees
        /// them.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.PageDown:
                case Keys.PageUp:
                    if (!Multiline)
                        e.SuppressKeyPress = true;
                    break;
                case Keys.Up:
                case Keys.Down:
                    if (!Multiline)
                        e.SuppressKeyPress = true;
                    break;
            }

            base.OnKeyDown(e);
        }
    }
}
