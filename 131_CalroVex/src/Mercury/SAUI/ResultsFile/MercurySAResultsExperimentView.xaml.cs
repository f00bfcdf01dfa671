/*
 * Shows a stored SA results experiment in a WPF control, backed by a view model that compares the
 * sample size with an initial weight read from the run's recorded instrument data. The view merges
 * shared resource dictionaries into the application once, builds its view model from the document,
 * then loads its XAML. The ScalarsAreOriginal getter parses the matching record and caches the
 * weight in a field. OnResetSample later writes that cached weight back as the sample mass, so a
 * reset uses whatever the last getter call found.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Mercury.GeneralUI.ResultFiles;
using CalroVex.MercuryCommonViews;
using CalroVex.MercuryCommonViews.SegmentUI;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercurySaViews.Converters;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;

namespace CalroVex.Mercury.SAUI.ResultsFile
{

    public partial class MercurySAResultsExperimentView : UserControl, INotifyPropertyChanged
    {
        #region FIELDS

        /// <summary>
        /// Setting the ViewModel property raises PropertyChanged, so bindings on "ViewModel"
        /// refresh.
        /// </summary>
        private ExperimentBaseViewModel _viewModel;

        #endregion

        #region PROPERTIES

        public ExperimentBaseViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
            set
            {
                _viewModel = value;
                OnPropertyChanged("ViewModel");
            }
        }

        #endregion

        #region CONSTRUCTORS

        public MercurySAResultsExperimentView(IAppDoc doc)
        {
            // The three dictionaries are always added together, so finding SaConvertersDictionary
            // stands for all of them and stops a second view from merging duplicates.
            if (
                Application.Current.Resources.MergedDictionaries.FirstOrDefault(
                    dict => dict is SaConvertersDictionary) == null)
            {
                Application.Current.Resources.MergedDictionaries.Add(new MercuryCommonViews.MercuryCommonViews());
                Application.Current.Resources.MergedDictionaries.Add(new SegmentUIDictionary());
                Application.Current.Resources.MergedDictionaries.Add(new SaConvertersDictionary());
            }

            // Resources and view model are both in place before InitializeComponent, so lookups
            // made while the XAML loads can find them.
            ViewModel = new MercurySaResultsExperimentViewModel(doc);
            InitializeComponent();
        }

        #endregion

        #region EVENTS

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Force the data to redraw.
            object o = DataContext;
            // Clearing DataContext and restoring it makes every binding under this control
            // re-evaluate against the same object.
            DataContext = null;
            DataContext = o;
            // If either expander is collapsed, both are opened through a queued dispatcher call
            // rather than inside this handler.
            if (!(Expander1.IsExpanded && Expander2.IsExpanded))
                Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            Expander1.IsExpanded = true;
                            Expander2.IsExpanded = true;
                        }));
        }

        #endregion

        #region INOTIFYPROPERTYCHANGED

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a subscriber removed between the check and the call
            // cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }


    public class MercurySaResultsExperimentViewModel : ExperimentBaseViewModel
    {
        #region FIELDS

        /// <summary>
        /// Stays 0 until ScalarsAreOriginal finds and parses the record, and keeps its old value
        /// when a later lookup or parse fails.
        /// </summary>
        private double _initialWeight;
        private bool _sampleSizeUpdated;


        #endregion

        #region CONSTRUCTORS

        public MercurySaResultsExperimentViewModel(IAppDoc doc)
            : base(doc)
        {
            // A non-zero stored sample size marks the sample as already updated; otherwise the
            // flag stays false.
            if ((Results.Sample as SampleThermal).SampleSize != 0.0d)
                SampleSizeUpdated = true;
        }

        #endregion

        #region PROPERTIES

        public bool SampleSizeUpdated
        {
            get
            {
                return _sampleSizeUpdated;
            }                
            set
            {
                _sampleSizeUpdated = value;
                OnPropertyChanged("SampleSizeUpdated");
            }
        }

        // reset scalars if initial weight was changed.
        public override bool ScalarsAreOriginal
        {
            get
            {
                var sampleThermal = (Results.Sample as SampleThermal);

                // Takes the first MercuryGetRecord with this Substatus, or null when the run holds
                // none.
                var ir =
                    Results.Records.OfType<MercuryGetRecord>().FirstOrDefault(
                        x => x.Substatus == 67133453u);
                var resp = new InstrumentMercuryTypesSa.Actions.Commands.Fep.SAGetInitialWeightResponse();
                Exception ex;
                // The first four items of the record data are skipped and the rest is parsed for
                // the results' protocol version; the weight is scaled and cached only when parsing
                // succeeds, e.g. 2500000 gives 2.5.
                if (ir != null &&
                    InstrumentItemBase.FromBinary(resp,
                                                  ir.Data.GetRange
                                                      (4,
                                                       ir.Data
                                                           .Count() -
                                                       4),
                                                  Results.
                                                      InstrumentProtocolVersion,
                                                  out ex))
                    _initialWeight = resp.InitialWeight * 0.000001;
                // Original only if the base check passes, the sample is a SampleThermal, and its
                // size is within 1e-9 of the cached weight: size 2.5 against 2.5 passes, 2.4 does
                // not.
                return base.ScalarsAreOriginal && sampleThermal != null &&
                       Math.Abs(sampleThermal.SampleSize - _initialWeight) < 1e-9;
            }
        }

        public bool IsGas4TypePresent
        {
            get
            {
                return Results.ScalarPool.MainBucket.Contains(CommonComponents.General.ScalarIds.BgdmGas4Type);
            }
        }

        public override System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<MercuryTestMode, string>> TestModeList
        {
            // Each read builds a new empty list, so no test modes are offered.
            get { return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<MercuryTestMode, string>>(); }
        }

        #endregion

        #region METHODS

        public override void OnResetSample(object o)
        {
            // The argument is not passed on; the base reset runs with null, then the sample mass
            // is set from the cached weight.
            base.OnResetSample(null);
            SampleMassScalar = _initialWeight;
        }

        protected override General.IPrintSampleText GetPrintHelper(IAppDoc doc)
        {
            return new InstrumentTriosSa.SaPrintHelper(doc);
        }

        #endregion

        
    }

}
