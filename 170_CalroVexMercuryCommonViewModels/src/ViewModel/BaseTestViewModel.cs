/*
 * Wraps the test service's test collection in a filtered view for the queue screens that derive
 * from this class. FilterHandler passes each ITest item to the abstract OnFilter, so each subclass
 * picks which test statuses appear. Every change in the filtered view raises a notification for
 * ItemCount. The LostFocus command clears the model's selection, and Dispose detaches both view
 * handlers.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    public abstract class BaseTestViewModel : ViewModel<ITestService>, IBaseTestViewModel
    {
        public BaseTestViewModel()
        {
            Tests = new CollectionViewSource();
            // The filter is attached before Source is assigned, so the first view built from
            // Model.Tests is already filtered.
            Tests.Filter += FilterHandler;
            Tests.Source = Model.Tests;
            // View only exists once Source is set, so this subscription must come after the
            // assignment.
            Tests.View.CollectionChanged += View_OnCollectionChanged;
            LostFocus = new StrongDelegateCommand<object>(OnLostFocus, CanLostFocus);
        }

        private void View_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // ItemCount has no backing field, so bindings only re-read it when this notification
            // is raised.
            RaisePropertyChanged("ItemCount");
        }

        protected abstract bool OnFilter(ITest test);

        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);
        }

        private void FilterHandler(object sender, FilterEventArgs e)
        {
            // Items that are not ITest keep the default Accepted value.
            if (e.Item is ITest test)
            {
                e.Accepted = OnFilter(test);
            }
        }

        #region Commands

        /// <summary>
        ///     The lost focus command
        /// </summary>
        public ICommand LostFocus { get; private set; }

        #endregion // Commands

        #region  Public UI Properties

        public CollectionViewSource Tests { get; set; }

        /// <summary>
        /// Counted by enumerating the whole filtered view on every read.
        /// </summary>
        public int ItemCount => Tests.View.Cast<ITest>().Count();


        #endregion // Public UI Properties

        #region Command Helpers

        private void OnLostFocus(object arg)
        {
            Model.UnselectAll();
        }

        private bool CanLostFocus(object arg)
        {
            return true;
        }

        #endregion // Command Helpers

        public override void Dispose()
        {
            base.Dispose();
            if (Tests is not null)
            {
                Tests.Filter -= FilterHandler;
                if (Tests.View is not null)
                {
                    Tests.View.CollectionChanged -= View_OnCollectionChanged;
                }
            }

        }

    }
}
