/*
 * Shows a stored DSC results run: a WinForms document tab hosts the WPF view through an element
 * host, and the view builds its view model from the results document before its markup loads. The
 * view model reads the stored procedure setup and heat flow type from the file's get records and
 * follows sample scalar changes. It also decides whether the editable sample scalars still match
 * the values recorded at run time. The tab sends print, preview and page setup to a print helper
 * that it creates once and disposes with itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Mercury.GeneralUI.ResultFiles;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDscViews.Converters;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Linq.Expressions;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalCommon;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Mercury.DSCUI.ResultsFile
{
    /// <summary>
    /// Interaction logic for MercuryDSCResultsExperimentView.xaml
    /// </summary>
    public partial class MercuryDSCResultsExperimentView : UserControl, INotifyPropertyChanged
    {
        private MercuryDscResultsExperimentViewModel _viewModel;

        public MercuryDscResultsExperimentViewModel ViewModel
        {
            get
            {
                return this._viewModel;
            }
            set
            {
                this._viewModel = value;
                this.OnPropertyChanged("ViewModel");
            }
        }

        public MercuryDSCResultsExperimentView(IAppDoc doc)
        {
            // The presence of DSCConverters stands for all three dictionaries, so each later view
            // skips adding them again. They are added before InitializeComponent so they are in
            // place when the markup loads.
            if (Application.Current.Resources.MergedDictionaries.FirstOrDefault(dict => dict is DSCConverters) == null)
            {
                Application.Current.Resources.MergedDictionaries.Add(new CalroVex.MercuryCommonViews.MercuryCommonViews());
                Application.Current.Resources.MergedDictionaries.Add(new CalroVex.MercuryCommonViews.SegmentUI.SegmentUIDictionary());
                Application.Current.Resources.MergedDictionaries.Add(new DSCConverters());
            }

            // The view model is assigned before InitializeComponent, so bindings find it as soon
            // as the markup is built.
            this.ViewModel = new MercuryDscResultsExperimentViewModel(doc);
            this.InitializeComponent();
        }

        /// <summary>
        /// Setting DataContext to null and back makes every binding read its source again.
        /// Re-expanding the expanders is queued on the dispatcher, so it runs after the current
        /// visibility change has been handled.
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            object dataContext = this.DataContext;
            this.DataContext = null;
            this.DataContext = dataContext;

            if (!this.Expander1.IsExpanded || !this.Expander2.IsExpanded)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Expander1.IsExpanded = true;
                    this.Expander2.IsExpanded = true;
                    return;
                }));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that a subscriber leaving between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class MercuryDSCResultsExperimentViewDocTab : DocTabBase
    {
        /// <summary>
        /// Created once in the constructor; Print, PrintPreview, CanPrint and PageSetup all use it,
        /// and Dispose releases it.
        /// </summary>
        readonly MercuryPrintHelper _printHelper;

        public MercuryDSCResultsExperimentViewDocTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings)
        {
            this.Title = ThermalResources.Properties.Resources.Run;
            this.Image = ThermalResources.Properties.Resources.RunView16;
            this.InitializeComponent();

            MercuryDSCResultsExperimentView experimentView = new MercuryDSCResultsExperimentView(doc);
            this.elementHost1.Child = experimentView;

            // The call is virtual and runs inside the constructor, after the element host is set
            // up.
            _printHelper = CreatePrintHelper(doc);
        }

        /// <summary>
        /// Makes the print helper of the tab's test; a tab for another DSC kind gives its own.
        /// </summary>
        protected virtual MercuryPrintHelper CreatePrintHelper(IAppDoc doc)
        {
            return new InstrumentTriosMercuryDSC.MercuryDscPrintHelper(doc);
        }

        public override void Print(bool showPrintDialog)
        {
            this._printHelper.PrintTest(showPrintDialog);
        }

        public override void PrintPreview()
        {
            this._printHelper.PreviewTest();
        }

        public override bool CanPrint
        {
            get
            {
                // The tab can print only when the helper reports a current test.
                return this._printHelper.GetCurrentTest();
            }
        }

        public override void PageSetup()
        {
            this._printHelper.TestPageSetup();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                if (this.elementHost1 != null)
                {
                    FrameworkElement element = this.elementHost1.Child as FrameworkElement;
                    if (element != null)
                    {
                        // The handler is rebuilt by name, bound to the host instance, so it
                        // compares equal to the one the host attached and the removal detaches it.
                        SizeChangedEventHandler sizeChangedHandler = (SizeChangedEventHandler)Delegate.CreateDelegate(typeof(SizeChangedEventHandler), this.elementHost1, "childFrameworkElement_SizeChanged");
                        element.SizeChanged -= sizeChangedHandler;
                    }
                    // The child is cleared before the host is disposed and taken out of its
                    // parent, and the field is nulled so this block runs only once.
                    this.elementHost1.Child = null;
                    this.elementHost1.Dispose();
                    this.elementHost1.Parent = null;
                    this.elementHost1 = null;
                }
            }
            // The print helper is disposed whether or not disposing is true.
            this._printHelper.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.elementHost1 = new LifetimeProvidingElementHost();
            this.SuspendLayout();
            this.elementHost1.AutoSize = true;
            this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.TabIndex = 2;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            this.AutoSize = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.elementHost1);
            this.Name = "MercuryDSCResultsExperimentViewDocTab";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private System.ComponentModel.IContainer components;
        private LifetimeProvidingElementHost elementHost1;
    }

    public class MercuryDscResultsExperimentViewModel : ExperimentBaseViewModel
    {
        public MercuryDscResultsExperimentViewModel(IAppDoc doc) : base(doc)
        {
            // All get records are gathered once; both lookups below search this list.
            var allGets = Results.Records.OfType<MercuryGetRecord>().Select(item => (MercuryGetRecord)item).ToList();

            // FirstOrDefault returns null when no record has this Substatus, which leads to the
            // branches below.
            var proc = allGets.FirstOrDefault(x => x.Substatus == 16777216);

            if (proc != null)
            {
                DSCCmdGetProcedureAction procAction = new DSCCmdGetProcedureAction(true);

                try
                {
                    // The first four items of the record data are dropped before deserializing
                    // with the file's protocol version. A throw is logged rather than rethrown,
                    // and the setup-section check that follows then decides the outcome.
                    InstrumentItemBase.FromBinary(procAction, proc.Data.GetRange(4, proc.Data.Count() - 4), Results.InstrumentProtocolVersion, out _);
                }
                catch
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize single sample procedure from get record in DSCResultsExperimentViewModel");
                }

                // Only a DSCSetupSectionData is kept. Otherwise _procedureSetupSection stays null,
                // so ScalarsAreOriginal returns false and OnResetSample leaves the mass unchanged.
                if (procAction.SetupSection is DSCSetupSectionData setupSectionData)
                {
                    _procedureSetupSection = setupSectionData;
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Procedure Get setup section returned null for single sample in DSCResultsExperimentViewModel");
                }
            }
            else if (((IResultsDoc)Doc).Instrument.InstrumentType != InstrumentType.MercuryDSCMultiSample)
            {
                MainAppNotify.NotifyNoDialogDebug("Procedure Get is missing in the data file in MercuryDscResultsExperimentViewModel");
            }

            // Standard is used when the file has no heat flow record.
            var heatFlowType = MercuryHeatFlowType.Standard;

            var heatFlowMsg = new DSCCmdGetHeatFlowTypeResponse();

            proc = allGets.FirstOrDefault(x => x.Substatus == 16777226);

            if (proc != null)
            {
                // There is no try/catch here, so a failure to deserialize this record leaves the
                // constructor with an exception.
                InstrumentItemBase.FromBinary(heatFlowMsg, proc.Data.GetRange(4, proc.Data.Count() - 4), Results.InstrumentProtocolVersion, out _);
                heatFlowType = heatFlowMsg.HeatFlowType;
            }

            // Every construction path reaches this line, so the field's initial Reversing value is
            // always replaced.
            this.HeatFlowType = heatFlowType;

            if (Results?.Sample?.ScalarPool?.Events != null)
            {
                // Dispose removes this subscription using the same null-conditional chain.
                Results.Sample.ScalarPool.Events.OnChanged += OnSampleScalarsChanged;
            }
        }

        private void OnSampleScalarsChanged(object sender, MultipleEventArgs e)
        {
            // The loop stops at the first change to either capacity scalar, so a batch raises the
            // two notifications at most once.
            for (int i = 0; i < e.Count; i++)
            {
                if (e[i] is ScalarChangedEventArgs scalarChangedArgs)
                {
                    if (scalarChangedArgs.ScalarId == ScalarIds.CoinCellCapacityMah || scalarChangedArgs.ScalarId == ScalarIds.CoinCellCapacityMahAtRun)
                    {
                        this.OnPropertyChanged(nameof(this.NominalCapacityMahScalar));
                        this.OnPropertyChanged(nameof(this.ScalarsAreOriginal));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Shown only for DSCMultiSample results.
        /// </summary>
        public bool ShowNominalCapacityMahExperiment => this.Results != null && this.Results.InstrumentType == InstrumentType.DSCMultiSample;

        public double NominalCapacityMahScalar
        {
            // Reads 0.0 when there are no results or the sample is not a SampleThermal; the setter
            // then does nothing.
            get => (this.Results?.Sample as SampleThermal)?.NominalCapacityMah ?? 0.0;

            set
            {
                if (this.Results?.Sample is SampleThermal thermalSample)
                {
                    thermalSample.NominalCapacityMah = value;
                    this.OnPropertyChanged(nameof(this.NominalCapacityMahScalar));
                    this.OnPropertyChanged(nameof(this.ScalarsAreOriginal));
                }
            }
        }

        /// <summary>
        /// Log comments are suppressed while the sample values are restored. For example, a
        /// SampleSize of 5000 restores a mass of 0.005, and for multi-sample runs the capacity goes
        /// back to its at-run value.
        /// </summary>
        public override void OnResetSample(object o)
        {
            base.OnResetSample(null);

            this.Results.Doc.ResultsLog.SuppressComment = true;

            if (this._procedureSetupSection != null)
            {
                this.SampleMassScalar = Convert.ToDouble(Convert.ToDecimal(this._procedureSetupSection.SampleSize)) * 0.000001;
            }

            if (this.Results.InstrumentType == InstrumentType.DSCMultiSample)
            {
                if (this.Results.Sample is SampleThermal myThermalSample)
                {
                    myThermalSample.NominalCapacityMah = myThermalSample.NominalCapacityMahAtRun;
                }
            }

            this.Results.Doc.ResultsLog.SuppressComment = false;
        }

        /// <summary>
        /// Returns true only when the base check passes, the sample is a SampleThermal, the setup
        /// section exists, and the mass is within 1E-09 of SampleSize times 0.000001. Multi-sample
        /// runs also need the capacity to match its at-run value within the same tolerance.
        /// </summary>
        public override bool ScalarsAreOriginal
        {
            get
            {
                var myThermalSample = this.Results.Sample as SampleThermal;

                bool retVal = base.ScalarsAreOriginal && myThermalSample != null && this._procedureSetupSection != null && Math.Abs(this.SampleMassScalar - this._procedureSetupSection.SampleSize * 0.000001) < 1E-09;

                if (this.Results.InstrumentType != InstrumentType.DSCMultiSample || myThermalSample == null)
                {
                    return retVal;
                }

                return retVal && Math.Abs(myThermalSample.NominalCapacityMah - myThermalSample.NominalCapacityMahAtRun) < 1E-09;
            }
        }

        /// <summary>
        /// The event is unsubscribed before the base dispose, so the sample's scalar pool no longer
        /// refers to this view model.
        /// </summary>
        public override void Dispose()
        {
            if (Results?.Sample?.ScalarPool?.Events != null)
            {
                Results.Sample.ScalarPool.Events.OnChanged -= OnSampleScalarsChanged;
            }

            base.Dispose();
        }

        protected override IPrintSampleText GetPrintHelper(IAppDoc doc)
        {
            return new InstrumentTriosMercuryDSC.MercuryDscPrintHelper(doc);
        }

        public override List<KeyValuePair<MercuryTestMode, string>> TestModeList => DscTestModes.AllTestModeList;

        /// <summary>
        /// Stays null when the procedure record is missing or could not be read.
        /// </summary>
        private readonly DSCSetupSectionData _procedureSetupSection;

        private MercuryHeatFlowType _heatflow = MercuryHeatFlowType.Reversing;

        public MercuryHeatFlowType HeatFlowType
        {
            get => _heatflow;
            set
            {
                _heatflow = value;
                OnPropertyChanged(nameof(this.HeatFlowType));
            }
        }
    }
}
