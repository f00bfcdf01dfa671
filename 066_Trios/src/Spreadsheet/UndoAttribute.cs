/*
 * Holds the before and after values of one undoable change and provides static helpers that copy
 * font settings into Infragistics FontData. Both SetFontData overloads reset the target first, so
 * no setting from its earlier state survives the copy.
 */
using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace Trios.Spreadsheet
{
    internal class UndoAttribute
    {
        /// <summary>
        /// When fd2 has a null name, fd1 is only reset, so it falls back to defaults. Otherwise the
        /// tag, name, size and style flags are copied from fd2.
        /// </summary>
        public static void SetFontData(FontData fd1, FontData fd2)
        {
            if (fd2.Name == null)
            {
                fd1.Reset();
            }
            else
            {
                fd1.Reset();
                fd1.Tag = fd2.Tag;
                fd1.Name = fd2.Name;
                fd1.SizeInPoints = fd2.SizeInPoints;
                fd1.Strikeout = fd2.Strikeout;
                fd1.Underline = fd2.Underline;
                fd1.Bold = fd2.Bold;
                fd1.Italic = fd2.Italic;
            }
        }
        /// <summary>
        /// A null FontName leaves fd1 reset. Otherwise the boolean styles are stored as explicit
        /// True or False.
        /// </summary>
        public static void SetFontData(FontData fd1, FontSettings fontSettings)
        {
            fd1.Reset();
            if (fontSettings.FontName != null)
            {
                fd1.Name = fontSettings.FontName;
                fd1.SizeInPoints = fontSettings.Size;
                fd1.Strikeout = fontSettings.Strikeout ? DefaultableBoolean.True : DefaultableBoolean.False;
                fd1.Underline = fontSettings.Underline ? DefaultableBoolean.True : DefaultableBoolean.False;
                fd1.Bold = fontSettings.Bold ? DefaultableBoolean.True : DefaultableBoolean.False;
                fd1.Italic = fontSettings.Italic ? DefaultableBoolean.True : DefaultableBoolean.False;
            }
        }
        private object before;
        private object after;

        public object Before { get { return before; } set { before = value; } }
        public object After { get { return after; } set { after = value; } }


        /// <summary>
        /// Passing true returns the value from before the change, and false returns the value after
        /// it.
        /// </summary>
        public object GetObject(bool beforeValue)
        {
            return beforeValue ? Before : After;
        }

        private Int16 classSpecificSpecifier;
        public Int16 ClassSpecificSpecifier { get { return classSpecificSpecifier; } set { classSpecificSpecifier = value; } }
    }
}
