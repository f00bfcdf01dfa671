/*
 * Lets the user choose, for each of four calibrations, a repeat schedule and whether it also runs
 * when the geometry is changed. The constructor fills the four combo boxes from the shared option
 * list, reads the scheduler model from a JSON file whose path comes from the preferences, and
 * shows its values. If the read fails or yields nothing, the defaults are used instead.
 * SaveDataChanges rebuilds a model from the controls and writes it back only when it differs from
 * the model that was loaded.
 */
namespace CalroVex.InstrumentARUI.Options
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Newtonsoft.Json;
    using IO = System.IO;
    using CalroVex.Common.General;
    using CalroVex.Common.PublicInterfaces.Utils;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
    using CalroVex.Rheology.AR.InstrumentARUI.Options;
    using CalroVex.Utils;
    using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;

    internal partial class BqrCalibrationOptions : Panel, IOptionsPanel
    {
        /// <summary>
        /// Message identifiers sent with the no-dialog warnings raised when reading or writing the
        /// scheduler file fails.
        /// </summary>
        private const ushort FailedFileOpenMessageId = 10307;
        private const ushort FailedFileSaveMessageId = 10302;

        /// <summary>
        /// Set once in the constructor, either from the file or from the defaults. SaveDataChanges
        /// compares against it and copies its zero-gap record.
        /// </summary>
        private readonly GeometrySchedulerModel _currentSchedule;
        private readonly IPreferences _prefs = MainApp.App.Prefs;
        private readonly IFileProvider _fileProvider = new FileProvider();

        public BqrCalibrationOptions()
        {
            // Must run first, because the combo boxes filled below are created here.
            this.InitializeComponent();

            // One array of items is shared by all four combo boxes, in the same order as _options.
            var items = _options
                .Select(x => new ValueComboBoxItem<Schedule>(x.Label, x.Schedule))
                .ToArray();

            // Maps each Schedule to its position in _options, which is also its index in every
            // combo box. For example, Weekly maps to 2. Dictionary.Add throws if _options ever
            // lists a schedule twice.
            IDictionary<Schedule, int> scheduleToIndex = _options
                .Select((x, i) => (x.Schedule, i))
                .Aggregate(new Dictionary<Schedule, int>(),
                    (dict, x) =>
                    {
                        dict.Add(x.Schedule, x.i);
                        return dict;
                    });

            this.inertiaComboBox.Items.AddRange(items);
            this.frictionComboBox.Items.AddRange(items);
            this.rotationalMappingComboBox.Items.AddRange(items);
            this.zeroGapComboBox.Items.AddRange(items);

            var filePath = BqrSettings.GetGeometrySchedulerFullFilePath(this._prefs);
            var fileOpenOk = JsonFileHelper.TryReadFromFile(this._fileProvider,
                filePath,
                new[] { new ImmutableDictionaryJsonConverter() },
                out this._currentSchedule,
                out var fileOpenException);
            // A failed read only raises a warning, and construction carries on.
            if (!fileOpenOk)
            {
                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.InformationWarning,
                    FailedFileOpenMessageId,
                    String.Format(Properties.Resources.NotifyFailedFileOpen, filePath),
                    fileOpenException);
            }

            // Covers a failed read as well as a file that deserializes to null.
            if (this._currentSchedule == null)
            {
                this._currentSchedule = BqrSettings.DefaultGeometryScheduler;
            }

            var inertia = this._currentSchedule.Inertia;
            // Each loaded Schedule must be one of the four listed in _options, or this lookup
            // throws.
            this.inertiaComboBox.SelectedIndex = scheduleToIndex[inertia.Schedule];
            this.inertiaCheckBox.Checked = inertia.WhenGeometryIsChanged;

            var friction = this._currentSchedule.Friction;
            this.frictionComboBox.SelectedIndex = scheduleToIndex[friction.Schedule];
            this.frictionCheckBox.Checked = friction.WhenGeometryIsChanged;

            var rotationalMapping = this._currentSchedule.RotationalMapping;
            this.rotationalMappingComboBox.SelectedIndex = scheduleToIndex[rotationalMapping.Schedule];
            this.rotationalMappingCheckBox.Checked = rotationalMapping.WhenGeometryIsChanged;

            var zeroGap = this._currentSchedule.ZeroGap;
            this.zeroGapComboBox.SelectedIndex = scheduleToIndex[zeroGap.Schedule];
            this.zeroGapCheckBox.Checked = zeroGap.WhenGeometryIsChanged;
        }

        public Panel MasterForm { get => optionsPanel; }

        string IOptionsPanel.PanelName => nameof(BqrCalibrationOptions);

        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            // The cast reads the Schedule back out of the selected shared item. The zero-gap
            // calibration record is carried over unchanged, so saving these options does not drop
            // it.
            var newSchedule = new GeometrySchedulerModel(
                new CalibrationSchedule(
                    ((ValueComboBoxItem<Schedule>) this.inertiaComboBox.SelectedItem).Value,
                    this.inertiaCheckBox.Checked),
                new CalibrationSchedule(
                    ((ValueComboBoxItem<Schedule>) this.frictionComboBox.SelectedItem).Value,
                    this.frictionCheckBox.Checked),
                new CalibrationSchedule(
                    ((ValueComboBoxItem<Schedule>) this.rotationalMappingComboBox.SelectedItem).Value,
                    this.rotationalMappingCheckBox.Checked),
                new CalibrationSchedule(
                    ((ValueComboBoxItem<Schedule>) this.zeroGapComboBox.SelectedItem).Value,
                    this.zeroGapCheckBox.Checked),
                this._currentSchedule == null 
                    ? Immutable2.ImmutableDictionary<string, Immutable2.IImmutableDictionary<string, DateTime>>.Empty
                    : this._currentSchedule.ZeroGapLastCalibrationRecord);

            // Relies on the model's Equals: if nothing changed, it reports success without
            // touching the file.
            if (newSchedule.Equals(this._currentSchedule))
            {
                return true;
            }

            var filePath = BqrSettings.GetGeometrySchedulerFullFilePath(this._prefs);
            System.Exception e = null;
            // If the target directory is missing, no write is attempted, e stays null, and the
            // warning is raised without an exception.
            if (IO
                    .Directory
                    .Exists(IO.Path.GetDirectoryName(filePath))
                && JsonFileHelper
                    .TryWriteToFile(this._fileProvider,
                        newSchedule,
                        filePath,
                        new[] { new ImmutableDictionaryJsonConverter() },
                        out e))
            {
                return true;
            }

            MainAppNotify.NotifyNoDialog(
                NotificationLevel.InformationWarning,
                FailedFileSaveMessageId,
                String.Format(Properties.Resources.NotifyFailedFileSave, filePath),
                e);

            // Returning false tells the caller that this panel's save failed.
            return false;
        }

        /// <summary>
        /// Nothing to check, since each combo box offers only the listed schedules.
        /// </summary>
        public bool Validate() => true;
    }
}
