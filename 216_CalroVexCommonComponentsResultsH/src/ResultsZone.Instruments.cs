using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Multi-node instruments (instruments that are both combinations) contain
	/// a matrix called Instrument Events. This holds any non numeric events that
	/// occurred during an instruments run time.
	/// </summary>
	public partial class ResultsZone : IResultsZoneMain
	{
		public bool InstrumentEventsPresent
        {
            get
            {
                lock (_key)
                {
                    return (_instrumentEvents != null);
                }
            }
        }

        public ResultsMatrix InstrumentEvents
        {
            get
            {
                lock (_key)
                {
                    return _instrumentEvents;
                }
            }
            // The old events matrix is detached before the new one, or null, is connected. Changed
            // is raised for both adding and removing, while the lock is held.
            set
            {
                lock (_key)
                {
                    // make sure current matrix is disconnected from the transaction manager
                    DisconnectFromInstrumentEvents();

                    _instrumentEvents = value;

                    // connect new matrix to the transaction manager
                    ConnectToInstrumentEvents();

                    //Announce to other listeners we just added or removed the Instrument Events matrix
                    Events.Changed(new ResultsZoneNewInstrumentEventsMatrixEventArgs());
                }
            }
        }

        private void DisconnectFromInstrumentEvents()
        {
            if (_instrumentEvents != null)
            {
                _instrumentEvents.TransactionManager = null;
            }
        }

        private void ConnectToInstrumentEvents()
        {
            if (_instrumentEvents != null)
            {
                // The events matrix shares the zone's current transaction manager, so its changes
                // group with the zone's transactions.
                _instrumentEvents.TransactionManager = _transactionManager;
            }
        }

	}
}
