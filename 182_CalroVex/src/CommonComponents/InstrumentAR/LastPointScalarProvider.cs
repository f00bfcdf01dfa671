/*
 * Supplies the last-point scalars for a real-time run and relays the parameters' last-point text.
 * The behaviour turns on the instrument's activity. In manual segments the user picks the visible
 * variables, which are stored and loaded under a real-time key. The sub-key and defaults are
 * chosen by geometry: axial when linear, rotational otherwise. In any other activity the visible
 * list comes from the active spreadsheet for the current step's result zones, and it cannot be
 * changed. The constructor subscribes to the parameters' zone and text events, and the text event
 * is re-raised with this provider as sender.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal class LastPointScalarProvider : LastPointScalarProviderBase, ILastPointTextProvider
    {
        /// <summary>
        /// The sub-keys keep the axial and rotational selections apart under the same RealTimeKey.
        /// </summary>
        private const string ManualRotationalOscillationSubKey = "ManualOscillation";
        private const string ManualAxialOscillationSubKey = "ManualAxialOscillation";
        private const string RealTimeKey = "ARRealTime";

        /// <summary>
        /// These are the choices offered in manual segments on a rotational geometry.
        /// AvailableScalars copies this list, so callers never get the shared static one.
        /// </summary>
        private static readonly List<Guid> AvailableRotationalManualVariables = new List<Guid>
                                                                      {
                                                                          VariableConstants.GPrime,
                                                                          VariableConstants.GStar,
                                                                          VariableConstants.OscillatoryDisplacement,
                                                                          VariableConstants.OscillatoryStrain,
                                                                          VariableConstants.OscillatoryTorque,
                                                                          VariableConstants.OscillatoryStress,
                                                                          VariableConstants.EtaPrime,
                                                                          VariableConstants.EtaStar,
                                                                          VariableConstants.Delta,
                                                                          VariableConstants.TanDelta,
                                                                          VariableConstants.RawPhase
                                                                      };

        /// <summary>
        /// This is the axial counterpart: E' and E*, axial displacement and force, and extensional
        /// strain and stress, plus the same viscosity and phase variables.
        /// </summary>
        private static readonly List<Guid> AvailableAxialManualVariables = new List<Guid>
                                                                      {
                                                                          VariableConstants.EPrime,
                                                                          VariableConstants.EStar,
                                                                          RheologyVariableConstants.OscAxialDisp,
                                                                          VariableConstants.ExtensionalOscillatoryStrain,
                                                                          RheologyVariableConstants.OscForce,
                                                                          VariableConstants.ExtensionalOscillatoryStress,
                                                                          VariableConstants.EtaPrime,
                                                                          VariableConstants.EtaStar,
                                                                          VariableConstants.Delta,
                                                                          VariableConstants.TanDelta,
                                                                          VariableConstants.RawPhase
                                                                      };

        public LastPointScalarProvider(ArRealTimeParameters parameters)
            : base(parameters)
        {
        	// Stored here as well as passed to the base, because the last-point text members read
        	// from this property.
        	ArRealTimeParameters = parameters;
            parameters.CurrentZoneChanged += ParametersCurrentZoneChanged;
        	parameters.LastPointTextChanged += OnLastPointTextChanged;
			
        }

    	public override ReadOnlyCollection<Guid> VisibleScalars
        {
            get 
            { 
                // Starts empty, so with no current step the getter returns an empty collection,
                // not null.
                List<Guid> visibleVariables = new List<Guid>();
                var ar = ArInstrument;
                var procedureStep = ar.CurrentStep;

                if (procedureStep != null)
                {
                    if (ar.Activity == RheologyInstrumentActivity.ManualSegments)
                    {
                        // Loads the stored selection, passing the geometry's default list. For
                        // example, on a linear geometry the sub-key is ManualAxialOscillation and
                        // the defaults are E', E*, extensional stress and strain, and delta.
                        visibleVariables = RealTimeParameters.LoadGuidList(
                            RealTimeKey,
                            ArInstrument.IsLinearGeometry ? ManualAxialOscillationSubKey : ManualRotationalOscillationSubKey,
                            ArInstrument.IsLinearGeometry ? GetManualAxialOscillationDefaultVariables() : GetManualRotationalOscillationDefaultVariables(),
                            null);
                    }
                    else
                    {
                        // Collects the id of each results zone from index 0 to ResultsCount - 1.
                        // With zero results an empty list is passed on.
                        var resultZones = new List<Guid>();
                        for (int index = 0; index < procedureStep.ResultsCount; index++)
                        {
                            resultZones.Add(procedureStep.GetResultsZone(index).Id);
                        }
                        visibleVariables = GetVisibleVariablesFromActiveSpreadsheet(resultZones);
                    }
                }
    
                return new ReadOnlyCollection<Guid>(visibleVariables);
            }
            set
            {
                var ar = ArInstrument;
                var procedureStep = ArInstrument.CurrentStep;

                if (procedureStep != null)
                {
                    // Only manual segments store a selection. In any other activity, or with no
                    // current step, the assigned value is dropped.
                    if (ar.Activity == RheologyInstrumentActivity.ManualSegments)
                    {
                        // The value is copied into a new list and stored under the same key and
                        // sub-key that the getter loads from.
                        RealTimeParameters.StoreGuidList(RealTimeKey, ArInstrument.IsLinearGeometry ? ManualAxialOscillationSubKey : ManualRotationalOscillationSubKey,
                            new List<Guid>(value), null);
						
                    }
                }
            }
        }

        public override ReadOnlyCollection<Guid> DefaultVisibleScalars
        {
            get { throw new NotSupportedException(); }
        }

        public override bool CanChangeSelection
        {
            // Uses the same activity test as the setter and AvailableScalars, so choosing is
            // offered only when a choice would be stored.
            get { return ArInstrument.Activity == RheologyInstrumentActivity.ManualSegments; }
        }

        public override ReadOnlyCollection<Guid> AvailableScalars
        {
            get 
            {
                if (ArInstrument.Activity == RheologyInstrumentActivity.ManualSegments)
                {
                    // Returns a new copy of the list, picked by geometry in the same way as the
                    // sub-key.
                    return new ReadOnlyCollection<Guid>(new List<Guid>(ArInstrument.IsLinearGeometry ? AvailableAxialManualVariables : AvailableRotationalManualVariables));
                }
                // Outside manual segments there is nothing to choose from, so this returns null,
                // not an empty collection.
                return null;
            }
        }

        public override ReadOnlyCollection<AlternativeScalarsDefinition> AlternativeScalars
        {
            get
            {
				var alternativeScaleSets = new System.Collections.Generic.List<AlternativeScalarsDefinition>();
                return new ReadOnlyCollection<AlternativeScalarsDefinition>(alternativeScaleSets);
            }
        }

        private ArInstrument ArInstrument
        {
            get 
            {
                // Evaluated on every access. The "as" cast gives null when Instr is another type,
                // and the result goes through CheckParameter.ForAsFailure before it is returned.
                ArInstrument arInstrument = Parameters.Instr as ArInstrument;
                CheckParameter.ForAsFailure(arInstrument);
                return arInstrument;
            }
        }

		private ArRealTimeParameters ArRealTimeParameters
		{
			get;
			set;
		}

        private static List<Guid> GetManualRotationalOscillationDefaultVariables()
        {
            // Rotational defaults are G', G*, stress, strain and delta, all of which appear in
            // AvailableRotationalManualVariables. A fresh list is built on each call, so callers
            // may change it.
            var variablesList = new List<Guid> { VariableConstants.GPrime, VariableConstants.GStar, VariableConstants.OscillatoryStress, VariableConstants.OscillatoryStrain, VariableConstants.Delta }.ToList<Guid>();
            return variablesList;
        }

        private static List<Guid> GetManualAxialOscillationDefaultVariables()
        {
            // The axial defaults use E', E* and extensional quantities. All of these are in
            // AvailableAxialManualVariables, so the user can pick every default variable.
            var variablesList = new List<Guid> { VariableConstants.EPrime, VariableConstants.EStar, VariableConstants.ExtensionalOscillatoryStress, VariableConstants.ExtensionalOscillatoryStrain, VariableConstants.Delta }.ToList<Guid>();
            return variablesList;
        }

        /// <summary>
        /// Whether or not to show the last point text
        /// </summary>
        public bool DoShowLastPointText
        {
            get
            {
                // Both text members read straight from the parameters on each access and keep no
                // copy.
                return ArRealTimeParameters.DoShowLastPointText;
            }
        }

        /// <summary>
        /// The last point text
        /// </summary>
        public string LastPointText
        {
            get
            {
                return ArRealTimeParameters.LastPointText;
            }
        }

        /// <summary>
        /// Fires when the LastPointText has changed
        /// </summary>
        public event EventHandler LastPointTextChanged;

        private void OnLastPointTextChanged(object sender, EventArgs e)
        {
            // The delegate is copied to a local first, so a handler removed between the check and
            // the call cannot cause a null invocation. The sender becomes this provider and the
            // arguments become EventArgs.Empty.
            var lastPointTextChanged = LastPointTextChanged;
            if (lastPointTextChanged != null)
            {
                lastPointTextChanged(this, EventArgs.Empty);
            }
        }
    }
}
