/*
 * Relays change events from the shared text's input format as property-change notifications
 * through the inherited NotifyPropertyChanged. The constructor subscribes to every handled event,
 * and Dispose removes exactly the same set. Each handler ignores its arguments and raises a fixed
 * property name. The four alignment events all collapse into the single name "Alignment". Most
 * names carry a ".Value" suffix, such as "FontSize.Value", but "FontFamily" and "Alignment" are
 * raised without it.
 */
using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Ribbon
{
    /// <summary>
    /// Adds no state of its own. It relies on CommonText supplied to the base constructor, which
    /// has already run by the time Hook is called.
    /// </summary>
    internal class TextFormat : AbstractTextFormat, IDisposable
    {
        #region Constructor

        public TextFormat(IUnityContainer container, ICommonText commonText)
            : base(container, commonText)
        {
            // Subscribing here means an instance reports changes from the moment it is built, with
            // no separate start call.
            Hook();
        }

        #endregion

        /// <summary>
        /// Only detaches the handlers. Without this call, the input format's event delegates keep
        /// referencing this object and keep raising notifications after it is no longer used.
        /// </summary>
        public override void Dispose()
        {
            Unhook();
        }

        /// <summary>
        /// Must stay in step with Unhook. An event added here but not removed there stays attached
        /// after Dispose.
        /// </summary>
        protected void Hook()
        {
            CommonText.InputFormat.FontFamilyChanged += InputFormat_FontFamilyChanged;
            CommonText.InputFormat.FontSizeChanged += InputFormat_FontSizeChanged;

            // Alignment is a single property for listeners, so all four of these events raise the
            // same name.
            CommonText.InputFormat.LeftAlignedChanged += InputFormat_LeftAlignedChanged;
            CommonText.InputFormat.CenteredChanged += InputFormat_CenteredChanged;
            CommonText.InputFormat.RightAlignedChanged += InputFormat_RightAlignedChanged;
            CommonText.InputFormat.JustifiedChanged += InputFormat_JustifiedChanged;

            CommonText.InputFormat.BoldChanged += InputFormat_BoldChanged;
            CommonText.InputFormat.ItalicChanged += InputFormat_ItalicChanged;
            CommonText.InputFormat.UnderlineChanged += InputFormat_UnderlineChanged;
            CommonText.InputFormat.StrikeoutChanged += InputFormat_StrikeoutChanged;
            CommonText.InputFormat.SubscriptChanged += InputFormat_SubscriptChanged;
            CommonText.InputFormat.SuperscriptChanged += InputFormat_SuperscriptChanged;

            CommonText.InputFormat.TextColorChanged += InputFormat_TextColorChanged;
            CommonText.InputFormat.TextBackColorChanged += InputFormat_TextBackColorChanged;
        }

        /// <summary>
        /// Removes the same fourteen handlers that Hook added, grouped in the same order so the two
        /// lists can be compared line by line.
        /// </summary>
        protected void Unhook()
        {
            CommonText.InputFormat.FontFamilyChanged -= InputFormat_FontFamilyChanged;
            CommonText.InputFormat.FontSizeChanged -= InputFormat_FontSizeChanged;

            CommonText.InputFormat.LeftAlignedChanged -= InputFormat_LeftAlignedChanged;
            CommonText.InputFormat.CenteredChanged -= InputFormat_CenteredChanged;
            CommonText.InputFormat.RightAlignedChanged -= InputFormat_RightAlignedChanged;
            CommonText.InputFormat.JustifiedChanged -= InputFormat_JustifiedChanged;

            CommonText.InputFormat.BoldChanged -= InputFormat_BoldChanged;
            CommonText.InputFormat.ItalicChanged -= InputFormat_ItalicChanged;
            CommonText.InputFormat.UnderlineChanged -= InputFormat_UnderlineChanged;
            CommonText.InputFormat.StrikeoutChanged -= InputFormat_StrikeoutChanged;
            CommonText.InputFormat.SubscriptChanged -= InputFormat_SubscriptChanged;
            CommonText.InputFormat.SuperscriptChanged -= InputFormat_SuperscriptChanged;

            CommonText.InputFormat.TextColorChanged -= InputFormat_TextColorChanged;
            CommonText.InputFormat.TextBackColorChanged -= InputFormat_TextBackColorChanged;
        }

        private void InputFormat_FontFamilyChanged(object sender, EventArgs e)
        {
            // Raised without a ".Value" suffix, unlike the size, style and color notifications
            // below.
            NotifyPropertyChanged("FontFamily");
        }

        private void InputFormat_FontSizeChanged(object sender, EventArgs e)
        {
            // The name includes ".Value", so listeners hear about the nested Value path rather
            // than a top-level "FontSize" property.
            NotifyPropertyChanged("FontSize.Value");
        }

        private void InputFormat_LeftAlignedChanged(object sender, EventArgs e)
        {
            // The left, centered, right and justified handlers all raise "Alignment", so listeners
            // re-read one combined value.
            NotifyPropertyChanged("Alignment");
        }

        private void InputFormat_CenteredChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("Alignment");
        }

        private void InputFormat_RightAlignedChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("Alignment");
        }

        private void InputFormat_JustifiedChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("Alignment");
        }

        private void InputFormat_BoldChanged(object sender, EventArgs e)
        {
            // Bold, italic, underline, strikeout, subscript and superscript each map to their own
            // "Is….Value" name.
            NotifyPropertyChanged("IsBold.Value");
        }

        private void InputFormat_ItalicChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsItalic.Value");
        }

        private void InputFormat_UnderlineChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsUnderline.Value");
        }

        private void InputFormat_StrikeoutChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsStrikeout.Value");
        }

        private void InputFormat_SubscriptChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsSubscript.Value");
        }

        private void InputFormat_SuperscriptChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsSuperscript.Value");
        }

        private void InputFormat_TextColorChanged(object sender, EventArgs e)
        {
            // Text color and background color map to separate names, so listeners can refresh only
            // the color that changed.
            NotifyPropertyChanged("TextColor.Value");
        }

        private void InputFormat_TextBackColorChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("TextBackColor.Value");
        }
    }
}
