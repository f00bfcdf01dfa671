/*
 * Undefined is explicitly zero, so the default value is Undefined, not Linear.
 */
namespace CalroVex.CommonComponents.General;

public enum LinearLog
{
    Undefined = 0,
    Linear,
    Log
}
