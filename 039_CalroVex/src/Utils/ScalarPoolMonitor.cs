using CalroVex.CommonComponents.General;

namespace CalroVex.Utils
{
    /// <summary>
    /// Monitors a scalar pool for changes.  When a scalar value changes, the monitor will generate a property changed
    /// event for the property corresponding to the scalar ID (as a string) that changed.
    /// <para />
    /// This class can be bound to via data binding.
    /// </summary>
    public class ScalarPoolMonitor : IParametersChange
    {
        /// <summary>
        /// Gets the scalar pool being monitored.
        /// </summary>
        protected ScalarPool Scalars { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarPoolMonitor" /> class.
        /// </summary>
        /// <param name="scalars">The scalars.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public ScalarPoolMonitor(ScalarPool scalars)
        {
            // Throws ArgumentNullException for a null pool, as documented above.
            CheckParameter.ForNull(scalars, "The scalar pool cannot be null.");

            this.Scalars = scalars;
            // The pool's event holds this monitor until Dispose unsubscribes.
            this.Scalars.Events.OnChanged += OnScalarsChanged;
        }


        /// <summary>
        /// Fires when a property on the class changes.  The property names will correspond to the scalar IDs (as
        /// strings) of the scalar values that have just changed in the pool.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="property">The property.</param>
        protected void RaisePropertyChanged(string property)
        {
            if (this.PropertyChanged == null) return;

            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public virtual void Dispose()
        {
            // Safe to call twice: removing a handler that is no longer attached has no effect.
            if (this.Scalars != null)
            {
                this.Scalars.Events.OnChanged -= OnScalarsChanged;
            }
        }

        /// <summary>
        /// Called when the scalar pool changes.  We will raise a property changed event for each scalar value changed.
        /// Each property name will correspond to the scalar ID (as a string).
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void OnScalarsChanged(object sender, MultipleEventArgs e)
        {
            // Only events whose sender is a ScalarPool are forwarded. Other senders are ignored.
            var scalarPool = sender as ScalarPool;
            if (scalarPool != null)
            {
                // PropertyChanged handlers run while this transaction on the pool is open.
                using (var model = Transaction.On(scalarPool))
                {
                    for (var i = 0; i < e.Count; i++)
                    {
                        // Entries that are not scalar changes are skipped. A batch with three
                        // scalar changes raises three events, one per ID.
                        var scalarEvent = e[i] as ScalarChangedEventArgs;
                        if (scalarEvent != null)
                        {
                            this.RaisePropertyChanged(scalarEvent.ScalarId.ToString());
                        }
                    }
                }
            }
        }
    }
}
