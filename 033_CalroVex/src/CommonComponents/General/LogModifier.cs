/*
 * Three states: None 0, Log10 1 and Log 2; the default is None.
 */
namespace CalroVex.CommonComponents.General;

public enum LogModifier
{
    None,
    Log10,
    Log
}
