/*
 * Tracks whether a table block must be redrawn by listening to its table adapter. Assigning Source
 * moves the PropertyChanged subscription from the old adapter to the new one. Any change the
 * adapter reports sets NeedsUpdating, and a "NumColumns" change also sets ColumnsNeedChanging.
 * UpdateComplete clears the column flag. Dispose unhooks the handler and disposes the adapter if
 * it is disposable.
 */
namespace CalroVex.Common.ReportViews.Classes.Blocks {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
    using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
    using Unity;

    using General = Common.PublicInterfaces.CommonComponents.General;

    internal class Block<TEnum, TEnumKeyword> : TableBlockDefinition<TEnum, TEnumKeyword>, IBlock<TEnum>, IDisposable where TEnum : struct, IComparable, IFormattable, IConvertible {

        private ITableAdapter<TEnum> _source;

        public Block(IUnityContainer container) : base(container) {
        }

        public ITableAdapter<TEnum> Source {
            get {
                return _source;
            }
            set {
                // Unhooking before the assignment stops the old adapter from flagging this block.
                // Assigning the same adapter twice still leaves exactly one subscription, because
                // it is removed before it is added again.
                DisconnectSourceEvents();
                _source = value;
                ConnectSourceEvents();
            }
        }

        public IList<string> DefinedColumns { get; set; }

        public bool ColumnsNeedChanging { get; set; }

        public override void UpdateComplete() {
            ColumnsNeedChanging = false;
            base.UpdateComplete();
        }

        public void Dispose() {
            // The handler is removed before the adapter is disposed. The Source reference itself
            // stays assigned after disposal.
            DisconnectSourceEvents();
            if (Source is IDisposable) {
                ((IDisposable)Source).Dispose();
            }
        }

        private void ConnectSourceEvents() {
            if (null != Source) {
                Source.PropertyChanged += Source_PropertyChanged;
            }
        }

        private void DisconnectSourceEvents() {
            if (null != Source) {
                Source.PropertyChanged -= Source_PropertyChanged;
            }
        }

        /// <summary>
        /// Every reported property change marks the block as needing an update, whatever its name.
        /// Both flags stay set until UpdateComplete runs.
        /// </summary>
        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            NeedsUpdating = true;
            if (e.PropertyName == "NumColumns") {
                ColumnsNeedChanging = true;
            }
        }
    }
}
