using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using CommonServiceLocator;
using CalroVex.Common.PublicInterfaces.PrismUtility;

namespace CalroVex.Common.PrismUtility
{
    /// <summary>
    /// Base of the view models: keeps the dispatcher of the UI it was made for and resolves the
    /// services it needs from the application's container.
    /// </summary>
    public abstract class ViewModel : NotificationObject, IViewModel, IDisposable
    {
        protected ViewModel()
        {
            Dispatcher = Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// The UI dispatcher; commands re-evaluate their CanExecute through it.
        /// </summary>
        public Dispatcher Dispatcher { get; }

        /// <summary>
        /// The registered instance of T from the application's container.
        /// </summary>
        protected static T Resolve<T>()
        {
            return ServiceLocator.Current.GetInstance<T>();
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// A view model over a model of type TM, which is resolved from the application's container
    /// when the view model is made. Model property changes come to Model_OnPropertyChanged.
    /// </summary>
    public abstract class ViewModel<TM> : ViewModel, IViewModel<TM>
    {
        private TM _model;

        protected ViewModel()
        {
            Model = Resolve<TM>();
        }

        public TM Model
        {
            get
            {
                return _model;
            }
            protected set
            {
                if (_model is INotifyPropertyChanged oldModel)
                {
                    oldModel.PropertyChanged -= Model_OnPropertyChanged;
                }

                _model = value;

                if (_model is INotifyPropertyChanged newModel)
                {
                    newModel.PropertyChanged += Model_OnPropertyChanged;
                }

                RaisePropertyChanged(nameof(Model));
            }
        }

        protected virtual void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        public override void Dispose()
        {
            if (_model is INotifyPropertyChanged model)
            {
                model.PropertyChanged -= Model_OnPropertyChanged;
            }

            base.Dispose();
        }
    }
}
