/*
 * Holds a column's display name and index, fixed at construction except through subclasses.
 */
namespace CalroVex.Common.LightListView
{
    public class LightListColumnDefinition
    {
        public LightListColumnDefinition(string displayName, int columnIndex)
        {
            DisplayName = displayName;
            ColumnIndex = columnIndex;
        }
        public string DisplayName { get; protected set; }
        public int ColumnIndex { get; protected set; }

        public override string ToString()
        {
            // Formats as DisplayName=Total, ColumnIndex=2 for a column named Total at index 2.
            return $"DisplayName={DisplayName}, ColumnIndex={ColumnIndex}";
        }
    }
}
