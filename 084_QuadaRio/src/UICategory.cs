/*
 * Holds a single string constant and has no other members.
 */
using QuadaRio.Properties;

namespace QuadaRio
{
    internal class UICategory
    {
        public const string TACategory = "TA Pictrue Button Settings";
    }
}
