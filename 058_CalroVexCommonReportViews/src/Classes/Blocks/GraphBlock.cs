/*
 * Connects a graph block to its graph adapter and turns the adapter's content-change events into
 * update flags. Assigning Source moves the GraphContentsChanged subscription to the new adapter.
 * Each event outside an update sets NeedsUpdating, and an event that asks for a sync also sets
 * SyncRequired, which stays set until UpdateComplete clears it. Dispose removes the subscription
 * and disposes the adapter if it is disposable.
 */
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using System;
using TX = TXTextControl;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.ReportViews.Interfaces;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Blocks
{
    public class GraphBlock<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext> : GraphBlockDefinition<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext>, 
                                                                                                  IGraphBlock<TEnum>, IDisposable
        where TEnum                                                                                                                                                                                                        : struct, IComparable, IFormattable, IConvertible
        where TObjectPositions                                                                                                                                                                                             : IWritable, ILegacyObjectPositionsDeserializer<TObjectPositionsLoadContext>, new()
    {
        #region Private Fields

        private IGraphAdapter<TEnum> _source;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Events only ever set it to true; UpdateComplete is the only place in this class that
        /// clears it.
        /// </summary>
        public bool SyncRequired { get; private set; }

        #endregion Public Properties

        #region Public Constructors

        public GraphBlock(IUnityContainer container) : base(container)
        {
        }

            #endregion Public Constructors

        #region Public Properties

        public IGraphAdapter<TEnum> Source
        {
            get
            {
                return _source;
            }
            // Unhooking first stops the old adapter from flagging this block; null is allowed and
            // leaves no subscription.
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
                Source.GraphContentsChanged += Source_GraphContentsChanged;
            }
        }

        private void DisconnectSourceEvents()
        {
            if (Source != null)
            {
                Source.GraphContentsChanged -= Source_GraphContentsChanged;
            }
        }

        private void Source_GraphContentsChanged(object sender, IGraphContentsChangedEvent e)
        {
            // Events raised while InUpdate is true are dropped entirely, so neither flag changes
            // during an update.
            if (!InUpdate)
            {
                //Set NeedsUpdating AFTER setting SyncRequired, since it is used on the Receiving end to do the right style of update and SyncRequired isn't cleared until UpdateComplete...
                if (e.SyncRequired)
                {
                    // An event without a sync request never resets the flag: a sync event followed
                    // by a plain one leaves SyncRequired true until UpdateComplete.
                    SyncRequired = e.SyncRequired;
                }

                NeedsUpdating = true;
            }
        }

        /// <summary>
        /// Call this after updating a graph
        /// </summary>
        public override void UpdateComplete()
        {
            // SyncRequired is cleared first, so it is already false when base.UpdateComplete runs.
            SyncRequired = false;
            base.UpdateComplete();
        }
        #endregion Private Methods
    }
}
