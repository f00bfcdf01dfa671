namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    ///  Stores the required gap and the outcome of trying to set it
    /// </summary>
    public class SendGapParameters
    {
        /// <summary>
        /// RequiredGap is fixed at construction; every other member is an outcome or option that
        /// callers set afterwards. GapSet, CannotRaiseHead and MovingUp start false or Unknown
        /// until someone writes them.
        /// </summary>
        public SendGapParameters(double requiredGap)
        {
            // The value is stored as given, with no range check. It is in metres, so a 1000 micron
            // gap is passed as 0.001.
            RequiredGap = requiredGap;
        }

        /// <summary>
        /// The target gap in metres
        /// </summary>
        public double RequiredGap { get; private set; }

        /// <summary>
        /// True if we actually reached the required gap
        /// </summary>
        public bool GapSet { get; set; }

        /// <summary>
        /// If the gap setting has failed, the error is stored here
        /// </summary>
        public CalroVex.InstrumentARComms.ActualCommsError FailReason { get; set; }

        /// <summary>
        /// Sometimes we cannot raise the head because normal force control prevents us.
        /// </summary>
        public bool CannotRaiseHead { get; set; }

        // The direction the head is moving while going to the required gap.
        public MovingUpState MovingUp { get; set; }

        // True if we want to wait for the gap to become the required gap
        public bool WaitForGap { get; set; }

        // True if the wait for gap flag may be overridden
        public bool AllowOverrideWaitForGap { get; set; }

        /// <summary>
        /// The text to display in the dialogue box.
        /// </summary>
        public string TextPrompt { get; set; }

        /// <summary>
        /// When we are waiting for the gap, this is the maximum time that we will wait;
        /// </summary>
        public double TimeToWait { get; set; }

        /// <summary>
        /// When we do not want the engine to override the wait  for gap flag
        /// Use this flag and set AllowOverrideWaitForGap to false and WaitForGap to false.
        /// We only want to override wait for gap in one circumstance - this flag defaults
        /// to false.
        /// </summary>
        public bool IgnoreOverrideWaitForGap { get; set; }

        /// <summary>
        /// The direction the head is moving
        /// </summary>
        public enum MovingUpState
        {
            /// <summary>
            /// Unknown is the first member, so a new instance reports Unknown until the direction
            /// is set.
            /// </summary>
            Unknown,
            MovingUp,
            MovingDown
        }
    }
}
