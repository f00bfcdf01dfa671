/*
 * Supplies the scalars to show while a test runs, based on the realtime parameters' current zone.
 * Visible scalars are looked up in the active spreadsheet for that zone. The selection can change
 * only while the instrument is idling, and the default and alternative lists are empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    /// <summary>
    /// Provides a list of scalars to visualize while the test is running
    /// </summary>
    internal class LastPointScalarProvider : LastPointScalarProviderBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LastPointScalarProvider"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public LastPointScalarProvider(TartRealTimeParameters parameters)
            : base(parameters)
        {
            realTimeParameters = parameters;
            // Subscribes ParametersCurrentZoneChanged to zone changes, so the provider can react
            // when the zone switches.
            parameters.CurrentZoneChanged += ParametersCurrentZoneChanged;
        }

        private TartRealTimeParameters realTimeParameters
        {
            get;
            set;
        }

        public override ReadOnlyCollection<Guid> VisibleScalars
        {
            get
            {
                // An empty zone id gives an empty list. Otherwise the list is rebuilt from the
                // spreadsheet on every read.
                if (realTimeParameters.CurrentZoneId != Guid.Empty)
                {
                    List<Guid> selectedVar = new List<Guid>();
                    selectedVar.Add(realTimeParameters.CurrentZoneId);
                    List<Guid> vars = GetVisibleVariablesFromActiveSpreadsheet(selectedVar);                    
                    return new ReadOnlyCollection<Guid>(vars);
                }
                return new ReadOnlyCollection<Guid>(new List<Guid>());
            }
            // Assignments are ignored, because the getter always derives the list from the current
            // zone.
            set
            {
                //do nothing
            }
        }

        public override ReadOnlyCollection<Guid> DefaultVisibleScalars
        {
            get { return new ReadOnlyCollection<Guid>(new List<Guid>()); }
        }

        public override bool CanChangeSelection
        {
            get
            {
                var inst = Parameters.Instr as AresG2Instrument;
                // True only while the activity is Ideling.
                return inst.Activity == RheologyGeneral.RheologyInstrumentActivity.Ideling;
            }
        }

        public override ReadOnlyCollection<Guid> AvailableScalars
        {
            get
            {
                //For now disable selection at realtime graph, not implemented. 
                return null;
            }
        }

        public override ReadOnlyCollection<AlternativeScalarsDefinition> AlternativeScalars
        {
            get
            {
                List<AlternativeScalarsDefinition> alternativeScalars = new List<AlternativeScalarsDefinition>();                
                return new ReadOnlyCollection<AlternativeScalarsDefinition>(alternativeScalars);
            }
        }
    }
}
