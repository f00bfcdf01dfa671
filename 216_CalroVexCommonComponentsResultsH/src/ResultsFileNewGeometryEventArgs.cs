/*
 * Immutable event payloads for changes to a results file, plus a fixed set of object identifiers.
 * Each args class passes an Int16 identifier to its SingleEventArgs base and stores its
 * constructor arguments in readonly fields exposed only through getters, so a payload cannot
 * change once created. Zone additions and insertions share one payload shape, removals carry the
 * zone object itself, and geometry changes carry the old and current geometry.
 * ResultsFileMonitorableObjects holds six GUID constants and a membership test over them.
 */
using System;

using CalroVex.CommonComponents.General;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.ResultsFileSpecializedTemplates;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ZoneAddedEventArgs : SingleEventArgs
    {
        private readonly int _index;
        private readonly FromExperiment _fromExperiment;
        private readonly bool _suppressActiveViewSwitch;
        private readonly bool _includeScalarsInSpreadsheet;

        public int Index
        {
            get { return _index; }
        }
        public FromExperiment FromExperiment
        {
            get { return _fromExperiment; }
        }
        public bool SuppressActiveViewSwitch
        {
            get { return _suppressActiveViewSwitch; }
        }
        public bool IncludeScalarsInSpreadsheet
        {
            get { return _includeScalarsInSpreadsheet; }
        }

        /// <summary>
        /// Arguments are stored unchanged with no validation, so index is not range-checked here.
        /// </summary>
        public ZoneAddedEventArgs( int index, FromExperiment fromExperiment, bool suppressActiveViewSwitch, bool includeScalarsInSpreadsheet )
            : base( (Int16)SingleEventArgsIdentifier.ResultsFileZoneAdded )
        {
            _index = index;
            _fromExperiment = fromExperiment;
            _suppressActiveViewSwitch = suppressActiveViewSwitch;
            _includeScalarsInSpreadsheet = includeScalarsInSpreadsheet;
        }
    }


    /// <summary>
    /// Passes everything straight to ZoneAddedEventArgs, so it carries the same
    /// ResultsFileZoneAdded identifier; handlers can only tell an insertion from an addition by
    /// testing for this derived type, and a test for ZoneAddedEventArgs matches both.
    /// </summary>
    public class ZoneInsertedEventArgs : ZoneAddedEventArgs
    {
        public ZoneInsertedEventArgs( int index, FromExperiment fromExperiment, bool suppressActiveViewSwitch, bool includeScalarsInSpreadsheet )
            : base( index, fromExperiment, suppressActiveViewSwitch, includeScalarsInSpreadsheet)
        {
        }
    }

    public class ZoneRemovedEventArgs : SingleEventArgs
    {
        private readonly int _index;
        private readonly Guid _id;
        private readonly ResultsZone _zone;

        public int Index
        {
            get { return _index; }
        }
        public Guid Id
        {
            get { return _id; }
        }
        public ResultsZone Zone
        {
            get { return _zone; }
        }

        /// <summary>
        /// Handlers receive the zone object itself as well as its index and its identifier.
        /// </summary>
        public ZoneRemovedEventArgs( int index, Guid id, ResultsZone zone )
            : base( (Int16)SingleEventArgsIdentifier.ResultsFileZoneRemoved )
        {
            _index = index;
            _id = id;
            _zone = zone;
        }
    }



    public class ResultsFileNewGeometryEventArgs : SingleEventArgs
    {
        private readonly InstrumentGeneral.IGeometry _old;
        private readonly InstrumentGeneral.IGeometry _current;

        public InstrumentGeneral.IGeometry Old
        {
            get { return _old; }
        }
        public InstrumentGeneral.IGeometry Current
        {
            get { return _current; }
        }

        /// <summary>
        /// As with the results-file pair, current is taken before old, the reverse of the property
        /// order; the base receives the literal 8194 instead of a SingleEventArgsIdentifier member.
        /// </summary>
        public ResultsFileNewGeometryEventArgs( InstrumentGeneral.IGeometry current, InstrumentGeneral.IGeometry old ) : base( 8194 )
        {
            _current = current;
            _old = old;
        }
    }
    public sealed class ResultsFileMonitorableObjects
    {
        public static readonly Guid Sample = new Guid("81687F12-2AAE-43de-A77C-BBC6C792C42B");
        public static readonly Guid Procedure = new Guid("6DD9D475-7ED5-4036-9686-CAECFD90B1B1");   // ID should remain the same, BUT the class behind it has been upgraded
        // to accomodate DocProc 3.0 branch ("Exp-Proc-Step tree" instead of "Proc-Exp-Step chain").
        public static readonly Guid Geometry = new Guid("C8848FD6-C4F9-4eb9-8F87-607EDB33E17F");
        public static readonly Guid Options = new Guid("5DF70000-EB39-4928-BF68-4E713F0D86FB");
        public static readonly Guid ZoneScalars = new Guid("06863B17-9F70-40c2-9C35-D638F86DCF00");
        public static readonly Guid FileScalars = new Guid("F3E2A907-29C7-4156-9A17-9825C40B6126");

        /// <summary>
        /// True only when id equals one of the six GUID fields above; any other value, including an
        /// unlisted valid GUID, gives false.
        /// </summary>
        public static Boolean Contains( Guid id )
        {
            return ( ( id == ResultsFileMonitorableObjects.Sample ) ||
                     ( id == ResultsFileMonitorableObjects.Procedure ) ||
                     ( id == ResultsFileMonitorableObjects.Geometry ) ||
                     ( id == ResultsFileMonitorableObjects.Options ) ||
                     ( id == ResultsFileMonitorableObjects.ZoneScalars ) ||
                     ( id == ResultsFileMonitorableObjects.FileScalars ) );
        }
    }
}
