/*
 * Lists unit magnitude prefixes, with None first so that it takes the value 0.
 */
namespace CalroVex.CommonComponents.Variables
{
    public enum MultiplierType
    {
        None,
        Centi,
        Milli,
        Micro,
        Nano,
        Pico,
        Kilo,
        Mega,
        Giga
    }
}
