/*
 * Extends the shared graph object position with the legend's row and column counts, copied from
 * its display when the position is built. If the legend's display object is not a LegendDisplay,
 * the counts stay 0 and CountsSet stays false. Later changes to the display do not reach an
 * existing position.
 */
using System.Windows.Forms;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph.Legend
{
    internal class LegendPosition : GraphObjectPosition
    {
        #region Constructors

        public LegendPosition(LegendDefinition legend) : base(legend)
        {
            // The as-cast gives null for a missing display or any other display type, and then the
            // counts are not copied.
            LegendDisplay display = legend.DisplayObject as LegendDisplay;
            if (display != null)
            {
                RowCount = display.CurrentRowCount;
                ColumnCount = display.CurrentColumnCount;
                CountsSet = display.CurrentCountsSet;
            }
        }
        #endregion

        #region Override

        public override string ToString()
        {
            // Shows only the row and column counts, not CountsSet or the base position values.
            return string.Format("LegendPosition: Rows = {0}, Columns = {1}", RowCount, ColumnCount);
        }
        #endregion

        #region Public Properties

        public int RowCount { get; set; }


        public int ColumnCount { get; set; }


        public bool CountsSet { get; set; }


        #endregion
   }

}
