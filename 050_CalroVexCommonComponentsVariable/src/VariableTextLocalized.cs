using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// The localized text of one variable as read from a language file: the names and the switch
    /// texts. Empty values leave the existing text unchanged when applied.
    /// See also UnitLocalized.
    /// </summary>
    public class VariableTextLocalized
    {
        public VariableTextLocalized()
        {
            SwitchTextList = new List<SwitchTextLocalized>();
        }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public string SortName { get; set; }

        public string SymbolicName { get; set; }

        [XmlArray("SwitchTexts")]
        [XmlArrayItem("SwitchText")]
        public List<SwitchTextLocalized> SwitchTextList { get; set; }

        /// <summary>
        /// Number of words in the text, words being separated by white space.
        /// </summary>
        public static int GetWordCount(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            return text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        /// <summary>
        /// One switch text and the index it stands for.
        /// </summary>
        public class SwitchTextLocalized
        {
            [XmlAttribute]
            public int Index { get; set; }

            [XmlText]
            public string SwitchText { get; set; }
        }
    }
}
