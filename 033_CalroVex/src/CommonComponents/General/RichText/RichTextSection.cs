using System.Collections.Generic;
using System.Text;

namespace CalroVex.CommonComponents.General.RichText
{
    /// <summary>
    /// One brace group of rich text, split so that commands can be found and replaced while all
    /// other text is kept as written. ToString gives back the text the section was parsed from:
    /// TextBefore, then "{", TextAfter, the sub sections, "}" and TextAfterBrackets.
    /// TextBefore holds text ahead of the opening brace (only a top section parsed from text that
    /// does not start with a brace has any; text without braces is all TextBefore). TextAfter is
    /// the text after the opening brace up to the first sub section or the closing brace.
    /// TextAfterBrackets is the text after the closing brace up to the next brace of the parent
    /// (for a top section, the rest of the text).
    /// </summary>
    public class RichTextSection
    {
        private readonly List<RichTextSection> m_subSections = new List<RichTextSection>();
        private bool m_hasBrackets;
        private bool m_closed;

        public RichTextSection()
        {
            TextBefore = string.Empty;
            TextAfter = string.Empty;
            TextAfterBrackets = string.Empty;
        }

        public RichTextSection(string text)
            : this()
        {
            Parse(text, 0);
        }

        public string TextBefore { get; set; }

        public string TextAfter { get; set; }

        public string TextAfterBrackets { get; set; }

        public IList<RichTextSection> SubSections
        {
            get { return m_subSections; }
        }

        /// <summary>
        /// Parses text from startAt as a top section: the text before the first brace, the brace
        /// group and all text after it. Returns the position where parsing ended (the text length).
        /// </summary>
        public int Parse(string text, int startAt)
        {
            text = text ?? string.Empty;
            m_subSections.Clear();
            TextAfter = string.Empty;
            TextAfterBrackets = string.Empty;
            m_hasBrackets = false;
            m_closed = false;

            int position = startAt;
            TextBefore = ReadText(text, ref position, false);
            if (position < text.Length)
            {
                position = ParseGroup(text, position);
                TextAfterBrackets = text.Substring(position);
                position = text.Length;
            }

            return position;
        }

        /// <summary>
        /// The first section (this one or one below it, depth first) whose TextBefore or TextAfter
        /// holds the command (the command word without the backslash), or null.
        /// </summary>
        public RichTextSection Find(string command)
        {
            if (IndexOfCommand(TextBefore, command) >= 0 || IndexOfCommand(TextAfter, command) >= 0)
            {
                return this;
            }

            foreach (RichTextSection subSection in m_subSections)
            {
                RichTextSection found = subSection.Find(command);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces the content of this section (its brace group) with that of another section; the
        /// text around this section stays.
        /// </summary>
        public void Set(RichTextSection other)
        {
            if (other == null || ReferenceEquals(other, this))
            {
                return;
            }

            m_hasBrackets = other.m_hasBrackets;
            m_closed = other.m_closed;
            TextAfter = other.TextAfter;
            if (!other.m_hasBrackets)
            {
                TextBefore = other.TextBefore;
            }

            m_subSections.Clear();
            m_subSections.AddRange(other.m_subSections);
        }

        /// <summary>
        /// TextBefore without the first occurrence of the command (backslash and command word).
        /// </summary>
        public string GetTextBeforeExcludingCommand(string command)
        {
            return RemoveCommand(TextBefore, command);
        }

        /// <summary>
        /// TextAfter without the first occurrence of the command (backslash and command word).
        /// </summary>
        public string GetTextAfterExcludingCommand(string command)
        {
            return RemoveCommand(TextAfter, command);
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            Write(builder);
            return builder.ToString();
        }

        private void Write(StringBuilder builder)
        {
            builder.Append(TextBefore);
            if (m_hasBrackets)
            {
                builder.Append('{');
                builder.Append(TextAfter);
                foreach (RichTextSection subSection in m_subSections)
                {
                    subSection.Write(builder);
                }

                if (m_closed)
                {
                    builder.Append('}');
                }
            }

            builder.Append(TextAfterBrackets);
        }

        // position is at an opening brace; returns the position after the matching closing brace
        // (or the text length when the group is not closed).
        private int ParseGroup(string text, int position)
        {
            m_hasBrackets = true;
            position++;
            TextAfter = ReadText(text, ref position, true);
            while (position < text.Length)
            {
                if (text[position] == '}')
                {
                    m_closed = true;
                    return position + 1;
                }

                RichTextSection subSection = new RichTextSection();
                position = subSection.ParseGroup(text, position);
                subSection.TextAfterBrackets = ReadText(text, ref position, true);
                m_subSections.Add(subSection);
            }

            return position;
        }

        // Reads up to the next unescaped opening brace (and closing brace when stopAtClose).
        private static string ReadText(string text, ref int position, bool stopAtClose)
        {
            int start = position;
            while (position < text.Length)
            {
                char c = text[position];
                if (c == '\\' && position + 1 < text.Length)
                {
                    position += 2;
                    continue;
                }

                if (c == '{' || (stopAtClose && c == '}'))
                {
                    break;
                }

                position++;
            }

            return text.Substring(start, position - start);
        }

        private static int IndexOfCommand(string text, string command)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(command))
            {
                return -1;
            }

            string marker = "\\" + command;
            int index = text.IndexOf(marker, System.StringComparison.Ordinal);
            while (index >= 0)
            {
                int end = index + marker.Length;
                bool escaped = index > 0 && text[index - 1] == '\\' && (index < 2 || text[index - 2] != '\\');
                if (!escaped && (end >= text.Length || !char.IsLetterOrDigit(text[end])))
                {
                    return index;
                }

                index = text.IndexOf(marker, index + 1, System.StringComparison.Ordinal);
            }

            return -1;
        }

        private static string RemoveCommand(string text, string command)
        {
            int index = IndexOfCommand(text, command);
            if (index < 0)
            {
                return text ?? string.Empty;
            }

            return text.Remove(index, command.Length + 1);
        }
    }
}
