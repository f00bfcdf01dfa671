/*
 * Keeps the settings for all asphalt tests as one set of scalars. The constructor registers the
 * all-tests ids and the geometry configuration ids into a single ScalarHelper, then merges in any
 * values read from a settings file. Save either stores the test display list or writes the scalars
 * back to that file, and pushes geometry-related changes on to the geometries. Changing
 * ConfigurationType or SettingsChanged raises ConfigurationTypeChanged. The typed getters return a
 * default value when a scalar is missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using CalroVex.Asphalt.Definitions;
using CalroVex.Asphalt.Panels;
using CalroVex.Asphalt.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.Utils;
using ARScalarIds = CalroVex.CommonComponents.InstrumentAR.ARScalarIds;

namespace CalroVex.Asphalt
{
    public class AsphaltConfigure : ActivityHandlerBase
    {
        /// <summary>
        /// Diameters, in metres, of the two asphalt parallel plates.
        /// </summary>
        public const double Asphalt8mmParallelPlateDiameter = 0.008;
        public const double Asphalt25mmParallelPlateDiameter = 0.025;

        /// <summary>
        /// Starts at Select, which IsRunning treats as idle; Cancel sets it back to this value.
        /// </summary>
        private AsphaltConfigurationType _configurationType = AsphaltConfigurationType.Select;
        /// <summary>
        /// Public and null by default; TestTitle returns an empty string until a test is assigned.
        /// </summary>
        public TestDefinition CurrentTest = null;
        /// <summary>
        /// Backing field for SettingsChanged; Save and Cancel both reset it to false through the
        /// property.
        /// </summary>
        private bool _settingsChanged;

        public AsphaltConfigure()
        {
            InitializeConfigurationScalars();
        }

        /// <summary>
        /// Is configure running.
        /// </summary>
        public override bool IsRunning => _configurationType != AsphaltConfigurationType.Select && SettingsChanged;

        /// <summary>
        /// Test title.
        /// </summary>
        public string TestTitle
        {
            get
            {
                // With no current test, the title is an empty string rather than null.
                if (CurrentTest == null)
                {
                    return string.Empty;
                }

                return CurrentTest.DisplayName;
            }
        }

        /// <summary>
        /// Configuration type.
        /// </summary>
        public AsphaltConfigurationType ConfigurationType
        {
            get => _configurationType;
            set
            {
                // Because of this guard, assigning the current value raises no event.
                if (_configurationType != value)
                {
                    _configurationType = value;
                    OnConfigurationTypeChanged();
                }
            }
        }

        /// <summary>
        /// Config settings changes.
        /// </summary>
        public bool SettingsChanged
        {
            get => _settingsChanged;
            set
            {
                if (_settingsChanged != value)
                {
                    _settingsChanged = value;
                    // The changed flag raises the same event as the configuration type.
                    // Subscribers to ConfigurationTypeChanged therefore see both kinds of change,
                    // which matters because IsRunning depends on both values.
                    OnConfigurationTypeChanged();
                }
            }
        }

        /// <summary>
        /// Do print report.
        /// </summary>
        public bool DoPrintReport => GetConfigurationBooleanValue(AsphaltScalarIds.AsphaltPrintoutAfterCompletion);

        /// <summary>
        /// Do generate pdf.
        /// </summary>
        public bool DoGeneratePdf => GetConfigurationBooleanValue(AsphaltScalarIds.AsphaltGeneratePdf);

        /// <summary>
        /// Package of scalars.
        /// </summary>
        public ScalarHelper ConfigurationScalars { get; private set; }

        /// <summary>
        /// Plain auto-property override; nothing in this class reads or writes it.
        /// </summary>
        protected override int Stage { get; set; }

        /// <summary>
        /// Raised by OnConfigurationTypeChanged only when ConfigurationType or SettingsChanged
        /// really changes value.
        /// </summary>
        public event EventHandler ConfigurationTypeChanged;
        /// <summary>
        /// Raised only from Back.
        /// </summary>
        public event EventHandler BackRequested;

        /// <summary>
        /// All tests configure scalars.
        /// </summary>
        private static readonly List<Guid> AllTestsConfigurationScalars = new List<Guid>
                                                      {
                                                          AsphaltScalarIds.AsphaltEquilibrationTime,
                                                          AsphaltScalarIds.AsphaltTrimGapOffset,
                                                          AsphaltScalarIds.AsphaltNumberOfCycles,
                                                          AsphaltScalarIds.AsphaltZeroGapWithGeometryImmersed,
                                                          AsphaltScalarIds.AsphaltUseCannonThermistor,
                                                          ARScalarIds.ARAutoAsphaltThermistorA0,
                                                          ARScalarIds.ARAutoAsphaltThermistorA1,
                                                          ARScalarIds.ARAutoAsphaltThermistorA2,

                                                          AsphaltScalarIds.AsphaltUseAutoCalibrationKit,
                                                          AsphaltScalarIds.AsphaltPrintoutAfterCompletion,
                                                          AsphaltScalarIds.AsphaltGeneratePdf,
                                                          AsphaltScalarIds.AsphaltModelDescription,
                                                          AsphaltScalarIds.AsphaltBearingTypeDescription,

                                                          AsphaltScalarIds.AsphaltTemperatureControlDescription,
                                                          ARScalarIds.CoolingWaterOrUHPRange,
                                                          ARScalarIds.CoolingWaterOrUHPTemperature,
                                                          ARScalarIds.UHPThermalMass,
                                                          ARScalarIds.UPPFluidCirculatorOperatingMode,
                                                          ARScalarIds.UPPCirculatorSetTemperature,
                                                          ARScalarIds.UPPCoolingFluid
                                                      };


        /// <summary>
        /// Load and save both resolve this same path, so the file that SaveConfigurationSettings
        /// writes is the one the next constructor reads.
        /// </summary>
        private static string AllTestsConfigurationFileName => Path.Combine(AsphaltActivities.AllUsersDirectory, "AllTestsConfigure.sca");

        /// <summary>
        /// Get Activity panel.
        /// </summary>
        public override Control GetActivityPanel()
        {
            // Each call builds a new panel bound to this instance.
            return new ConfigurePanel(this);
        }

        /// <summary>
        /// Cancel.
        /// </summary>
        public override void Cancel()
        {
            // Each setter raises ConfigurationTypeChanged when its value changes, so Cancel can
            // fire the event twice. After both steps, IsRunning is false.
            SettingsChanged = false;
            ConfigurationType = AsphaltConfigurationType.Select;
        }

        /// <summary>
        /// Request going back.
        /// </summary>
        public virtual void Back()
        {
            // With no subscribers, Back does nothing.
            if (BackRequested != null)
            {
                BackRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Save to file.
        /// </summary>
        /// <param name="scalarIdsChanged">Ids of the scalars that were changed.</param>
        public void Save(List<Guid> scalarIdsChanged)
        {
            // scalarIdsChanged must not be null, since Count is read on it. Work is done if either
            // the flag is set or ids are listed. With the flag false and an empty list, nothing is
            // written, but the flag is still reset below.
            if (SettingsChanged || scalarIdsChanged.Count > 0)
            {
                // In TestsToDisplay mode only the test list is saved, and the scalar file is left
                // untouched even when changed ids are passed.
                if (ConfigurationType == AsphaltConfigurationType.TestsToDisplay)
                {
                    AsphaltActivities.SaveTestsToShow();
                }
                else
                {
                    bool updateGeometries = false;

                    // A single changed id from the geometry set is enough to trigger the geometry
                    // update; the loop simply runs to the end.
                    foreach (Guid scalarId in scalarIdsChanged)
                    {
                        if (AsphaltGeometryHelper.GeometryConfigurationScalars.Contains(scalarId))
                        {
                            updateGeometries = true;
                        }
                    }

                    // The file is written first. Settings are copied to the geometries afterwards,
                    // and only when a geometry-related id changed.
                    SaveConfigurationSettings();

                    if (updateGeometries)
                    {
                        AsphaltGeometryHelper asphaltGeometryHelper = new AsphaltGeometryHelper();
                        asphaltGeometryHelper.CopySettingsToGeometries(this);
                    }
                }
            }

            // The flag is cleared whether or not anything was written, and whether or not the
            // write succeeded. This raises ConfigurationTypeChanged if the flag was true.
            SettingsChanged = false;
        }

        /// <summary>
        /// Get configuration boolean value.
        /// </summary>
        /// <param name="scalarId">Id of the scalar.</param>
        public bool GetConfigurationBooleanValue(Guid scalarId)
        {
            // Returns false when the helper is null or the scalar is missing, which callers cannot
            // tell apart from a stored false.
            bool value = false;
            if (ConfigurationScalars != null && ConfigurationScalars.ContainsScalar(scalarId))
            {
                value = ConfigurationScalars.GetBool(scalarId);
            }

            return value;
        }

        /// <summary>
        /// Get configuration double value.
        /// </summary>
        /// <param name="scalarId">Id of the scalar.</param>
        public double GetConfigurationDoubleValue(Guid scalarId)
        {
            // NaN marks a missing value. Callers must test it with double.IsNaN, because NaN
            // compares unequal to every value, itself included.
            double value = double.NaN;
            if (ConfigurationScalars != null && ConfigurationScalars.ContainsScalar(scalarId))
            {
                value = ConfigurationScalars.GetDouble(scalarId);
            }

            return value;
        }

        /// <summary>
        /// Get configuration int value.
        /// </summary>
        /// <param name="scalarId">Id of the scalar.</param>
        public int GetConfigurationIntValue(Guid scalarId)
        {
            // Returns 0 when the helper is null or the scalar is missing, which is the same as a
            // stored zero.
            int value = 0;
            if (ConfigurationScalars != null && ConfigurationScalars.ContainsScalar(scalarId))
            {
                value = ConfigurationScalars.GetInt(scalarId);
            }

            return value;
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="isDisposing">True when called from Dispose.</param>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // The helper is disposed only on the explicit Dispose path, not when called with
                // isDisposing false.
                if (ConfigurationScalars != null)
                {
                    ConfigurationScalars.Dispose();
                }
            }

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Adds the scalar with the given id to the helper in case
        /// it is not there yet.
        /// </summary>
        /// <param name="id">Id of the scalar.</param>
        /// <param name="helper">Helper to add the scalar to.</param>
        private static void AddScalar(Guid id, ScalarHelper helper)
        {
            // Some ids may appear in both registration lists; this check makes adding an id twice
            // harmless.
            if (!helper.ContainsScalar(id))
            {
                helper.AddScalar(id);
            }
        }

        /// <summary>
        /// On configuration type changed.
        /// </summary>
        private void OnConfigurationTypeChanged()
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            EventHandler handler = ConfigurationTypeChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Initialize configuration scalars.
        /// </summary>
        private void InitializeConfigurationScalars()
        {
            // Every id is registered before LoadAllTestsConfigurationSettings runs, which then
            // merges the file's values into this helper's pool.
            ConfigurationScalars = new ScalarHelper();
            foreach (Guid id in AllTestsConfigurationScalars)
            {
                AddScalar(id, ConfigurationScalars);
            }

            foreach (Guid id in AsphaltGeometryHelper.GeometryConfigurationScalars)
            {
                AddScalar(id, ConfigurationScalars);
            }

            LoadAllTestsConfigurationSettings();
        }

        /// <summary>
        /// Load all test configuration settings.
        /// </summary>
        private void LoadAllTestsConfigurationSettings()
        {
            string path = AllTestsConfigurationFileName;
            // A missing file is not an error; the scalars keep the values they had after
            // registration.
            if (File.Exists(path))
            {
                using (ScalarPool pool = new ScalarPool())
                {
                    string failedVariableId;
                    // If reading fails, a notification is sent without a dialog and nothing is
                    // merged, so no partly read pool reaches ConfigurationScalars.
                    if (!pool.ReadFromFile(path, out failedVariableId))
                    {
                        string message = string.Format(Resources.FailLoadConfigurationSettings, path, failedVariableId);
                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Normal, (ushort)Common.PublicInterfaces.Utils.Enums.NotificationMessage.InvalidConfigurationFile, message, null, false);
                        return;
                    }

                    // The temporary pool is disposed by the using block once the merge is done.
                    this.ConfigurationScalars.ScalarPool.MainBucket.Merge(pool.MainBucket);
                }
            }
        }

        /// <summary>
        /// Save configuration settings.
        /// </summary>
        private void SaveConfigurationSettings()
        {
            string path = AllTestsConfigurationFileName;
            // A failed write shows a warning box but does not stop Save, which still clears
            // SettingsChanged afterwards.
            if (!ConfigurationScalars.ScalarPool.WriteToFile(path))
            {
                TAMessageBox.Show(MainApp.App.MainForm, Resources.AsphaltConfigure_SaveConfigurationSettings_Failed_to_Save_Settings, string.Format(Resources.FailSaveConfigurationSettings, path), MessageBoxIcon.Warning);
            }
        }
    }


    /// <summary>
    /// Carries the kind of utility action that finished; nothing in this class raises an event with
    /// it.
    /// </summary>
    public class UtilityActionCompletedEventArgs : EventArgs
    {
        public AsphaltUtilityType ActionType { get; set; }
    }
}
