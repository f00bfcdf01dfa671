using System.Collections.Generic;

using CalroVex.ISLCode.BinOp;

namespace CalroVex.CommonComponents.InstrumentAresG2.CmdProxy
{
    internal interface IRunProxyLinker
    {
        CalroVex.ISLCode.BinOp.BinOpList BuildScriptImage();
        System.Collections.Generic.Dictionary<string, int> BuildLinkerTable(BinOpList ops);
        void SaveBinOps( BinOpList ops, string fileName);
        bool HasErrors
        {
            get;
        }
    }

    /// <summary>
    /// Explicit ids are used by drive commands; they are separate from the zero-based slot indices
    /// in PyDriveFlt.
    /// </summary>
    internal enum PyDriveDef : int
    {
        Jump = 2510,
        Spin = 2521,
        WaitTime = 2540,
        TempCmd = 2541,
        TempRamp = 2542,
        RampTime = 2543,
        FreqCmd = 2544,
        DisplCmd = 2545,
    };

    /// <summary>
    /// Zero-based slot order follows the float commands in PyDriveDef from WaitTime through
    /// DisplCmd, so both enums must be kept in the same order.
    /// </summary>
    public enum PyDriveFlt : int
    {
        WaitTime = 0,
        TempCmd,
        TempRamp,
        RampTime,
        FreqCmd,
        DisplCmd

    };

    /// <summary>
    /// Implicit values 0 to 4 match the register numbers in the comments; keep the order.
    /// </summary>
    public enum PyDriveInt : int
    {
        State = 0,//             := 0X0, // Driver State
        Spin,//                  := 0X01, // Spindle State
        FuncId,//                := 0X02, // Function ID as defined in Artisan headers - see wait op #
        TestType,//              := 0X03, // Test type as defined in Artisan Headers
        TickCnt//                := 0X04, // Tick Count

    };

    /// <summary>
    /// Unknown is -1 so that zero stays the not-initialized state, and every later state counts up
    /// from it.
    /// </summary>
    public enum PyDriveState : int
    {
        Unknown = -1,
        NotInit = 0,
        Idle,
        IdleSpin,
        NotIdle,
        Error,
    };
}
