using System;
using System.Windows;
using System.Windows.Threading;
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
        private IUnityContainer _container;

        protected SelfService()
        {
            Dispatcher = Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// The UI dispatcher the service marshals its notifications through.
        /// </summary>
        public Dispatcher Dispatcher { get; protected set; }

        /// <summary>
        /// The application's container, taken from the service locator until the service sets its own.
        /// </summary>
        protected IUnityContainer Container
        {
            get { return _container ?? ServiceLocator.Current.GetInstance<IUnityContainer>(); }
            set { _container = value; }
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
