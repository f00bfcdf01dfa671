/*
 * Keeps a field block informed of changes in its field adapter: assigning Source moves the
 * property-change subscription from the old adapter to the new one, and any change the adapter
 * raises marks the block as needing an update. Dispose drops the subscription and disposes the
 * adapter if it is disposable.
 */
using CalroVex.Common.ReportViews.Properties;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using System;
using System.ComponentModel;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Blocks
{
    class FieldBlock<TEnum, TEnumKeyword> : FieldBlockDefinition<TEnum, TEnumKeyword>, IFieldBlock<TEnum>, IDisposable
        where TEnum                                                                                                                  : struct, IComparable, IFormattable, IConvertible
    {
        #region Private Fields

        private IFieldAdapter<TEnum> _source;

        #endregion Private Fields

            #region Public Constructors

        public FieldBlock(IUnityContainer container) : base(container)
        {
        }

            #endregion Public Constructors

        #region Public Properties

        public IFieldAdapter<TEnum> Source
        {
            get
            {
                return _source;
            }
            // Unhooking before the swap stops the previous adapter from marking this block stale;
            // the adapter must implement INotifyPropertyChanged or the cast throws
            // InvalidCastException. Null is allowed and leaves no subscription.
            set
            {
                DisconnectSourceEvents();
                _source = value;
                ConnectSourceEvents();
            }
        }

        #endregion Public Properties

            #region Public Methods

        public void Dispose()
        {
            DisconnectSourceEvents();

            var disposable = Source as IDisposable;
            disposable?.Dispose();
        }

            #endregion Public Methods

        #region Private Methods

        private void ConnectSourceEvents()
        {
            if (Source != null)
            {
                ((INotifyPropertyChanged)Source).PropertyChanged += Source_PropertyChanged;
            }
        }

        private void DisconnectSourceEvents()
        {
            if (Source != null)
            {
                ((INotifyPropertyChanged)Source).PropertyChanged -= Source_PropertyChanged;
            }
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change, whatever its name, sets the flag; nothing in this class
            // clears it.
            NeedsUpdating = true;
        }

            #endregion Private Methods
    }
}
