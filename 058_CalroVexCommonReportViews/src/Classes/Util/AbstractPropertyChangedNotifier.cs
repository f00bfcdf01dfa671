/*
 * Base for disposable objects that raise PropertyChanged; subclasses supply Dispose, and each
 * event's arguments are built through the Unity container rather than with new.
 */
using System;
using System.ComponentModel;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    using Unity;
    using Unity.Resolution;

    using CalroVex.Common.PublicInterfaces.Core.Interfaces;

    abstract class AbstractPropertyChangedNotifier : IDisposable, INotifyPropertyChanged
    {
        public abstract void Dispose();

        protected IUnityContainer Container { get; }

        public AbstractPropertyChangedNotifier(IUnityContainer container)
        {
            Container = container ?? throw new ArgumentNullException();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName = "")
        {
            // Returning before resolving means nothing is created when no handler is attached.
            if (PropertyChanged == null)
                return;

            // The override fills the args constructor parameter named propertyName, so whatever
            // registration the container holds builds the object.
            var args = Container.Resolve<PropertyChangedEventArgs>(new ParameterOverride("propertyName", propertyName));
            PropertyChanged(this, args);
        }
    }
}
