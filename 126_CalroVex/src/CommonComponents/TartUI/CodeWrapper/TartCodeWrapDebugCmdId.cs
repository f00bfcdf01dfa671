/*
 * Debug command ids for HandleCmd; Null is zero. Stop, Run, Pause, Step, SetBreakPt and ResetISE
 * each have a Remote twin.
 */
namespace CalroVex.CommonComponents.TartUI.G3.CodeWrapper
{
    public enum TartCodeWrapDebugCmdId
    {
        Null = 0,
        Stop,
        Run,
        Pause,
        Step,
        SetBreakPt,
        Upload,
        Download,
        Flush,
        StopRemote,
        RunRemote,
        PauseRemote,
        StepRemote,
        SetBreakPtRemote,
        ResetISE,
        ResetISERemote,
        DumpTrace
    }
}
