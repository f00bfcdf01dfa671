/*
 * Supplies the table-specific part of TextControlHelperBase. It passes the nonzero table IDs and
 * the caller's IDs to the base GenerateUnusedId overload, and traces the table count and each
 * table ID.
 */
using System.Diagnostics;
using System.Linq;

using TXTextControl;

namespace CalroVex.Common.ReportViews.Classes.Helpers {
    internal class TextControlTablesHelper : TextControlHelperBase {
        public override int GenerateUnusedId(IFormattedText control, System.Collections.Generic.IList<int> ids) {
            return GenerateUnusedId(control.Tables.Cast<Table>()
                .Where((t) => t.ID != 0)
                .Select(table => table.ID).ToList(), ids);
        }

        public override void DumpIds(IFormattedText control, string title) {
            // A null control or Tables collection writes nothing.
            if (control != null && control.Tables != null) {
                Trace.WriteLine(title + " Tables count =" + control.Tables.Count);

                foreach (Table t in control.Tables) {
                    Trace.WriteLine("Table id=" + t.ID);
                }
            }
        }
    }
}
