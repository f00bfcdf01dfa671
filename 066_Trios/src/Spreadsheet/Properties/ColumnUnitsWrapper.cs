/*
 * Carries a spreadsheet column together with one chosen unit as a single property value. The
 * Editor attribute ties it to ColumnUnitsEditor, which builds new instances through the copy
 * constructor.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Utils.PropertyHandling;
using CalroVex.Utils;

namespace Trios.Spreadsheet.Properties
{
    // used as property on field in spreadsheet by trios
    [Editor(typeof(ColumnUnitsEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class ColumnUnitsWrapper : ColumnBaseWrapper
    {
        public ColumnUnitsWrapper(SpreadsheetColumn column, AlternativeUnit units)
            : base(column)
        {
            Units = units;
        }

        public ColumnUnitsWrapper(ColumnUnitsWrapper source, AlternativeUnit units)
            : base(source)
        {
            Units = units;
        }

        public ColumnUnitsWrapper()
        {
        }

        /// <summary>
        /// The setter is private, so a different unit is applied by creating a new wrapper instead
        /// of changing this one.
        /// </summary>
        public AlternativeUnit Units { get; private set; }

        /// <summary>
        /// Unit names come from the column's variable for the current UI culture.
        /// </summary>
        public ReadOnlyCollection<AlternativeUnit> GetAvailableUnits(AvailableUnitsTypes whichUnits)
        {
            return Column.Variable.GetAvailableUnits(CultureInfo.CurrentCulture, whichUnits);
        }

        public override string ToString()
        {
            // A null unit shows as an empty string.
            return Units != null ? Units.Units : string.Empty;
        }
    }
}
