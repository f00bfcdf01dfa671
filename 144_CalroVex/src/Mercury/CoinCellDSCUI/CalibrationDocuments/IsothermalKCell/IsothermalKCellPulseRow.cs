using System;
using System.Globalization;
using CalroVex.Common.PrismUtility;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Mercury.CoinCellDSCUI.CalibrationDocuments.IsothermalKCell
{
    /// <summary>
    /// Represents a single potentiostat pulse row within a zone's multi-pulse averaging group.
    /// Supports inline editing of current and pulse length, and inclusion in the zone average via <see cref="IsApplied"/>.
    /// </summary>
    public class IsothermalKCellPulseRow : ValidatableNotificationObject
    {
        #region Fields

        /// <summary>Default display text for the editable numeric values.</summary>
        private const string DefaultNumericDisplayText = "0";

        /// <summary>Dirty flag — true once the user has explicitly edited any value in this row.</summary>
        private bool _isDirty;

        /// <summary>K-Cell value from the last recalculation.</summary>
        private double _kCell = double.NaN;

        /// <summary>Raw measured heat.</summary>
        private double _measuredHeat;

        /// <summary>Editable current in milliamps from the potentiostat.</summary>
        private double _measuredCurrentMilliAmps;

        /// <summary>Editable pulse length in seconds from the potentiostat.</summary>
        private double _pulseLengthSeconds;

        /// <summary>Cached actual heat value from last recalculation.</summary>
        private double _actualHeat;

        /// <summary>Whether this pulse is included in the zone's K-Cell average (updated by ZoneRow's all-or-nothing binding).</summary>
        private bool _isApplied;

        /// <summary>True when this pulse has a pulse length warning.</summary>
        private bool _hasPulseLengthWarning;

        /// <summary>Text shown in the current text box.</summary>
        private string _currentText = DefaultNumericDisplayText;

        /// <summary>Text shown in the pulse length text box.</summary>
        private string _pulseLengthText = DefaultNumericDisplayText;

        #endregion

        // Validation rules are applied directly to the public string wrappers via
        // DynamicRangeVariableValidator attributes.

        #region Properties (Data Binding)

        /// <summary>Index of this pulse within its zone.</summary>
        public int PulseIndex { get; set; }

        /// <summary>Dirty flag — true once the user has explicitly edited any value in this row.</summary>
        public bool IsDirty
        {
            get => _isDirty;
            private set
            {
                _isDirty = value;
                RaisePropertyChanged(nameof(IsDirty));
            }
        }


        /// <summary>Inclusive left time limit (seconds) read from the AverageCurveZoneVariable row.</summary>
        public double LeftTimeLimit { get; set; }

        /// <summary>Inclusive right time limit (seconds) read from the AverageCurveZoneVariable row.</summary>
        public double RightTimeLimit { get; set; }

        /// <summary>Raw measured heat.</summary>
        public double MeasuredHeat
        {
            get => _measuredHeat;
            set
            {
                _measuredHeat = value;
                RaisePropertyChanged(nameof(MeasuredHeat));
            }
        }

        public double MeasuredCurrentMilliAmps
        {
            get => _measuredCurrentMilliAmps;
            set
            {
                _measuredCurrentMilliAmps = value;
                RaisePropertyChanged(nameof(MeasuredCurrentMilliAmps));
            }
        }

        public double PulseLengthSeconds
        {
            get => _pulseLengthSeconds;
            set
            {
                _pulseLengthSeconds = value;
                RaisePropertyChanged(nameof(PulseLengthSeconds));
            }
        }

        public double ActualHeat
        {
            get => _actualHeat;
            set
            {
                _actualHeat = value;
                RaisePropertyChanged(nameof(ActualHeat));
            }
        }

        /// <summary>K-Cell value from the last recalculation.</summary>
        public double KCell
        {
            get => _kCell;
            set
            {
                _kCell = value;
                RaisePropertyChanged(nameof(KCell));
            }
        }

        /// <summary>Whether this pulse is included in the zone's K-Cell average (updated by ZoneRow's all-or-nothing binding).</summary>
        public bool IsApplied
        {
            get => _isApplied;
            set
            {
                _isApplied = value;
                // Only mark dirty and trigger validation when this pulse is actually being applied.
                if (value)
                {
                    // Validation only starts once the row is dirty, so applying a pulse is what
                    // makes range errors appear on an untouched row.
                    IsDirty = true;
                    ValidateProperties();
                }

                RaisePropertyChanged(nameof(IsApplied));
            }
        }

        /// <summary>True when this pulse has a pulse length warning.</summary>
        public bool HasPulseLengthWarning
        {
            get => _hasPulseLengthWarning;
            set
            {
                _hasPulseLengthWarning = value;
                RaisePropertyChanged(nameof(HasPulseLengthWarning));
            }
        }

        /// <summary>Whether this pulse row has a positive current and a positive pulse length.</summary>
        public bool HasPotentiostatData
        {
            // NaN fails every comparison, but it is tested explicitly so the intent is plain. Zero
            // or negative current or length counts as "no data", so a freshly created row (both
            // "0") has no potentiostat data.
            get => !double.IsNaN(MeasuredCurrentMilliAmps) && MeasuredCurrentMilliAmps > 0
                                                           && !double.IsNaN(PulseLengthSeconds) && PulseLengthSeconds > 0;
        }

        public bool HasKCellWarning
        {
            // The range is exclusive at the ends: 0.5 and 3.0 themselves are accepted, while 0.49
            // or 3.01 warn. Rows without potentiostat data, or with a NaN K-Cell, never warn.
            get => HasPotentiostatData && !double.IsNaN(KCell) && (KCell < 0.5 || KCell > 3.0);
        }

        /// <summary>
        /// The zone cascade and SyncParentAppliedState use this to decide which pulses may be
        /// applied, so an out-of-range pulse can never be switched on from the zone checkbox.
        /// </summary>
        public bool CanApplyPulse => HasPotentiostatData && !HasKCellWarning;

        /// <summary>
        /// The bounds passed here must be kept in step with the literals in HasKCellWarning and in
        /// the zone row.
        /// </summary>
        public string KCellWarningTooltip => string.Format(Resources.KCellOutOfRangeWarning, 0.5f, 3f);

        /// <summary>
        /// These four bounds are found by name through the DynamicRangeVariableValidator attributes
        /// below, so renaming them breaks validation.
        /// </summary>
        public double MinCurrent => 0.001;

        public double MaxCurrent => 1000.0;

        public double MinPulseLength => 1.0;

        public double MaxPulseLength => 3600.0;

        [DynamicRangeVariableValidator(nameof(MinCurrent), nameof(MaxCurrent))]
        public string CurrentText
        {
            get => _currentText;
            set
            {
                // Reject non-numeric input
                if (!string.IsNullOrEmpty(value) && !double.TryParse(value, out _))
                {
                    // Raising the property without storing the value makes the binding read the
                    // old text back, so the invalid keystroke is undone in the box.
                    RaisePropertyChanged(nameof(CurrentText));
                    return;
                }

                // This is set before parsing so that Recalculate, run by whoever handles the
                // numeric change, validates the text.
                IsDirty = true;

                // Parse and update the numeric source-of-truth property first.
                var parsedCurrent = 0.0;
                if (!string.IsNullOrEmpty(value))
                {
                    // An empty string maps to 0, which HasPotentiostatData then treats as missing
                    // data rather than as an error.
                    double.TryParse(value, out parsedCurrent);
                }

                // The numeric value is written before the text, so listeners on
                // MeasuredCurrentMilliAmps run before CurrentText changes and validates.
                MeasuredCurrentMilliAmps = parsedCurrent;
                SetProperty(ref _currentText, value);
            }
        }

        [DynamicRangeVariableValidator(nameof(MinPulseLength), nameof(MaxPulseLength))]
        public string PulseLengthText
        {
            get => _pulseLengthText;
            set
            {
                // Reject non-numeric input
                if (!string.IsNullOrEmpty(value) && !double.TryParse(value, out _))
                {
                    // This works like CurrentText: the box reverts to the previous text.
                    RaisePropertyChanged(nameof(PulseLengthText));
                    return;
                }

                IsDirty = true;

                // Parse and update the numeric source-of-truth property first.
                var parsedPulseLength = 0.0;
                if (!string.IsNullOrEmpty(value))
                {
                    double.TryParse(value, out parsedPulseLength);
                }

                // The order is the same as in CurrentText: numeric property first, then text.
                PulseLengthSeconds = parsedPulseLength;
                SetProperty(ref _pulseLengthText, value);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>Resets the dirty flag — called after measured values are pushed back into the presenter.</summary>
        internal void ResetDirty()
        {
            // Validation errors already raised stay in place. Only later Recalculate calls stop
            // revalidating.
            IsDirty = false;
        }

        /// <summary>
        /// Populates the pulse row's text boxes from stored numeric values (used during hydration).
        /// Directly sets the private fields rather than going through the public setters,
        /// so the row is not marked dirty.
        /// </summary>
        internal void HydrateFromStorage(double currentMilliAmps, double pulseLengthSeconds)
        {
            // The fields are written directly because the text setters would set IsDirty and the
            // numeric setters would notify one property at a time.
            _measuredCurrentMilliAmps = currentMilliAmps;
            _pulseLengthSeconds = pulseLengthSeconds;
            // The formatting uses the current culture, matching the culture-default
            // double.TryParse in the text setters, so hydrated text parses back to the same value.
            _currentText = currentMilliAmps.ToString("F4", CultureInfo.CurrentCulture);
            _pulseLengthText = pulseLengthSeconds.ToString("F1", CultureInfo.CurrentCulture);
            // Raise notifications for the editable fields but not MeasuredHeat.
            RaisePropertyChanged(nameof(MeasuredCurrentMilliAmps));
            RaisePropertyChanged(nameof(PulseLengthSeconds));
            RaisePropertyChanged(nameof(CurrentText));
            RaisePropertyChanged(nameof(PulseLengthText));
            // This runs last so that ActualHeat and KCell are based on the hydrated current and
            // length together with whatever MeasuredHeat is already set.
            Recalculate();
        }

        /// <summary>Recalculates ActualHeat and KCell from current property values.</summary>
        public void Recalculate()
        {
            // ActualHeat must be computed before KCell, because KCell is derived from it and from
            // MeasuredHeat.
            ActualHeat = InstrumentTriosMercuryDSCCoinCell.CalibrationTransforms.IsothermalKCellAnalysisHelper.ComputeActualHeat(MeasuredCurrentMilliAmps, PulseLengthSeconds);
            KCell = InstrumentTriosMercuryDSCCoinCell.CalibrationTransforms.IsothermalKCellAnalysisHelper.ComputeKCell(ActualHeat, MeasuredHeat);
            // These are computed getters, so they have no setter to raise change notifications and
            // must be raised here by hand.
            RaisePropertyChanged(nameof(HasPotentiostatData));
            RaisePropertyChanged(nameof(HasKCellWarning));
            RaisePropertyChanged(nameof(CanApplyPulse));

            // A pulse whose K-Cell falls out of range is dropped from the zone average
            // automatically. Unapplying does not mark the row dirty.
            if (HasKCellWarning && IsApplied)
            {
                IsApplied = false;
            }

            // Re-run validation only once the user has edited or applied this row.
            if (IsDirty)
            {
                // Both text fields are revalidated, because either edit can change whether the row
                // is valid.
                ValidateProperty(nameof(CurrentText));
                ValidateProperty(nameof(PulseLengthText));
            }
        }

        #endregion
    }
}
