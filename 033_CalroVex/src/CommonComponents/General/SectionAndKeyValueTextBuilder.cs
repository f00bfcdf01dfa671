/*
 * Builds INI-style text: a section header line or a key-value line, each ending in CRLF, with the
 * marker characters supplied by the caller. Characters that would break the line structure are
 * removed first, so a key such as "a=b" with '=' as the separator is written as "ab".
 */
using System;

namespace CalroVex.CommonComponents.General
{
    public static class SectionAndKeyValueTextBuilder
    {
        public static string GetSection(string text, SectionAndKeyValueTextBuilderParameters parameters)
        {
            // For example, with '[' , ']' and '=' the text "a]b" becomes "[ab]\r\n".
            text = CleanText(text, c => c != parameters.OpenSectionMarker && c != parameters.CloseSectionMarker && c != parameters.KeyValueSeparator && c != '\r' && c != '\n');

            return parameters.OpenSectionMarker + text + parameters.CloseSectionMarker + "\r\n";
        }

        public static string GetKeyValue(string key, string value, SectionAndKeyValueTextBuilderParameters parameters)
        {
            key = CleanText(key, c => c != parameters.OpenSectionMarker && c != parameters.CloseSectionMarker && c != parameters.KeyValueSeparator && c != '\r' && c != '\n');
            // The value only loses line breaks and may still contain markers or the separator,
            // since everything after the first separator belongs to the value.
            value = CleanText(value, c => c != '\r' && c != '\n');

            return key + parameters.KeyValueSeparator + value + "\r\n";
        }

        /// <summary>
        /// The buffer is sized to the input length because filtering can only shrink the text; only
        /// the first index characters are kept.
        /// </summary>
        private static string CleanText(string text, Func<char, bool> characterOk)
        {
            var newChars = new char[text.Length];
            var index = 0;
            foreach (var c in text)
            {
                if( characterOk(c) )
                    newChars[index++] = c;
            }

            return new string(newChars, 0, index);
        }
    }

    /// <summary>
    /// Holds the three marker characters; they are read-only after construction.
    /// </summary>
    public struct SectionAndKeyValueTextBuilderParameters
    {
        public readonly char OpenSectionMarker;
        public readonly char CloseSectionMarker;
        public readonly char KeyValueSeparator;

        public SectionAndKeyValueTextBuilderParameters(char openSectionMarker, char closeSectionMarker, char keyValueSeparator)
        {
            OpenSectionMarker = openSectionMarker;
            CloseSectionMarker = closeSectionMarker;
            KeyValueSeparator = keyValueSeparator;
        }
    }
}
