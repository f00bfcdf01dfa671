/*
 * Separator choice; tab and TextTabSeparated are aliases equal to Tab, value 0.
 */
namespace CalroVex.CommonComponents.General;

public enum TextColumnSeparator
{
    Tab,
    Comma,
    NoPreference,
    tab = Tab,
    TextTabSeparated = Tab
}
