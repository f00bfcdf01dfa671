using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Divelements.SandRibbon;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Controls;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph
{
	internal class GraphRichTextHandler : IDisposable, IFontMenuHandler
	{
		/// <summary>
		/// Windows Forms controls belong to the thread that created their handle, so each hidden
		/// helper box is tagged with the managed thread id and is only handed back to that thread.
		/// </summary>
		class ControlForThread
		{
			public ControlForThread(int threadId, RichTextBox control)
			{
				ThreadId = threadId;
				Control = control;
			}

			public int ThreadId { get; private set; }

			public RichTextBox Control { get; private set; }
		}

		public const float SuperscriptFontHeightFactor = 0.625f;
		private const float SuperscriptOffsetFactor = 0.4f;
		private const float SubscriptOffsetFactor = 0.1f;

		private readonly List<ControlForThread> _workingControls = new List<ControlForThread>();
		private readonly List<ControlForThread> _transparentWorkingControls = new List<ControlForThread>();
		private string _lastCommandHandled = "Undefined";
		private readonly object _key = new object();

		private RichTextBoxWithRendering _inlineEditControl;
		private bool _alreadyDisposed;

		/// <summary>
		/// Each thread gets its own hidden helper box, created on first use. The lock guards only
		/// the shared list. The box that is returned is used without the lock, and only by the
		/// calling thread.
		/// </summary>
		public RichTextBoxWithRendering WorkingControl
		{
			get
			{
				lock (_key)
				{
					var control = FindControl(_workingControls) as RichTextBoxWithRendering;
					if (null == control)
					{
						control = new RichTextBoxWithRendering();
						InitializeControl(control);
						AddControl(control, _workingControls);
					}
					return control;
				}
			}
		}

		public RichTextBoxWithRendering TransparentWorkingControl
		{
			get
			{
				lock (_key)
				{
					var control = FindControl(_transparentWorkingControls) as RichTextBoxWithRendering;
					if (null == control)
					{
						control = new TransparentRichTextBoxWithRendering();
						InitializeControl(control);
						AddControl(control, _transparentWorkingControls);
					}
					return control;
				}
			}
		}

		public RichTextBoxWithRendering InlineEditControl
		{
			get
			{
				if (null == _inlineEditControl)
				{
					_inlineEditControl = new RichTextBoxWithMiniToolWindow
					{
						BorderStyle = System.Windows.Forms.BorderStyle.None,
						ShortcutsEnabled = true,
						DetectUrls = false,
						WordWrap = false,
						ScrollBars = RichTextBoxScrollBars.None,
						HideSelection = false
					};
				}
				return _inlineEditControl;
			}
		}

		public string LastCommandHandled
		{
			get { return _lastCommandHandled; }
			set { _lastCommandHandled = value; }
		}

		/// <summary>
        /// This is to get around the issues we have with the Font name and size combo
        /// boxes and selection. Since the RichTextBox changes the font name and size from a
        /// fake (protected) combo box and hence the fake combo is not notified about the change,
        /// the control cannot pre-populate the font name and size in the combos. As a result, when 
        /// an item is selected in the fake combo, the selected item's font size and name are applied
        /// to the text in the RichTextBox, while we want to do the opposite. Therefore we cache 
        /// the font name and size from the SelectionChanged property of the RichTextBox, which is called
        /// after the correct values are set in the RichTextBox, and apply the cached values. 
        /// Hence we postpone by a couple of MS reading the new selected font name and size in the RichTextBox.
		/// </summary>
		public string CachedInlineEditFontName { get; set; }
		public float CachedInlineEditFontSize { get; set; }

		/// <summary>
		/// Set _inline edit if it is equal to controlToClear.  Used to clear _inline edit
		/// </summary>
		/// <param name="controlToClear"></param>
		public void ClearInlineEditControl(RichTextBoxWithRendering controlToClear)
		{
			// Only the instance being edited is disposed. Passing a different or stale control
			// leaves the current one in place.
			if (controlToClear == _inlineEditControl)
			{
				_inlineEditControl.Dispose();
				_inlineEditControl = null;
			}
		}

		/// <summary>
		/// Dispose of the controls, this should only be done when the thread is done with them.
		/// </summary>
		public void DisposeControlsForThread()
		{
			// Only entries for the calling thread are removed, so this must run on the thread that
			// used the helpers.
			lock (_key)
			{
				DisposeControlForThread(_workingControls);
				DisposeControlForThread(_transparentWorkingControls);
			}
		}

		/// <summary>
		/// Indicate that we are starting an inline edit since this changes the font selection,
		/// we want to remember the last font selected by the user, not the font that is auto selected by 
		/// text cursor selection process.
		/// </summary>
		public void StartInlineEdit()
		{
			CachedInlineEditFontName = null;
			// -10 and null mean "nothing cached". The FontSize getter treats any value above -1 as
			// cached.
			CachedInlineEditFontSize = -10;
		}

		/// <summary>
		/// Dispose this object
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the RichTextBoxes that are not always in use.  Inline edit box is managed elsewhere.
		/// </summary>
		/// <param name="isDisposing"></param>
		protected virtual void Dispose(bool isDisposing)
		{
			if (_alreadyDisposed)
			{
				return;
			}

			// The helpers of every thread are disposed, along with the inline edit control if one
			// exists.
			if (isDisposing)
			{
				DisposeControls(_workingControls);
				DisposeControls(_transparentWorkingControls);

				if (null != _inlineEditControl)
				{
					_inlineEditControl.Dispose();
				}
			}
			_alreadyDisposed = true;
		}

		/// <summary>
		/// Implementation of tweak membership
		/// </summary>
		/// <param name="mi"></param>
		/// <param name="mainGraph"></param>
		public bool TweakMenuItem(MenuItemWrapper mi, MainGraph mainGraph)
		{
			var handled = false;
			// With no inline edit control, nothing is claimed and the caller falls back to its own
			// handling.
			if (null != _inlineEditControl)
			{
				switch (mi.MenuCmd)
				{
					case "FontFamily":
						{
							FontHandler.TweakFontName(mi, this, mainGraph, true);
							handled = true;
							break;
						}
					case "FontSize":
						{
							FontHandler.TweakFontSize(mi, this, true);
							handled = true;
							break;
						}
					// These are claimed with no change so that no other handler updates them
					// during an inline edit.
					case "FontLarger":
					case "FontSmaller":
						{
							handled = true;
							break;
						}
					case "FontBold":
						{
							mi.Checked = SelectionBold;
							handled = true;
							break;
						}
					case "FontItalic":
						{
							mi.Checked = SelectionItalic;
							handled = true;
							break;
						}
					case "FontUnderline":
						{
							mi.Checked = SelectionUnderlined;
							handled = true;
							break;
						}
					case "Superscript":
						{
							mi.Checked = SelectionSuperscript;
							handled = true;
							break;
						}
					case "Subscript":
						{
							mi.Checked = SelectionSubscript;
							handled = true;
							break;
						}
					case "BackgroundColor":
						{
							TweakBackgroundColor(mi);
							handled = true;
							break;
						}
					case "TextColor":
						{
							TweakTextColor(mi);
							handled = true;
							break;
						}
					case "TextColorPicker":
						{
							TweakTextColorPicker(mi, mainGraph);
							handled = true;
							break;
						}
					case "AlignLeft":
						{
							mi.Checked = SelectionAlignLeft;
							handled = true;
							break;
						}
					case "AlignCenter":
						{
							mi.Checked = SelectionAlignCenter;
							handled = true;
							break;
						}
					case "AlignRight":
						{
							mi.Checked = SelectionAlignRight;
							handled = true;
							break;
						}
				}
			}

			return handled;
		}

		/// <summary>
		/// Handle command (mi.MenuCmd)  Any of the below commands that change a selection need to handle a zero-length selection (i.e. just modify what
		/// would be typed.)
		/// </summary>
		/// <param name="mi"></param>
		/// <param name="keepSymbolFonts"></param>
		/// <returns></returns>
		public bool HandleCommand(MenuItemWrapper mi, bool keepSymbolFonts)
		{
			CheckParameter.ForNull(mi, null);

			var handled = true;

			if (null != _inlineEditControl)
			{
				try
				{
					// Every command runs between BeforeUpdate and AfterUpdate. The finally block
					// makes sure AfterUpdate runs even if a command throws.
					_inlineEditControl.BeforeUpdate();

					var command = mi.MenuCmd;
					_lastCommandHandled = command;	// primarily for debug/qa purposes, non-functional
					switch (command)
					{
						case "FontFamilyItem":
							{
								FontHandler.ChangeFontName(mi, this, keepSymbolFonts);
								break;
							}
						case "FontLarger":
							{
								IncreaseFontSize();
								break;
							}
						case "FontSmaller":
							{
								DecreaseFontSize();
								break;
							}
						case "FontBold":
							{
								SelectionBold = !SelectionBold;
								break;
							}
						case "FontItalic":
							{
								SelectionItalic = !SelectionItalic;
								break;
							}
						case "FontUnderline":
							{
								SelectionUnderlined = !SelectionUnderlined;
								break;
							}
						case "Superscript":
							{
								ToggleSuperscript();
								break;
							}
						case "Subscript":
							{
								ToggleSubscript();
								break;
							}
						case "AlignLeft":
							{
								if (!SelectionAlignLeft)
									SelectionAlignLeft = true;
								break;
							}
						case "AlignCenter":
							{
								if (!SelectionAlignCenter)
									SelectionAlignCenter = true;
								break;
							}
						case "AlignRight":
							{
								if (!SelectionAlignRight)
									SelectionAlignRight = true;
								break;
							}
						default:
							{
								handled = false;
								break;
							}
					}
				}
				finally
				{
					_inlineEditControl.AfterUpdate();
				}
			}
			else
			{
				handled = false;
			}

			return handled;
		}

		/// <summary>
		/// Handle a color picker "color picked" event, not all colors have color pickers connected.  This will return
		/// false if not handled.
		/// </summary>
		/// <param name="mi"></param>
		/// <param name="color"></param>
		/// <param name="selection"></param>
		public bool ColorPicked(MenuItemWrapper mi, Color color, IGraphSelectionCollection selection)
		{
			var handled = true;

			if (null != _inlineEditControl)
			{
				_lastCommandHandled = mi.MenuCmd;
				switch (mi.MenuCmd)
				{
					case "TextColorPicker":
						{
							ChangeTextColor(color);
							break;
						}
					case "BackgroundColorPicker":
						{
							ChangeBackgroundColor(color);
							break;
						}
					default:
						{
							handled = false;
							break;
						}
				}
			}
			else
			{
				handled = false;
			}

			return handled;
		}

		public bool SelectedItemChanged(MenuItemWrapper mi, IGraphSelectionCollection selection)
		{
			var handled = false;
			var comboBoxObj = mi.ContainedClass as Divelements.SandRibbon.ComboBox;
			if ((null != comboBoxObj) && (null != _inlineEditControl))
			{
				// Primarily for debug/qa, non-functional
				_lastCommandHandled = mi.MenuCmd;

				switch (mi.MenuCmd)
				{
					case "FontSize":
						{
							FontHandler.SelectedItemChangedFontSize(comboBoxObj, this);
							handled = true;
							break;
						}
				}
			}

			return handled;
		}

		public bool SelectionBold
		{
			get
			{
				return GetFontStyleIsSet(_inlineEditControl, FontStyle.Bold);
			}
			set
			{
				// Setting a value equal to the current state does nothing, which avoids rebuilding
				// fonts for no change.
				if (value != SelectionBold)
				{
					ChangeFontStyle(FontStyle.Bold, value);
				}
			}
		}

		public bool SelectionItalic
		{
			get
			{
				return GetFontStyleIsSet(_inlineEditControl, FontStyle.Italic);
			}
			set
			{
				if (value != SelectionItalic)
				{
					ChangeFontStyle(FontStyle.Italic, value);
				}
			}
		}

		public bool SelectionUnderlined
		{
			get
			{
				return GetFontStyleIsSet(_inlineEditControl, FontStyle.Underline);
			}
			set
			{
				if (value != SelectionUnderlined)
				{
					ChangeFontStyle(FontStyle.Underline, value);
				}
			}
		}

		/// <summary>
		/// Super and subscript operates by changing the character offset (up or down relative to baseline), with zero being baseline,
		/// and positive is superscript. Note this is a tri value and can not be reversed.
		/// </summary>
		public bool SelectionSuperscript
		{
			get
			{
				// A positive character offset means superscript and a negative one means
				// subscript. Zero is the baseline.
				return _inlineEditControl.SelectionCharOffset > 0;
			}
		}

		/// <summary>
		/// See superscript
		/// </summary>
		public bool SelectionSubscript
		{
			get
			{
				return _inlineEditControl.SelectionCharOffset < 0;
			}
		}
		
		public bool SelectionAlignLeft
		{
			get
			{
				return _inlineEditControl.SelectionAlignment == HorizontalAlignment.Left;
			}
			set
			{
				_inlineEditControl.SelectionAlignment = HorizontalAlignment.Left;
			}
		}
		
		public bool SelectionAlignCenter
		{
			get
			{
				return _inlineEditControl.SelectionAlignment == HorizontalAlignment.Center;
			}
			set
			{
				_inlineEditControl.SelectionAlignment = HorizontalAlignment.Center;
			}
		}
		
		public bool SelectionAlignRight
		{
			get
			{
				return _inlineEditControl.SelectionAlignment == HorizontalAlignment.Right;
			}
			set
			{
				_inlineEditControl.SelectionAlignment = HorizontalAlignment.Right;
			}
		}

		/// <summary>
		/// Test to see if the style is set
		/// </summary>
		/// <param name="richTextBox"></param>
		/// <param name="fontStyleToTest"></param>
		/// <returns></returns>
		private bool GetFontStyleIsSet(RichTextBox richTextBox, FontStyle fontStyleToTest)
		{
			// A mixed selection has a null SelectionFont and counts as not set. Toggling bold on
			// mixed text therefore makes it all bold.
			var isBold = false;
			if (null != richTextBox.SelectionFont)
			{
				isBold = (richTextBox.SelectionFont.Style & fontStyleToTest) == fontStyleToTest;
			}
			return isBold;
		}

		/// <summary>
		/// Apply or remove a bit to change the class font style.
		/// </summary>
		/// <param name="style"></param>
		/// <param name="setStyle"></param>
		/// <remarks>
		/// With a zero-length selection this works on the word at the insertion point.</remarks>
		private void ChangeFontStyle(FontStyle style, bool setStyle)
		{
			// Only single style flags are accepted. Regular (zero) and combined flags throw.
			switch (style)
			{
				case FontStyle.Bold:
				case FontStyle.Italic:
				case FontStyle.Strikeout:
				case FontStyle.Underline:
					break;
				default:
					throw new InvalidProgramException(String.Format(Resources.RichTextFailure, "Invalid style parameter to ChangeFontStyle"));
			}

			// A single character can be styled directly. Longer selections go through the working
			// control one character at a time, so each character keeps its own family and size.
			// RichTextBox reports a null SelectionFont when a selection mixes fonts.
			var selectionLength = _inlineEditControl.SelectionLength;
			var selectionStart = _inlineEditControl.SelectionStart;

			if (0 == selectionLength)
			{
				// Zero-length selection, select the whole word
				var wordStart = GetSelectedWord(selectionStart);
				if (wordStart >= 0)
				{
					// An empty word, for example a caret between punctuation, changes only the
					// typing font at the caret.
					if (WorkingControl.SelectionLength > 0)
					{
						ChangeFontStyleWorkingControl(style, setStyle);
						ReplaceWordSelectionWithLocal(wordStart, selectionStart);
					}
					else
					{
						_inlineEditControl.SelectionFont = MakeFontWithStyle(_inlineEditControl.SelectionFont, style, setStyle);
					}
				}
			}
			else
			{
				// Selection is at least one character
				if ((1 == selectionLength) && (null != _inlineEditControl.SelectionFont))
				{
					_inlineEditControl.SelectionFont = MakeFontWithStyle(_inlineEditControl.SelectionFont, style, setStyle);
				}
				else
				{
					ChangeFontStyleSelection(style, setStyle, selectionLength, selectionStart);
				}
			}

			CheckHeight();
		}

		public void ChangeFontStyleWorkingControl(FontStyle style, bool setStyle)
		{
			var workingControl = WorkingControl;
			for (var i = 0; i < workingControl.TextLength; ++i)
			{
				workingControl.Select(i, 1);
				workingControl.SelectionFont = MakeFontWithStyle(workingControl.SelectionFont, style, setStyle);
			}
		}

		public Font MakeFontWithStyle(Font font, FontStyle style, bool setStyle)
		{
			// The input font is returned unchanged when it is null, when the family lacks the
			// requested style, or when removing the style would leave a combination the family
			// does not offer.
			if (null != font)
			{
				if (font.FontFamily.IsStyleAvailable(style))
				{
					if (setStyle)
					{
						return new Font(font, font.Style | style);
					}
					if (font.FontFamily.IsStyleAvailable(font.Style & ~style))
					{
						return new Font(font, font.Style & ~style);
					}
				}
			}
			return font;
		}

		/// <summary>
		/// Get the first font from a rich text box string.
		/// </summary>
		/// <returns></returns>
		public Font GetFirstFont()
		{
			// This replaces the working control's contents with the whole inline text and reads
			// the font at position 0.
			WorkingControl.Rtf = _inlineEditControl.Rtf;
			WorkingControl.Select(0, 0);
			return WorkingControl.SelectionFont;
		}

		public void SetFirstFont()
		{
		}

		/// <summary>
		/// Change the font style of the text selection.  Assume text selection is at least one character.
		/// </summary>
		/// <param name="style"></param>
		/// <param name="setStyle"></param>
		/// <param name="selectionLength"></param>
		/// <param name="selectionStart"></param>
		private void ChangeFontStyleSelection(FontStyle style, bool setStyle, int selectionLength, int selectionStart)
		{
			WorkingControl.Rtf = _inlineEditControl.SelectedRtf;

			ChangeFontStyleWorkingControl(style, setStyle);

			// Put the changed text back into the textbox
			ReplaceSelectionWithLocal(selectionStart, selectionLength);
		}

		/// <summary>
		/// Toggle superscript either on or off
		/// </summary>
		private void ToggleSuperscript()
		{
			var offset = 0;
			float fontSize;
			bool found;
			// There are three outcomes. All superscript removes it, all baseline applies it, and
			// all subscript converts it. A mixed selection is only reset to the baseline, so a
			// second press is needed to apply superscript.
			var allSame = CheckAllOffsetsSame(false, out offset, out fontSize, out found);
			if (allSame)
			{
				if (offset > 0)
				{
					// All superscript the same, remove
					RemoveSubOrSuperscript();
				}
				else
				{
					// Superscript is cell ascent, from bottom of code cell.
					if (offset == 0)
					{
						// None selected, set to superscript
						var currentFont = _inlineEditControl.SelectionFont;
						if (null != currentFont)
						{
							_inlineEditControl.SelectionCharOffset = GetSuperscriptCharOffset(currentFont);
							_inlineEditControl.SelectionFont = GetSuperscriptFont(currentFont);
						}
					}
					else
					{
						// Subscript, first remove subscript, then add superscript
						var currentFont = _inlineEditControl.SelectionFont;
						// Subscript text is already shrunk, so the normal size is recovered first.
						// Then the offset is measured and the shrunk font is built from it. Only
						// the intermediate normal-size font is disposed; the font that gets
						// assigned is a separate new instance.
						using (var nonSubscriptFont = GetNonSuperscriptFont(currentFont))
						{
							_inlineEditControl.SelectionCharOffset = GetSuperscriptCharOffset(nonSubscriptFont);
							_inlineEditControl.SelectionFont = GetSuperscriptFont(nonSubscriptFont);
						}
					}
				}
			}
			else
			{
				ClearAllOffsets();
			}

			_inlineEditControl.Focus();
		}

		/// <summary>
		/// Toggle subscript, either on or off.
		/// </summary>
		private void ToggleSubscript()
		{
			var offset = 0;
			float fontSize;
			bool found;
			var allSame = CheckAllOffsetsSame(true, out offset, out fontSize, out found);
			if (allSame)
			{
				if (offset < 0)
				{
					// All subscript the same, remove
					RemoveSubOrSuperscript();
				}
				else
				{
					if (offset == 0)
					{
						// None selected, set to subscript
						var currentFont = _inlineEditControl.SelectionFont;
						// The offset is taken from the size before shrinking. For a 16 pt font it
						// is -(round(1.6)) = -2.
						if (null != currentFont)
						{
							_inlineEditControl.SelectionCharOffset = GetSubscriptCharOffset(currentFont.Size);
							// Subscript uses the same reduced height as superscript. A 16 pt font
							// becomes round(16 * 0.625) = 10 pt.
							_inlineEditControl.SelectionFont = GetSuperscriptFont(currentFont);
						}
					}
					else
					{
						// Superscript, first remove superscript, then add subscript
						var currentFont = _inlineEditControl.SelectionFont;
						using (var nonSubscriptFont = GetNonSuperscriptFont(currentFont))
						{
							_inlineEditControl.SelectionCharOffset = GetSubscriptCharOffset(nonSubscriptFont.Size);
							_inlineEditControl.SelectionFont = GetSuperscriptFont(nonSubscriptFont);
						}
					}
				}
			}
			else
			{
				ClearAllOffsets();
			}

			_inlineEditControl.Focus();
		}

		/// <summary>
		/// Check the offsets in the selection, if all are zero, or all offsets are less than zero for subscript (greater than zero for superscript), then consider this ok
		/// </summary>
		/// <param name="isSubScript">True to look for sub-script, false to look for super-script</param>
		/// <param name="offset">The character offset</param>
		/// <param name="fontSize"></param>
		/// <param name="requiredTypeFound"></param>
		/// <returns></returns>
		private bool CheckAllOffsetsSame(bool isSubScript, out int offset, out float fontSize, out bool requiredTypeFound)
		{
			// Zero is a good starting point
			offset = 0;
			fontSize = 0;
			// Each character is selected in turn to read its offset, and the caller's selection is
			// restored afterwards. On the first character whose offset differs from the first one,
			// the scan stops and returns false. The returned offset is always the first
			// character's offset.
			var ok = true;
			requiredTypeFound = false;
			if (_inlineEditControl.SelectionLength > 0)
			{
				// Remember the selection
				var selectionStart = _inlineEditControl.SelectionStart;
				var selectionLength = _inlineEditControl.SelectionLength;

				// Check each character and get the character offset
				for (var i = 0; i < selectionLength; ++i)
				{
					_inlineEditControl.Select(selectionStart + i, 1);
					var currentOffset = _inlineEditControl.SelectionCharOffset;
					if (0 == i)
					{
						offset = currentOffset;
						if (IsOffsetRequiredType(currentOffset, isSubScript))
						{
							fontSize = _inlineEditControl.SelectionFont.Size;
							requiredTypeFound = true;
						}
					}
					else
					{
						// Offsets don't match.  Both offsets need to be subscript or superscript, or 0 if
						// selecting a mix
						if (offset != _inlineEditControl.SelectionCharOffset)
						{
							if (IsOffsetRequiredType(currentOffset, isSubScript))
							{
								if (fontSize.IsZeroish())
								{
									fontSize = _inlineEditControl.SelectionFont.Size;
								}
								requiredTypeFound = true;
							}
							// fontSize is taken from the first character of the requested kind,
							// whether it is the first character or the one that breaks the run.
							ok = false;
							break;
						}
					}
				}

				if (!ok)
				{
					// Offsets don't match.  Determine the font size by looking at the insertion point
					// at the current selection start.
					if (_inlineEditControl.SelectionStart > 0)
					{
						_inlineEditControl.Select(_inlineEditControl.SelectionStart, 0);
						fontSize = _inlineEditControl.SelectionFont.Size;
					}
				}

				// Return the original selection (selection may have been changed to find out if all the same or not
				_inlineEditControl.SelectionStart = selectionStart;
				_inlineEditControl.SelectionLength = selectionLength;
			}
			else
			{
				// If selection is zero, use the insert position offset and font
				offset = _inlineEditControl.SelectionCharOffset;
				// With no selection, the caret's own offset and typing font decide the result.
				requiredTypeFound = IsOffsetRequiredType(offset, isSubScript);
				fontSize = _inlineEditControl.SelectionFont.Size;
			}

			return ok;
		}

		/// <summary>
		/// Clear the super or subscript offsets for the selection (either super or sub, doesn't matter which).
		/// </summary>
		private void ClearAllOffsets()
		{
			// Every character with a nonzero offset is put back on the baseline and enlarged by 1
			// / 0.625. A 10 pt superscript character goes back to 16 pt.
			if (_inlineEditControl.SelectionLength > 0)
			{
				// Remember the selection start and length
				var selectionStart = _inlineEditControl.SelectionStart;
				var selectionLength = _inlineEditControl.SelectionLength;

				// Check each character and get the character offset
				for (var i = 0; i < selectionLength; ++i)
				{
					_inlineEditControl.Select(selectionStart + i, 1);
					var currentOffset = _inlineEditControl.SelectionCharOffset;
					if (currentOffset != 0)
					{
						// Set to zero offset to clear subscript or superscript
						var currentFont = _inlineEditControl.SelectionFont;
						_inlineEditControl.SelectionCharOffset = 0;
						_inlineEditControl.SelectionFont = GetNonSuperscriptFont(currentFont);
					}
				}

				// Return the original selection (selection may have been changed to find out if all the same or not
				_inlineEditControl.SelectionStart = selectionStart;
				_inlineEditControl.SelectionLength = selectionLength;
			}
			else
			{
				// No selection, use the insert font and offset
				if (_inlineEditControl.SelectionCharOffset != 0)
				{
					// Set to zero offset to clear subscript or superscript
					var currentFont = _inlineEditControl.SelectionFont;
					_inlineEditControl.SelectionCharOffset = 0;
					_inlineEditControl.SelectionFont = GetNonSuperscriptFont(currentFont);
				}
			}
		}

		private bool IsOffsetRequiredType(int offset, bool isSubScript)
		{
			return (isSubScript && (offset < 0)) || (!isSubScript && (offset > 0));
		}

		/// <summary>
		/// Remove a super- or subscript.
		/// </summary>
		private void RemoveSubOrSuperscript()
		{
			var currentFont = _inlineEditControl.SelectionFont;
			if (null != currentFont)
			{
				_inlineEditControl.SelectionCharOffset = 0;
				_inlineEditControl.SelectionFont = GetNonSuperscriptFont(currentFont);
			}
		}

		/// <summary>
		/// Helper method that gets the contents of the working control starting at position 0 and the specified
		/// length in the selection and transfers it the the inline edit control at the starting point and length.
		/// </summary>
		/// <param name="selectionStart"></param>
		/// <param name="selectionLength"></param>
		private void ReplaceSelectionWithLocal(int selectionStart, int selectionLength)
		{
			// Get the modified Rtf, select the entire contents
			var workingControl = WorkingControl;
			// The working control holds only the formerly selected text, starting at 0. This
			// copies that many characters back over the current selection, which assumes
			// formatting did not change the character count.
			workingControl.Select(0, selectionLength);
			try
			{
				// Put the changed text back into the textbox
				_inlineEditControl.BeforeUpdate();
				_inlineEditControl.SelectedRtf = workingControl.SelectedRtf;
				// The same range is reselected so that a following command works on the same
				// characters.
				_inlineEditControl.Select(selectionStart, selectionLength);
			}
			finally
			{
				_inlineEditControl.AfterUpdate();
			}
		}

		/// <summary>
		/// Helper method that gets the contents of the working control starting at position 0 and the specified
		/// length in the selection and transfers it the the inline edit control at the starting point and length.
		/// </summary>
		/// <param name="wordStart">The start of the word</param>
		/// <param name="selectionStart">The selection start of the text</param>
		private void ReplaceWordSelectionWithLocal(int wordStart, int selectionStart)
		{
			// Get the modified Rtf, select the entire contents
			var workingControl = WorkingControl;
			// The working control holds only the edited word at this point, so all of its text is
			// the new word. Its RTF must be read before the next line reloads the full text and
			// overwrites it.
			workingControl.Select(0, workingControl.TextLength);
			var wordLength = workingControl.SelectionLength;
			var wordRtf = workingControl.SelectedRtf;
			// The full inline text is loaded, the word's range is overwritten with the changed
			// RTF, and the whole text is pushed back. The caret is then put back where it was,
			// with no selection.
			workingControl.Rtf = _inlineEditControl.Rtf;
			workingControl.Select(wordStart, wordLength);
			workingControl.SelectedRtf = wordRtf;

			try
			{
				// Put the changed text back into the textbox
				_inlineEditControl.BeforeUpdate();
				_inlineEditControl.Rtf = workingControl.Rtf;
				_inlineEditControl.Select(selectionStart, 0);
			}
			finally
			{
				_inlineEditControl.AfterUpdate();
			}
		}

		/// <summary>
		/// Change the font name.  Assumes that text is preselected so that when getting the rtfwriter string that the
		/// characters put into the control will affect the change.
		/// 
		/// keepSymbolFonts keeps symbol fonts as is for greek text.
		/// </summary>
		///<param name="fontFamily"></param>
		/// <param name="keepSymbolFonts"></param>
		public void ChangeFontName(FontFamily fontFamily, bool keepSymbolFonts)
		{
			var selectionLength = _inlineEditControl.SelectionLength;
			if (0 == selectionLength)
			{
				// Zero length selection, set the word at the selection start
				var selectionStart = _inlineEditControl.SelectionStart;

				// Select the word
				var wordStart = GetSelectedWord(selectionStart);
				if (wordStart >= 0)
				{
					// Replace the selection with a working copy
					var workingControl = WorkingControl;
					if (workingControl.SelectionLength > 0)
					{
						ChangeFontNameInSelection(fontFamily, workingControl.TextLength, keepSymbolFonts);
						ReplaceWordSelectionWithLocal(wordStart, selectionStart);
					}
					else
					{
						// The size is cut to whole points, so 10.5 becomes 10.
						var newFont = FontHandler.CreateFont(fontFamily, (int)_inlineEditControl.SelectionFont.Size,
															 _inlineEditControl.SelectionFont.Style);
						if (null != newFont)
						{
							_inlineEditControl.SelectionFont = newFont;
						}
					}
				}
			}
			else
			{
				// Selection is at least one character
				if ((1 == selectionLength) && (null != _inlineEditControl.SelectionFont))
				{
					var newFont = FontHandler.CreateFont(fontFamily, (int)_inlineEditControl.SelectionFont.Size,
														 _inlineEditControl.SelectionFont.Style);
					if (null != newFont)
					{
						_inlineEditControl.SelectionFont = newFont;
					}
				}
				else
				{
					// Get the modified Rtf, select the entire contents
					if (_inlineEditControl.SelectionLength > 0)
					{
						var selectionStart = _inlineEditControl.SelectionStart;
						WorkingControl.Rtf = _inlineEditControl.SelectedRtf;

						ChangeFontNameInSelection(fontFamily, selectionLength, keepSymbolFonts);

						// Put the changed text back into the textbox
						ReplaceSelectionWithLocal(selectionStart, selectionLength);
					}
				}
			}
			CheckHeight();
		}

        private void ChangeFontNameInSelection(FontFamily fontFamily, int selectionLength, bool keepSymbolFonts)
        {
            // Every character gets the new family and its size is cut to whole points, with one
            // exception. When the target family is not a symbol font and keepSymbolFonts is set,
            // characters already in a symbol font are left alone.
            var isSymbol = FontHandler.IsSymbolFont(fontFamily.Name);

            var workingControl = WorkingControl;
			for (var i = 0; i < selectionLength; ++i)
			{
				workingControl.Select(i, 1);
                var curFont = workingControl.SelectionFont;
                var isCurrentSymbol = false;
                if (curFont != null)
                {
                    isCurrentSymbol = FontHandler.IsSymbolFont(curFont.Name);
                }
                var shouldReplace = true;
                if (isSymbol == false)
                {
                    if (isCurrentSymbol)
                    {
                        shouldReplace = !keepSymbolFonts;
                    }
                }
                if (shouldReplace)
                {
                    var newFont = FontHandler.CreateFont(fontFamily, (int)workingControl.SelectionFont.Size, workingControl.SelectionFont.Style);
                    if (null != newFont)
                    {
                        workingControl.SelectionFont = newFont;
                    }
                }
			}
		}

		/// <summary>
		/// Select the word containing the selection point.  A word is defined as being
		/// two selection points (beginning and end of the word) and a non-zero string of
		/// letters and digits.  While this is OK for the Latin alphabet, if the Greek letters
		/// need to be supported, this will need to change to reflect the need of those letters.
		/// Worry for another day.  Punctuation is not included in the selection.
		/// </summary>
		/// <param name="selectionStart"></param>
		/// <returns></returns>
		private int GetSelectedWord(int selectionStart)
		{
			// Split the text into lines, if no lines in text, return false, else get the string
			// the selection is in and start and end in the string
			var lines = _inlineEditControl.Lines;
			// Returns the start of the word around the caret, or -1 if the caret is past every
			// line. Empty text has no lines, so it also gives -1. As a side effect, the working
			// control is left holding only the word's RTF. Callers read its SelectionLength
			// afterwards to decide whether a word was found.
			var stringIndex = -1;
			var stringStart = 0;
			for (var i = 0; i < lines.Length; ++i)
			{
				if (selectionStart - stringStart <= lines[i].Length)
				{
					stringIndex = i;
					break;
				}

				// Add one for the carriage return
				stringStart += lines[i].Length + 1;
			}

			if (stringIndex >= 0)
			{
				// selectionStart - stringStart is the start in the string, might be at the EOL
				// Start and stop are relative to the string, not to the text
				var start = selectionStart;
				var stop = selectionStart;

				// Only letters and digits extend a word. Punctuation, spaces and symbols stop it,
				// so in "x2+y" a caret at 1 gives the word "x2" starting at 0. A caret between two
				// non-letters gives an empty word.
				while (start > stringStart)
				{
					if (Char.IsLetterOrDigit(lines[stringIndex][start - stringStart - 1]))
					{
						--start;
					}
					else
					{
						break;
					}
				}
				while (stop < (stringStart + lines[stringIndex].Length))
				{
					if (Char.IsLetterOrDigit(lines[stringIndex][stop - stringStart]))
					{
						++stop;
					}
					else
					{
						break;
					}
				}

				// Select the string relative to the text, get the rtf, copy it into the working control
				// and remove the rtf tags so we can work on a plain string
				var workingControl = WorkingControl;
				workingControl.Rtf = _inlineEditControl.Rtf;
				workingControl.SelectionStart = start;
				workingControl.SelectionLength = stop - start;
				// The working control is cut down to just the word's RTF, so later per-character
				// loops run from index 0 over the word only.
				workingControl.Rtf = workingControl.SelectedRtf;
				return start;
			}
			return -1;
		}

		/// <summary>
		/// Get the selection font size, we assume typical usage in which the selection 
		/// and insertion point attributes are the same.
		/// </summary>
		/// <returns></returns>
		private int GetSelectionFontSize()
		{
			// Returns 0 when the selection mixes fonts. A super- or subscript selection reports
			// its normal size, so larger and smaller steps start from the base size. Fractions are
			// dropped, so 10.5 becomes 10.
			var selectionFontSize = 0;
			if (null != _inlineEditControl.SelectionFont)
			{
				selectionFontSize = (int)_inlineEditControl.SelectionFont.Size;
				if (_inlineEditControl.SelectionCharOffset != 0)
				{
					using (var nonSuperscriptFont = GetNonSuperscriptFont(_inlineEditControl.SelectionFont))
					{
						selectionFontSize = (int)Math.Round(nonSuperscriptFont.SizeInPoints);
					}
				}
			}
			return selectionFontSize;

		}

		/// <summary>
		/// Change the font size in the selection.  Assumes that text is preselected so that when getting the rtfwriter string --
		/// that the characters put into the control will affect the change.
		/// </summary>
		/// <param name="fontSize"></param>
		private void ChangeFontSize(int fontSize)
		{
			var workingControl = WorkingControl;
			// A nonempty selection is resized through the working control. An empty one resizes
			// the word at the caret, the same way style and font name changes do.
			if (_inlineEditControl.SelectionLength > 0)
			{
				// Get the modified Rtf, select the entire contents
				var selectionLength = _inlineEditControl.SelectionLength;
				var selectionStart = _inlineEditControl.SelectionStart;
				workingControl.Rtf = _inlineEditControl.SelectedRtf;

				ChangeFontSizeInWorkingControl(fontSize, selectionLength);

				// Put the changed text back into the textbox
				ReplaceSelectionWithLocal(selectionStart, selectionLength);
			}
			else
			{
				// Zero length selection, set the word at the selection start
				var selectionStart = _inlineEditControl.SelectionStart;
				var wordStart = GetSelectedWord(selectionStart);
				if (wordStart >= 0)
				{
					if (workingControl.SelectionLength > 0)
					{
						ChangeFontSizeInWorkingControl(fontSize, workingControl.TextLength);
						ReplaceWordSelectionWithLocal(wordStart, selectionStart);
					}
					else
					{
						// No word is at the caret, so only the typing font changes.
						_inlineEditControl.SelectionFont = new Font(_inlineEditControl.SelectionFont.FontFamily.Name, fontSize,
															 _inlineEditControl.SelectionFont.Style);
					}
				}
			}
			CheckHeight();
		}

		/// <summary>
		/// Change the font size in the rtf working control
		/// </summary>
		/// <param name="fontSize"></param>
		/// <param name="selectionLength"></param>
		private void ChangeFontSizeInWorkingControl(int fontSize, int selectionLength)
		{
			var workingControl = WorkingControl;
			if (selectionLength == 0)
			{
				workingControl.SelectionFont = new Font(workingControl.SelectionFont.FontFamily.Name, fontSize,
				                                        workingControl.SelectionFont.Style);

			}
			else
			{
				// Get the modified Rtf, select the entire contents
				for (var i = 0; i < selectionLength; ++i)
				{
					workingControl.Select(i, 1);
					// Super- and subscript characters are skipped, so they keep their reduced size
					// when the surrounding text is resized.
					if (workingControl.SelectionCharOffset != 0)
					{
						// Superscript and subscript characters keep their size.
					}
					else
					{
						workingControl.SelectionFont = new Font(workingControl.SelectionFont.FontFamily.Name, fontSize,
						                                        workingControl.SelectionFont.Style);
					}
				}
			}
		}

		/// <summary>
		/// Increase font size on the selected text
		/// </summary>
		private void IncreaseFontSize()
		{
			var fontSize = GetSelectionFontSize();
			var newFontSize = FontHandler.IncreaseFontSize(fontSize);
			ChangeFontSize(newFontSize);
		}

		/// <summary>
		/// Decrease font size on the selected text
		/// </summary>
		private void DecreaseFontSize()
		{
			var fontSize = GetSelectionFontSize();
			var newFontSize = FontHandler.DecreaseFontSize(fontSize);
			ChangeFontSize(newFontSize);
		}

		/// <summary>
		/// Tweak member that tints the button bitmap with the text color
		/// </summary>
		/// <param name="mi"></param>
		/// <param name="textColor"></param>
		public void TweakTextColor(MenuItemWrapper mi, Color textColor)
		{
			var buttonObj = mi.ContainedClass as Divelements.SandRibbon.Button;
			if (null != buttonObj)
			{
				var bitmap = GetColorButtonBitmap(textColor, buttonObj.Image as Bitmap);
				if (null != bitmap)
				{
					buttonObj.Image = bitmap;
					buttonObj.InvalidateDrawing();
				}
			}
			else
			{
				// Toolbar items need an existing image to tint.
				var toolStripObj = mi.ContainedClass as ToolStripItem;
				if ((null != toolStripObj) && (null != toolStripObj.Image))
				{
					var bitmap = GetColorButtonBitmap(textColor, toolStripObj.Image as Bitmap);
					if (null != bitmap)
					{
						toolStripObj.Image = bitmap;
					}
				}
			}
		}

		private Bitmap GetColorButtonBitmap(Color color, Bitmap image)
		{
			// The coloured bitmap is shared through RibbonBitmaps and built from the first button
			// image seen. Later buttons reuse it.
			if (null == RibbonBitmaps.BitmapTextColor)
			{
				RibbonBitmaps.BitmapTextColor = new ColorButtonBitmap(image, false);
			}

			// Null means the button keeps its current image.
			return RibbonBitmaps.BitmapTextColor.SetCurrentColor(color) ? RibbonBitmaps.BitmapTextColor.Bitmap : null;
		}

		/// <summary>
		/// Tweak the text color button
		/// </summary>
		/// <param name="mi"></param>
		private void TweakTextColor(MenuItemWrapper mi)
		{
			var textColor = GetTextColor();
			TweakTextColor(mi, textColor);
		}

		/// <summary>
		/// Tweak method used by color pickers
		/// </summary>
		/// <param name="mi"></param>
		/// <param name="mainGraph"></param>
		private void TweakTextColorPicker(MenuItemWrapper mi, MainGraph mainGraph)
		{
			var color = GetTextColor();
			mainGraph.ColorHandler.TweakStandardColors(mi, color, true, false);
		}

		/// <summary>
		/// Get the text color from the object, or a default color
		/// </summary>
		/// <returns></returns>
		private Color GetTextColor()
		{
			return (null != _inlineEditControl) ? _inlineEditControl.SelectionColor : Color.Black;
		}

		/// <summary>
		/// Tweak the background color button
		/// </summary>
		/// <param name="mi"></param>
		public void TweakBackgroundColor(MenuItemWrapper mi)
		{
			var backgroundColor = (null != _inlineEditControl) ? _inlineEditControl.BackColor : Color.White;
			TweakBackgroundColor(mi, backgroundColor);
		}

		///<summary>
		/// Helper method to set the background color of the button.
		///</summary>
		///<param name="mi"></param>
		///<param name="backgroundColor"></param>
		public void TweakBackgroundColor(MenuItemWrapper mi, Color backgroundColor)
		{
			// Set menu to enabled
			mi.Enabled = true;

			// Make sure this is a button, embedded ToolStrip won't have the same bitmap system.
			var buttonObj = mi.ContainedClass as Divelements.SandRibbon.Button;
			// Only ribbon buttons are tinted. Other containers just get enabled.
			if (null != buttonObj)
			{
				if (null == RibbonBitmaps.BitmapBackgroundColor)
				{
					RibbonBitmaps.BitmapBackgroundColor = new ColorButtonBitmap(buttonObj.Image as Bitmap, false);
				}

				if (RibbonBitmaps.BitmapBackgroundColor.SetCurrentColor(backgroundColor))
				{
					buttonObj.Image = RibbonBitmaps.BitmapBackgroundColor.Bitmap;
					buttonObj.InvalidateDrawing();
				}
			}
		}

		/// <summary>
		/// Tweak a color picker
		/// </summary>
		/// <param name="mi"></param>
		/// <param name="mainGraph"></param>
		public void TweakBackgroundColorPicker(MenuItemWrapper mi, MainGraph mainGraph)
		{
			var color = (null != _inlineEditControl) ? _inlineEditControl.BackColor : Color.White;
			mainGraph.ColorHandler.TweakStandardColors(mi, color, true, true);
		}

		public void ChangeBackgroundColor(Color color)
		{
			if (null != _inlineEditControl)
			{
				// With no selection, the whole text and the control's back colour change. The
				// caret position is kept.
				if (_inlineEditControl.SelectionLength == 0)
				{
                    var selectionStart = _inlineEditControl.SelectionStart;
					var selectionLength = _inlineEditControl.SelectionLength;
					var changedText = ChangeBackgroundColor(_inlineEditControl.Rtf, color);
					try
					{
						_inlineEditControl.BeforeUpdate();
						_inlineEditControl.Rtf = changedText;
						_inlineEditControl.BackColor = color;
						_inlineEditControl.Select(selectionStart, selectionLength);
					}
					finally
					{
						_inlineEditControl.AfterUpdate();
					}
				}
				else
				{
					// With a selection, only the selected characters get the highlight colour.
					_inlineEditControl.SelectionBackColor = color;
				}
			}
		}

		/// <summary>
		/// Change the background color of a rich text formatted string.  The string rtf is put into the working control,
		/// each character is modified and then the rtf is put back into the output string.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="color"></param>
		/// <returns></returns>
		public string ChangeBackgroundColor(string text, Color color)
		{
			// Null or empty text is returned as is. Otherwise the text goes through the calling
			// thread's working control and comes back as new RTF.
			if (!String.IsNullOrEmpty(text))
			{
				var workingControl = WorkingControl;
				workingControl.Rtf = text;
				for (var i = 0; i < workingControl.TextLength; ++i)
				{
					workingControl.Select(i, 1);
					workingControl.SelectionBackColor = color;
				}
				text = workingControl.Rtf;
			}
			return text;
		}

		/// <summary>
		/// Change the text color of a rich text formatted string.  
		/// </summary>
		/// <param name="text"></param>
		/// <param name="color"></param>
		/// <returns></returns>
		public string ChangeTextColor(string text, Color color)
		{
			if (!String.IsNullOrEmpty(text))
			{
				var workingControl = WorkingControl;
				workingControl.Rtf = text;
				for (var i = 0; i < workingControl.TextLength; ++i)
				{
					workingControl.Select(i, 1);
					workingControl.ForeColor = color;
				}
				text = workingControl.Rtf;
			}
			return text;
		}

		/// <summary>
		/// Change the text color when a color picker is selected a specified color ("OK" clicked on color picker).
		/// </summary>
		/// <param name="color"></param>
		private void ChangeTextColor(Color color)
		{
			// With no selection, the word at the caret is coloured. With an empty word, only the
			// typing colour at the caret changes.
			if (0 == _inlineEditControl.SelectionLength)
			{
				var selectionStart = _inlineEditControl.SelectionStart;

				// Select the word
				var wordStart = GetSelectedWord(selectionStart);
				if (wordStart >= 0)
				{
					// Replace the selection with a working copy
					var workingControl = WorkingControl;
					if (workingControl.SelectionLength > 0)
					{
						ChangeTextColorWorkingControl(color);
						ReplaceWordSelectionWithLocal(wordStart, selectionStart);
					}
					else
					{
						// No selection at all, just change the color attribute 
						_inlineEditControl.SelectionColor = color;
					}
				}
			}
			else
			{
				_inlineEditControl.SelectionColor = color;
			}
		}

		private void ChangeTextColorWorkingControl(Color color)
		{
			var workingControl = WorkingControl;
			for (var i = 0; i < workingControl.TextLength; ++i)
			{
				workingControl.Select(i, 1);
				workingControl.SelectionColor = color;
			}
		}

		/// <summary>
		/// Check the height of the text to see if the inline edit area needs to be extended
		/// </summary>
		private void CheckHeight()
		{
			// The measurement uses the working control so the inline box's own content and
			// selection are not disturbed. It is given the inline box's current size, so the used
			// height can be compared with that size.
			var workingControl = WorkingControl;
			workingControl.Rtf = _inlineEditControl.Rtf;
			workingControl.Size = _inlineEditControl.Size;

			// This gets the size that is actually used
			using (var graphics = _inlineEditControl.CreateGraphics())
			{
				var rectangle = new Rectangle(workingControl.Location, workingControl.Size);
				var usedTextSize = workingControl.MeasureText(graphics, rectangle, rectangle,
				                                                     RectangleUnits.DeviceUnits);
				// This only ever grows the edit area. If the box is 100 by 20 and the text needs
				// 34, the new size is 100 by 34. Shorter text never shrinks it.
				if (usedTextSize.Height > rectangle.Height)
				{
					_inlineEditControl.OnTextHeightChanged(new Size(rectangle.Width, usedTextSize.Height));
				}
			}
		}

		/// <summary>
		/// For the current thread, find the associated control, if any
		/// </summary>
		/// <param name="controls"></param>
		/// <returns></returns>
		private static RichTextBox FindControl(IEnumerable<ControlForThread> controls)
		{
			RichTextBox control = null;
			var managedThreadId = Thread.CurrentThread.ManagedThreadId;
			foreach (var controlForThread in controls)
			{
				if (controlForThread.ThreadId == managedThreadId)
				{
					control = controlForThread.Control;
					break;
				}
			}
			return control;
		}

		/// <summary>
		/// Add a control to the list of controls, dispose of a control for this thread if it exists (thus only one control per thread).
		/// </summary>
		/// <param name="control"></param>
		/// <param name="list"></param>
		private void AddControl(RichTextBox control, List<ControlForThread> list)
		{
			// Any existing entry for this thread is disposed first, which keeps at most one helper
			// per thread in each list.
			DisposeControlForThread(list);
			list.Add(new ControlForThread(Thread.CurrentThread.ManagedThreadId, control));
		}

		/// <summary>
		/// Dispose of a control for this thread, there should only be one, all controls in the collection have been disposed of
		/// and will not show up in a linked thread (if any)
		/// </summary>
		/// <param name="list"></param>
		private void DisposeControlForThread(List<ControlForThread> list)
		{
			var managedThreadId = Thread.CurrentThread.ManagedThreadId;

			// Go backwards through the list so we can remove as we go
			for (var i = list.Count - 1; i >= 0; --i)
			{
				var controlForThread = list[i];
				if (controlForThread.ThreadId == managedThreadId)
				{
					var control = controlForThread.Control;
					// The entry is removed before Dispose, so the list never holds a control that
					// has already been disposed.
					list.RemoveAt(i);
					control.Dispose();
				}
			}
		}

		/// <summary>
		/// Dispose of all controls in the list, clear the list
		/// </summary>
		/// <param name="list"></param>
		private static void DisposeControls(List<ControlForThread> list)
		{
			// This empties the list regardless of which thread created each control.
			while (list.Count > 0)
			{
				var control = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				control.Control.Dispose();
			}
		} 

		/// <summary>
		/// Initialize a working control
		/// </summary>
		/// <param name="workingControl"></param>
		private static void InitializeControl(RichTextBox workingControl)
		{
			workingControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
			workingControl.Visible = false;
			// The helper box is hidden and very large, with word wrap off, so wrapping and
			// clipping do not change how text is laid out while it is edited there.
			workingControl.Size = new Size(Int16.MaxValue, Int16.MaxValue);
			workingControl.ShortcutsEnabled = false;
			workingControl.DetectUrls = false;
			workingControl.WordWrap = false;
			workingControl.ScrollBars = RichTextBoxScrollBars.None;
		}

		/// <summary>
		/// Given a font, return the offset in points of the superscript.  This is based on the data from
		/// the font family.
		/// </summary>
		/// <param name="font"></param>
		/// <returns></returns>
		private int GetSuperscriptCharOffset(Font font)
		{
			// The offset is 40% of the font's pixel cell ascent, rounded. A 15 px ascent gives 6.
			return (int)Math.Round(GetCellAscent(font) * SuperscriptOffsetFactor);
		}

		/// <summary>
		/// Given a font, return a superscript version of the font (based on the font metrics accessible with
		/// the font family.
		/// </summary>
		/// <param name="font"></param>
		/// <returns></returns>
		private static Font GetSuperscriptFont(Font font)
		{
			// The size is rounded to a whole point. For example, 16 * 0.625 = 10.
			return new Font(font.Name, (int)Math.Round(font.Size * SuperscriptFontHeightFactor),
							font.Style);
		}

		/// <summary>
		/// Given a superscript or subscript font, return the normal-sized version of the font.
		/// </summary>
		/// <param name="font"></param>
		/// <returns></returns>
		private static Font GetNonSuperscriptFont(Font font)
		{
			// This is the inverse of the superscript size. For example, 10 / 0.625 = 16. Sizes
			// that do not divide evenly are rounded, so they may not return exactly to their
			// starting size.
			return new Font(font.Name, (int)Math.Round(font.Size / SuperscriptFontHeightFactor),
							font.Style);
		}

		/// <summary>
		/// Given a font size, return the (negative) character offset of the subscript.
		/// </summary>
		/// <param name="fontSize"></param>
		/// <returns></returns>
		private static int GetSubscriptCharOffset(float fontSize)
		{
			return -(int)Math.Round(fontSize * SubscriptOffsetFactor);
		}

		/// <summary>
		/// Helper function to get cell ascent.  This determines how tall the character positon in a space is.
		/// </summary>
		/// <param name="font"></param>
		/// <returns></returns>
		private float GetCellAscent(Font font)
		{
			using(Graphics graphics = _inlineEditControl.CreateGraphics())
			{
				// Design-unit ascent is scaled by pixel line height over design-unit line spacing.
				// An ascent of 1800 units, spacing of 2400 units and a 20 px height give 15 px.
				return font.FontFamily.GetCellAscent(font.Style)*font.GetHeight(graphics)/font.FontFamily.GetLineSpacing(font.Style);
			}
		}

		public string FontName
		{
			get
			{
				// A cached name wins. Otherwise the selection font is used, or the control font
				// when a caret or single character has none. A mixed multi-character selection
				// gives an empty string.
				if (null != CachedInlineEditFontName)
				{
					return CachedInlineEditFontName;
				}

				Font selectionFont = null;
				if (_inlineEditControl.SelectionFont != null)
				{
					selectionFont = _inlineEditControl.SelectionFont;
				}
				else if (_inlineEditControl.SelectionLength <= 1)
				{
					selectionFont = _inlineEditControl.Font;
				}

				return null != selectionFont ? selectionFont.Name : String.Empty;
			}
		}

		public int FontSize
		{
			get
			{
				// A cached combo value wins over the live selection until StartInlineEdit clears
				// it.
				return CachedInlineEditFontSize > -1 ? (int)CachedInlineEditFontSize : GetSelectionFontSize();
			}
			set
			{
				ChangeFontSize(value);
			}
		}

		public bool InitializingFontComboBox { get; set; }
	}
}
