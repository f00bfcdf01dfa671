using Prism.Regions;

namespace CalroVex.Common.PrismUtility
{
    /// <summary>
    /// A View that region navigation can show: the view made once is reused for every navigation
    /// to it, and the navigation calls pass on to its view model when that is navigation aware.
    /// </summary>
    public class NavigationView<TVM> : View<TVM>, INavigationAware
    {
        public virtual bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
            (ViewModel as INavigationAware)?.OnNavigatedTo(navigationContext);
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
            (ViewModel as INavigationAware)?.OnNavigatedFrom(navigationContext);
        }
    }
}
