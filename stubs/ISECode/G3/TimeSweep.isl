// Stand-in for the ARES G3 test-script library's template of its default step (the instrument's own test
// programs, ISECode.res, are not in the tree): a time sweep's time ramp. The program's procedure factory makes
// its step of this type from the ParamBlock's type comments (the compiler names ramps by the shared ramp types
// only: OscillationRampType's Time is TimeSweepRampType.TimeRamp's value), and RunTest calls the Block once it
// has set the step's parameters; the stand-in instrument (stubs/TartDB) runs its ops.
Block 0 "TimeSweep"
DESCRIPTION "Time sweep"
RetSub
ParamBlock 0 "TimeSweepParam"
Comment 0 "ProcedureType=TimeSweep"
Comment 0 "OscillationRampType=Time"
