/*
 * Declares the contract for a results file that can be switched online and offline, with zone,
 * point and record counters as TartValue, a zone-change event, the backing results file and a
 * replaceable point-data sink. It also adds end-of-test queries and a small enum of data-phase
 * states.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using TartValue = CalroVex.AresLink.TartDBWrapper.TartValue;

namespace CalroVex.CommonComponents.InstrumentAresG2.DataPump
{
    public interface IResultsFileOnline
    {
        void SetOnline();
        void SetOffline();

        bool IsOnline
        {
            get;
        }

        TartValue Zone
        {
            get;
        }

        int PgIndex
        {
            get;
        }
        bool SupressData
        {
            get;
            set;
        }
        TartValue Pts
        {
            get;
        }
        TartValue Records
        {
            get;
        }

        int LastPoint
        {
            get;
        }

        /// <summary>
        /// The handler type is the ZoneChange delegate declared on ResultsFileAresG2Online.
        /// </summary>
        event ResultsFileAresG2Online.ZoneChange OnZoneChange;

        IResultsFile Results
        {
            get;
        }

        IInstrumentPointData PointDataSink
        {
            get;    // allow for virtual point data list
            set;    // for unit testing...
        }

        bool CanWipeData
        {
            get;    // init rows
        }

        bool DataCalcEnabled
        {
            set;
            get;
        }

        bool QueryEndTest();
        bool TickleEndState();
    }

    /// <summary>
    /// The values are written as hex flags but run 0 to 3 in sequence, so PostData (3) equals
    /// PreData | FirstData, and the members are not independent bits.
    /// </summary>
    enum dataStateFlag : int       // Mechanism to warn us if the data is in flux...
    {
        None = 0x00000000,  // this generally means a problem...
        PreData = 0x00000001,
        FirstData = 0x00000002,
        PostData = 0x00000003,
    }
}
