using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.Utils
{
	public class WinFileNameSafeTextBox : TextBox
	{
		/// <summary>
		/// Regex character class of &lt;, &gt;, :, ", backslash, /, | , ? and *; other characters
		/// such as control characters are kept.
		/// </summary>
		private readonly string invalidChars = "[<>:\"\\\\/|?*]";
		private bool _textInitialized = false;

		public WinFileNameSafeTextBox()
		{
			this.TextChanged += OnTextChanged;
		}

		private void OnTextChanged(object sender, EventArgs e)
		{
			if(_textInitialized || Focused)
			{
				var sanitizedText = Regex.Replace(Text, invalidChars, string.Empty);
				if (sanitizedText != Text)
				{
					Text = sanitizedText;
				}
			}

			// The first TextChanged is let through unsanitized unless the user is editing the box, so whatever text was set initially
			// is kept as is.
			_textInitialized = true;
		}
	}
}
