using System;
using System.Runtime.InteropServices;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Summary description for RheologySample.
    /// </summary>
    public abstract class RheologySample : Sample, ISampleGeometry, ISampleScalarUpdate, IScalarsEditable
    {
        #region Constants

        /// <summary>
        /// View type used when the scalars are shown in the experiment form.
        /// </summary>
        private const int ExperimentFormViewType = 4;

        /// <summary>
        /// View type used when the scalars are shown in a view.
        /// </summary>
        private const int ScalarViewType = 5;

        #endregion

        #region Public scalar access

        /// <summary>
        /// Sample Density
        /// </summary>
        public double SampleDensity
        {
            get { return ((SuperValue)ScalarPool.MainBucket[ScalarIds.SampleFluidDensity]).GetDouble(); }
            set { ((SuperValue)ScalarPool.MainBucket[ScalarIds.SampleFluidDensity]).SetValue(value); }
        }

        /// <summary>
        /// should the sample density value be displayed?
        /// </summary>
        public bool ShowSampleDensity
        {
            get { return ((SuperValue)ScalarPool.MainBucket[ScalarIds.ShowSampleFluidDensity]).GetBool(); }
            set { ((SuperValue)ScalarPool.MainBucket[ScalarIds.ShowSampleFluidDensity]).SetValue(value); }
        }

        /// <summary>
        /// SamplePoissonsRatio
        /// </summary>
        public double PoissonsRatio
        {
            get { return ((SuperValue)ScalarPool.MainBucket[ScalarIds.SamplePoissonsRatio]).GetDouble(); }
            set { ((SuperValue)ScalarPool.MainBucket[ScalarIds.SamplePoissonsRatio]).SetValue(value); }
        }

        /// <summary>
        /// should the poisson's ratio values be shown?
        /// </summary>
        public bool ShowPoissonsRatio
        {
            get { return ((SuperValue)ScalarPool.MainBucket[ScalarIds.ShowSamplePoissonsRatio]).GetBool(); }
            set { ((SuperValue)ScalarPool.MainBucket[ScalarIds.ShowSamplePoissonsRatio]).SetValue(value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// R4 Sample constructor
        /// </summary>
        protected RheologySample()
        {
            // These four scalars must be in the main bucket before SetDefaults, or the
            // SampleDensity setter would have no scalar to write to.
            ScalarPool.MainBucket.Add(ScalarIds.SampleFluidDensity);
            ScalarPool.MainBucket.Add(ScalarIds.SamplePoissonsRatio);
            ScalarPool.MainBucket.Add(ScalarIds.ShowSampleFluidDensity);
            ScalarPool.MainBucket.Add(ScalarIds.ShowSamplePoissonsRatio);

            // Set default values to avoid R6/R7 committing weird negative values.
            SetDefaults();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the default values for this object that are not loaded from a file.
        /// </summary>
        private void SetDefaults()
        {
            // Set the sample density default as required by a bug fix dealing with R6/R7
            // data files committing negative values for Sample Density. Don't do other defaults
            // as we're liable to muck things up for existing data.
            SampleDensity = 1000.0;
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Update the notes based on any changes in the ScalarPool.
        /// NOTE: This is an R2/R3 version of this code minus the attempt to display the timeoffset.
        /// </summary>
        /// <param name="e">The event args describing the changes made.</param>
        /// <param name="backupSample"></param>
        /// <param name="resultsDoc"></param>
        public override void ScalarChangedAfterRun(MultipleEventArgs e, Sample backupSample, IResultsDoc resultsDoc)
        {
            string notes = Notes;
            bool sampleChanged = false;

            foreach (SingleEventArgs arg in e)
            {
                Guid scalarId = ScalarEventHelper.GetScalarIdFromEventArgs(arg);

                // Changes to scalars not editable in the scalar view are not recorded in the
                // notes.
                if (scalarId == Guid.Empty || !IsScalarEditable(scalarId, ScalarViewType))
                {
                    continue;
                }

                // We do not want to track these sample parameters:
                // 1) Name
                // 2) Operator
                // 3) Notes
                // 4) Project
                if (scalarId == ScalarIds.Project ||
                    scalarId == ScalarIds.Name ||
                    scalarId == ScalarIds.Operator ||
                    scalarId == ScalarIds.Notes)
                {
                    continue;
                }

                ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
                IVariableDisplay variableDefinition =
                    VariablesManager.Instance.FindVariable(scalarDefinition.VariableId);

                // Without a backup sample there is no value from before the run to record.
                if (variableDefinition == null || backupSample == null)
                {
                    continue;
                }

                IVariablesApp app = MainApp.App as IVariablesApp;

                if (app == null)
                {
                    continue;
                }

                string parameterString =
                    string.Format(Resources.OriginalSampleValue,
                                  variableDefinition.GetCurrentName(
                                      app.VariablesHandler.VariablePreferences, "{0}", null));

                // Only the first original value of each parameter is recorded. Later edits find
                // the label already present and skip it, so the earliest value before the run is
                // kept.
                if (notes.Contains(parameterString))
                {
                    continue;
                }

                // The original value is read from the backup sample, not the current one, and it
                // is read as a double.
                string formattedValue = variableDefinition.Format(
                    ((SuperValue)backupSample.ScalarPool[scalarId]).GetDouble(),
                    app.VariablesHandler.VariablePreferences,
                    null,
                    false,
                    0,
                    false);

                string units = variableDefinition.GetCurrentUnits(app.VariablesHandler.VariablePreferences, null);

                if (notes.Length > 0)
                {
                    // Each recorded value goes on its own line, and no separator is added before
                    // the first one.
                    notes += "\r\n";
                }

                notes += parameterString + formattedValue;

                if (!string.IsNullOrEmpty(units))
                {
                    notes += " " + units;
                }

                sampleChanged = true;
            }

            // Notes are only written when something was added, so no change event fires otherwise.
            if (sampleChanged)
            {
                Notes = notes;
            }
        }

        /// <summary>
        /// Clears the container attached to this object (if any) and performs any necessary fixups based on the current
        /// R4 version of the sample.
        /// </summary>
        protected virtual void FastReadContentComplete()
        {
            // Files that lack these scalars get them added, so the property getters do not fail on
            // older files.
            if (!ScalarPool.MainBucket.Contains(ScalarIds.SampleFluidDensity))
            {
                ScalarPool.MainBucket.Add(ScalarIds.SampleFluidDensity);
            }

            if (!ScalarPool.MainBucket.Contains(ScalarIds.SamplePoissonsRatio))
            {
                ScalarPool.MainBucket.Add(ScalarIds.SamplePoissonsRatio);
            }
            else
            {
                // Bug fix to prevent a customer from committing a vsm job in this case
                if (DoubleRange.IsValueZero(((SuperValue)ScalarPool[ScalarIds.SamplePoissonsRatio]).GetDouble()))
                {
                    ((SuperValue)ScalarPool[ScalarIds.SamplePoissonsRatio]).SetValue(ScalarManager2.Instance.GetScalarDefinition(ScalarIds.SamplePoissonsRatio).DefaultValue);
                }
            }

            if (!ScalarPool.MainBucket.Contains(ScalarIds.ShowSampleFluidDensity))
            {
                ScalarPool.MainBucket.Add(ScalarIds.ShowSampleFluidDensity);
            }

            if (!ScalarPool.MainBucket.Contains(ScalarIds.ShowSamplePoissonsRatio))
            {
                ScalarPool.MainBucket.Add(ScalarIds.ShowSamplePoissonsRatio);
            }

            if (ScalarPool.MainBucket.Contains(ScalarIds.SamplePath))
            {
                ScalarPool.MainBucket[ScalarIds.SamplePath].Visible = true;
            }

            if (ScalarPool.MainBucket.Contains(ScalarIds.SamplePathClear))
            {
                ScalarPool.MainBucket[ScalarIds.SamplePathClear].Visible = true;
            }
        }
        #endregion

        #region ISampleGeometry Members

        /// <summary>
        /// Deal with the geometry notification for this sample.
        /// </summary>
        /// <param name="geometry"></param>
        public void GeometryChanged(IGeometry geometry)
        {
            RheologyGeometry rheologyGeometry = geometry as RheologyGeometry;
            if (rheologyGeometry != null)
            {
                // Only the visibility flags come from the geometry. The Poisson's ratio goes the
                // other way, from the sample into the geometry.
                ShowSampleDensity = rheologyGeometry.ShowSampleDensity;
                ShowPoissonsRatio = rheologyGeometry.ShowPoissonsRatio;

                // Update any scalars in the sample that affect the geometry.
                rheologyGeometry.PoissonsRatio = PoissonsRatio;
            }
        }

        #endregion

        #region ISampleScalarUpdate Members

        /// <summary>
        /// When the poisson's ratio is updated in the sample, it should still
        /// be the same if we are retrieving the geometry (which is where we set
        /// the Poisson's ratio from)
        /// </summary>
        /// <param name="scalarId"></param>
        /// <param name="scalarPool"></param>
        public void OnRelatedScalarChanged(Guid scalarId, ScalarPool scalarPool)
        {
            // All the sample density and Possoins ratio settings are updated
            // depending on setting from geometry setting
            if (scalarId == ScalarIds.SampleFluidDensity)
            {
                // Each id is copied only from the given pool. Any other id is ignored.
                SampleDensity = ((SuperValue)scalarPool[scalarId]).GetDouble();
            }
            if (scalarId == ScalarIds.SamplePoissonsRatio)
            {
                PoissonsRatio = ((SuperValue)scalarPool[scalarId]).GetDouble();
            }
        }

        /// <summary>
        /// Access a flag to determined whether or not a scalar is editable.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="viewType">type of view where the value should be queried</param>
        /// <returns></returns>
        public bool IsScalarEditable(Guid id, int viewType)
        {
            // Guardian checks apply only while the Guardian is present and active. Otherwise every
            // scalar can be edited in the experiment form.
            lock (Key)
            {
                if (viewType == ExperimentFormViewType)
                {
                    if (MainApp.App.Guardian != null && ((IGuardianOverrides)MainApp.App.Guardian).Active && !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.SetFilePathInExperimentFormSetting))
                    {
                        if (id == ScalarIds.SamplePathClear || id == ScalarIds.SamplePath
                            || id == ScalarIds.RunNumber || id == ScalarIds.SampleResetRunNumber)
                            return false;
                    }

                    if (MainApp.App.Guardian != null && ((IGuardianOverrides)MainApp.App.Guardian).Active && !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.SetTemplateInExperimentFormSetting))
                    {
                        if (id == ScalarIds.SampleTemplate)
                            return false;
                    }

                    return true;
                }

                if (viewType == ScalarViewType)
                {
                    // In the scalar view only these six scalars can be edited, which also limits
                    // which changes ScalarChangedAfterRun records.
                    if (id == ScalarIds.SampleFluidDensity ||
                        id == ScalarIds.SamplePoissonsRatio ||
                        id == ScalarIds.Project ||
                        id == ScalarIds.Name ||
                        id == ScalarIds.Operator ||
                        id == ScalarIds.Notes)
                    {
                        return true;
                    }

                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// Is the current value of a scalar within range?
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public bool IsValueInRange(Guid id, double value, out string errorMessage)
        {
            // This function is probably no longer necessary, but is required by the interface.
            lock (Key)
            {
                // Always reports in range with an empty message, so no value is ever rejected
                // here.
                errorMessage = string.Empty;

                return true;
            }
        }

        #endregion
    }
}
