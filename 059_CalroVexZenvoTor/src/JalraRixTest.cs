/*
 * Models one instrument test for a thermogravimetric instrument family and translates it to and
 * from the instrument's procedure format. ToInstrument writes prep segments, a prep-end divider,
 * the main segments and measure dividers; FromInstrumentImpl splits a received procedure back into
 * prep and main lists at those dividers; and the setup-section methods carry gas, flow, pressure
 * and temperature settings both ways, converting pressure between bar and pascals. The
 * _updateProcedureGuid flag is saved, cleared and restored around every load, copy and pan change,
 * so the procedure GUID is regenerated at most once, explicitly, at the end. BeginEdit, ApplyEdit
 * and CancelEdit share _procedureBackup and IsCurrentViewBuoyancy to pick and restore the edited
 * segment list. A PropertyChanged subscription on the instrument's Cortex, added in the
 * constructor and removed in Dispose, recomputes gas-dependent segment limits whenever the gas
 * line mapping changes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Diagnostics;
using System.Windows.Threading;

using Prism.Events;

using CalroVex.MercuryCommonUnitsService;
#region Instrument Imports
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.JalraRix.Model.InstrumentGartanorTypesTga;
using CalroVex.InstrumentGartanorTypesTga;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentRuboTGA.Nodes;
using CalroVex.InstrumentJalraRix.Nodes;
#endregion
using CalroVex.InstrumentMercury;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
#region Test Imports
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonApplicationService;
#endregion
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.ZenvoTor
{
    /// <summary>
    /// Specialized Test class for TGA. The Test object contains
    /// the procedure to be executed, the standard used to tare the Test, as well as
    /// other properties.
    /// </summary>
    public class JalraRixTest : Test, IJalraRixTest
    {
        // The Dispatcher passed will be utilized at points where an operation MUST
        // take place on the main (UI) thread. An example would be raising an event that
        // a command ViewModel is subscribing to.
        public JalraRixTest(ITestService testService, Dispatcher dispatcher, IUnitsService unitsService,
                                                   IMercuryInstrument instrumentService,
                                                   IApplicationService applicationService,
                                                   MercuryTestStatus status = MercuryTestStatus.Design)
                                                   : base(testService, dispatcher, unitsService, instrumentService, applicationService, status)

        {
            // GUID regeneration is held off while the constructor loads the instrument's default
            // procedure and validates it, so those loading steps do not each produce a new
            // procedure GUID; the flag is turned back on only after all of them are done.
            _updateProcedureGuid = false;

            // If passed an instrument
            if (instrumentService != null)
            {
                // Create a default procedure 
                IMercuryProcedure instrumentProcedure = instrumentService.GetProcedureOfType(MercuryProcedureType.StandardCustom, UpperLimit, LowerLimit);

                // Set this test's properties to those ot the instrument.
                FromInstrument(instrumentProcedure, instrumentService);
            }

            // only verify test on non-running tests
            if (!ReadOnly)
            {
                // The path is resolved before ValidateTest runs, the same order ToInstrument uses,
                // and both steps are skipped entirely for read-only tests so their loaded state is
                // left as it came from the instrument.
                SetResolvedPath();
                // We want this to be valid and to be in a valid state.
                ValidateTest();
            }

                

            // From here on, property changes such as a new pan type are allowed to regenerate the
            // procedure GUID again.
            _updateProcedureGuid = true;
            // A single regeneration, tagged "Constructor", stands in for all the loading done
            // above while the flag was false.
            RegenerateProcedureGuidIfAllowed("Constructor");

            // A test built without an instrument service, or whose service has no Cortex node,
            // gets no gas line subscription, so gas limits are then only adjusted through
            // ReAdjustProcedureLimits.
            if (InstrumentService != null && InstrumentService.Cortex != null)
            {
                // Removing the handler before adding it keeps it attached at most once to this
                // Cortex even if this code runs twice for the same node; Dispose removes it again.
                InstrumentService.Cortex.PropertyChanged -= OnGasLineSelectionChanged;
                InstrumentService.Cortex.PropertyChanged += OnGasLineSelectionChanged;
            }
            
        }
        
        
        /// <summary>
        /// Each real-time gas line signal is reduced by this buffer before use, then scaled to
        /// pascals; for example a signal of 100 becomes (100 - 5) * 100000 = 9,500,000 Pa as the
        /// pressure ceiling.
        /// </summary>
        private const float BufferPressure = 5.0f; // buffer subtracted from the gas line pressure limits (bar)

        #region Properties

        /// <summary>
        /// Starts false, so a new test shows and edits the analytical segment list; the edit
        /// methods below read this field to choose between PrepSegments and Segments.
        /// </summary>
        private bool _isCurrentViewBuoyancy = false;
        /// <summary>
        /// If true, view the buoyancy segments, else view the analytical segments.
        /// </summary>
        public bool IsCurrentViewBuoyancy
        {
            get { return _isCurrentViewBuoyancy; }
            // The setter has no equality check: assigning the current value still cancels any
            // segment edit in progress and raises both notifications.
            set
            {
                var testService = TestService;
                if (testService.IsEditingSegments)
                {
                    // Pending segment edits are discarded before the view flips, because ApplyEdit
                    // and CancelEdit choose their list from this property and would otherwise act
                    // on the list the user did not edit.
                    testService.CancelEdit(SegmentCollection.Segments);
                }
                this._isCurrentViewBuoyancy = value;
                ((JalraRixProcedure)Procedure).BuoyancySegmentsAreSelected = value;
                // Raising "Procedure" makes bindings re-read the procedure after
                // BuoyancySegmentsAreSelected has switched which segment set it presents.
                RaisePropertyChanged("Procedure");
                RaisePropertyChanged("IsCurrentViewBuoyancy");
            }
        }


        /// <summary>
        /// The upper limit of the test based on the instrument settings and applicable pan limits
        /// </summary>
        public override float UpperLimit
        {
            // Starts from the instrument's service maximum for user levels at or below Lab in enum
            // order, otherwise from its normal maximum, and then narrows it by the selected pan
            // type's limit.
            get
            {
                float limit = 0;

                // set limit to be derived from instrument
                limit = (ApplicationService.UserLevel <= ApplicationUserLevel.Lab) ? InstrumentService.Limits.MaxServiceTemperature : InstrumentService.Limits.MaxTemperature;

                // With no resolvable pan type (no sample pan, no instrument service, or a type
                // missing from PanTypesList) only the instrument limit applies.
                if (SelectedPanType == null)
                {
                    return limit;
                }

                // Taking into account KCell standards since their limit is 1200
                if (Standard != null && ((MercuryTemperatureKCellStandard)((MercuryRuboTemperatureStandard)Standard)).UserTemperature >=1100f)
                {
                    // A KCell standard with a user temperature of 1100 or more replaces the
                    // instrument limit with 1200, still capped by the pan: a pan maximum of 1000
                    // gives 1000, a pan maximum of 1500 gives 1200.
                    return Math.Min(1200, PanTypeLimitsNames.GetMaxLimit(SelectedPanType.PanType));
                }

                // Otherwise the lower of the two wins; for example an instrument limit of 1000 and
                // a pan limit of 725 give 725.
                return Math.Min(limit, PanTypeLimitsNames.GetMaxLimit(SelectedPanType.PanType));
            }
        }

        /// <summary>
        /// Only the RuboTemperature standard type produces an object here; every other type yields
        /// null.
        /// </summary>
        protected override MercuryStandard CreateInstrumentStandard(MercuryStandardType type)
        {
            return type == MercuryStandardType.RuboTemperature ? new MercuryRuboTemperatureStandard() : null;
        }

        /// <summary>
        /// Since the limits are not derived exclusively from the instrument.
        /// the segment limits must be adjusted after setting the value for SelectedPanType and all its dependencies.
        /// </summary>
        public override void ReAdjustProcedureLimits()
        {
            // Ranges from the base class are applied first to every segment, prep and main alike,
            // before the procedure's own minimum and maximum are set.
            AdjustSegmentRanges(((JalraRixProcedure)Procedure).AllSegments);

            // Limits of the Ramp Segment are derived from the Selected Pan Type
            Procedure.MinValue = LowerLimit;
            // UpperLimit already reflects the selected pan, so this must run after SelectedPanType
            // and the standard are settled, as the summary above requires.
            Procedure.MaxValue = UpperLimit;

            // Gas dependent limits
            if (InstrumentService.Cortex.Model == MercuryInstrumentModels.JalraRix) // 75
            {
                // Gas-dependent limits come last; ResetLimits inside these passes starts from
                // LowerLimit and UpperLimit, so they work from the pan-based values just computed.
                // Only the JalraRix model takes the 75 path; every other model takes the 750 path.
                AdjustGasAffectedSegmentRanges75();
            }
            else // 750
            {
                AdjustGasAffectedSegmentRanges750();
            }
        }

        /// <summary>
        /// Minimum number of pans that this Test supports.
        /// </summary>
        public override int MinPanNumber
        {
            // Users at or below Lab level may run with zero pans; everyone else is held to the
            // instrument's minimum pan count.
            get
            {
                // if user is setup or tech, then let them run with no pan
                return (ApplicationService.UserLevel <= ApplicationUserLevel.Lab) ? 0 : InstrumentService.MinPanNumber;
            }
        }

        /// <summary>
        /// Selected pan types.
        /// </summary>
        public override MercuryPanType SelectedPanType
        {
            get 
            {
                // The selected pan type is derived, not stored: it is looked up each time from the
                // sample pan's type.
                if (SamplePan == null)
                {
                    return null;
                }

                if (InstrumentService == null)
                {
                    return null;
                }

                // Returns the first matching entry in the instrument's pan type list, or null if
                // that list has no entry for the sample pan's type.
                return InstrumentService.PanTypesList.FirstOrDefault(x => x.PanType == SamplePan.PanType);
            }
            set
            {
                Trace.WriteLine("SELECTED PAN TYPE CHANGE WRITTEN IN TRACE MESSAGE");
                

                Console.WriteLine("SELECTED PAN TYPE CHANGED WRITTEN IN CONSOLE");

                // Choosing the type the pan already has returns at once, so no validation or GUID
                // change happens for a no-op; a null value does not return here, and still raises,
                // validates and regenerates without changing the pan.
                if (value != null && SamplePan.PanType == value.PanType)
                    return;
                // The caller's flag is saved and cleared so that ValidateTest below cannot trigger
                // its own GUID regeneration; the saved value is restored before the one explicit
                // regeneration at the end.
                bool updateProcedureGuid = _updateProcedureGuid;
                _updateProcedureGuid = false;

                if (value != null)
                {
                    SamplePan.PanType = value.PanType;
                }

                RaisePropertyChanged("SelectedPanType");
                ValidateTest();
                _updateProcedureGuid = updateProcedureGuid;
                // With the flag restored, this call lets a real pan type change produce a new
                // procedure GUID once, tagged "SelectedPanType".
                RegenerateProcedureGuidIfAllowed("SelectedPanType");
            }
        }
        #endregion //Properties

        #region methods
        
        #region CurieBase Implementation
        
        /// <summary>
        /// Copies the instrument setup section into this test's procedure, then records the
        /// instrument's procedure GUID and validates, all with GUID regeneration held off so that
        /// loading from the instrument never looks like a user change.
        /// </summary>
        public override void LoadInstrumentProcedureSetupSectionIntoTest(IMercuryProcedure fromProcedureRequest, IProcedure toUiProcedure, IMercuryInstrument instrument)
        {
            bool updateProcedureGuid = _updateProcedureGuid;

            // we do NOT want to update the procedure guid when loading sections into the test from the instrument
            _updateProcedureGuid = false;

            // The pan type list is read from the given instrument, which FromInstrumentImpl passes
            // in, falling back to this test's instrument service.
            var panTypesList = instrument.PanTypesList;

            // Set the setup section items into the Calorimeter section.
            TGASetupSectionData setupSection = fromProcedureRequest.SetupSection as TGASetupSectionData;
            // A setup section of another type is ignored, but the GUID assignment and validation
            // below still run.
            if (setupSection != null)
            {
                var tgaProcedure = (JalraRixProcedure)Procedure;
                tgaProcedure.InitialGasSelection.DoubleValue = setupSection.mGasLine;
                tgaProcedure.InitialGasFlow.DoubleValue = setupSection.mFlow1;
                tgaProcedure.InitialPressureRate.DoubleValue = setupSection.mRate1;
                // For example 2.5 bar from the instrument becomes 250000 Pa in the UI;
                // CreateInstrumentProcedureFromUiProcedure applies the inverse factor 0.00001.
                tgaProcedure.InitialPressure.DoubleValue = setupSection.mPressure1 * 100000;//convert the pressure from bar from the instrument to pascals for the ui
                tgaProcedure.InitialTemperature.DoubleValue = setupSection.mTemperature1;
                tgaProcedure.InitialGas2Flow.DoubleValue = (double)setupSection.mGas2Flow750;
                tgaProcedure.InitialGas2Enabled.Enabled = setupSection.mGas2Enabled750;
                tgaProcedure.InitialGas3Flow.DoubleValue = (double)setupSection.mGas3Flow750;
                tgaProcedure.InitialGas3Enabled.Enabled = setupSection.mGas3Enabled750;
                tgaProcedure.InitialGas4Flow.DoubleValue = (double)setupSection.mGas4Flow750;
                tgaProcedure.InitialGas4Enabled.Enabled = setupSection.mGas4Enabled750;
                ((IJalraRixProcedure)toUiProcedure).SkipWeightStabilization = !(setupSection.mWaitForWeightStabilization == 1);
            }

            // set the testguid
            // Use the property when wanting to alert the RTI Theater to a possible change
            // of this test.
            if (updateProcedureGuid)
            {
                // The saved flag decides the path: when updates were allowed on entry, the
                // property setter runs with its notifications.
                ProcedureId = fromProcedureRequest.ProcedureGuid;
            }
            else
            {
                // Writing the backing field bypasses the property, so no change is signalled while
                // a constructor, copy or other guarded load is still in progress.
                _procedureId = fromProcedureRequest.ProcedureGuid;
            }

            // Validation runs after the setup values are in place so it checks the instrument's
            // pressures, flows and gas selection rather than the previous ones.
            ValidateTest();

            // restore the updatefield
            _updateProcedureGuid = updateProcedureGuid;
        }

        /// <summary>
        /// Builds only the command and its setup section; ToInstrument appends the segments and
        /// signals. Values come from this test's Procedure, and fromUiProcedure is consulted only
        /// for its ProcedureType. If the command's setup section is not a TGASetupSectionData, the
        /// command is returned with no setup values.
        /// </summary>
        public override IMercuryProcedure CreateInstrumentProcedureFromUiProcedure(IMercuryInstrument instrument, IProcedure fromUiProcedure, bool allowInstrumentValuesToOverrideProvidedValues)
        {
            var procedure = new TGACmdSetProcedureAction();
            var setupSection = procedure.SetupSection as TGASetupSectionData;
            if (setupSection == null)
                return procedure;

            // SelectedPanType must be non-null here, meaning the sample pan's type must appear in
            // the instrument's pan type list.
            setupSection.mPanType = (uint)SelectedPanType.PanType;
            // The inverse of the load mapping: skipping stabilization sends 0 and not skipping
            // sends 1, while on load only the value 1 means "do not skip".
            setupSection.mWaitForWeightStabilization = ((IJalraRixProcedure)Procedure).SkipWeightStabilization ? 0u : 1u;
            // Both buoyancy templates and baselines are flagged as buoyancy-template procedures
            // (1); every other type sends 0.
            setupSection.mIsBuoyancyTemplateProcedure = (fromUiProcedure.ProcedureType == MercuryProcedureType.BuoyancyTemplate || fromUiProcedure.ProcedureType == MercuryProcedureType.Baseline) ? 1u : 0u;
            setupSection.mGasLine = (uint)((IJalraRixProcedure)Procedure).InitialGasSelection.DoubleValue;
            setupSection.mFlow1 = (float)((IJalraRixProcedure)Procedure).InitialGasFlow.DoubleValue;
            setupSection.mRate1 = (float)((IJalraRixProcedure)Procedure).InitialPressureRate.DoubleValue;
            // For example 250000 Pa times 0.00001 sends 2.5 bar, the inverse of the conversion
            // done on load.
            setupSection.mPressure1 = (float)((IJalraRixProcedure)Procedure).InitialPressure.DoubleValue * 0.00001f; // convert to bar since we want the instrument to receive bar not pascals
            setupSection.mTemperature1 = (float)((IJalraRixProcedure)Procedure).InitialTemperature.DoubleValue;
            setupSection.mGas2Enabled750 = ((IJalraRixProcedure)Procedure).InitialGas2Enabled.Enabled;
            setupSection.mGas2Flow750 = (float)((IJalraRixProcedure)Procedure).InitialGas2Flow.DoubleValue;
            setupSection.mGas3Enabled750 = ((IJalraRixProcedure)Procedure).InitialGas3Enabled.Enabled;
            setupSection.mGas3Flow750 = (float)((IJalraRixProcedure)Procedure).InitialGas3Flow.DoubleValue;
            setupSection.mGas4Enabled750 = ((IJalraRixProcedure)Procedure).InitialGas4Enabled.Enabled;
            setupSection.mGas4Flow750 = (float)((IJalraRixProcedure)Procedure).InitialGas4Flow.DoubleValue;

            return procedure;
        }

        /// <summary>
        /// Only baseline and buoyancy-template tests use the divided layout built here; all other
        /// types go through the base conversion. The layout is: prep segments, a prep-end divider,
        /// the main segments, a measure-1 divider, then either a second tagged copy of the main
        /// segments closed by a measure-2 divider (buoyancy template) or a measure-3 divider
        /// (baseline). FromInstrumentImpl recognises this layout by the prep-end divider and splits
        /// it again.
        /// </summary>
        public override IMercuryProcedure ToInstrument(bool allowInstrumentValuesToOverrideProvidedValues)
        {
            if (TestType != MercuryProcedureType.Baseline && TestType != MercuryProcedureType.BuoyancyTemplate)
                return base.ToInstrument(allowInstrumentValuesToOverrideProvidedValues);

            // Resolving the path with the flag cleared keeps it from changing the procedure GUID
            // that is stamped on the command at the end.
            _updateProcedureGuid = false;
            SetResolvedPath();
            _updateProcedureGuid = true;
            var instrumentProcedure = this.CreateInstrumentProcedureFromUiProcedure(InstrumentService, _procedure, allowInstrumentValuesToOverrideProvidedValues);
            // Determine if we need to set the Calibration flag. (for FactoryBaseline).
            instrumentProcedure.IsCalibration = TestService.TriosPluginDelegate.GetTestList(MercuryTestMode.Calibration, ApplicationUserLevel.Standard).Any(x => x.Key == TestType);
            // The template type lets the instrument side tell a baseline from a buoyancy template,
            // in addition to the buoyancy flag in the setup section.
            instrumentProcedure.TemplateType = TestType;
            // add in the front prep segments
            foreach(ISegment prep in ((JalraRixProcedure)Procedure).PrepSegments)
            {
                // Each UI segment contributes the instrument segment it wraps, so prep segments
                // reach the instrument in their list order.
                instrumentProcedure.Add(prep.InstrumentItemSegment);
            }
                
            //End the measure 1 step with the new divider segment
            instrumentProcedure.Add(new JalraRixPrepEndSegment());

            //uGC segments are added to be measured during the prep sections
            foreach (ISegment segment in Procedure.Segments)
            {
                // The main segments are sent once here for both template types; a buoyancy
                // template sends them a second time below.
                instrumentProcedure.Add(segment.InstrumentItemSegment);
            }

            //End the measure 2 step, beginning of prep2 actions
            instrumentProcedure.Add(new JalraRixMeasure1Segment());

            // Only the buoyancy template gets the second pass of main segments; a baseline goes
            // straight to the measure-3 divider.
            if (TestType == MercuryProcedureType.BuoyancyTemplate)
            {
                //measure segment 2 must repeat the second set of actions
                foreach (ISegment segment in Procedure.Segments)
                {
                    // A new measure-1 divider is created only to obtain a fresh unique tag; the
                    // divider itself is not added.
                    var track = new JalraRixMeasure1Segment();
                    // Each repeated segment is a clone, so the second pass is a distinct item from
                    // the first and can carry a different tag without altering the segment still
                    // held by the UI.
                    var curieSegment = (InstrumentItemSegment)((ICloneable)segment.InstrumentItemSegment).Clone();
                    curieSegment.UniqueTag = track.UniqueTag;
                    // The clone takes the tag generated for the new divider instead of its
                    // original's tag.
                    instrumentProcedure.Add(curieSegment);
                }

                //end list 2 and the procedure
                instrumentProcedure.Add(new JalraRixMeasure2Segment());
            }
            else
            {
                //finish up list 3
                instrumentProcedure.Add(new JalraRixMeasure3Segment());
            }


            // add the signals
            foreach (KeyValuePair<int, string> signal in Procedure.Signals)
            {
                // For an aborted or aborting test only signals present in the live signal status
                // are kept: with 40 entries in the signal list, key 40 is added and key 41 is
                // dropped. Other statuses add every signal.
                if (Status == MercuryTestStatus.Aborted || Status == MercuryTestStatus.Aborting)
                {
                    // The status is cloned on every signal of the loop, so the count compared is
                    // the one current at that iteration.
                    var ss = InstrumentService.Cortex.RealTimeSignalsStatus.Clone() as MercuryRealTimeSignalsStatus;

                    if (ss.SignalList.Count >= signal.Key)
                    {
                        instrumentProcedure.SignalSection.Add(signal.Key);
                    }
                }
                else
                {
                    instrumentProcedure.SignalSection.Add(signal.Key);  
                }
            }
            // set the procedureguid
            instrumentProcedure.ProcedureGuid = ProcedureId;
            // The command carries this test's procedure GUID, so the instrument and the UI refer
            // to the same procedure identity.
            return instrumentProcedure;
        }

        

        /// <summary>
        /// A received procedure without a prep-end divider is handled by the base class; with one,
        /// it is split into prep and main segments by the dividers ToInstrument writes.
        /// </summary>
        public override void FromInstrumentImpl(IMercuryProcedure instrumentProcedure, IMercuryInstrument instrument)
        {
            // if its a curie procedure type use base, otherwise perform our own things.
            if(!instrumentProcedure.Any(x => ((IInstrumentItem)x).Id == (uint)SegmentIds.JalraRixPrepEndSegment))
            {
                base.FromInstrumentImpl(instrumentProcedure, instrument);
                return;
            }
            // Signal names and setup loading use the given instrument when one is passed,
            // otherwise this test's own instrument service.
            IMercuryInstrument instService = instrument ?? InstrumentService;
            
            // Validation is switched off while the lists are cleared and refilled so the
            // half-built procedure is not checked; it is switched back on below only for tests
            // that are not read-only.
            _procedure.ValidateEnabled = false;
            _procedure.ClearSegments();
            ((JalraRixProcedure)_procedure).ClearPrepSegments();

            // The procedure type is set from the test type before the segments are added.
            _procedure.ProcedureType = TestType;


            // Create UI procedure. Create each segment within the InstrumentProcedure
            // and add them individually to the UI test.
            // Then set the signals.

            int prepEndIndex = instrumentProcedure.IndexOf( instrumentProcedure.FirstOrDefault(x => ((IInstrumentItem)x).Id == (uint)SegmentIds.JalraRixPrepEndSegment));//add all items in front of the prep end segment item to the prepsegments list
            

            // Every item before the prep-end divider becomes a prep segment; for [A, B, PrepEnd,
            // C, D, Measure1, ...] the prep-end index is 2, so A and B go to the prep list.
            for (int i = 0; i < prepEndIndex; i++)
            {
                AddInstrumentSegmentFromIndex(i, instrumentProcedure, true);
            }
            // Continuing the same example, the measure-1 index is 5, so the next loop reads
            // indices 3 and 4, C and D, as main segments.
            int measure1Index = instrumentProcedure.IndexOf(instrumentProcedure.FirstOrDefault(x => ((IInstrumentItem)x).Id == (uint) SegmentIds.JalraRixMeasure1Segment));	//the measure1 segment ends the list of procedure segments.
            
            // Items after the measure-1 divider, such as the repeated buoyancy pass and the
            // closing divider, are not read back into the UI.
            for (int i = prepEndIndex +1; i < measure1Index; i++)
            {	//add the list2 items, until we have reached the next measure segment
                // A measure-2 divider found before measure 1 also ends the main list.
                if (((IInstrumentItem)instrumentProcedure[i]).Id == (uint) SegmentIds.JalraRixMeasure2Segment) // if we are at a divider, stop
                {
                    break;
                }


                AddInstrumentSegmentFromIndex(i, instrumentProcedure, false);
            }

            
            
            // Read-only tests keep validation disabled and are not re-validated after loading.
            if (!ReadOnly)
            {

                // Validation is enabled again before Validate runs, so the rebuilt procedure is
                // checked once as a whole.
                _procedure.ValidateEnabled = true;
                _procedure.Validate(false);

                // A test that is running or being aborted gets its remaining-time display
                // refreshed from the newly loaded segments.
                if (Status == MercuryTestStatus.Running || Status == MercuryTestStatus.Aborting || Status == MercuryTestStatus.Aborted)
                {
                    _procedure.ForceRemainingTimeRefresh();
                }
            }

            // Must initialize a signal section before setting the UserLevelSignal
            instrumentProcedure.SignalSection.AddList(TestService.TriosPluginDelegate.GetUserLevelSignals(ApplicationService.UserLevel));
            // Add all the signals
            Procedure.Signals = instrumentProcedure.SignalSection.Select(signal => new KeyValuePair<int, string>(signal, instService.SignalIdToName(signal))).ToArray();

            // The setup section is loaded last, after segments and signals, so the validation it
            // triggers sees the complete procedure; it also records the instrument's procedure
            // GUID.
            LoadInstrumentProcedureSetupSectionIntoTest(instrumentProcedure, _procedure, instService);
        }

        /// <summary>
        /// converts an instrument section into a procedure derived from JalraRixProcedure
        /// </summary>
        /// <param name="index"></param>
        /// <param name="instrumentProcedure"></param>
        /// <param name="AddToPrepList"></param>
        private void AddInstrumentSegmentFromIndex(int index, IMercuryProcedure instrumentProcedure, bool AddToPrepList)
        {
            // An index past the end is ignored, so callers can loop up to a divider index without
            // checking the procedure's length.
            if (index > instrumentProcedure.Count - 1)
            {
                return; // goes past the end
            }

            // Segments are converted one at a time by index, each going either to the prep list or
            // to the main list.
            IMercurySegment instrumentSegment = instrumentProcedure[index];

            // PREPARE UI SEGMENTS
            var uiSegmentFromInstrument = MercuryCommonTestService.Model.TestService.GetUiSegmentFromInstrument(instrumentSegment, UnitsService, InstrumentService);

            // An instrument item with no UI counterpart is skipped and leaves no entry in either
            // list.
            if(uiSegmentFromInstrument != null)
            {
                // The UI segment returned by the test service is cloned before it is used; a
                // result that is not a Segment after cloning is dropped.
                var uiSegment = uiSegmentFromInstrument.Clone() as Segment;
                if(uiSegment == null)
                {
                    return;
                }
                // Linking the UI segment to the received instrument item is what lets ToInstrument
                // send that same item back through InstrumentItemSegment.
                uiSegment.InstrumentItemSegment = (instrumentSegment as InstrumentItemSegment);

                // The caller decides the list: true for items ahead of the prep-end divider, false
                // for the main segments.
                if(AddToPrepList)
                {
                    ((JalraRixProcedure)_procedure).PrepSegments.Add(uiSegment);
                }
                else
                {
                    _procedure.Segments.Add(uiSegment);
                }
            }

        }

        /// <summary>
        /// Pan numbers are reported as valid in every case for this test type.
        /// </summary>
        protected override bool PanNumbersValid()
        {
            // There is no 'limit' to the pans we can report, unlike 'Heat Cool' because 
            // we would limit how many were going to be hot, but in this case it doesn't
            // matter which ones are wrong. There is no risk of harm to any person or
            // instrument, so just report the damn pan numbers, correct or not.
           return true;
        }

        /// <summary>
        /// Copies values from the test. This is the equivalent to a FromInstrument
        /// call in a different section. The IsValid member is set to true.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            // we do NOT want to update the procedure guid when loading sections into the test from the instrument
            bool updateProcedureGuid = _updateProcedureGuid;
            // The saved flag is restored at the end, so copying never regenerates the GUID on its
            // own; Clone assigns a new GUID afterwards.
            _updateProcedureGuid = false;

            // The base class copies the shared test state first; the procedure is then replaced by
            // a deep copy of the source's procedure.
            base.CopyFrom(o);
            JalraRixTest t = o as JalraRixTest;
            CheckParameter.ForAsFailure(t);
            if (_procedure != null)
            {
                // Any current procedure is released through the property before the copy is
                // assigned.
                Procedure = null;
            }

            if (t != null)
            {
                // The source procedure is cloned, not shared, so editing the copy cannot change
                // the source test.
                Procedure = (JalraRixProcedure)((ICloneable)t._procedure).Clone();
                ( Procedure as JalraRixProcedure).HPTGAModelChecker = this;

                // The test type is taken from the source once the copied procedure is in place.
                TestTypeField(t.TestType);
            }
            // restore the updatefield
            _updateProcedureGuid = updateProcedureGuid;
        }

        /// <summary>
        /// Copy this test object, exactly, but new Guid. We do not call the constructor as we want
        /// to preserve the Status value of the cloned instance.
        /// </summary>
        /// <returns></returns>
        public override Object Clone()
        {
            // The new test is constructed with the Virtual status and then overwritten from this
            // one by CopyFrom.
            var rt = new JalraRixTest(TestService, _dispatcher, UnitsService, InstrumentService, ApplicationService, MercuryTestStatus.Virtual);
            rt.CopyFrom(this);
            // Assigned after CopyFrom, so the copy ends with a fresh GUID instead of this test's
            // GUID.
            rt.ProcedureId = Guid.NewGuid();
            return rt;
        }
        /// <summary>
        /// Chooses the list of standards the user can pick from according to the test type, keeps
        /// or chooses the selected standard, and optionally recalculates the template. The is750
        /// flag is set only for calibration and verification types, and selects the El_USER default
        /// where instrument types branch on it.
        /// </summary>
        protected override void SetStandardList(bool refreshTemplate = true)
        {
            bool is750 = false;
            switch (TestType)
            {
                case MercuryProcedureType.Calibration:
                case MercuryProcedureType.PostCalibration:
                case MercuryProcedureType.PerformanceVerification:
                case MercuryProcedureType.PostPerformanceVerification:
                    {
                        // Calibration and verification types list the heat-capacity standards.
                        _standardList = new List<MercuryStandard>(((ITestSupport)TestService).HeatCpStandardsList);
                        is750 = true;
                        break;
                    }
                case MercuryProcedureType.Custom:
                case MercuryProcedureType.GenericRamp:
                case MercuryProcedureType.SimpleRamp:
                case MercuryProcedureType.PurgeConditioningTemplate:
                case MercuryProcedureType.Conditioning:
                case MercuryProcedureType.FactoryBaseline:
                case MercuryProcedureType.BuoyancyTemplate:
                case MercuryProcedureType.Baseline:
                    {
                        // Ramp, conditioning, baseline and buoyancy types list the temperature
                        // standards.
                        _standardList = new List<MercuryStandard>(((ITestSupport)TestService).TemperatureStandardList);
                        break;
                    }
                default:
                    // Any other type gets no list and has its selected standard cleared, so the
                    // default-selection branch below is skipped as well.
                    _standardList = null;
                    _standard = null;
                    break;

            }
            // Update selected item.
            if (_standard != null)
            {
                if (_standardList != null)
                {
                    // This is important because this is a complex object
                    // we feed the same object as other standards.
                    var index = _standardList.FindIndex(item => item.UserName == Standard.UserName);
                    // A selected standard missing from the new list is appended to it, so the list
                    // always contains the selection.
                    if (index < 0)
                    {
                        _standardList.Add(_standard);
                        RaisePropertyChanged("StandardList");
                    }
                    index = _standardList.FindIndex(item => item.UserName == Standard.UserName);
                    // After any append the name lookup succeeds, and the list's own entry is
                    // assigned as the selection, so the selected object is an item of the list.
                    StandardField(index >= 0 ? _standardList[index] : _standardList[0]);
                }
            }
            else // If no standard assume a Zinc Temperature standard.
            {
                if (_standardList != null)
                {
                    // With no standard selected, a default is picked by instrument type;
                    // FirstOrDefault leaves the standard null if the list lacks that entry.
                    switch (this.InstrumentService.GetInstrumentType)
                    {
                        case MercuryInstrumentTypes.Curie:
                            {
                                Standard = is750 ? StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.El_USER) : StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.Zinc);
                                break;
                            }
                        case MercuryInstrumentTypes.Lisa:
                        case MercuryInstrumentTypes.GartanorIsoTGA:
                            {
                                Standard = is750 ? StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.El_USER) : StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum. NIST_ejection_calibration);
                                break;
                            }
                        case MercuryInstrumentTypes.Discovery:
                            {
                                Standard = is750 ? StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.El_USER) : StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.Indium);
                                break;
                            }
                        // The JalraRix instrument type ignores is750: ramp tests default to Zinc
                        // and every other listed type to El_USER.
                        case MercuryInstrumentTypes.JalraRix:
                            {
                                if (TestType == MercuryProcedureType.GenericRamp || TestType == MercuryProcedureType.SimpleRamp)
                                {
                                    Standard = StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.Zinc);
                                }
                                else
                                {
                                    Standard = StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.El_USER);
                                }
                            }
                            break;
                        // Other instrument types leave the standard unselected.
                        default:
                            break;
                    }
                }
            }
            // Only fire this event if we have just created the list... not from updating the contents of the list
            RaisePropertyChanged("StandardList");
            // Both notifications are raised whichever branch ran, including when the list and
            // standard were cleared.
            RaisePropertyChanged("Standard");
            // Callers can pass false to change the list without rebuilding the template.
            if (refreshTemplate)
            {
                RecalculateTemplate();
            }
        }

        /// <summary>
        /// After the base update, rebuilds the procedure as a cycle per user pressure of the
        /// standard. The first Ramp and EquilibrateTP750 segments are cloned as templates, so the
        /// procedure must contain both when this runs.
        /// </summary>
        protected override void UpdateTestFromStandard()
        {
            base.UpdateTestFromStandard();
            var rampToClone = (RampSegment)((ICloneable)Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.Ramp)).Clone();
            var equilToClone = (EquilibrateTPSegment750)((ICloneable)Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.EquilibrateTP750)).Clone();

            // Validation stays off while the segments are rebuilt and is re-enabled on every exit
            // path below.
            Procedure.ValidateEnabled = false;

            // The model is read from the plugin delegate here, the same test IsHPTGA750 uses.
            if (ApplicationService.PluginDelegate.Model == InstrumentModels.HPTGA75) // 75
            {
                // Without a gas line and pressure segment there is nothing to carry over, so the
                // procedure is left unchanged.
                if (!Procedure.Segments.Any(x => x.Type == SegmentType.GasLinePressure))
                {
                    Procedure.ValidateEnabled = true;
                    return;
                }

                var gasLineAndPressureToClone = (GasLineAndPressureSegment)((ICloneable)Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.GasLinePressure)).Clone();
                Procedure.ClearSegments();
                Procedure.Segments.Add(new DataOnOffSegment(UnitsService, InstrumentService) { ValueAsBool = false });
                // The new gas line segment keeps the cloned line and second value; its third value
                // is the standard's first user pressure, or "2" when the standard has none.
                Procedure.Segments.Add(new GasLineAndPressureSegment(UnitsService, InstrumentService) 
                    { Value = gasLineAndPressureToClone.Value, 
                      Value2 = gasLineAndPressureToClone.Value2, 
                      Value3 = (((MercuryRuboTemperatureStandard)Standard).UserPressures.Count > 0) ? ((MercuryRuboTemperatureStandard)Standard).UserPressures[0].ToString() : "2" });
            }
            else if (ApplicationService.PluginDelegate.Model == InstrumentModels.HPTGA750 || ApplicationService.PluginDelegate.Model == InstrumentModels.JalraRix750_150mlPerMinuteLimitedFlowPorts) // 750
            {
                // The 750 models follow the same pattern, keyed on the blended gas line segment.
                if (!Procedure.Segments.Any(x => x.Type == SegmentType.GasLine750_Blend))
                {
                    Procedure.ValidateEnabled = true;
                    return;
                }

                var gasLineAndPressureToClone = (GasLineSegment750)((ICloneable)Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.GasLine750_Blend)).Clone();
                Procedure.ClearSegments();
                Procedure.Segments.Add(new DataOnOffSegment(UnitsService, InstrumentService) { ValueAsBool = false });
                // Here the cloned gas line segment itself is added back after the clear. For any
                // model other than these three nothing is cleared, and the cycles below are
                // appended after the existing segments.
                Procedure.Segments.Add(gasLineAndPressureToClone);
            }

            // add all the Curie parts for the number of times the user selected
            foreach (var pressure in ((MercuryRuboTemperatureStandard)Standard).UserPressures)
            {
                // One cycle per user pressure; with pressures [1, 5] and the two leading segments,
                // the procedure ends with 2 + 2 * 7 = 16 segments.
                AddCurieProcedureCycle(pressure, rampToClone, equilToClone);
            }

            // The templates can be disposed after all cycles are built because each new segment
            // copies only their values.
            rampToClone.Dispose();
            equilToClone.Dispose();

            Procedure.ValidateEnabled = true;

        }

        /// <summary>
        /// Appends one measurement cycle: data off, magnet off, equilibrate at the given pressure,
        /// magnet on, isothermal, data on, then the ramp, so data is recorded only through the ramp
        /// and stops at the next cycle's data-off step.
        /// </summary>
        private void AddCurieProcedureCycle(float newPressure, RampSegment rampToClone, EquilibrateTPSegment750 equilToClone)
        {
            // add right before the baseline check
            Procedure.Segments.Add(new DataOnOffSegment(UnitsService, InstrumentService) { ValueAsBool = false });
            // The magnet is switched off with a second value of "0" before equilibrating, and on
            // with "100" after it.
            Procedure.Segments.Add(new ElectroMagnetSegment(UnitsService, InstrumentService) { ValueAsBool = false, Value2 = "0" });
            // add segments removed part of curie behavior must remain the same (cycles two through n)
            var equilibrateSegment = new EquilibrateTPSegment750(UnitsService, InstrumentService) { Value = equilToClone.Value };
            // The pressure arrives in bar and is stored in pascals: 5 bar becomes 500000 Pa.
            equilibrateSegment.SetDoubleValue(newPressure * 100000d);
            Procedure.Segments.Add(equilibrateSegment);

            Procedure.Segments.Add(new ElectroMagnetSegment(UnitsService, InstrumentService) { ValueAsBool = true, Value2 = "100" });
            Procedure.Segments.Add(new IsoThermalSegment(UnitsService, InstrumentService) { Value = "1" });
            Procedure.Segments.Add(new DataOnOffSegment(UnitsService, InstrumentService) { ValueAsBool = true });
            //add complete curie behavior (identical to the copied segment above from the original procedure used in the standard)
            var rampSegment = new RampSegment(UnitsService, InstrumentService) { Value = rampToClone.Value, Value2 = rampToClone.Value2 };
            Procedure.Segments.Add(rampSegment);
        }

        /// <summary>
        /// Every test type is allowed to run, with an empty reason.
        /// </summary>
        protected override bool CanRunTestType(out string reason)
        {
            reason = "";
            return true;
        }


        #region TestService Methods
        // Note - by calling the instrument service functions, we throw an event from the instrument, of which one is monitoring it.
        // The test service will update the test if there is a change, but not if we cancel. So we need to
        // force an update of the test in the viewmodel
                
        public override void ApplyEdit()
        {
            // The committed list follows the current view: prep segments for buoyancy, main
            // segments otherwise.
            ObservableCollection<ISegment> list;
            if (IsCurrentViewBuoyancy)
            {
                list = ((JalraRixProcedure)Procedure).PrepSegments;
            }
            else
            {
                list = Procedure.Segments;
            }

            // Each segment in that list must implement IEditableObject, since EndEdit is called
            // through that interface.
            for (int cnt = 0; cnt < list.Count; cnt++)
            {
                (list[cnt] as IEditableObject).EndEdit();
            }

            // The backup is dropped as soon as the edit is committed, so a later CancelEdit has
            // nothing to restore.
            IsEditing = false;
            _procedureBackup = null;

            // Validation runs after the commit so IsValid reflects the edited segments before the
            // running-test check.
            ValidateTest();

            // Any exception from the running-test notification or refresh is caught and discarded;
            // the edit is already committed by then.
            try
            {
                if (IsRunning && IsValid)
                {
                    // Only a running, valid test announces the applied edit and refreshes its
                    // statuses and remaining time.
                    RaisePropertyChanged("EditApplied");
                    Procedure.ReEvaluateStatuses();
                    Procedure.ForceRemainingTimeRefresh();
                }
            }
            catch (Exception)
            {

            }
        }

        public override void CancelEdit()
        {
            //If this has been created by the constructor without a procedure (like in GetDefaultResource), the procedure will be null.
            if (Procedure == null)
                return;

            // The same view rule as ApplyEdit picks the list whose edits are rolled back.
            ObservableCollection<ISegment> list;
            if (IsCurrentViewBuoyancy)
            {
                list = ((JalraRixProcedure)Procedure).PrepSegments;
            }
            else
            {
                list = Procedure.Segments;
            }
            try
            {
                if (list != null)
                {
                    // Exceptions from cancelling a segment are caught and discarded, so the backup
                    // below is still restored.
                    for (int cnt = 0; cnt < list.Count; cnt++)
                    {
                        (list[cnt] as IEditableObject).CancelEdit();
                    }
                }
            }
            catch (Exception)
            {
            }

            //Restore our backup procedure.
            if (_procedureBackup != null)
            {
                // The whole procedure is replaced by the backup taken in BeginEdit, undoing
                // structural changes such as added or removed segments as well as field edits.
                Procedure = _procedureBackup;
            }

            // Editing ends and the backup is dropped whether or not one existed.
            IsEditing = false;
            _procedureBackup = null;


            //Notify the instrument that we aborted the edit:
            if (IsRunning && _procedure != null)
            {
                // A running test re-evaluates statuses against the restored procedure.
                _procedure.ReEvaluateStatuses();    //update our limitsbottom sheet indicators
            }
        }

        /// <summary>
        /// Takes a backup of the procedure for CancelEdit and, when asked to preserve tags, puts
        /// each segment of the current view into edit mode while copying its unique tag onto the
        /// backup.
        /// </summary>
        public override void BeginEdit(bool preserveUniqueTags = false)
        {
            try
            {
                // The backup is a clone of a clone, independent of the live procedure. If cloning
                // throws, the exception is discarded and _procedureBackup keeps whatever it held
                // before.
                var procedure = (JalraRixProcedure)((ICloneable)_procedure).Clone();

                _procedureBackup = (JalraRixProcedure)((ICloneable)procedure).Clone();
            }
            catch (Exception)
            {
            }

            ObservableCollection<ISegment> list;
            ObservableCollection<ISegment> backupList;
            // The view decides which lists are paired: in the buoyancy view the live prep segments
            // are paired with the backup's prep segments.
            if (IsCurrentViewBuoyancy)
            {
                list = ((JalraRixProcedure)Procedure).PrepSegments;
                backupList = ((JalraRixProcedure)_procedureBackup).PrepSegments;
            }
            else
            {
                list = Procedure.Segments;
                backupList = Procedure.Segments;
            }
            // The loop runs only when preserveUniqueTags is true; otherwise no segment gets a
            // BeginEdit call here.
            for (int cnt = 0; preserveUniqueTags && cnt < list.Count; cnt++)
            {
                (list[cnt] as IEditableObject).BeginEdit();
                backupList[cnt].InstrumentItemSegment.UniqueTag = list[cnt].InstrumentItemSegment.UniqueTag;
            }

            // IsEditing is set whatever the outcome of the backup step.
            IsEditing = true;
                        //edits begun while a test is running require signalling since new segments may be introduced
            if (IsRunning)
            {
                // Running tests re-evaluate statuses at the start of an edit as well as at its
                // end.
                _procedure.ReEvaluateStatuses();    //update our limitsbottom sheet indicators
            }
        }
        #endregion //TestService Methods

        #region IDisposeable

        public override void Dispose()
        {
            // The base disposal runs first, then the Cortex handler added in the constructor is
            // removed.
            base.Dispose();
            if (InstrumentService != null && InstrumentService.Cortex != null)
                InstrumentService.Cortex.PropertyChanged -= OnGasLineSelectionChanged;
        }


        #endregion// IDisposeable
        #endregion //CurieBase Implementation

        #region RTA: Gartanor Templates
        public override IProcedure CreateDerivedProcedure()
        {
            // The casts to JalraRixProcedure throughout this class rely on the procedure having
            // this type, as it does when created here or copied in CopyFrom.
            return new JalraRixProcedure(UnitsService, InstrumentService, TestService.NotificationService, this);
        }

        /// <summary>
        /// Creates the sample pan with the instrument's default pan type.
        /// </summary>
        protected override IThermalPan CreateSamplePanObject()
        {
            // The sample pan starts as pan number 0 at the front location, with the instrument's
            // default pan type.
            return new TareablePan(0, InstrumentService.GetDefaultPanType().PanType, MercurySensorLocation.Front);
        }

        #endregion //RTA: Gartanor Templates

        #region Gas line handling

        /// <summary>
        /// Only changes to the gas line mapping matter; other Cortex properties and tests without a
        /// procedure are ignored.
        /// </summary>
        private void OnGasLineSelectionChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "GasLineDictionary" && Procedure != null)
            {
                


                // The same model split as ReAdjustProcedureLimits; ValidateTest then checks the
                // segments against the new limits.
                if(InstrumentService.Cortex.Model == MercuryInstrumentModels.JalraRix)
                {
                    AdjustGasAffectedSegmentRanges75();
                }
                else
                {
                    AdjustGasAffectedSegmentRanges750();
                }
                ValidateTest();

            }
        }

        /// <summary>
        /// Bounds the gas-dependent segments of a 75 procedure from the Cortex gas configuration.
        /// Nothing is done unless the mapping, records and standby conditions are all present, and
        /// procedure types other than GenericRamp, BuoyancyTemplate and Baseline are left as they
        /// are.
        /// </summary>
        private void AdjustGasAffectedSegmentRanges75()
        {
            Dictionary<int, int> dict = ((InstrumentService.Cortex as TGACortexNode).GasLineDictionary);
            List<GartanorGasTypeRecord> gasTypeRecords = ((InstrumentService.Cortex as TGACortexNode).GasTypeRecords);
            StandbyConditions standbyConditions = ((InstrumentService.Cortex as TGACortexNode).StandbyConditions);
            if(dict == null || gasTypeRecords == null || standbyConditions == null)
            {
                return;
            }
            // The array is indexed by gas line number minus one; the dictionary maps each line to
            // an index in the records. For {1:0, 2:3, 3:1}, slots 0, 1 and 2 get records 0, 3 and
            // 1. Keys must run from 1 to the dictionary's count.
            GartanorGasTypeRecord[] gasConfiguration = new GartanorGasTypeRecord[dict.Count];
            foreach(int key in dict.Keys)
            {
                gasConfiguration[key - 1] = gasTypeRecords[dict[key]];//load array with all records pertaining to the selected gas lines
            }
            // A generic ramp's main segments are bounded using the standby gas line.
            if (Procedure.ProcedureType == MercuryProcedureType.GenericRamp) // running procedure must use the conditioning gas line
            {
                AdjustGasAffectedSegmentRangesHelper75(((JalraRixProcedure)Procedure).Segments, standbyConditions.GasLine, gasConfiguration);
            }
            else if (Procedure.ProcedureType == MercuryProcedureType.BuoyancyTemplate || Procedure.ProcedureType == MercuryProcedureType.Baseline)// running buoyancy
            {
                // For buoyancy and baseline, prep segments use the room gas line, while the
                // initial fields and the main segments use the initially selected line.
                AdjustGasAffectedSegmentRangesHelper75(((JalraRixProcedure)Procedure).PrepSegments, standbyConditions.RoomGasLine, gasConfiguration);
                int gasLine = (int)((JalraRixProcedure)Procedure).InitialGasSelection.DoubleValue;
                GartanorGasTypeRecord record = gasConfiguration[gasLine - 1];
                ((JalraRixProcedure)Procedure).InitialPressure.MinValue = record.PressureMin;
                ((JalraRixProcedure)Procedure).InitialPressure.MaxValue = record.PressureMax;
                ((JalraRixProcedure)Procedure).InitialGasFlow.MinValue = record.FlowMin;
                ((JalraRixProcedure)Procedure).InitialGasFlow.MaxValue = record.FlowMax;
                ((JalraRixProcedure)Procedure).InitialTemperature.MinValue = record.TempMin;
                ((JalraRixProcedure)Procedure).InitialTemperature.MaxValue = record.TempMax;

                AdjustGasAffectedSegmentRangesHelper75(((JalraRixProcedure)Procedure).Segments, gasLine, gasConfiguration);//must adjust the Curie segments
            }
        }

        private void AdjustGasAffectedSegmentRanges750()
        {
            Dictionary<int, int> dict = ((InstrumentService.Cortex as TGACortexNode).GasLineDictionary);
            List<GartanorGasTypeRecord> gasTypeRecords = ((InstrumentService.Cortex as TGACortexNode).GasTypeRecords);
            Conditions750 roomConditions = ((InstrumentService.Cortex as TGACortexNode).RoomConditions750);
            Conditions750 standbyConditions = ((InstrumentService.Cortex as TGACortexNode).StandbyConditions750);
            if(dict == null || gasTypeRecords == null || roomConditions == null || standbyConditions == null)
            {
                return;
            }

            // Slots follow gas line numbers as in the 75 path; the 750 helper needs exactly four,
            // and only slots 1 to 3 are read below.
            GartanorGasTypeRecord[] gasConfiguration = new GartanorGasTypeRecord[dict.Count];
            foreach (int key in dict.Keys)
            {
                gasConfiguration[key - 1] = gasTypeRecords[dict[key]];//load array with all records pertaining to the selected gas lines
            }
            List<int> conditioningGasLines = new List<int>();
            // Non-buoyancy procedures bound their main segments by the lines enabled in the
            // standby conditions.
            if(Procedure.ProcedureType != MercuryProcedureType.BuoyancyTemplate && Procedure.ProcedureType != MercuryProcedureType.Baseline)//conditioning or heat running procedure must use the conditioning gas line
            {
                if (standbyConditions.Flow2Enabled)
                    conditioningGasLines.Add(2);
                if (standbyConditions.Flow3Enabled)
                    conditioningGasLines.Add(3);
                if (standbyConditions.Flow4Enabled)
                    conditioningGasLines.Add(4);

                AdjustGasAffectedSegmentRangesHelper750(((JalraRixProcedure)Procedure).Segments, conditioningGasLines, gasConfiguration);
            }
            else // running buoyancy
            {

                conditioningGasLines.Clear();
                if (roomConditions.Flow2Enabled)
                    conditioningGasLines.Add(2);
                if (roomConditions.Flow3Enabled)
                    conditioningGasLines.Add(3);
                if (roomConditions.Flow4Enabled)
                    conditioningGasLines.Add(4);
                // Buoyancy and baseline prep segments are bounded by the lines enabled in the room
                // conditions; the initial Gas2 to Gas4 flows then take the flow ranges of records
                // 1 to 3.
                AdjustGasAffectedSegmentRangesHelper750(((JalraRixProcedure)Procedure).PrepSegments, conditioningGasLines, gasConfiguration);

                ((JalraRixProcedure)Procedure).InitialGas2Flow.MinValue = gasConfiguration[1].FlowMin;
                ((JalraRixProcedure)Procedure).InitialGas2Flow.MaxValue = gasConfiguration[1].FlowMax;
                ((JalraRixProcedure)Procedure).InitialGas3Flow.MinValue = gasConfiguration[2].FlowMin;
                ((JalraRixProcedure)Procedure).InitialGas3Flow.MaxValue = gasConfiguration[2].FlowMax;
                ((JalraRixProcedure)Procedure).InitialGas4Flow.MinValue = gasConfiguration[3].FlowMin;
                ((JalraRixProcedure)Procedure).InitialGas4Flow.MaxValue = gasConfiguration[3].FlowMax;

                // The main segments of a buoyancy or baseline procedure are bounded by the lines
                // enabled in its initial setup.
                conditioningGasLines.Clear();
                if (((JalraRixProcedure)Procedure).InitialGas2Enabled != null && ((JalraRixProcedure)Procedure).InitialGas2Enabled.Enabled)
                    conditioningGasLines.Add(2);
                if (((JalraRixProcedure)Procedure).InitialGas3Enabled != null && ((JalraRixProcedure)Procedure).InitialGas3Enabled.Enabled)
                    conditioningGasLines.Add(3);
                if (((JalraRixProcedure)Procedure).InitialGas4Enabled != null && ((JalraRixProcedure)Procedure).InitialGas4Enabled.Enabled)
                    conditioningGasLines.Add(4);

                AdjustGasAffectedSegmentRangesHelper750(((JalraRixProcedure)Procedure).Segments, conditioningGasLines, gasConfiguration);
            }
        }

        /// <summary>
        /// Walks the segments in order and sets each gas-affected segment's temperature, pressure
        /// and flow limits, checking pressures against what earlier segments already use. Exactly
        /// three gas records are required, one per line; otherwise nothing changes. A segment
        /// counts only if it is gas-affected and its type appears in the test service's segment
        /// source.
        /// </summary>
        private void AdjustGasAffectedSegmentRangesHelper75(ObservableCollection<ISegment> segments, int conditioningGasLine, GartanorGasTypeRecord[] gasConfiguration)
        {
            if(gasConfiguration == null || gasConfiguration.Length != 3 || segments == null)
            {
                return;
            }
            double tempMin = 0;
            double tempMax = 0;
            double pressureMin = 0;
            double pressureMax = 0;
            double flowMin = 0;
            double flowMax = 0;

            ObservableCollection<ISegment> validSegments = new ObservableCollection<ISegment>();
            ResetLimits(ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);

            if(conditioningGasLine > 0 && conditioningGasLine < 4)//if there are set conditioning gas lines
            {
                UpdateLimits(gasConfiguration[conditioningGasLine - 1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
            }

            foreach(ISegment segment in segments)
            {
                if(segment != null)
                {
                    if(segment is IGasAffectedSegment && ((ITestSupport)TestService).SegmentSource.FirstOrDefault(x => x.Type == segment.Type) != null)//ensure this is a gas affected segment and is one with complete actions (can not fill in actions and gas lines for omiuc segments)
                    {
                        // A gas line segment starts from the instrument limits, takes its pressure
                        // ceiling from the live signal of its selected line, and is narrowed by
                        // that line's record.
                        if(segment is GasLineAndPressureSegment)
                        {

                            GasLineAndPressureSegment subject = segment as GasLineAndPressureSegment;
                            ResetLimits(ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                            if(subject.Value == "1")
                            {
                                pressureMax = ((InstrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(int)AuxGasLineSignals.Aux1Scaleable] - BufferPressure) * 100000;
                            }
                            else if(subject.Value == "2")
                            {
                                pressureMax = ((InstrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(int)AuxGasLineSignals.Aux2Scaleable] - BufferPressure) * 100000;
                            }
                            else
                            {
                                pressureMax = ((InstrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(int)AuxGasLineSignals.Aux3Scaleable] - BufferPressure) * 100000;
                            }
                            // The record is chosen by the segment's numeric value minus one, while
                            // the signal above was chosen by its text value.
                            UpdateLimits(gasConfiguration[(int)subject.DoubleValue - 1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                            // The ceiling is raised to the floor when narrowing crosses them, so
                            // the range is never empty.
                            if(pressureMax < pressureMin)
                            {
                                pressureMax = pressureMin;
                            }
                            // Counted segments are remembered so that later segments can see the
                            // highest pressure already used on each line.
                            validSegments.Add(segment);
                        }
                        else
                        {
                            // Each line's highest pressure from earlier counted segments, in bar;
                            // the checks below treat NaN as a line not yet in use.
                            Dictionary<GasLineEnum, float> pressureValues = (_procedure as JalraRixProcedure).GetHighestPressureValue(validSegments);
                            float limitOfGas1Alone = (InstrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(int)AuxGasLineSignals.Aux1Scaleable] - BufferPressure;
                            float limitOfGas2Alone = (InstrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(int)AuxGasLineSignals.Aux2Scaleable] - BufferPressure;
                            float limitOfGas3Alone = (InstrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(int)AuxGasLineSignals.Aux3Scaleable] - BufferPressure;

                            // Headroom is the line's signal limit minus pressure already used: 55
                            // - 20 leaves 35 bar. A NaN usage makes the headroom NaN as well.
                            float limitOfGas1WithOtherGasLines = limitOfGas1Alone- pressureValues[GasLineEnum.Gas1];
                            float limitOfGas2WithOtherGasLines = limitOfGas2Alone - pressureValues[GasLineEnum.Gas2];
                            float limitOfGas3WithOtherGasLines = limitOfGas3Alone - pressureValues[GasLineEnum.Gas3];

                            ResetLimits(ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);

                            //enforce current values pass validation and update maximum limit to not exceed invlaid entries
                            if(segment is IncrementPressureSegment)//increment pressure segments
                            {
                                // An increment is invalid if, in pascals, it exceeds the headroom:
                                // 4,000,000 Pa against 35 bar (3,500,000 Pa) clears IsValid. If
                                // prior use plus the increment passes the line's ceiling, the
                                // headroom is cut to ceiling minus prior use: 20 + 40 > 50 bar
                                // leaves 30 bar.
                                if(!float.IsNaN(pressureValues[GasLineEnum.Gas1]))
                                {
                                    UpdateLimits(gasConfiguration[0], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    if ((segment as SegmentType1).DoubleValue > limitOfGas1WithOtherGasLines * 100000)
                                    {
                                        IsValid = false;
                                    }
                                    if( (segment as SegmentType1).DoubleValue * 0.00001f + pressureValues[GasLineEnum.Gas1] > pressureMax * 0.00001f)
                                    {
                                        limitOfGas1WithOtherGasLines = (float)((pressureMax * 0.00001f) - pressureValues[GasLineEnum.Gas1]);
                                    }
                                    
                                }
                                if(!float.IsNaN(pressureValues[GasLineEnum.Gas2]))
                                {
                                    UpdateLimits(gasConfiguration[1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    if ((segment as SegmentType1).DoubleValue > limitOfGas2WithOtherGasLines * 100000)
                                    {
                                        IsValid = false;
                                    }
                                    if ((segment as SegmentType1).DoubleValue * 0.00001f + pressureValues[GasLineEnum.Gas2] > pressureMax * 0.00001f)
                                    {
                                        limitOfGas2WithOtherGasLines = (float)((pressureMax * 0.00001f) - pressureValues[GasLineEnum.Gas2]);
                                    }
                                }
                                if(!float.IsNaN(pressureValues[GasLineEnum.Gas3]))
                                {
                                    UpdateLimits(gasConfiguration[2], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    if ((segment as SegmentType1).DoubleValue > limitOfGas3WithOtherGasLines * 100000)
                                    {
                                        IsValid = false;
                                    }
                                    if ((segment as SegmentType1).DoubleValue * 0.00001f + pressureValues[GasLineEnum.Gas3] > pressureMax * 0.00001f)
                                    {
                                        limitOfGas3WithOtherGasLines = (float)((pressureMax * 0.00001f) - pressureValues[GasLineEnum.Gas3]);
                                    }
                                }
                            }
                            // A step segment's third value is checked against the smaller of the
                            // line's signal limit and the narrowed ceiling, both in pascals.
                            if(segment is StepPressureSegment)//step segments
                            {
                                if(!float.IsNaN(pressureValues[GasLineEnum.Gas1]))
                                {
                                    UpdateLimits(gasConfiguration[0], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    // The limit is in pascals; it is kept in bar, as the other
                                    // headroom values are, since the minimum taken below relies on
                                    // all values being in the same unit.
                                    double limit = Math.Min(limitOfGas1Alone*100000, pressureMax);
                                    limitOfGas1WithOtherGasLines = (float)(limit / 100000);
                                    if((segment as SegmentType3).DoubleValue3 > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                                if(!float.IsNaN(pressureValues[GasLineEnum.Gas2]))
                                {
                                    UpdateLimits(gasConfiguration[1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas2Alone * 100000, pressureMax);
                                    limitOfGas2WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType3).DoubleValue3 > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas3]))
                                {
                                    UpdateLimits(gasConfiguration[2], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas3Alone * 100000, pressureMax);
                                    limitOfGas3WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType3).DoubleValue3 > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                            }
                            // Equilibrate temperature-and-pressure segments are checked the same
                            // way using their second value.
                            if(segment is EquilibrateTPSegment750)//measure temperature and pressure at various gas lines
                            {
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas1]))
                                {
                                    UpdateLimits(gasConfiguration[0], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);

                                    double limit = Math.Min(limitOfGas1Alone * 100000, pressureMax);
                                    limitOfGas1WithOtherGasLines = (float)(limit / 100000);                                    
                                    if ((segment as SegmentType2).DoubleValue2 > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas2]))
                                {
                                    UpdateLimits(gasConfiguration[1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas2Alone * 100000, pressureMax);
                                    limitOfGas2WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType2).DoubleValue2 > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas3]))
                                {
                                    UpdateLimits(gasConfiguration[2], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas3Alone * 100000, pressureMax);
                                    limitOfGas3WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType2).DoubleValue2 > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                            }
                            // Pressure-equilibrate segments are checked on their first value.
                            if(segment is EquilibratePressureSegment750)//change pressure
                            {
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas1]))
                                {
                                    UpdateLimits(gasConfiguration[0], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas1Alone * 100000, pressureMax);
                                    limitOfGas1WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType1).DoubleValue > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas2]))
                                {
                                    UpdateLimits(gasConfiguration[1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas2Alone * 100000, pressureMax);
                                    limitOfGas2WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType1).DoubleValue > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas3]))
                                {
                                    UpdateLimits(gasConfiguration[2], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas3Alone * 100000, pressureMax);
                                    limitOfGas3WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType1).DoubleValue > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                            }
                            // Lines not in use are NaN; they are replaced by the ceiling in bar
                            // because the minimum of a float sequence is NaN if any element is
                            // NaN. For headrooms 30, NaN and 45 bar with a 5,000,000 Pa ceiling,
                            // the values 30, 50 and 45 give a new ceiling of 3,000,000 Pa.
                            List<float> valueList = new List<float>() { limitOfGas1WithOtherGasLines, limitOfGas2WithOtherGasLines, limitOfGas3WithOtherGasLines };
                            for (int i = 0; i < valueList.Count;i++ )
                            {
                                if(float.IsNaN(valueList[i]))
                                {
                                    valueList[i] = (float)pressureMax * 0.00001f;
                                }
                            }
                            pressureMax = valueList.Min() * 100000;
                            if(pressureMax < pressureMin)
                            {
                                pressureMax = pressureMin;
                            }
                            // After this, the segment receives its limits, each pair passed
                            // maximum first.
                            validSegments.Add(segment);
                        }
                        (segment as IGasAffectedSegment).UpdateLimits(tempMax, tempMin, pressureMax, pressureMin, flowMax, flowMin);
                    }
                }
            }
        }

        private void AdjustGasAffectedSegmentRangesHelper750(ObservableCollection<ISegment> segments, List<int> conditioningGasLines, GartanorGasTypeRecord[] gasConfiguration)
        {
            if(gasConfiguration == null || gasConfiguration.Length != 4 || segments == null || conditioningGasLines == null)
            {
                return;
            }

            double tempMin = 0;
            double tempMax = 0;
            double pressureMin = 0;
            double pressureMax = 0;
            double flowMin = 0;
            double flowMax = 0;

            ObservableCollection<ISegment> validSegments = new ObservableCollection<ISegment>();
            ResetLimits(ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);

            foreach(int line in conditioningGasLines)
            {
                if(line > 1 && line < 5)
                {
                    UpdateLimits(gasConfiguration[line - 1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                }
            }

            foreach(ISegment segment in segments)
            {
                // Collects the signal-based ceiling of each enabled line of this segment, so the
                // tightest can be chosen below.
                List<double> PressureMaxes = new List<double>();
                if(segment != null)
                {
                    if(segment is IGasAffectedSegment && ((ITestSupport)TestService).SegmentSource.FirstOrDefault(x => x.Type == segment.Type) != null)
                    {
                        // Each enabled line overwrites the ceiling from its own signal before its
                        // record narrows it, so the narrowing done for one line does not carry
                        // over to the next.
                        if(segment is GasLineSegment750)
                        {
                            GasLineSegment750 subject = segment as GasLineSegment750;
                            ResetLimits(ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                            if(subject.Gas2Enabled)
                            {
                                pressureMax = ((InstrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(int)AuxGasLineSignals750.Gas2] - BufferPressure) * 100000;
                                PressureMaxes.Add(pressureMax);
                                UpdateLimits(gasConfiguration[1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                            }
                            if(subject.Gas3Enabled)
                            {
                                pressureMax = ((InstrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(int)AuxGasLineSignals750.Gas3] - BufferPressure) * 100000;
                                PressureMaxes.Add(pressureMax);
                                UpdateLimits(gasConfiguration[2], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                            }
                            if(subject.Gas4Enabled)
                            {
                                pressureMax = ((InstrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(int)AuxGasLineSignals750.Gas4] - BufferPressure) * 100000;
                                PressureMaxes.Add(pressureMax);
                                UpdateLimits(gasConfiguration[3], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                            }
                            subject.updateGases(gasConfiguration[1].ChemicalBehavior, gasConfiguration[1].FlowMin, gasConfiguration[1].FlowMax,
                                gasConfiguration[2].ChemicalBehavior, gasConfiguration[2].FlowMin, gasConfiguration[2].FlowMax,
                                gasConfiguration[3].ChemicalBehavior, gasConfiguration[3].FlowMin, gasConfiguration[3].FlowMax);
                            // The lowest signal ceiling wins and is narrowed again by every
                            // enabled line's record: ceilings of 5,500,000 and 3,500,000 Pa leave
                            // 3,500,000 before the records apply. With no line enabled, the
                            // instrument maximum from ResetLimits stays.
                            if(PressureMaxes.Count != 0)
                            {
                                pressureMax = PressureMaxes.Min();
                                if (subject.Gas2Enabled)
                                {
                                    UpdateLimits(gasConfiguration[1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                }
                                if (subject.Gas3Enabled)
                                {
                                    UpdateLimits(gasConfiguration[2], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                }
                                if (subject.Gas4Enabled)
                                {
                                    UpdateLimits(gasConfiguration[3], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                }
                            }
                            // Raising the ceiling to the floor keeps the segment's pressure range
                            // non-empty.
                            if(pressureMax < pressureMin)
                            {
                                pressureMax = pressureMin;
                            }
                            // Added so later segments see this segment's pressures in the usage
                            // lookup.
                            validSegments.Add(segment);
                        }
                        else
                        {
                            Dictionary<GasLineEnum, float> pressureValues = (_procedure as JalraRixProcedure).GetHighestPressureValue(validSegments);
                            float limitOfGas1Alone = (InstrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(int)AuxGasLineSignals750.Gas2] - BufferPressure;
                            float limitOfGas2Alone = (InstrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(int)AuxGasLineSignals750.Gas3] - BufferPressure;
                            float limitOfGas3Alone = (InstrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(int)AuxGasLineSignals750.Gas4] - BufferPressure;

                            float limitOfGas1WithOtherGasLines = limitOfGas1Alone - pressureValues[GasLineEnum.Gas2];
                            float limitOfGas2WithOtherGasLines = limitOfGas2Alone - pressureValues[GasLineEnum.Gas3];
                            float limitOfGas3WithOtherGasLines = limitOfGas3Alone - pressureValues[GasLineEnum.Gas4];

                            ResetLimits(ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);

                            //enforce current values pass validation and update maximum limit to not exceed invlaid entries
                            if (segment is IncrementPressureSegment)//increment pressure segments
                            {
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas2]))
                                {
                                    UpdateLimits(gasConfiguration[1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    if ((segment as SegmentType1).DoubleValue > limitOfGas1WithOtherGasLines * 100000)
                                    {
                                        IsValid = false;
                                    }
                                    if ((segment as SegmentType1).DoubleValue * 0.00001f + pressureValues[GasLineEnum.Gas2] > pressureMax * 0.00001f)
                                    {
                                        limitOfGas1WithOtherGasLines = (float)((pressureMax * 0.00001f) - pressureValues[GasLineEnum.Gas2]);
                                    }

                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas3]))
                                {
                                    UpdateLimits(gasConfiguration[2], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    if ((segment as SegmentType1).DoubleValue > limitOfGas2WithOtherGasLines * 100000)
                                    {
                                        IsValid = false;
                                    }
                                    if ((segment as SegmentType1).DoubleValue * 0.00001f + pressureValues[GasLineEnum.Gas3] > pressureMax * 0.00001f)
                                    {
                                        limitOfGas2WithOtherGasLines = (float)((pressureMax * 0.00001f) - pressureValues[GasLineEnum.Gas3]);
                                    }
                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas4]))
                                {
                                    UpdateLimits(gasConfiguration[3], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    if ((segment as SegmentType1).DoubleValue > limitOfGas3WithOtherGasLines * 100000)
                                    {
                                        IsValid = false;
                                    }
                                    if ((segment as SegmentType1).DoubleValue * 0.00001f + pressureValues[GasLineEnum.Gas4] > pressureMax * 0.00001f)
                                    {
                                        limitOfGas3WithOtherGasLines = (float)((pressureMax * 0.00001f) - pressureValues[GasLineEnum.Gas4]);
                                    }
                                }
                            }
                            // Step segments check their third value against the smaller of signal
                            // limit and ceiling, per enabled line.
                            if (segment is StepPressureSegment)//step segments
                            {
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas2]))
                                {
                                    UpdateLimits(gasConfiguration[1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas1Alone * 100000, pressureMax);
                                    limitOfGas1WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType3).DoubleValue3 > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas3]))
                                {
                                    UpdateLimits(gasConfiguration[2], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas2Alone * 100000, pressureMax);
                                    limitOfGas2WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType3).DoubleValue3 > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas4]))
                                {
                                    UpdateLimits(gasConfiguration[3], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas3Alone * 100000, pressureMax);
                                    limitOfGas3WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType3).DoubleValue3 > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                            }
                            // Equilibrate temperature-and-pressure segments are checked on their
                            // second value.
                            if (segment is EquilibrateTPSegment750)//measure temperature and pressure at various gas lines
                            {
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas2]))
                                {
                                    UpdateLimits(gasConfiguration[1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);

                                    double limit = Math.Min(limitOfGas1Alone * 100000, pressureMax);
                                    limitOfGas1WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType2).DoubleValue2 > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas3]))
                                {
                                    UpdateLimits(gasConfiguration[2], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas2Alone * 100000, pressureMax);
                                    limitOfGas2WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType2).DoubleValue2 > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas4]))
                                {
                                    UpdateLimits(gasConfiguration[3], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas3Alone * 100000, pressureMax);
                                    limitOfGas3WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType2).DoubleValue2 > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                            }
                            // Pressure-equilibrate segments are checked on their first value.
                            if (segment is EquilibratePressureSegment750)//change pressure
                            {
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas2]))
                                {
                                    UpdateLimits(gasConfiguration[1], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas1Alone * 100000, pressureMax);
                                    limitOfGas1WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType1).DoubleValue > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas3]))
                                {
                                    UpdateLimits(gasConfiguration[2], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas2Alone * 100000, pressureMax);
                                    limitOfGas2WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType1).DoubleValue > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                                if (!float.IsNaN(pressureValues[GasLineEnum.Gas4]))
                                {
                                    UpdateLimits(gasConfiguration[3], ref tempMin, ref tempMax, ref pressureMin, ref pressureMax, ref flowMin, ref flowMax);
                                    double limit = Math.Min(limitOfGas3Alone * 100000, pressureMax);
                                    limitOfGas3WithOtherGasLines = (float)(limit / 100000);
                                    if ((segment as SegmentType1).DoubleValue > limit)
                                    {
                                        IsValid = false;
                                    }
                                }
                            }
                            // The same NaN substitution and minimum as in the 75 helper are
                            // applied here, to values all in bar.
                            List<float> valueList = new List<float>() { limitOfGas1WithOtherGasLines, limitOfGas2WithOtherGasLines, limitOfGas3WithOtherGasLines };
                            for (int i = 0; i < valueList.Count; i++)
                            {
                                if (float.IsNaN(valueList[i]))
                                {
                                    valueList[i] = (float)pressureMax * 0.00001f;
                                }
                            }
                            // The smallest headroom, converted back to pascals, becomes the
                            // segment's pressure ceiling.
                            pressureMax = valueList.Min() * 100000;
                            if (pressureMax < pressureMin)
                            {
                                pressureMax = pressureMin;
                            }
                            // Added so later segments see this segment's pressures in the usage
                            // lookup.
                            validSegments.Add(segment);
                        }
                        (segment as IGasAffectedSegment).UpdateLimits(tempMax, tempMin, pressureMax, pressureMin, flowMax, flowMin);
                    }
                }
            }
        }

        /// <summary>
        /// Intersects the running ranges with one gas record: minimums can only rise and maximums
        /// only fall, so a running minimum of 25 and a gas minimum of 50 give 50. Calls for several
        /// lines therefore narrow to what all of them allow.
        /// </summary>
        private void UpdateLimits(GartanorGasTypeRecord gas, ref double tempMin, ref double tempMax, ref double pressureMin, ref double pressureMax, ref double flowMin, ref double flowMax)
        {
            tempMin = Math.Max(tempMin, gas.TempMin);
            // set up for TGA kcell, where the maximum temperature is no longer the limits
            // it is actually 1200
            if (Standard != null && ((MercuryTemperatureKCellStandard)((MercuryRuboTemperatureStandard)Standard)).UserTemperature >= 1100f)
            {
                // For a KCell standard at 1100 or more, the temperature ceiling is set to
                // UpperLimit outright rather than narrowed by the gas record.
                tempMax = UpperLimit;
            }
            else
            {
                tempMax = Math.Min(tempMax, gas.TempMax);
            }
            pressureMin = Math.Max(pressureMin, gas.PressureMin);
            pressureMax = Math.Min(pressureMax, gas.PressureMax);
            flowMin = Math.Max(flowMin, gas.FlowMin);
            flowMax = Math.Min(flowMax, gas.FlowMax);
        }

        /// <summary>
        /// Resets the ranges to the test's temperature limits and the instrument's limits;
        /// pressures are converted from bar to pascals, while flows are used as stored.
        /// </summary>
        private void ResetLimits(ref double tempMin, ref double tempMax, ref double pressureMin, ref double pressureMax, ref double flowMin, ref double flowMax)
        {
            tempMin = LowerLimit;
            tempMax = UpperLimit;
            pressureMin = InstrumentService.Limits.MinPressure * 100000;
            pressureMax = InstrumentService.Limits.MaxPressure * 100000;
            flowMin = InstrumentService.Limits.MinFlow;
            flowMax = InstrumentService.Limits.MaxFlow;
        }

        #endregion //Gas line handling

        #region ITestProperties: HP TGA Specific
        /// <summary>
        /// True for the two 750 models, read from the plugin delegate's model rather than from the
        /// Cortex model that ReAdjustProcedureLimits and OnGasLineSelectionChanged switch on.
        /// </summary>
        public bool IsHPTGA750()
        {
            return (ApplicationService.PluginDelegate.Model == InstrumentModels.HPTGA750 || ApplicationService.PluginDelegate.Model == InstrumentModels.JalraRix750_150mlPerMinuteLimitedFlowPorts);
        }


        #endregion //ITestProperties: HP TGA Specific
        #endregion//methods
    }
}
