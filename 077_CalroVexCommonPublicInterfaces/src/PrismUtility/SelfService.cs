using System;
using CommonServiceLocator;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using Unity;

namespace CalroVex.Common.PrismUtility
{
    /// <summary>
    /// Base of the application's services, T being the service's own interface: gives them the
    /// application's container and resolves the other services they use from it.
    /// </summary>
    public abstract class SelfService<T> : NotificationObject, IService, IDisposable
    {
        /// <summary>
        /// The application's container.
        /// </summary>
        protected IUnityContainer Container
        {
            get { return ServiceLocator.Current.GetInstance<IUnityContainer>(); }
        }

        /// <summary>
        /// The registered instance of TService from the application's container.
        /// </summary>
        protected TService Resolve<TService>()
        {
            return Container.Resolve<TService>();
        }

        public virtual void Dispose()
        {
        }
    }
}
