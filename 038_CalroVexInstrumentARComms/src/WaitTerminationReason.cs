namespace CalroVex.InstrumentARComms
{
    /// <summary>WaitForEvent returns a value of this enumeration, which describes what ended the wait cycle.</summary>
    public enum WaitTerminationReason
    {
        /// <summary>We got the first event.</summary>
        Event1 = 0,

        /// <summary>We got the second event.</summary>
        Event2 = 1,

        /// <summary>The user aborted.</summary>
        UserAborted = 2,

        /// <summary>The max time elapsed.</summary>
        TimeExpired = 3,

        /// <summary>A step terminated.</summary>
        StepTermination = 4,

        /// <summary>Unknown reason.</summary>
        Unknown = 10,

        /// <summary>The User Overrode a Step.</summary>
        UserOverride = 11,

        /// <summary>The motor mode changed while waiting.</summary>
        MotorModeChanged = 12,
        Complete = TimeExpired,
        Completed = 14,
        Controlling = 15,
        Data = 16,
        Done = 17,
        Error = Event1,
        Event = Event1,
        EventSignalled = Event1,
        HardwareFailure = 21,
        NoTrigger = MotorModeChanged,
        OperationComplete = MotorModeChanged,
        PhysicalConditionMet = 24,
        ReachedLimit = 25,
        SatisfiedCriteria = 26,
        StateCompleted = 27,
        StepEnded = MotorModeChanged,
        StopWaiting = Event1,
        Success = TimeExpired,
        TimeToAct = 30,
        WaitNextPoint = MotorModeChanged,
    }
}
