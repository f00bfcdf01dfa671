using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace CalroVex.TextImport
{
    /// <summary>
    /// Saved configuration of the advanced settings of the Text Import wizard,
    /// for reuse when importing files with the same extension.
    /// </summary>
    [Serializable]
    public sealed class TextImportTemplate
    {
        /// <summary>Column → variable name.</summary>
        public OrderedDictionary ColumnVariables { get; set; }

        /// <summary>Column → unit name.</summary>
        public OrderedDictionary ColumnUnits { get; set; }

        /// <summary>Column → column width.</summary>
        public OrderedDictionary ColumnWidth { get; set; }

        /// <summary>Index of the first data row.</summary>
        public int StartRow { get; set; }

        /// <summary>Index of the header row.</summary>
        public int HeaderRow { get; set; } = 1;

        /// <summary>Whether consecutive delimiters are treated as one.</summary>
        public bool TreatConsecutiveDelimitersAsOne { get; set; }

        /// <summary>Whether the data uses explicit delimiters.</summary>
        public bool IsDelimited { get; set; }

        /// <summary>Index of the selected delimiter.</summary>
        public int DelimiterIndex { get; set; }

        /// <summary>Fixed column width setting.</summary>
        public int FixedWidth { get; set; }
    }

    /// <summary>
    /// A named template (name + configuration) for storage with multiple templates per extension.
    /// </summary>
    [Serializable]
    public sealed class NamedTemplateEntry
    {
        /// <summary>Display name (e.g. "Template 1", "Template 2", or custom).</summary>
        public string Name { get; set; }

        /// <summary>The template configuration.</summary>
        public TextImportTemplate Template { get; set; }
    }

    /// <summary>
    /// Set of templates for one file extension: multiple named templates and an optional default.
    /// </summary>
    [Serializable]
    public sealed class ExtensionTemplateSet
    {
        /// <summary>Saved templates for this extension (e.g. ".txt").</summary>
        public List<NamedTemplateEntry> Templates { get; set; }

        /// <summary>Name of the template to use by default and for "Use default" on import.</summary>
        public string DefaultTemplateName { get; set; }
    }
}
