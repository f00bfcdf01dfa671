using System;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Blocks
{
    /// <summary>   Table list block. </summary>
    /// <typeparam name="TEnum">    Type of the enum.</typeparam>
    /// <typeparam name="TEnumKeyword"> Type of the enum keyword.</typeparam>
    internal class TableListBlock<TEnum, TEnumKeyword>: TableListBlockDefinition<TEnum, TEnumKeyword>, ITableListBlock<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        private ITableCollectionAdapter<TEnum> _source;

        /// <summary>   Constructor. </summary>
        /// <param name="container">    The container. </param>
        public TableListBlock(IUnityContainer container) : base(container)
        {
        }

        /// <summary>   Gets or sets the source. </summary>
        /// <value> The source. </value>
        public ITableCollectionAdapter<TEnum> Source
        {
            get
            {
                return _source;
            }
            set
            {
                // Unhooks the old source before the swap so that it no longer raises updates here;
                // assigning the same source again leaves exactly one handler.
                DisconnectSourceEvents();
                _source = value;
                ConnectSourceEvents();

            }
        }
        /// <summary>   Get or sets a value indicating whether the content for needs changing. </summary>
        /// <value> True if content for needs changing, false if not. </value>

        public bool ContentNeedsChanging { get; set; } = false;

        /// <summary>   Updates the complete. </summary>
        public override void UpdateComplete()
        {
            // Cleared before the base call so that the base sees the content flag already reset.
            ContentNeedsChanging = false;
            base.UpdateComplete();
        }

        private void ConnectSourceEvents()
        {
            if (Source is INotifyPropertyChanged propertyChangedSource)
            {
                propertyChangedSource.PropertyChanged += SourcePropertyChanged;
            }
        }

        private void DisconnectSourceEvents()
        {
            if (Source is INotifyPropertyChanged propertyChangedSource)
            {
                propertyChangedSource.PropertyChanged -= SourcePropertyChanged;
            }
        }

        /// <summary>
        /// Any property change marks the block for update, but only a change to Content also
        /// requests a content change.
        /// </summary>
        private void SourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NeedsUpdating = true;
            if (e.PropertyName == "Content")
            {
                ContentNeedsChanging = true;
            }
        }
    }
}
