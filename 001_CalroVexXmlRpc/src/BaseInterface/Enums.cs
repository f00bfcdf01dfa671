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
        TASET_VALUE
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
        Cleared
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
    };
}
