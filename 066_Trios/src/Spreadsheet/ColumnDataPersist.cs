namespace Trios.Spreadsheet
{
    public class ColumnDataPersist
    {
    }
}
