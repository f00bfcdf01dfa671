using System;
using System.Collections.ObjectModel;
using System.Linq;
using CalroVex.Common.PrismUtility;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Mercury.CoinCellDSCUI.CalibrationDocuments.IsothermalKCell
{
    /// <summary>
    /// Represents a zone row in the Isothermal K-Cell zone DataGrid. Contains editable hold temperature
    /// and potentiostat filename properties, plus an observable collection of pulses.
    /// </summary>
    public class IsothermalKCellZoneRow : NotificationObject
    {
        #region Properties (Data Binding)

        /// <summary>Zero-based index of this zone within the experiment.</summary>
        public int ZoneIndex { get; set; }

        /// <summary>Editable hold temperature in degrees Celsius.</summary>
        private double _holdTemperature;

        public double HoldTemperature
        {
            get => _holdTemperature;
            set
            {
                _holdTemperature = value;
                RaisePropertyChanged(nameof(HoldTemperature));
            }
        }

        /// <summary>Source file name of this zone.</summary>
        public string SourceFileName { get; set; }

        /// <summary>Potentiostat file name associated with this zone.</summary>
        private string _potentiostatFileName;

        public string PotentiostatFileName
        {
            get => _potentiostatFileName;
            set
            {
                _potentiostatFileName = value;
                RaisePropertyChanged(nameof(PotentiostatFileName));
            }
        }

        /// <summary>Heat flow variable GUID.</summary>
        public Guid HeatFlowVariable { get; set; }

        /// <summary>Collection of pulse rows of this zone.</summary>
        public ObservableCollection<IsothermalKCellPulseRow> Pulses { get; } = new ObservableCollection<IsothermalKCellPulseRow>();

        /// <summary>Results zone this row belongs to.</summary>
        public IResultsZone Zone { get; set; }

        /// <summary>True when this zone contains more than one pulse — shows expander + average K-Cell.</summary>
        public bool IsMultiPulse => Pulses.Count > 1;

        /// <summary>Single pulse row for non-expandable inline editing. Null when IsMultiPulse is true.</summary>
        public IsothermalKCellPulseRow SinglePulse
        {
            get
            {
                // The Count check also returns null for a zone with no pulses.
                if (IsMultiPulse || Pulses.Count != 1)
                {
                    return null;
                }

                return Pulses[0];
            }
        }

        /// <summary>Whether the DataGrid expander is currently expanded.</summary>
        private bool _isExpanded;

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }

        /// <summary>
        /// True when all pulses are fully applied, false when none are, null when partially applied (indeterminate).
        /// </summary>
        public bool? IsApplied
        {
            get => _isApplied;
            set
            {
                // Treat null (indeterminate CheckBox click) as true
                var newValue = value ?? true;

                // A null value has already become true here, so clicking an indeterminate box
                // falls through and applies every pulse that can be applied. This is because null
                // never equals true.
                if (_isApplied == newValue)
                {
                    return;
                }

                // The stored value can be true even when no pulse is actually applied.
                // RefreshDisplayProperties later resets it when CanApply is false.
                _isApplied = newValue;

                // Cascade state down to all child pulses
                foreach (var pulse in Pulses)
                {
                    if (newValue)
                    {
                        // Pulses that fail CanApplyPulse stay unapplied even when the zone is
                        // checked.
                        pulse.IsApplied = pulse.CanApplyPulse;
                    }
                    else
                    {
                        pulse.IsApplied = false;
                    }
                }

                RaisePropertyChanged(nameof(IsApplied));
                RefreshDisplayProperties();
            }
        }

        /// <summary>Whether the zone-level select checkbox should be enabled.</summary>
        public bool CanApply
        {
            get => _canApply;
            set
            {
                _canApply = value;
                RaisePropertyChanged(nameof(CanApply));
            }
        }

        /// <summary>True when the zone's average K-Cell is outside the 0.5–3.0 range.</summary>
        public bool HasKCellWarning
        {
            get
            {
                // This checks the same exclusive 0.5–3.0 range as the pulse rows, but applied to
                // the average. Zones with no potentiostat data on any pulse never warn.
                return !double.IsNaN(AverageKCell)
                       && Pulses.Any(p => p.HasPotentiostatData)
                       && (AverageKCell < 0.5 || AverageKCell > 3.0);
            }
        }

        public string KCellWarningTooltip => string.Format(Resources.KCellOutOfRangeWarning, 0.5f, 3f);

        /// <summary>Average K-Cell computed from applied pulses.</summary>
        public double AverageKCell
        {
            get => _averageKCell;
            set
            {
                _averageKCell = value;
                RaisePropertyChanged(nameof(AverageKCell));
            }
        }

        /// <summary>Display-only aggregated current (Average of Applied Pulses, or Single Pulse).</summary>
        public double DisplayMeasuredCurrentMilliAmps
        {
            get => _displayMeasuredCurrentMilliAmps;
            set
            {
                _displayMeasuredCurrentMilliAmps = value;
                RaisePropertyChanged(nameof(DisplayMeasuredCurrentMilliAmps));
            }
        }

        /// <summary>Display-only aggregated pulse length (Average of Applied Pulses, or Single Pulse).</summary>
        public double DisplayPulseLengthSeconds
        {
            get => _displayPulseLengthSeconds;
            set
            {
                _displayPulseLengthSeconds = value;
                RaisePropertyChanged(nameof(DisplayPulseLengthSeconds));
            }
        }

        /// <summary>Display-only aggregated actual heat (Average of Applied Pulses, or Single Pulse).</summary>
        public double DisplayActualHeat
        {
            get => _displayActualHeat;
            set
            {
                _displayActualHeat = value;
                RaisePropertyChanged(nameof(DisplayActualHeat));
            }
        }

        /// <summary>Display-only aggregated measured heat (Average of Applied Pulses, or Single Pulse).</summary>
        public double DisplayMeasuredHeat
        {
            get => _displayMeasuredHeat;
            set
            {
                _displayMeasuredHeat = value;
                RaisePropertyChanged(nameof(DisplayMeasuredHeat));
            }
        }

        /// <summary>Display-only K-Cell (Average K-Cell if Multi-Pulse, or Single Pulse K-Cell).</summary>
        public double DisplayKCell
        {
            get => _displayKCell;
            set
            {
                _displayKCell = value;
                RaisePropertyChanged(nameof(DisplayKCell));
            }
        }

        /// <summary>
        /// Updates display properties based on the current pulse selections and decides if the zone should be visually marked as "applied".
        /// </summary>
        public void RefreshDisplayProperties()
        {
            // A single-pulse zone shows its one pulse whether or not it is applied. Only
            // multi-pulse zones average the applied pulses.
            if (!IsMultiPulse && Pulses.Count == 1)
            {
                var p = Pulses[0];
                DisplayMeasuredCurrentMilliAmps = p.MeasuredCurrentMilliAmps;
                DisplayPulseLengthSeconds = p.PulseLengthSeconds;
                DisplayActualHeat = p.ActualHeat;
                DisplayMeasuredHeat = p.MeasuredHeat;
                DisplayKCell = p.KCell;
                AverageKCell = p.KCell;
            }
            else
            {
                var appliedPulses = Pulses.Where(p => p.IsApplied).ToList();
                if (appliedPulses.Count > 0)
                {
                    // Current and length are averaged only over pulses that have data, so
                    // zero-valued rows do not drag the mean down. Heat, below, averages every
                    // applied pulse.
                    var validCurrentPulses = appliedPulses.Where(p => p.HasPotentiostatData).ToList();
                    DisplayMeasuredCurrentMilliAmps = validCurrentPulses.Count > 0 ? validCurrentPulses.Average(p => p.MeasuredCurrentMilliAmps) : double.NaN;
                    DisplayPulseLengthSeconds = validCurrentPulses.Count > 0 ? validCurrentPulses.Average(p => p.PulseLengthSeconds) : double.NaN;
                    DisplayActualHeat = appliedPulses.Average(p => p.ActualHeat);
                    DisplayMeasuredHeat = appliedPulses.Average(p => p.MeasuredHeat);

                    // NaN K-Cells are skipped. For example, applied values 1.0, NaN and 1.4 give
                    // 1.2. If every value is NaN the result is NaN.
                    var validKCellPulses = appliedPulses.Where(p => !double.IsNaN(p.KCell)).ToList();
                    AverageKCell = validKCellPulses.Count > 0 ? validKCellPulses.Average(p => p.KCell) : double.NaN;
                    DisplayKCell = AverageKCell;
                }
                else
                {
                    // When nothing is applied, everything shows NaN rather than 0, so the display
                    // stays blank instead of showing a false zero.
                    DisplayMeasuredCurrentMilliAmps = double.NaN;
                    DisplayPulseLengthSeconds = double.NaN;
                    DisplayActualHeat = double.NaN;
                    DisplayMeasuredHeat = double.NaN;
                    AverageKCell = double.NaN;
                    DisplayKCell = double.NaN;
                }
            }

            // The zone checkbox is enabled only while at least one pulse can be applied.
            CanApply = Pulses.Any(p => p.CanApplyPulse);

            if (!CanApply)
            {
                // The field is written directly to avoid the IsApplied setter, which would cascade
                // to the pulses and call this method again.
                _isApplied = false;
                RaisePropertyChanged(nameof(IsApplied));
            }

            RaisePropertyChanged(nameof(HasKCellWarning));
            RaisePropertyChanged(nameof(IsMultiPulse));
        }

        /// <summary>
        /// Syncs the zone's Select checkbox back to parent state after individual pulses are changed.
        /// Implements three-state logic: unchecked → indeterminate → checked.
        /// </summary>
        public void SyncParentAppliedState()
        {
            // Pulses that cannot be applied are left out of the count. A zone with two valid
            // pulses, both applied, plus one invalid pulse therefore reads as fully checked.
            var applicablePulses = Pulses.Where(p => p.CanApplyPulse).ToList();

            if (applicablePulses.Count == 0)
            {
                _isApplied = false;
            }
            else
            {
                var appliedCount = applicablePulses.Count(p => p.IsApplied);
                if (appliedCount == 0)
                {
                    _isApplied = false;
                }
                else if (appliedCount == applicablePulses.Count)
                {
                    _isApplied = true;
                }
                else
                {
                    // Null is shown as the indeterminate checkbox state. When the user clicks it,
                    // the IsApplied setter treats it as true.
                    _isApplied = null;
                }
            }

            RaisePropertyChanged(nameof(IsApplied));
            // The backing field is set directly above, so the setter's cascade to the pulses does
            // not run. Only the display is refreshed.
            RefreshDisplayProperties();
        }

        private bool? _isApplied = false;
        private bool _canApply = true;

        /// <summary>
        /// All display values start as NaN, so a zone shows blanks until RefreshDisplayProperties
        /// runs.
        /// </summary>
        private double _averageKCell = double.NaN;
        private double _displayMeasuredCurrentMilliAmps = double.NaN;
        private double _displayPulseLengthSeconds = double.NaN;
        private double _displayActualHeat = double.NaN;
        private double _displayMeasuredHeat = double.NaN;
        private double _displayKCell = double.NaN;

        #endregion
    }
}
