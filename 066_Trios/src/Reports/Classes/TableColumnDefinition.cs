using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using Trios.Spreadsheet;

namespace Trios.Reports.Classes
{
    /// <summary>
    /// Describes one spreadsheet column for a report table; this is worked out once at construction
    /// and is not refreshed afterwards.
    /// </summary>
    internal class TableColumnDefinition
    {

        #region Properties

        public TableColumnDefinition(IResultsDoc resultsDoc, IVariablePreferences variablePreferences, ColumnDataPersist columnDataPersist)
        {
            // Hidden columns and columns whose variable is missing stop early, leaving Name,
            // DisplayName and Variable null.
            IsAvailable = !columnDataPersist.Hidden;
            if (!IsAvailable) return;

            Variable = resultsDoc.GetVariable(columnDataPersist.Variable);
            IsAvailable = Variable != null;

            if (Variable == null)
                return;

            var units= Variable.GetCurrentUnits(variablePreferences, null);
            DisplayName=Variable.GetCurrentName(variablePreferences, (string)null, null);

            if (!string.IsNullOrEmpty(units))
            {
                //Handle the situation where the DisplayName ends with a control sequence like "\f1"
                //or "\d1". In such a case we want to prefix the control sequence for normal text sandwiched
                //between the end of the DisplayName string and the next point. Uncauses squish, i.e. "Slope dN/dln\fτ\fR".
                //The additional sqeuence will cause "Slope dN/dln\fτ\fR" to remain
                if(DisplayName.Contains(@"\f"))
                {
                    // Appended after the name and before the units, so that formatting begun in
                    // the name does not carry over into the units line.
                    DisplayName += @"\f0";
                }
                if (DisplayName.Contains(@"\d"))
                {
                    DisplayName += @"\u";
                }
                // Units go on a second line, for example "Stress" and "Pa" become "Stress\nPa".
                DisplayName = DisplayName + "\n" + units;
            }

            // Name uses a plain "{0}" format and does not get the control-sequence suffixes that
            // DisplayName gets.
            Name = Variable.GetCurrentName(variablePreferences,"{0}", null);
            if (!string.IsNullOrEmpty(units))
            {
                Name = Name + "\n" + units;
            }
        }

        /// <summary>
        /// Is this available to OOX-export.
        /// Note that row-number is always available. 
        /// Other variables should be available to OOX only if i) they are displayed in Spreadsheet View (not hidden), and ii) they are actually available in Results (GetVariable does not return null)
        /// To streamline this VariableDefinitions that are built at DocumentLoad are tracked. Should new results arise or should existing objects get destroyed, IsAvaialble is not kept up to date.
        /// </summary>
        public bool IsAvailable { get; protected set; }

        /// <summary>
        /// Name of column
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Name that used as header of the column - to be displayed in Viewer
        /// </summary>
        public string DisplayName { get; protected set; }

        /// <summary>
        /// Variable associated to the column
        /// </summary>
        public IVariableDisplay Variable { get; protected set; }

        /// <summary>
        /// Variable-Index associated to the column
        /// </summary>
        public int VariableIndex { get; set; }

        /// <summary>
        /// Does this column represent data that may be exported to OOX?
        /// </summary>
        public bool IsNumeric { get; set; }

        #endregion

        #region Overrides

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Variable can be null for unavailable columns, so the null-conditional keeps ToString
            // from throwing.
            return "Name=" + Name + 
                    ", DisplayName=" + DisplayName + 
                    ", Variable=" + Variable?.ToString();
        }

        #endregion
    }
}
