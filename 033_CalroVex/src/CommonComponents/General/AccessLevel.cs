/*
 * Access tiers whose values rise from ReadOnly 0 through Partial 1 to Full 2.
 */
namespace CalroVex.CommonComponents.General;

public enum AccessLevel
{
    ReadOnly,
    Partial,
    Full
}
