/*
 * Spreadsheet enums: combinable row attachment flags, a yes/no choice for showing a property grid,
 * and short-typed object ids starting at 8960.
 */
using System;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// Values are distinct powers of two so they combine; Image with Event gives 5.
    /// </summary>
    [Flags]
    public enum RowAttachmentFlags
    {
        None = 0,
        Image = 1,
        PointData = 2,       
        Event = 4
    }

    public enum ShowPropertyGrid
   {
      No,
      Yes
   }

    public enum SpreadSheetObjectId : short
    {
        SpreadsheetView = 8960,
        /// <summary>
        /// Later ids count up by one, so ColumnDefinition is 8961 and PresentationSettingsWrap is
        /// 8968.
        /// </summary>
        ColumnDefinition,
        GridSettings,
        ViewSettings,
        DataProcedureSettings,
        PresentationSettings,
        DataSettings,
        EventsSettings,
        PresentationSettingsWrap
    }
}
