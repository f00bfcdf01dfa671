/*
 * Two-state option: None is 0, which makes it the default value, and Absolute is 1.
 */
namespace CalroVex.CommonComponents.General;

public enum AbsoluteModifier
{
    None,
    Absolute
}
