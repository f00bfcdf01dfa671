/*
 * Holds the down-sampling settings for an output file, checks them for WPF through IDataErrorInfo,
 * and sends every change to the event hub as a ReductionEventArgs snapshot. Defaults come from the
 * injected provider, once at construction and again on reset. When the hub reports a new total
 * cycle count, only the beginning and end counts are refreshed, and only if the user has not
 * edited them. Hub events also supply the original and output file sizes and the export progress,
 * and that progress ends the applying state once the written bytes reach the output size.
 */
using Prism.Events;
using Prism.Ioc;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using static CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events.ILs1EventHub;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;
using Prism.Commands;
using System.Windows.Input;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.Reduction
{
    public class DownSamplingOptionsViewModel : UISectionViewModel, IDataErrorInfo
    {
        private readonly ILs1EventHub _eventHub;
        private readonly IReductionDefaultsProvider _defaultsProvider;
        /// <summary>
        /// Stored as a fraction, not from 0 to 100: OnReductionExportFileSizeUpdated divides the
        /// bytes written by OutputFileSize, so a half-written file reads 0.5.
        /// </summary>
        private double _fileCreationCompletePercentage = 0;
        private bool _isApplyingSettings = false;
        private long _originalFileSize = 0;
        private long _outputFileSize = 0;
        private long _originalCycleCount = 0;
        private int _cyclesRetainedAtBeginning = 0;
        private int _cyclesRetainedAtEnd = 0;
        /// <summary>
        /// True only while SetDefaultValues or ApplyCyclesRetainedDefaults is assigning values, so
        /// that their writes to the two cycle counts are not taken as user edits.
        /// </summary>
        private bool _isApplyingDefaultsInternally = false;
        /// <summary>
        /// Set by any other write to either cycle count. While it is true, a new total cycle count
        /// no longer replaces the user's values, and only OnResetSettings clears it.
        /// </summary>
        private bool _userHasOverriddenCyclesRetained = false;
        private bool _useLinearSamplingReduction = false;
        private bool _useLogSamplingReduction = false;
        private bool _useNoMiddleSampling = false;
        public long _estimatedOutputSize;
        private bool _isExportingFileToCSV = false;
        private int _linearSamplingCyclesRetainedNumerator = 0;
        public int _linearSamplingCyclesRetainedDenominator = 0;
        private int _logSamplingCyclesRetained = 0;

        public double FileCreationCompletePercentage
        {
            get => _fileCreationCompletePercentage;
            set => SetProperty(ref _fileCreationCompletePercentage, value);
        }
        public bool IsApplyingSettings
        {
            get => _isApplyingSettings;
            set => SetProperty(ref _isApplyingSettings, value);
        }
        public long OriginalFileSize
        {
            get => _originalFileSize;
            set
            {
                SetProperty(ref _originalFileSize, value);

                // AverageBytesPerCycle is computed and has no setter, so each of its two inputs
                // raises the change for it.
                NotifyPropertyChanged("AverageBytesPerCycle");
            }
        }

        public long OutputFileSize
        {
            get => _outputFileSize;
            set
            {
                SetProperty(ref _outputFileSize, value);
            }
        }
        public long OriginalCycleCount
        {
            get => _originalCycleCount;
            set
            {
                SetProperty(ref _originalCycleCount, value);

                // Validation of both cycle counts compares their sum with this total, so both are
                // announced again to make bound fields re-query their errors.
                NotifyPropertyChanged("CyclesRetainedAtBeginning");
                NotifyPropertyChanged("CyclesRetainedAtEnd");
                NotifyPropertyChanged("AverageBytesPerCycle");
            }
        }

        /// <summary>
        /// Uses truncating integer division, so 1,000,000 bytes over 3 cycles gives 333,333; with
        /// zero cycles it returns 0 instead of dividing by zero.
        /// </summary>
        public long AverageBytesPerCycle => _originalCycleCount > 0
            ? _originalFileSize / _originalCycleCount
            : 0;

        public int CyclesRetainedAtBeginning
        {
            get => _cyclesRetainedAtBeginning;
            set
            {
                SetProperty(ref _cyclesRetainedAtBeginning, value);
                // Each count's error depends on the other through their sum, so the partner
                // property is announced again to refresh its validation.
                NotifyPropertyChanged("CyclesRetainedAtEnd");
                if (!_isApplyingDefaultsInternally) _userHasOverriddenCyclesRetained = true;
                // Published on every write, including those made while defaults are applied, so
                // one SetDefaultValues call sends nine snapshots; the earlier snapshots mix new
                // and old values.
                RaiseReductionSettingsChanged();
            }
        }

        public int CyclesRetainedAtEnd
        {
            get => _cyclesRetainedAtEnd;
            set
            {
                SetProperty(ref _cyclesRetainedAtEnd, value);
                NotifyPropertyChanged("CyclesRetainedAtBeginning");
                if (!_isApplyingDefaultsInternally) _userHasOverriddenCyclesRetained = true;
                RaiseReductionSettingsChanged();
            }
        }

        public bool UseLinearSamplingReduction
        {
            get => _useLinearSamplingReduction;
            set
            {
                SetProperty(ref _useLinearSamplingReduction, value);
                RaiseReductionSettingsChanged();
            }
        }

        public bool UseLogSamplingReduction
        {
            get => _useLogSamplingReduction;
            set
            {
                SetProperty(ref _useLogSamplingReduction, value);
                RaiseReductionSettingsChanged();
            }
        }

        public bool UseNoMiddleSampling
        {
            get => _useNoMiddleSampling;
            set
            {
                SetProperty(ref _useNoMiddleSampling, value);
                RaiseReductionSettingsChanged();
            }
        }
        public long EstimatedOutputSize { get => _estimatedOutputSize; 
            set => SetProperty(ref _estimatedOutputSize, value); 
        }

        public bool IsExportingFileToCSV
        {
            get => _isExportingFileToCSV;
            set
            {
                SetProperty(ref _isExportingFileToCSV, value);
                RaiseReductionSettingsChanged();
            }
        }

        public int LinearSamplingCyclesRetainedNumerator
        {
            get => _linearSamplingCyclesRetainedNumerator;
            set
            {
                SetProperty(ref _linearSamplingCyclesRetainedNumerator, value);
                // The two values are validated against each other, so the partner property is
                // announced again, just as the denominator does for the numerator.
                NotifyPropertyChanged("LinearSamplingCyclesRetainedDenominator");
                RaiseReductionSettingsChanged();
            }
        }

        public int LinearSamplingCyclesRetainedDenominator
        {
            get => _linearSamplingCyclesRetainedDenominator;
            set
            {
                SetProperty(ref _linearSamplingCyclesRetainedDenominator, value);
                NotifyPropertyChanged("LinearSamplingCyclesRetainedNumerator");
                RaiseReductionSettingsChanged();
            }
        }
        public int LogSamplingCyclesRetained
        {
            get => _logSamplingCyclesRetained;
            set
            {
                SetProperty(ref _logSamplingCyclesRetained, value);
                RaiseReductionSettingsChanged();
            }
        }

        public ICommand ApplySettingsCommand { get; set; }
        public ICommand ResetSettingsToDefaultCommand { get; set; }

        /// <summary>
        /// No object-level error is reported; every check is per property in the indexer below.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// WPF looks this up per bound property name; it returns null when the value is valid and
        /// for any name not listed.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;

                switch (columnName)
                {
                    case nameof(CyclesRetainedAtBeginning):
                        // With 15 total cycles, 10 at the beginning plus 10 at the end gives 20,
                        // which exceeds 15 and fails. While the total is still 0, only the
                        // negative check applies.
                        if (_cyclesRetainedAtBeginning < 0)
                            result = "Cycles retained at the beginning must be at least 0.";
                        else if (_originalCycleCount > 0 &&
                                 (_cyclesRetainedAtBeginning + _cyclesRetainedAtEnd) > _originalCycleCount)
                            result = "Cycles retained at the beginning and end together cannot exceed the total cycle count.";
                        break;

                    case nameof(CyclesRetainedAtEnd):
                        if (_cyclesRetainedAtEnd < 0)
                            result = "Cycles retained at the end must be at least 0.";
                        else if (_originalCycleCount > 0 &&
                                 (_cyclesRetainedAtBeginning + _cyclesRetainedAtEnd) > _originalCycleCount)
                            result = "Cycles retained at the beginning and end together cannot exceed the total cycle count.";
                        break;

                    case nameof(LinearSamplingCyclesRetainedNumerator):
                        // With an interval of 10, a numerator of 1 passes, while 0 and 11 fail.
                        if (_linearSamplingCyclesRetainedNumerator < 1)
                            result = "Cycles retained per interval must be at least 1.";
                        else if (_linearSamplingCyclesRetainedNumerator > _linearSamplingCyclesRetainedDenominator)
                            result = "Cycles retained cannot exceed the interval size.";
                        break;

                    case nameof(LinearSamplingCyclesRetainedDenominator):
                        if (_linearSamplingCyclesRetainedDenominator < 1)
                            result = "Interval size must be at least 1.";
                        else if (_linearSamplingCyclesRetainedNumerator > _linearSamplingCyclesRetainedDenominator)
                            result = "Interval size must be at least the cycles retained.";
                        break;

                    case nameof(LogSamplingCyclesRetained):
                        if (_logSamplingCyclesRetained < 1)
                            result = "Cycles retained per decade must be at least 1.";
                        break;

                }
                return result;
            }
        }

        /// <summary>
        /// Subscribes before applying defaults, and the defaults go through the public setters, so
        /// the hub already receives snapshots during construction. _originalCycleCount is still 0
        /// at this point, so the provider is asked for defaults with no known total.
        /// </summary>
        public DownSamplingOptionsViewModel(ILs1EventHub eventHub, IReductionDefaultsProvider defaultsProvider)
        {

            _eventHub = eventHub;
            _defaultsProvider = defaultsProvider;
            Header.HeaderText = CalroVex.Rheology.EvmeLio.Properties.Resources.OutputFileOptimization;

            Subscribe();
            SetupCommands();

            SetDefaultValues();
        }

        private void SetupCommands()
        {
            ApplySettingsCommand = new DelegateCommand(OnApplySettings);
            ResetSettingsToDefaultCommand = new DelegateCommand(OnResetSettings);
        }

        private void OnResetSettings()
        {
            // Allow the cycle-count defaults to apply fresh for this file.
            _userHasOverriddenCyclesRetained = false;
            // SetDefaultValues reads the current _originalCycleCount, so a reset made after the
            // count is known gets edge counts based on that count; it also resets OutputFileSize
            // to the provider's value.
            SetDefaultValues();
        }

        private void OnApplySettings()
        {
            // Make sure the VM's current values are committed to the event hub before reduction begins.
            RaiseReductionSettingsChanged();
            _eventHub.RaiseApplyReductionSettings();
        }

        private void Subscribe()
        {
            _eventHub.ReductionExportFileSizeUpdated += OnReductionExportFileSizeUpdated;
            _eventHub.ReductionOriginalFileSizeChanged += OnOriginalFileSizeChanged;
            _eventHub.ReductionTotalCycleCountChanged += OnTotalCycleCountChanged;
            _eventHub.ReductionOutputFilesSizeChanged += OnReductionFileSizeChanged;
            _eventHub.ReductionFileExportCancelled += OnReductionFileExportCancelled;
        }

        private void Unsubscribe()
        {
            _eventHub.ReductionExportFileSizeUpdated -= OnReductionExportFileSizeUpdated;
            _eventHub.ReductionOriginalFileSizeChanged -= OnOriginalFileSizeChanged;
            _eventHub.ReductionTotalCycleCountChanged -= OnTotalCycleCountChanged;
            _eventHub.ReductionOutputFilesSizeChanged -= OnReductionFileSizeChanged;
        }

        /// <summary>
        /// Every provider value goes through the public setters, so bindings, validation and hub
        /// snapshots all update. The finally block clears the flag even if a setter or a hub
        /// handler throws, so later edits still count as user overrides.
        /// </summary>
        private void SetDefaultValues()
        {
            // With the formula-based provider that ReductionUIViewModel passes in, a total of 0
            // yields 10 cycles at each end.
            var defaults = _defaultsProvider.GetDefaults(_originalCycleCount);

            _isApplyingDefaultsInternally = true;
            try
            {
                OutputFileSize = defaults.OutputFileSize;
                CyclesRetainedAtBeginning = defaults.CyclesRetainedAtBeginning;
                CyclesRetainedAtEnd = defaults.CyclesRetainedAtEnd;
                UseLinearSamplingReduction = defaults.UseLinearSamplingReduction;
                LinearSamplingCyclesRetainedNumerator = defaults.LinearSamplingCyclesRetainedNumerator;
                LinearSamplingCyclesRetainedDenominator = defaults.LinearSamplingCyclesRetainedDenominator;
                UseLogSamplingReduction = defaults.UseLogSamplingReduction;
                LogSamplingCyclesRetained = defaults.LogSamplingCyclesRetained;
                UseNoMiddleSampling = defaults.UseNoMiddleSampling;
                IsExportingFileToCSV = defaults.IsExportingFileToCSV;
            }
            finally
            {
                _isApplyingDefaultsInternally = false;
            }
        }

        /// <summary>
        /// Only the two edge counts are refreshed, which leaves the user's sampling choices in
        /// place. With the formula-based provider, a total of 15 gives 7 at each end (15 / 2,
        /// truncated), and a total of 20 or more gives 10.
        /// </summary>
        private void ApplyCyclesRetainedDefaults()
        {
            var defaults = _defaultsProvider.GetDefaults(_originalCycleCount);

            _isApplyingDefaultsInternally = true;
            try
            {
                CyclesRetainedAtBeginning = defaults.CyclesRetainedAtBeginning;
                CyclesRetainedAtEnd = defaults.CyclesRetainedAtEnd;
            }
            finally
            {
                _isApplyingDefaultsInternally = false;
            }
        }

        private void OnOriginalFileSizeChanged(object sender, long e)
        {
            OriginalFileSize = e;
        }

        private void OnTotalCycleCountChanged(object sender, long e)
        {
            // The count is stored first because ApplyCyclesRetainedDefaults reads
            // _originalCycleCount when it asks the provider.
            OriginalCycleCount = e;
            if (!_userHasOverriddenCyclesRetained) ApplyCyclesRetainedDefaults();
        }

        private void OnReductionFileSizeChanged(object sender, long e)
        {
            OutputFileSize = e;
        }

        private void OnReductionExportFileSizeUpdated(object sender, long e)
        {
            // Computes the fraction of the expected output written so far: 50,000,000 of
            // 200,000,000 bytes gives 0.25. The denominator is the last OutputFileSize set by the
            // hub or by the defaults.
            FileCreationCompletePercentage = ((double)e / OutputFileSize);

            // Uses >= rather than == so that writing more bytes than OutputFileSize also ends the
            // applying state.
            if (FileCreationCompletePercentage >= 1)
            {
                IsApplyingSettings = false;

            }
        }
        /// <summary>
        /// Cancelling leaves the applying state and also returns progress to 0, so the next run
        /// starts from zero.
        /// </summary>
        private void OnReductionFileExportCancelled(object sender,EventArgs e)
        {
            IsApplyingSettings = false;
            FileCreationCompletePercentage = 0;
        }
        /// <summary>
        /// Reads the properties at call time and sends the two edge counts, the linear flag with
        /// its ratio, the log flag with its count, and the CSV flag.
        /// </summary>
        private void RaiseReductionSettingsChanged()
        {
            var args = new ReductionEventArgs(
            CyclesRetainedAtBeginning,
                CyclesRetainedAtEnd,
                UseLinearSamplingReduction,
                LinearSamplingCyclesRetainedNumerator,
                LinearSamplingCyclesRetainedDenominator,
                UseLogSamplingReduction,
                LogSamplingCyclesRetained,
                IsExportingFileToCSV);
            _eventHub.RaiseReductionSettingsChanged(args);
        }
    }

}
