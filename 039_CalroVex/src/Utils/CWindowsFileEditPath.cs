using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalroVex.Utils
{
    /// <summary>
    /// Windows Forms text box for a file path or a file name template. Characters that are not
    /// allowed in a path are removed as they are typed; outside template mode the '&lt;' and
    /// '&gt;' brackets are removed too. In template mode &lt;...&gt; placeholders stay whole:
    /// Delete or Backspace inside one removes the whole placeholder, unmatched brackets are
    /// removed, and ':' is not allowed.
    /// </summary>
    public class CWindowsFileEditPath : TextBox
    {
        private bool _changingText;
        private Keys _lastKey = Keys.None;

        public bool TemplateBox { get; set; }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            _lastKey = e.KeyCode;
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            _lastKey = Keys.None;
            base.OnKeyUp(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            if (_changingText)
            {
                return;
            }

            int selectionStart = SelectionStart;
            string text = Text;
            bool endDeleted = false;

            if (!TemplateBox)
            {
                text = text.Replace("<", "").Replace(">", "");
            }
            else if (text.IndexOf('<') >= 0 || text.IndexOf('>') >= 0)
            {
                if (_lastKey == Keys.Delete && selectionStart <= text.Length)
                {
                    // Deleting inside a placeholder removes up to its closing '>'.
                    int posOpen = text.IndexOf('<', selectionStart);
                    int posClose = text.IndexOf('>', selectionStart);
                    if (posClose != -1 && (posOpen == -1 || posOpen > posClose))
                    {
                        text = text.Remove(selectionStart, posClose - selectionStart + 1);
                        endDeleted = true;
                    }
                }
                else if (_lastKey == Keys.Back && selectionStart != 0 && selectionStart <= text.Length)
                {
                    // Backspace inside a placeholder removes back to its '<'.
                    int posOpen = text.LastIndexOf('<', selectionStart - 1);
                    int posClose = text.LastIndexOf('>', selectionStart - 1);
                    if (posOpen != -1 && posClose < posOpen)
                    {
                        text = text.Remove(posOpen, selectionStart - posOpen);
                    }
                }
                else
                {
                    text = RemoveUnmatchedBrackets(text);
                }
            }

            text = text.Replace(",", "").Replace("[", "").Replace("]", "").Replace("'", "").Replace("/", "")
                .Replace(";", "").Replace("*", "").Replace("?", "").Replace("\"", "").Replace("|", "").Replace("..", "");
            if (TemplateBox)
            {
                text = text.Replace(":", "");
            }

            if (text != Text)
            {
                int removed = Text.Length - text.Length;
                _changingText = true;
                Text = text;
                _changingText = false;
                Select(Math.Max(0, Math.Min(selectionStart - (endDeleted ? 0 : removed), Text.Length)), 0);
            }
        }

        /// <summary>
        /// Removes a '&lt;' followed by another '&lt;' before its '&gt;', a '&gt;' with no open
        /// '&lt;', and a '&lt;' left open at the end.
        /// </summary>
        private static string RemoveUnmatchedBrackets(string text)
        {
            int open = -1;
            List<int> positions = new List<int>();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '<')
                {
                    if (open != -1)
                    {
                        positions.Add(open);
                    }
                    open = i;
                }
                else if (text[i] == '>')
                {
                    if (open == -1)
                    {
                        positions.Add(i);
                    }
                    open = -1;
                }
            }
            if (open != -1)
            {
                positions.Add(open);
            }

            positions.Sort();
            for (int i = 0; i < positions.Count; i++)
            {
                text = text.Remove(positions[i] - i, 1);
            }
            return text;
        }
    }
}
