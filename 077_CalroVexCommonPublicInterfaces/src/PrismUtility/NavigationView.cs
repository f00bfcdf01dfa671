namespace CalroVex.Common.PrismUtility
{
    /// <summary>
    /// A View that region navigation can show: modules register it by name with
    /// Module.RegisterNavigationView, and the region manager navigates to it by that name.
    /// </summary>
    public class NavigationView<TVM> : View<TVM>
    {
    }
}
