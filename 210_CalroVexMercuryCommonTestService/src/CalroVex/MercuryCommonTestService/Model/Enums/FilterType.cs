/*
 * TestService compares a test's status name with the filter name when deleting, and parses the
 * filter name as a MercuryTestStatus when an inserted clone was running, so that path needs a name
 * MercuryTestStatus also has.
 */
namespace CalroVex.MercuryCommonTestService.Model.Enums
{
    /// <summary>
    /// Which tests of the test service a list shows: the tests whose MercuryTestStatus has the filter's name.
    /// </summary>
    public enum FilterType
    {
        None,
        Design,
        Scheduled,
        Running,
        /// <summary>
        /// While this filter is shown, insert and both moves are disabled.
        /// </summary>
        Incomplete,
        Completed,
        History,
        ALL_DESIGN_TESTS,
        ALL_QUEUED_TESTS,
        All,
        DESIGN,
        DesignOnlyStatus,
        /// <summary>
        /// DesignQueue and RunningQueue are the queues OnMove targets and selection switches to.
        /// </summary>
        DesignQueue,
        DesignTests,
        ExperimentsLeftToRun,
        File,
        GenericProcedure,
        IncompleteTests,
        Pending,
        PlannedExperiment,
        Queue,
        QueuedRun,
        RUNNING,
        RUNNING_QUEUE_TYPE,
        Real,
        RunQueue,
        RunningAndScheduledTests,
        RunningQueue,
        RunningTable,
        Schedule,
        ScheduledOnlyStatuses,
        ScheduledTests,
        Sent,
        Sequence,
        ShowCurrentAndPending,
        Started,
        Step_Ramp_Osc,
        Table,
        ToBeRun,
        Toolbox,
        UnknownFilter,
        VirtualOnly
    }
}
