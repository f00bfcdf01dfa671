/*
 * Declares the record kinds, event severities and event categories used by tart data and event
 * reads.
 */
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.BaseOp;

#region TartRecordStructs
#pragma warning disable IDE1006
namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public enum TartDataRecType { Null = 0, Zone = 1, Data = 2, Event = 3, EOT = 4, Invalid = 5  };

    /// <summary>
    /// Info through ErrDebug take the values 0 to 7 implicitly; Warning and Critical alias Warn (1)
    /// and ErrCrit (6), so they compare equal to them.
    /// </summary>
    public enum EvtSeverity
    {
        Info,       //blue
        Warn, 	    //yellow
        ErrOk,	    //red
        ErrAbort,   //red
        ErrSys,     //red
        ErrEnv,	    //red
        ErrCrit,    //red
        ErrDebug,   //green
        FatalError = 8,
        FatalCalError = 9,
        FatalMotorError = 10,
        UnfixableError = 11,
        SoftwareRestart = 12,
        Warning = Warn,
        Critical = ErrCrit,
    }

    /// <summary>
    /// Sft through Ise are single bits; Script is 33, which is 0x20|0x01, the same bits as Ise and
    /// Sft together.
    /// </summary>
    public enum EvtCat
    {
        Sft = 0x01,
        Hwr = 0x02,
        Mot = 0x04,
        Temp = 0x08,
        Gap = 0x10,
        Ise = 0x20,
        Script = 33,
    }
}

#pragma warning restore IDE1006
#endregion
