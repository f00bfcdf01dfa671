/*
 * Edits the settings for temperature auto calibration and verification on a TMA instrument. The
 * calibration and verification test lists live on the calibration service (the model), and this
 * view model keeps them in step with one template test, CommonTest, and two shared segments.
 * Changes to the template, the global ramp segment and the global isothermal segment are pushed
 * into every test in both lists by PropertyChanged handlers. The radio buttons and check boxes
 * decide which lists exist by cloning one list into the other, building one from the template, or
 * setting a list to null. When the model reports that saved tests were loaded,
 * LoadPropAndCommonWithTest rebuilds the template and the UI flags from the first stored test,
 * with propagation paused meanwhile.
 */
namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    #region Usings
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using Common.PrismUtility;
    using CommonComponents.Variables;
    using General;
    using InstrumentTriosTma.CalibrationSummaryTma;
    using MercuryCommonApplicationService;
    using MercuryCommonCalibrationService;
    using MercuryCommonTestService;
    using MercuryCommonTestService.Enums;
    using MercuryCommonTestService.Model;
    using MercuryCommonUnitsService;
    using MercuryCommonViewModels.ViewModel;
    using MercuryCommonViewModels.ViewModel.CalibrationViewModels;
    using Microsoft.Win32;
    using Common.PublicInterfaces.PrismUtility;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Interactivity.InteractionRequest;
    using TmaCalibrationService;
    using TmaTestService;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.VelroLio.SupportClasses.Validators;
    #endregion

    /// <summary>
    /// View model for the temperature auto calibration and verification settings.
    /// </summary>
    public class TempAutoCalTmaViewModel : AutoCalibrationBase<ICalibrationService>, ITempAutoCalTmaViewModel
    {
        #region Fields
        private bool _isothermalChecked;
        private bool _measureChecked;
        private ITest _commonTest;
        /// <summary>
        /// While true, CommonTestOnPropertyChanged returns at once, so rebuilding the template from
        /// a loaded test does not overwrite the stored tests.
        /// </summary>
        private bool _haltNotifications;
        private readonly ITmaCalibrationService _tmaCalibrationService;
        /// <summary>
        /// Shared isothermal segment whose Value is copied into the template and into every test
        /// with CheckBox2 set that has an isothermal segment.
        /// </summary>
        private IsoThermalSegment _globalIsoSegment;
        private bool _calIfVerifyFailsChecked;
        private bool _calibrationRadioChecked;
        private bool _verificationRadioChecked;
        private bool _verifyAfterCalChecked;
        /// <summary>
        /// Shared ramp segment whose Value is copied into the first ramp segment of the template
        /// and of every test.
        /// </summary>
        private RampSegment _globalRampSegment;
        private ITest _selectedItemGrid1;
        private ITest _selectedItemGrid2;
        private ITmaTempCalData _tempCalSummary;
        /// <summary>
        /// Signal list of a verification procedure, taken once in Initialize and given to each test
        /// that becomes a verification test.
        /// </summary>
        private List<KeyValuePair<int, string>> _verificationSignals;
        /// <summary>
        /// Signal list of the calibration template, taken once in Initialize and given to each test
        /// that becomes a calibration test.
        /// </summary>
        private List<KeyValuePair<int, string>> _calibrationSignals;
        private IValidatableVariableProperty _verificationCriteria;
        private IApplicationService _applicationService;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructs an instance of the TempAutoCalTmaViewModel class.
        /// </summary>
        /// <param name="instrumentService">Access to the instrument service.</param>
        /// <param name="testService">Access to the test service.</param>
        /// <param name="unitsService">Access to the units service.</param>
        public TempAutoCalTmaViewModel(IMercuryInstrument instrumentService, ITestService testService, IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
            // Set on the backing field so no setter logic runs, which matches the single
            // calibration test that Initialize puts into the service.
            this._calibrationRadioChecked = true;
            // The base class exposes the service as Model; every list operation below goes through
            // this typed reference.
            this._tmaCalibrationService = this.Model as ITmaCalibrationService;

            // Must run before the handler below is attached, because the handler reads
            // GlobalRampSegment and GlobalIsoSegment, which Initialize creates.
            this.Initialize();

            this.TestService.PropertyChanged += delegate (object sender, PropertyChangedEventArgs args)
            {
                // Only a change of the available segment templates matters here; other test
                // service changes are ignored.
                if (args.PropertyName == "SegmentSource")
                {
                    // The first ramp and the first isothermal template supply the allowed range
                    // for the shared segments.
                    var rampSrc = this.TestService.SegmentSource.FirstOrDefault(x => x.Type == SegmentType.Ramp) as RampSegment;
                    var isoSrc = this.TestService.SegmentSource.FirstOrDefault(x => x.Type == SegmentType.IsoThermal) as IsoThermalSegment;
                    if (rampSrc != null && this.GlobalRampSegment != null)
                    {
                        // Only the limits are copied, not Value; ValidateProperties then checks
                        // the current Value against the new range.
                        this.GlobalRampSegment.MinValue = rampSrc.MinValue;
                        this.GlobalRampSegment.MaxValue = rampSrc.MaxValue;
                        this.GlobalRampSegment.MinValue2 = rampSrc.MinValue2;
                        this.GlobalRampSegment.MaxValue2 = rampSrc.MaxValue2;
                        this.GlobalRampSegment.ValidateProperties();
                    }

                    // Skipped when GlobalIsoSegment is null or the source has no isothermal
                    // template, which leaves the old limits in place.
                    if (isoSrc != null && this.GlobalIsoSegment != null)
                    {
                        this.GlobalIsoSegment.MinValue = isoSrc.MinValue;
                        this.GlobalIsoSegment.MaxValue = isoSrc.MaxValue;
                        this.GlobalIsoSegment.ValidateProperties();
                    }
                }
            };
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the selected item on grid 1.
        /// </summary>
        public ITest SelectedItemGrid1
        {
            // Grid 1 is the calibration grid: the add and remove commands read this selection when
            // their argument names a calibration grid.
            get
            {
                return this._selectedItemGrid1;
            }

            set
            {
                this._selectedItemGrid1 = value;
                this.RaisePropertyChanged("SelectedItemGrid1");
            }
        }

        /// <summary>
        /// Gets or sets the selected item on grid 2.
        /// </summary>
        public ITest SelectedItemGrid2
        {
            // Grid 2 is the verification grid, used by the add and remove commands for any other
            // string argument.
            get
            {
                return this._selectedItemGrid2;
            }

            set
            {
                this._selectedItemGrid2 = value;
                this.RaisePropertyChanged("SelectedItemGrid2");
            }
        }

        /// <summary>
        /// Gets or sets the temperature calibration model results.
        /// </summary>
        public ITmaTempCalData TempCalSummary
        {
            get
            {
                return this._tempCalSummary;
            }

            set
            {
                this._tempCalSummary = value;
                this.RaisePropertyChanged("TempCalSummary");
            }
        }

        /// <summary>
        /// Gets or sets the add command.
        /// </summary>
        public ICommand DataGridAddCommand { get; set; }

        /// <summary>
        /// Gets or sets the remove command.
        /// </summary>
        public ICommand DataGridRemoveCommand { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the isothermal checkbox is checked.
        /// </summary>
        public bool IsothermChecked
        {
            get
            {
                return this._isothermalChecked;
            }

            set
            {
                // The flag goes on the template and on each test in both lists, so every test
                // agrees on whether its isothermal segment is used.
                this._isothermalChecked = value;
                this.RaisePropertyChanged("IsothermChecked");
                this.CommonTest.CheckBox2 = value;
                if (this._tmaCalibrationService.TempCalTests != null)
                {
                    foreach (ITest test in this._tmaCalibrationService.TempCalTests)
                    {
                       test.CheckBox2 = value;
                    }
                }

                if (this._tmaCalibrationService.TempVerifyTests != null)
                {
                    foreach (ITest test in this._tmaCalibrationService.TempVerifyTests)
                    {
                        test.CheckBox2 = value;
                    }
                }

                // Calling the handler with null arguments skips its "Value" filter and pushes the
                // shared isothermal value into all tests that now have the flag set.
                if (value)
                {
                    this.GlobalIsoSegmentOnPropertyChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the measure checkbox is checked.
        /// </summary>
        public bool MeasureChecked
        {
            get
            {
                return this._measureChecked;
            }

            set
            {
                this._measureChecked = value;
                this.RaisePropertyChanged("MeasureChecked");
                // CheckBox3 is set on the template and on each test in both lists, in the same way
                // as CheckBox2 for the isothermal flag.
                this.CommonTest.CheckBox3 = value;
                if (this._tmaCalibrationService.TempCalTests != null)
                {
                    foreach (ITest test in this._tmaCalibrationService.TempCalTests)
                    {
                        test.CheckBox3 = value;
                    }
                }

                if (this._tmaCalibrationService.TempVerifyTests != null)
                {
                    foreach (ITest test in this._tmaCalibrationService.TempVerifyTests)
                    {
                        test.CheckBox3 = value;
                    }
                }

                // Also re-pushes the shared isothermal value, although this setter changes only
                // CheckBox3.
                if (value)
                {
                    this.GlobalIsoSegmentOnPropertyChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the calibration radio is checked.
        /// </summary>
        public bool CalibrationRadioChecked
        {
            get
            {
                return this._calibrationRadioChecked;
            }

            set
            {
                this._calibrationRadioChecked = value;
                this.RaisePropertyChanged("CalibrationRadioChecked");
                // Only the true case does work. Switching modes depends on the newly selected
                // radio's setter, because setting the other radio to false changes nothing but its
                // flag.
                if (value)
                {
                    // Keeps an existing calibration list. Otherwise it converts the verification
                    // tests when there are any, or else builds one calibration test from the
                    // template.
                    if (this._tmaCalibrationService.TempCalTests == null || this._tmaCalibrationService.TempCalTests.Count == 0)
                    {
                        if (this._tmaCalibrationService.TempVerifyTests != null && this._tmaCalibrationService.TempVerifyTests.Count != 0)
                        {
                            this.CloneVerTestsIntoCal();
                        }
                        else
                        {
                            // The clone is retyped as a calibration test and given the first
                            // standard and the calibration signals, so it does not inherit
                            // verification settings from the template.
                            this._tmaCalibrationService.TempCalTests = new List<ITest> { (ITest)this.CommonTest.Clone() };
                            this._tmaCalibrationService.TempCalTests[0].TestTypeField(MercuryProcedureType.CalibrationTemperature);
                            this._tmaCalibrationService.TempCalTests[0].ProcedureName =
                                this.TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.CalibrationTemperature);
                            this._tmaCalibrationService.TempCalTests[0].Standard = this.CommonTest.StandardList[0];
                            this._tmaCalibrationService.TempCalTests[0].Procedure.Signals = this._calibrationSignals.ToArray();
                        }
                    }

                    // Calibration-only mode: the verification list is dropped and both combined
                    // options are cleared on the model. Only CalIfVerifyFailsChecked is raised to
                    // the view.
                    this._tmaCalibrationService.TempVerifyTests = null;
                    this._calIfVerifyFailsChecked = false;
                    this.RaisePropertyChanged("CalIfVerifyFailsChecked");
                    this._tmaCalibrationService.TempCalVerifyAfterCal = false;
                    this._tmaCalibrationService.TempVerifyCalIfFail = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the verification radio is checked.
        /// </summary>
        public bool VerificationRadioChecked
        {
            get
            {
                return this._verificationRadioChecked;
            }

            set
            {
                this._verificationRadioChecked = value;
                this.RaisePropertyChanged("VerificationRadioChecked");
                if (value)
                {
                    // Mirror image of the calibration radio: keep an existing verification list,
                    // else convert the calibration tests, else build one verification test from
                    // the template.
                    if (this._tmaCalibrationService.TempVerifyTests == null || this._tmaCalibrationService.TempVerifyTests.Count == 0)
                    {
                        if (this._tmaCalibrationService.TempCalTests != null && this._tmaCalibrationService.TempCalTests.Count != 0)
                        {
                            this.CloneCalTestsIntoVerify();
                        }
                        else
                        {
                            this._tmaCalibrationService.TempVerifyTests = new List<ITest> { (ITest)this.CommonTest.Clone() };
                            this._tmaCalibrationService.TempVerifyTests[0].TestTypeField(MercuryProcedureType.StandardVerifyTemperature);
                            this._tmaCalibrationService.TempVerifyTests[0].ProcedureName =
                                this.TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.StandardVerifyTemperature);
                            this._tmaCalibrationService.TempVerifyTests[0].Standard = this.CommonTest.StandardList[0];
                            this._tmaCalibrationService.TempVerifyTests[0].Procedure.Signals = this._verificationSignals.ToArray();
                        }
                    }

                    // Verification-only mode drops the calibration list and clears both combined
                    // options. Of the two check boxes, only VerifyAfterCalChecked is raised.
                    this._tmaCalibrationService.TempCalTests = null;
                    this._verifyAfterCalChecked = false;
                    this.RaisePropertyChanged("VerifyAfterCalChecked");
                    this._tmaCalibrationService.TempCalVerifyAfterCal = false;
                    this._tmaCalibrationService.TempVerifyCalIfFail = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the verify after cal checkbox is checked.
        /// </summary>
        public bool VerifyAfterCalChecked
        {
            get
            {
                return this._verifyAfterCalChecked;
            }

            set
            {
                this._verifyAfterCalChecked = value;
                // When checked in calibration mode, the verification list is rebuilt as converted
                // copies of the calibration tests, replacing any earlier verification tests.
                // Unchecking drops that list.
                if (this._verifyAfterCalChecked)
                {
                    if (this._tmaCalibrationService.TempCalTests != null && this.CalibrationRadioChecked)
                    {
                        this.CloneCalTestsIntoVerify();
                    }
                }
                else
                {
                    this._tmaCalibrationService.TempVerifyTests = null;
                }

                // The model flag is stored in every case, including when no verification list was
                // built.
                this._tmaCalibrationService.TempCalVerifyAfterCal = value;
                this.RaisePropertyChanged("VerifyAfterCalChecked");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the calibrate if verify fails checkbox is checked.
        /// </summary>
        public bool CalIfVerifyFailsChecked
        {
            get
            {
                return this._calIfVerifyFailsChecked;
            }

            set
            {
                this._calIfVerifyFailsChecked = value;
                // When checked in verification mode, the calibration list is rebuilt from the
                // verification tests. Unchecking sets the calibration list to null.
                if (this._calIfVerifyFailsChecked)
                {
                    if (this.VerificationRadioChecked)
                    {
                        this.CloneVerTestsIntoCal();
                    }
                }
                else
                {
                    this._tmaCalibrationService.TempCalTests = null;
                }

                this._tmaCalibrationService.TempVerifyCalIfFail = value;
                this.RaisePropertyChanged("CalIfVerifyFailsChecked");
            }
        }

        /// <summary>
        /// Clones the calibration tests into the verification tests.
        /// </summary>
        private void CloneCalTestsIntoVerify()
        {
            // Expects TempCalTests to be non-null, and the loop assumes the deep clone has the
            // same count and order. Each copy i takes the verification type, name and signals and
            // keeps the standard of calibration test i.
            this._tmaCalibrationService.TempVerifyTests = this.TestService.DeepCloneTests(this._tmaCalibrationService.TempCalTests);
            for (int i = 0; i < this._tmaCalibrationService.TempCalTests.Count; i++)
            {
                // The loop runs over the source count. For example, three calibration tests give
                // three verification tests, indexed 0 to 2 in the same order.
                this._tmaCalibrationService.TempVerifyTests[i].TestTypeField(MercuryProcedureType.StandardVerifyTemperature);
                this._tmaCalibrationService.TempVerifyTests[i].ProcedureName =
                    this.TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.StandardVerifyTemperature);
                // StandardField is used here, not the Standard setter that the radio setters use
                // for new tests.
                this._tmaCalibrationService.TempVerifyTests[i].StandardField(this._tmaCalibrationService.TempCalTests[i].Standard);
                this._tmaCalibrationService.TempVerifyTests[i].Procedure.Signals = this._verificationSignals.ToArray();
            }
        }

        /// <summary>
        /// Clones the verification tests into the calibration tests.
        /// </summary>
        private void CloneVerTestsIntoCal()
        {
            // Reverse of CloneCalTestsIntoVerify. It needs a non-null verification list, and each
            // calibration copy takes the calibration type, name and signals with the standard of
            // the matching verification test.
            this._tmaCalibrationService.TempCalTests = this.TestService.DeepCloneTests(this._tmaCalibrationService.TempVerifyTests);
            for (int i = 0; i < this._tmaCalibrationService.TempVerifyTests.Count; i++) {
                this._tmaCalibrationService.TempCalTests[i].TestTypeField(MercuryProcedureType.CalibrationTemperature);
                this._tmaCalibrationService.TempCalTests[i].ProcedureName =
                    this.TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.CalibrationTemperature);
                this._tmaCalibrationService.TempCalTests[i].StandardField(this._tmaCalibrationService.TempVerifyTests[i].Standard);
                this._tmaCalibrationService.TempCalTests[i].Procedure.Signals = this._calibrationSignals.ToArray();
            }
        }

        /// <summary>
        /// Command that adds a blank test to the calibration/verification sources.
        /// </summary>
        /// <param name="arg">Whether or not it is a calibration or verification test.</param>
        private void OnDataGridAddCommand(object arg)
        {
            // The command argument is the name of the grid that sent it. Any non-string argument
            // does nothing.
            if (!(arg is string))
            {
                return;
            }
            
            // "CalibrationRadioDataGrid" and "CalibrationCheckBoxDataGrid" select the calibration
            // list and grid 1. Any other string selects the verification list and grid 2.
            List<ITest> tests = (string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid" 
                ? this._tmaCalibrationService.TempCalTests : this._tmaCalibrationService.TempVerifyTests;
            ITest selectedItem = (string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid" ? this.SelectedItemGrid1 : this.SelectedItemGrid2;
            List<ITest> tempTestList = new List<ITest>();

            // When the list is empty the template clone, set to the grid's procedure type, becomes
            // the copy source, and the result holds one test: the clone of the template or selected row.
            if (tests.Count == 0)
            {
                // On the calibration side the template clone keeps the template's own type and
                // signals. Only the verification side is retyped here.
                tests = new List<ITest> { (ITest)this.CommonTest.Clone() };
                if (!((string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid"))
                {
                    tests[0].TestTypeField(MercuryProcedureType.StandardVerifyTemperature);
                    tests[0].ProcedureName =
                        this.TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.StandardVerifyTemperature);
                    tests[0].Procedure.Signals = this._verificationSignals.ToArray();
                }
            }
            else
            {
                // Copying into a new list means the service receives a fresh list instance and the
                // old one is left unchanged.
                tempTestList = new List<ITest>(tests);
            }

            // The new row duplicates the selected row or, with no selection, the last row. For
            // example, with two tests and no selection the result has three tests, the last two
            // alike.
            tempTestList.Add(selectedItem != null ? (ITest)selectedItem.Clone() : (ITest)tests.Last().Clone());

            if ((string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid")
            {
                this._tmaCalibrationService.TempCalTests = tempTestList;
            }
            else
            {
                this._tmaCalibrationService.TempVerifyTests = tempTestList;
            }
        }

        /// <summary>
        /// Command that removes a test to the calibration/verification sources.
        /// </summary>
        /// <param name="arg">Whether or not it is a calibration or verification test.</param>
        private void OnDataGridRemoveCommand(object arg)
        {
            if (!(arg is string))
            {
                return;
            }

            List<ITest> tests = (string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid"
                ? this._tmaCalibrationService.TempCalTests : this._tmaCalibrationService.TempVerifyTests;
            ITest selectedItem = (string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid" ? this.SelectedItemGrid1 : this.SelectedItemGrid2;
            // Works on a copy, as the add command does. An empty list stays empty and is still
            // assigned back.
            List<ITest> tempTestList = new List<ITest>(tests);
            if (tempTestList.Count != 0)
            {
                // Removes the selected test, or the last test when nothing is selected. If the
                // selected item is not in this list, the count does not change.
                tempTestList.Remove(selectedItem ?? tests.Last());
            }

            if ((string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid")
            {
                this._tmaCalibrationService.TempCalTests = tempTestList;
            }
            else
            {
                this._tmaCalibrationService.TempVerifyTests = tempTestList;
            }
        }

        /// <summary>
        /// Gets or sets the test that holds the share temperature information for all tests.
        /// </summary>
        public ITest CommonTest
        {
            get
            {
                return this._commonTest;
            }

            set
            {
                // The old template is unhooked and disposed before it is replaced. Any object
                // passed in must not be used elsewhere afterwards; LoadPropAndCommonWithTest hands
                // in a clone for this reason.
                if (this._commonTest != null)
                {
                    this._commonTest.PropertyChanged -= this.CommonTestOnPropertyChanged;
                    (this._commonTest).Dispose();
                }

                this._commonTest = value;
                if (this._commonTest != null)
                {
                    this.CommonTest.PropertyChanged += this.CommonTestOnPropertyChanged;
                }

                this.RaisePropertyChanged("CommonTest");
                // Every new template starts with the first entry of its standard list, whatever
                // standard it held before.
                this.CommonTest.Standard = this.CommonTest.StandardList[0];
            }
        }

        /// <summary>
        /// Gets or sets the isothermal segment that will be applied to all tests.
        /// </summary>
        public IsoThermalSegment GlobalIsoSegment
        {
            get
            {
                return this._globalIsoSegment;
            }

            set
            {
                // Expects a non-null segment, because the new value is subscribed and read without
                // a check.
                if (this._globalIsoSegment != null)
                {
                    this._globalIsoSegment.PropertyChanged -= this.GlobalIsoSegmentOnPropertyChanged;
                }

                this._globalIsoSegment = value;
                this._globalIsoSegment.PropertyChanged += this.GlobalIsoSegmentOnPropertyChanged;
                // Running the handler with null arguments pushes the new segment's Value into the
                // tests at once, not only on the next edit.
                this.GlobalIsoSegmentOnPropertyChanged(null, null);
                this.RaisePropertyChanged("GlobalIsoSegment");
            }
        }

        /// <summary>
        /// Gets or sets the ramp segment that will be applied to all tests.
        /// </summary>
        public RampSegment GlobalRampSegment
        {
            get
            {
                return this._globalRampSegment;
            }

            set
            {
                if (this._globalRampSegment != null)
                {
                    this._globalRampSegment.PropertyChanged -= this.GlobalRampSegmentOnPropertyChanged;
                }

                this._globalRampSegment = value;
                this._globalRampSegment.PropertyChanged += this.GlobalRampSegmentOnPropertyChanged;
                // Same immediate push as the isothermal setter. The ramp handler also recalculates
                // each test's template parameters.
                this.GlobalRampSegmentOnPropertyChanged(null, null);
                this.RaisePropertyChanged("GlobalRampSegment");
            }
        }

        /// <summary>
        /// Gets or sets the verification criteria for the view.
        /// It is a validatable property and has a unique interface implementation.
        /// </summary>
        public IValidatableVariableProperty VerificationCriteria
        {
            get
            {
                return this._verificationCriteria;
            }

            set
            {
                // The handler is moved from the old criteria object to the new one, so only the
                // current object writes into the template.
                if (this._verificationCriteria != null)
                {
                    this._verificationCriteria.PropertyChanged -= this._verificationCriteria_PropertyChanged;
                }

                this._verificationCriteria = value;
                if (this._verificationCriteria != null)
                {
                    this._verificationCriteria.PropertyChanged += this._verificationCriteria_PropertyChanged;
                }

                this.RaisePropertyChanged("VerificationCriteria");
            }
        }

        /// <summary>
        /// Updates the verification criteria for the new test/procedure.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void _verificationCriteria_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                // The double is narrowed to float. The range set in Initialize, 0.001 to 1500.0,
                // keeps it well within float range.
                this.CommonTest.VerificationCriteriaTemperature = (float)this.VerificationCriteria.DoubleValue;
            }
        }

        /// <summary>
        /// Handles the change on the global ramp.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="propertyChangedEventArgs">The event data.</param>
        private void GlobalRampSegmentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Null arguments mean a forced push from code. Events from the segment are handled
            // only for "Value", so changes to limits or validation state are ignored.
            if (propertyChangedEventArgs != null && propertyChangedEventArgs.PropertyName != "Value")
            {
                return;
            }

            // Every procedure is expected to hold a ramp segment; only the first one gets the
            // shared Value.
            this.CommonTest.Procedure.Segments.OfType<RampSegment>().First().Value = this.GlobalRampSegment.Value;
            if (this._tmaCalibrationService.TempCalTests != null)
            {
                foreach (ITest test in this._tmaCalibrationService.TempCalTests)
                {
                    test.Procedure.Segments.OfType<RampSegment>().First().Value = this.GlobalRampSegment.Value;
                    // After the ramp value changes, each calibration and verification test
                    // recalculates its template parameters. The template test itself does not.
                    test.RecalculateTemplateParams.Execute(null);
                }
            }

            if (this._tmaCalibrationService.TempVerifyTests == null)
            {
                return;
            }

            foreach (ITest test in this._tmaCalibrationService.TempVerifyTests)
            {
                test.Procedure.Segments.OfType<RampSegment>().First().Value = this.GlobalRampSegment.Value;
                test.RecalculateTemplateParams.Execute(null);
            }
        }

        /// <summary>
        /// Handles the change on the global isothermal segment.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="propertyChangedEventArgs">The event data.</param>
        private void GlobalIsoSegmentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Same filter as the ramp handler: null arguments force the push, and segment events
            // pass only for "Value".
            if (propertyChangedEventArgs != null && propertyChangedEventArgs.PropertyName != "Value")
            {
                return;
            }
            
            // Unlike the ramp handler, every step checks for an isothermal segment first, because
            // procedures may lack one.
            if (this.CommonTest.Procedure.Segments.OfType<IsoThermalSegment>().Any())
            {
                this.CommonTest.Procedure.Segments.OfType<IsoThermalSegment>().First().Value = this.GlobalIsoSegment.Value;
            }

            if (this._tmaCalibrationService.TempCalTests != null)
            {
                // Only tests whose isothermal flag, CheckBox2, is set get the value. Unflagged
                // tests keep their own isothermal value.
                foreach (ITest test in this._tmaCalibrationService.TempCalTests.Where(test => test.CheckBox2).Where(
                    test => test.Procedure.Segments.OfType<IsoThermalSegment>().Any()))
                {
                    test.Procedure.Segments.OfType<IsoThermalSegment>().First().Value = this.GlobalIsoSegment.Value;
                }
            }

            if (this._tmaCalibrationService.TempVerifyTests == null)
            {
                return;
            }

            foreach (ITest test in this._tmaCalibrationService.TempVerifyTests.Where(test => test.CheckBox2).Where(
                test => test.Procedure.Segments.OfType<IsoThermalSegment>().Any()))
            {
                test.Procedure.Segments.OfType<IsoThermalSegment>().First().Value = this.GlobalIsoSegment.Value;
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handling runs first, then the two model notifications used by this class.
            base.Model_OnPropertyChanged(sender, e);
            if (e.PropertyName == "LastUsedLoaded")
            {
                // Raised after saved tests are loaded into the model; the template and the UI
                // flags are then rebuilt from them.
                this.LoadInTests();
            }
            
            if (e.PropertyName == "ReInitialize")
            {
                // Runs the whole setup again, which replaces the template, the shared segments,
                // the commands and the calibration list.
                this.Initialize();
            }
        }

        /// <summary>
        /// Handles turning off notifications and updating the calibration/verification lists with global values.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="propertyChangedEventArgs">The event data.</param>
        private void CommonTestOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // True only while LoadPropAndCommonWithTest is rebuilding the template.
            if (this._haltNotifications)
            {
                return;
            }

            if (this._tmaCalibrationService.TempCalTests != null)
            {
                // The same template fields are copied into every test whatever property changed.
                // For example, editing the operator also resets both check box flags and both
                // criteria on all tests.
                foreach (ITmaTest test in this._tmaCalibrationService.TempCalTests)
                {
                    test.SampleName = CommonTest.SampleName;
                    test.Operator = CommonTest.Operator;
                    test.Project = CommonTest.Project;
                    test.Comments = CommonTest.Comments;
                    test.CheckBox2 = CommonTest.CheckBox2;
                    test.CheckBox3 = CommonTest.CheckBox3;
                    test.VerificationCriteriaEnthalpy = CommonTest.VerificationCriteriaEnthalpy;
                    test.VerificationCriteriaTemperature = CommonTest.VerificationCriteriaTemperature;
                    // The ramp Value is copied only when the whole procedure is replaced. Other
                    // segments of each test are left as they are.
                    if (propertyChangedEventArgs.PropertyName == "Procedure")
                    {
                        test.Procedure.Segments.OfType<RampSegment>().First().Value = CommonTest.Procedure.Segments.OfType<RampSegment>().First().Value;
                    }
                }
            }

            if (this._tmaCalibrationService.TempVerifyTests != null)
            {
                foreach (ITmaTest test in this._tmaCalibrationService.TempVerifyTests)
                {
                    test.SampleName = CommonTest.SampleName;
                    test.Operator = CommonTest.Operator;
                    test.Project = CommonTest.Project;
                    test.Comments = CommonTest.Comments;
                    test.CheckBox2 = CommonTest.CheckBox2;
                    test.CheckBox3 = CommonTest.CheckBox3;
                    test.VerificationCriteriaEnthalpy = CommonTest.VerificationCriteriaEnthalpy;
                    test.VerificationCriteriaTemperature = CommonTest.VerificationCriteriaTemperature;
                    if (propertyChangedEventArgs.PropertyName == "Procedure")
                    {
                        test.Procedure.Segments.OfType<RampSegment>().First().Value = CommonTest.Procedure.Segments.OfType<RampSegment>().First().Value;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the values and tests for the auto cal fields.
        /// </summary>
        private void Initialize()
        {
            this._applicationService = Resolve<IApplicationService>();
            // The template starts as a new empty test that is marked idle and filled with the
            // instrument's temperature calibration procedure within the test's own limits.
            ITmaTest test = (ITmaTest)this.TestService.CreateTest(MercuryTestStatus.Empty);

            // Default temperature criterion; LoadPropAndCommonWithTest also falls back to 2 when a
            // loaded test has zero.
            test.VerificationCriteriaTemperature = 2;
            test.Status = MercuryTestStatus.Idle;
            test.FromInstrument(this.InstrumentService.GetProcedureOfType(MercuryProcedureType.CalibrationTemperature, test.UpperLimit, test.LowerLimit), null);
            test.TestType = MercuryProcedureType.CalibrationTemperature;
            // Assigning through the property subscribes the change handler and selects the first
            // standard.
            this.CommonTest = test;
            // Criteria editor limited to 0.001 through 1500.0 and seeded from the template's value
            // of 2.
            this.VerificationCriteria = new ValidatableVariableProperty(0.001, 1500.0, this.CommonTest.VerificationCriteriaTemperature, VariableConstants.Temperature, false, -1);
            // The isothermal segment is built fresh with 1.0 and does not come from the procedure.
            // Its setter pushes this value at once into all flagged tests.
            this.GlobalIsoSegment = new IsoThermalSegment(this.UnitsService, this.InstrumentService, 1.0);
            ISegment source = this.CommonTest.Procedure.Segments.FirstOrDefault(x => x is RampSegment);
            // The shared ramp is created only when the calibration procedure has a ramp segment;
            // otherwise GlobalRampSegment keeps its earlier value.
            if (source != null)
            {
                this.GlobalRampSegment = (RampSegment)source.Clone();
            }

            // Signals are read from a clone of the template, so later edits to the template's
            // signal list do not change the saved set.
            this._calibrationSignals = new List<KeyValuePair<int, string>>(((ITest)this.CommonTest.Clone()).Procedure.Signals);

            this.DataGridAddCommand = new DelegateCommand<object>(this.OnDataGridAddCommand);
            this.DataGridRemoveCommand = new DelegateCommand<object>(this.OnDataGridRemoveCommand);

            this.CommonTest.PropertyChanged += this.CommonTestOnPropertyChanged;

            // The starting state is calibration mode with one calibration test that copies the
            // template.
            this._tmaCalibrationService.TempCalTests = new List<ITest> { (ITest)this.CommonTest.Clone() };
            ITest verTest = this.TestService.CreateNew(null);
            // A throwaway test loads a verification procedure only to supply its signal list.
            // Until this line runs, converting tests to verification tests has no signals to use.
            verTest.FromInstrument(this.InstrumentService.GetProcedureOfType(MercuryProcedureType.StandardVerifyTemperature, test.UpperLimit, test.LowerLimit), null);
            this._verificationSignals = new List<KeyValuePair<int, string>>(verTest.Procedure.Signals);
        }

        /// <summary>
        /// Loads in the correct tests from the model.
        /// </summary>
        private void LoadInTests()
        {
            // The flags of all stored tests are brought in line with their procedures before any
            // test is read as the source.
            this.ReconcileAllTemperatureCalTests();
            
            // The first calibration test is preferred as the source. The first verification test
            // is used only when there is no calibration test, and nothing changes when both lists
            // are empty.
            if (this._tmaCalibrationService.TempCalTests != null && this._tmaCalibrationService.TempCalTests.Count != 0)
            {
                this.LoadPropAndCommonWithTest((ITmaTest)this._tmaCalibrationService.TempCalTests[0]);
            }
            else if (this._tmaCalibrationService.TempVerifyTests != null && this._tmaCalibrationService.TempVerifyTests.Count != 0)
            {
                this.LoadPropAndCommonWithTest((ITmaTest)this._tmaCalibrationService.TempVerifyTests[0]);
            }
        }

        /// <summary>
        /// Reconciles the checkbox flags of the given tests with their procedures.
        /// </summary>
        private static void ReconcileAllTemperatureCalTests(IEnumerable<ITest> tests)
        {
            // A missing list is skipped, and entries that are not ITmaTest are passed over by
            // OfType.
            if (tests == null)
            {
                return;
            }

            foreach (ITmaTest temperatureCalTest in tests.OfType<ITmaTest>())
            {
                temperatureCalTest.ReconcileTemperatureCalCheckboxFlagsFromProcedure();
            }
        }

        /// <summary>
        /// Reconciles the checkbox flags of the calibration and verification tests with their procedures.
        /// </summary>
        private void ReconcileAllTemperatureCalTests()
        {
            ReconcileAllTemperatureCalTests(this._tmaCalibrationService.TempCalTests);
            ReconcileAllTemperatureCalTests(this._tmaCalibrationService.TempVerifyTests);
        }

        /// <summary>
        /// Loads in the template with the values of the test that is sent.
        /// </summary>
        /// <param name="test">The test to load in.</param>
        private void LoadPropAndCommonWithTest(ITmaTest test)
        {
            // Backing fields are written directly below so that the setters do not clone or clear
            // the stored lists while the state is restored.
            this._haltNotifications = true;
            test.ReconcileTemperatureCalCheckboxFlagsFromProcedure();
            this._isothermalChecked = test.CheckBox2;
            this._measureChecked = test.CheckBox3;
            // The getter returns the field set just above. When the flag is on, the test must
            // contain an isothermal segment.
            if (this.IsothermChecked)
            {
                var iso = test.Procedure.Segments.OfType<IsoThermalSegment>().First();
                this.GlobalIsoSegment = (IsoThermalSegment)iso.Clone();
            }

            var ramp = test.Procedure.Segments.OfType<RampSegment>().First();
            this.GlobalRampSegment = (RampSegment)ramp.Clone();

            // The radio state comes from the stored lists and flags. For example, two calibration
            // tests, no verification list and TempVerifyCalIfFail false give calibration true and
            // verification false.
            this._calibrationRadioChecked = this._tmaCalibrationService.TempCalTests != null && !this._tmaCalibrationService.TempVerifyCalIfFail &&
                                            this._tmaCalibrationService.TempCalTests.Count != 0;
            this._verifyAfterCalChecked = this._tmaCalibrationService.TempCalVerifyAfterCal;

            // For example, one test in each list with TempVerifyCalIfFail true and
            // TempCalVerifyAfterCal false gives verification true and calibration false, with
            // calibrate-if-verify-fails checked.
            this._verificationRadioChecked = this._tmaCalibrationService.TempVerifyTests != null && !this._tmaCalibrationService.TempCalVerifyAfterCal &&
                                             this._tmaCalibrationService.TempVerifyTests.Count != 0;
            this._calIfVerifyFailsChecked = this._tmaCalibrationService.TempVerifyCalIfFail;

            if (this._tmaCalibrationService.TempVerifyTests != null && this._tmaCalibrationService.TempVerifyTests.Count > 0)
            {
                // A verification test, when present, supplies both criteria, since its values are
                // the ones that apply.
                test.VerificationCriteriaTemperature = this._tmaCalibrationService.TempVerifyTests[0].VerificationCriteriaTemperature;
                test.VerificationCriteriaEnthalpy = this._tmaCalibrationService.TempVerifyTests[0].VerificationCriteriaEnthalpy;
            }

            if (test.VerificationCriteriaTemperature == 0)
            {
                test.VerificationCriteriaTemperature = 2;
            }

            // The template is a clone, so disposing it on a later replacement leaves the stored
            // test alone.
            this.CommonTest = (ITmaTest)test.Clone();
            // Setting DoubleValue with notifications halted keeps the criteria handler's write
            // into the template from reaching the stored tests.
            this.VerificationCriteria.DoubleValue = this.CommonTest.VerificationCriteriaTemperature;
            this.CommonTest.UpdateTemplate = true;
            // Notifications resume only after the template and flags are complete. The raises
            // below then refresh every bound control with the restored state.
            this._haltNotifications = false;
            this.RaisePropertyChanged("IsothermValue");
            this.RaisePropertyChanged("IsothermChecked");
            this.RaisePropertyChanged("MeasureChecked");
            this.RaisePropertyChanged("CalibrationRadioChecked");
            this.RaisePropertyChanged("VerifyAfterCalChecked");
            this.RaisePropertyChanged("VerificationRadioChecked");
            this.RaisePropertyChanged("CalIfVerifyFailsChecked");
            this.RaisePropertyChanged("CommonTest");
        }
        #endregion
    }
}
