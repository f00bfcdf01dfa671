/*
 * Holds the Properties-window category name used by the components' designer attributes.
 */
namespace CalroVex.UIComponents
{
    public class UICategory
    {
        public const string TACategory = "TA Control Settings";
    }
}
