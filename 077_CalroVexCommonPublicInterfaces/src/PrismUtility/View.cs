using System.Windows.Controls;
using CommonServiceLocator;
using Unity;

namespace CalroVex.Common.PrismUtility
{
    /// <summary>
    /// A view bound to a view model of type TVM, which is its DataContext: when a view model is
    /// registered for TVM in the application's container, the view resolves it when made;
    /// otherwise the view takes the TVM its parent gives it as DataContext.
    /// XAML views derive from it with x:TypeArguments.
    /// </summary>
    public class View<TVM> : View
    {
        public View()
        {
            if (ServiceLocator.IsLocationProviderSet)
            {
                var container = ServiceLocator.Current.GetInstance<IUnityContainer>();
                if (container != null && container.IsRegistered(typeof(TVM)))
                {
                    DataContext = container.Resolve<TVM>();
                }
            }
        }

        /// <summary>
        /// The DataContext as TVM; the default while the view has none of that type.
        /// </summary>
        public TVM ViewModel
        {
            get { return DataContext is TVM viewModel ? viewModel : default(TVM); }
        }
    }
}
