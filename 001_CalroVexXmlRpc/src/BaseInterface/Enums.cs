using System;

namespace CalroVex.XmlRpc.BaseInterface
{
    /// <summary>
    /// TACommand
    /// </summary>
    public enum TACommandType
    {
        /// <summary>
        /// Get value
        /// </summary>
        TAGET_VALUE,

        /// <summary>
        /// Set value
        /// </summary>
        TASET_VALUE,
        Direct,
        Queued,
        GET = TAGET_VALUE,
        Get = TAGET_VALUE,
        GetCommand = TAGET_VALUE,
        ctGet = TAGET_VALUE,
        tarGet = TAGET_VALUE,
        PropGet = TAGET_VALUE,
        CommandTypeRead = TAGET_VALUE,
        TestMethod = TAGET_VALUE,
        Parameter = TAGET_VALUE,
        None = TAGET_VALUE,
        SET = TASET_VALUE,
        Set = TASET_VALUE,
        set = TASET_VALUE,
        SetCommand = TASET_VALUE,
        ctSet = TASET_VALUE,
        PropSet = TASET_VALUE,
        SetData = TASET_VALUE,
        CommandTypeWrite = TASET_VALUE,
        Write = TASET_VALUE,
        TA_COMMAND_SET = TASET_VALUE,
        Start = TASET_VALUE
    }

    /// <summary>
    /// Enum to represent ChangeType
    /// </summary>
    public enum changTypes
    {
        /// <summary>
        /// add
        /// </summary>
        Add,

        /// <summary>
        /// insert
        /// </summary>
        Insert,

        /// <summary>
        /// removed
        /// </summary>
        Removed,

        /// <summary>
        /// modified
        /// </summary>
        Modified,

        /// <summary>
        /// cleared
        /// </summary>
        Cleared,

        // Further change types the callers name; other spellings of a change share its value.
        FIND = 5,
        Changed = 6,
        Deleted = 7,
        Cut = 8,
        Paste = 9,
        Reordered = 10,
        EDIT = 11,
        valueChanged = 12,
        listItemAdded = 13,
        allItemRemoved = 14,
        listItemRemoved = 15,
        listItemsRemoved = 16,
        Dirty = 17,
        Select = 18,
        SetValue = 19,
        RemoveAt = 20,
        value = 21,
        REMOVALFROMLIST = 22,
        Replaced = 23,
        ADD = Add,
        Added = Add,
        INSERT = Insert,
        Remove = Removed,
        DELETE = Deleted,
        Clear = Cleared,
        Inserted = Insert
    }


    /// <summary>
    /// Procedure State enumeration
    /// </summary>
    public enum ProcedureState
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,

        /// <summary>
        /// Offline
        /// </summary>
        Offline,

        /// <summary>
        /// Idle
        /// </summary>
        Common_Procdeure_State_Idle,

        /// <summary>
        /// Running
        /// </summary>
        Common_Procdeure_State_Running,

        /// <summary>
        /// Hold
        /// </summary>
        Common_Procedrue_State_Hold,

        /// <summary>
        /// Complete
        /// </summary>
        Common_Procdeure_State_Complete,

        /// <summary>
        /// Incomplete
        /// </summary>
        Common_Procdeure_State_Incomplete,

        /// <summary>
        /// Time out
        /// </summary>
        Timeout,

        /// <summary>
        /// Post test
        /// </summary>
        Common_Procdeure_State_PostTest,

        /// <summary>
        /// Pre test
        /// </summary>
        Common_Procdeure_State_PreTest,

        /// <summary>
        /// Setup
        /// </summary>
        Common_Procdeure_State_Setup,
        NotRunning = Common_Procdeure_State_Idle,
        Skipping = 12,
        Start_Up_Error,
        Idle = Common_Procdeure_State_Idle,
        IDLE = Common_Procdeure_State_Idle,
        IdleState = Common_Procdeure_State_Idle,
        READY = Common_Procdeure_State_Idle,
        STANDBY = Common_Procdeure_State_Idle,
        Running = Common_Procdeure_State_Running,
        RUNNING = Common_Procdeure_State_Running,
        RunningProcedure = Common_Procdeure_State_Running,
        psRunning = Common_Procdeure_State_Running,
        stRunning = Common_Procdeure_State_Running,
        busy = Common_Procdeure_State_Running,
        Paused = Common_Procedrue_State_Hold,
        PAUSED = Common_Procedrue_State_Hold,
        stPausedOperator = Common_Procedrue_State_Hold,
        stHolding = Common_Procedrue_State_Hold,
        Completed = Common_Procdeure_State_Complete,
        Stopped = Common_Procdeure_State_Incomplete,
        STOPPED = Common_Procdeure_State_Incomplete,
        stStopped = Common_Procdeure_State_Idle,
        Pending = Common_Procdeure_State_Setup,
        PostRun = Common_Procdeure_State_PostTest,
        Time_Out_Error = Timeout
    };
}
