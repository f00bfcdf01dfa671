using System;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// Class handling waiting for a test to be run after the specific step has performed its
    /// calculation after delay function.
    /// </summary>
    internal class WaitTimeHandlerNoStatus : WaitTimeHandler
    {
        /// <summary>
        /// The status text is empty, and the wait hooks do nothing in this variant.
        /// </summary>
        public WaitTimeHandlerNoStatus(double timeToWait, AllowUserOverride overrideAllowed, ArInstrument instrument)
            : base(timeToWait, string.Empty, overrideAllowed, instrument)
        {
            
        }
        public WaitTimeHandlerNoStatus(DateTime timeToWaitUntil, AllowUserOverride overrideAllowed, ArInstrument instrument)
            : base(timeToWaitUntil, string.Empty, overrideAllowed, instrument)
        {
            
        }

        /// <summary>
        /// Nothing extra is done before or after the wait; the base class handles the timing and
        /// user override.
        /// </summary>
        protected override void BeforeWait()
        {
            
        }

        protected override void AfterWait()
        {
            
        }
    }
}
