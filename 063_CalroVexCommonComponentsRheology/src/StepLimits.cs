using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// A LimitsPool of type StepLimits is expected to have these two attributes:
    ///     - The step being limits-checked, and
    ///     - A list of the scalars in that step that is to be monitored for updates
    ///         and passed to the  UpdateLimits() method.
    /// </summary>
    public abstract class StepLimits : LimitsPool
    {
        /// <summary>
        /// Upper bound on the number of points any step may create; wizards read it as the maximum.
        /// </summary>
        public const double MaxPointsPerStep = 1000000.0;
        // Do not allow more than this number of points to be created for a given step.
        // Published as a 'hack' to allow the wizards to know the 'max' number of pts.

        #region Constructors
        protected StepLimits(IProcedure step)
        {
            CheckParameter.ForNull(step, null);
            CheckParameter.ForNull(step.ScalarPool, null);
            Step = step;
            // The subscription is made inside a transaction on the step, and Dispose unsubscribes
            // the same way.
            using (Transaction.On(step))
            {
                Step.ScalarPool.Events.OnChanged += ScalarsChanged;
            }
        }
        #endregion

        #region Public Attributes/Properties

        public IProcedure Step { get; private set; }

        #endregion

        #region Protected Attributes/Properties

        protected abstract List<Guid> ScalarsToMonitor { get; }

        #endregion

        #region Protected Routines
        /// <summary>
        /// This routine is called when this class detects that a scalar that it cares about has changed.
        /// The class notes the scalars that it cares about in the ScalarsToMonitor property.
        /// </summary>
        protected abstract void UpdateLimits();
        #endregion

        #region Protected Methods/Indexers
        /// <summary>
        /// Runs on the UI thread. Each event argument whose scalar is monitored triggers
        /// UpdateLimits, so a batch touching two monitored scalars calls it twice.
        /// </summary>
        protected virtual void OnScalarsChanged(object sender, MultipleEventArgs e)
        {
            // Events from a sender that is not a ScalarPool are ignored.
            ScalarPool scalarPool = sender as ScalarPool;
            if (scalarPool != null)
            {
                foreach (SingleEventArgs argument in e)
                {
                    Guid scalarId;
                    var changedEventArgs = argument as ScalarChangedEventArgs;
                    if (changedEventArgs != null)
                    {
                        scalarId = changedEventArgs.ScalarId;
                    }
                    else
                    {
                        var arrayAugmentedEventArgs = argument as ScalarArrayAugmentedEventArgs;
                        if (arrayAugmentedEventArgs != null)
                        {
                            scalarId = arrayAugmentedEventArgs.ScalarId;
                        }
                        else
                        {
                            var arrayDiminishedEventArgs = argument as ScalarArrayDiminishedEventArgs;
                            // Argument kinds other than these three map to Guid.Empty, which
                            // matches only if Guid.Empty is in ScalarsToMonitor.
                            scalarId = arrayDiminishedEventArgs != null ? arrayDiminishedEventArgs.ScalarId : Guid.Empty;
                        }
                    }

                    if (ScalarsToMonitor.Contains(scalarId))
                    {
                        UpdateLimits();
                    }
                }
            }
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Unsubscribes before Step is cleared so the pool keeps no reference to this object.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (Step != null)
            {
                using (Transaction.On(Step))
                {
                    if (Step.ScalarPool != null)
                    {
                        Step.ScalarPool.Events.OnChanged -= ScalarsChanged;
                    }
                }
            }
            Step = null;

            base.Dispose(isDisposing);
        }
        #endregion

        #region Private Routines
        private delegate void ScalarsChangedDelegate(object sender, MultipleEventArgs e);

        /// <summary>
        /// Change events may come from a worker thread. They are marshalled to the UI thread with
        /// BeginInvoke, so handling is deferred and the raiser does not wait for it.
        /// </summary>
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new ScalarsChangedDelegate(OnScalarsChanged), sender, e);
            }
            else
            {
                OnScalarsChanged(sender, e);
            }
        }
        #endregion
    }
}
