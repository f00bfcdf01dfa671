using System.Windows.Forms;

namespace CalroVex.Misc.CustomControls
{
    /// <summary>Delivers state complete DynamicRangerControl.</summary>
    public class ManagedDynamicRangerControl : DynamicRangerControl
    {        
        /// <summary>
        /// State entered once a ramp reaches its target band. It stays as last set until the next
        /// Ramp.
        /// </summary>
        private State _nextState = State.Idling;        // set after ramping...

        /// <summary>Default constructor.</summary>
        public ManagedDynamicRangerControl() : base() { }

        #region Polymorphic Properties
        /// <summary>Updates the CurrentValue and handles transition state based on new 
        /// value entered.</summary>
        public override float CurrentValue
        {
            get { return base.CurrentValue; }
            set
            {
                lock (this._key)
                {
                    base.CurrentValue = value;
                    // Ends the ramp when the value lands inside center ± tolerance, inclusive.
                    // Center 50 and tolerance 2 accept 48 to 52. Outside Ramping the value just
                    // updates.
                    if (this.ViewMode == State.Ramping && this.CurrentValue >= this.ModelInRangeCenter - this.ModelInRangeTolerance && this.CurrentValue <= this.ModelInRangeCenter + this.ModelInRangeTolerance)
                    {
                        this.ViewMode = _nextState;
                    }
                }
            }
        }
        #endregion Polymorphic Properties

        #region Public Methods
        /// <summary>Ramps the control to the specified value, and sets the state when done.</summary>
        /// <param name="target">The value to ramp to.</param>
        /// <param name="state">The state to go to when when at target.</param>
        public void Ramp(float target, State state)
        {
            lock (_key)
            {
                // Target, next state and Ramping are set under one lock so CurrentValue never sees
                // Ramping paired with an old target.
                this.ModelInRangeCenter = target;
                this._nextState = state;
                this.ViewMode = State.Ramping;
            }
        }

        /// <summary>Sets the state to Idling.</summary>
        public void Done()
        {
            this.ViewMode = State.Idling;
        }
        #endregion Public Methods
    }
}
