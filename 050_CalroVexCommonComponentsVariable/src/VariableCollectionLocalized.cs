using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// The localized text of a set of variables, deserialized from a language file.
    /// See also UnitTypeCollectionLocalized.
    /// </summary>
    public class VariableCollectionLocalized
    {
        private List<VariableLocalized> _variables = new List<VariableLocalized>();

        [XmlIgnore]
        public VariableLocalized this[int index] { get { return _variables[index]; } }

        [XmlIgnore]
        public int Count { get { return _variables.Count; } }

        [XmlArray("Variables")]
        [XmlArrayItem("Variable")]
        public VariableLocalized[] Variables
        {
            get { return _variables.ToArray(); }
            set { _variables = new List<VariableLocalized>(value); }
        }
    }
}
