/*
 * Supplies the visible-scalar list for the last-point display from the current zone of the
 * realtime parameters. It returns the active spreadsheet's visible variables for that zone, or the
 * default spreadsheet variables when that list is empty, and an empty list when no zone is set.
 * Assigned lists are ignored. Selection can change only while the instrument is running an
 * experiment. The constructor subscribes ParametersCurrentZoneChanged to the parameters'
 * zone-change event.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    class LastPointScalarProvider : LastPointScalarProviderBase
    {
        #region Constructors

        public LastPointScalarProvider(TartRealTimeParameters parameters)
            : base(parameters)
        {
            this.realTimeParameters = parameters;
            parameters.CurrentZoneChanged += new System.EventHandler(ParametersCurrentZoneChanged);
        }
        #endregion

        #region Privates

        private TartRealTimeParameters realTimeParameters { get; set; }

        #endregion

        #region Public Overrides

        #region Visible Properties
        public override ReadOnlyCollection<System.Guid> VisibleScalars
        {
            get
            {
                // Recomputed on every read from the current zone, so the list follows zone changes
                // without any cached state.
                if (this.realTimeParameters.CurrentZoneId != System.Guid.Empty)
                {
                    List<System.Guid> zoneId = new List<System.Guid> { this.realTimeParameters.CurrentZoneId };
                    List<System.Guid> visibleList = GetVisibleVariablesFromActiveSpreadsheet(zoneId);
                    if (visibleList.Count == 0)
                        visibleList = GetDefaultSpreadsheetVariables(zoneId);
                    return new ReadOnlyCollection<System.Guid>(visibleList);
                }
                else
                    return new ReadOnlyCollection<System.Guid>(new List<System.Guid>());
            }
            set { } // do nothing
        }
        /// <summary>
        /// Any read throws NotSupportedException, so callers must not use it with this provider.
        /// </summary>
        public override ReadOnlyCollection<System.Guid> DefaultVisibleScalars
        {
            get { throw new System.NotSupportedException(); }
        }


        #endregion

        #region Changeable Properties
        public override bool CanChangeSelection
        {
            get
            {
                // Assumes Parameters is an InstrControlBase whose Instr is an AresG3Instrument;
                // any other object makes the cast throw InvalidCastException.
                return ((AresG3Instrument)((InstrControlBase)this.Parameters).Instr).Activity == RheologyInstrumentActivity.RunningExperiment;
            }
        }

        #endregion

        #region Hidden Properties

        /// <summary>
        /// Returns null rather than an empty collection, so callers must check for null.
        /// </summary>
        public override ReadOnlyCollection<System.Guid> AvailableScalars
        {
            get { return null; }
        }
        #endregion

        #region Alternative Properties

        public override ReadOnlyCollection<AlternativeScalarsDefinition> AlternativeScalars
        {
            get
            {
                // Always an empty collection: this provider offers no alternative scalar pairs.
                List<AlternativeScalarsDefinition> vPairs = new List<AlternativeScalarsDefinition>();
                return new ReadOnlyCollection<AlternativeScalarsDefinition>(vPairs);
            }
        }

        #endregion

        #endregion
    }
}
