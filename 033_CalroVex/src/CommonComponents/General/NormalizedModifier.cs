/*
 * Two states: None is 0 and the default; Normalized is 1.
 */
namespace CalroVex.CommonComponents.General;

public enum NormalizedModifier
{
    None,
    Normalized
}
