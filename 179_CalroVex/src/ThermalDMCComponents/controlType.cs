/*
 * Kinds of input control, with 0 for an unrecognized kind.
 */
namespace CalroVex.ThermalDMCComponents
{
    public enum controlType
    {
        unknown = 0,
        textBox = 1,
        comboBox = 2,
        checkBox = 3,
        browseButton = 4,
        datagrid4DoubleArraySet = 5,
        listbox = 6,
    }
}
