// Stand-in for the ARES G2 test-script library's template of its default step (the instrument's own test
// programs, ISECode.res, are not in the tree): a Dynamic frequency sweep. The program's procedure factory makes
// its step of this type from the ParamBlock's type comments, and RunTest calls the Block once it has set the
// step's parameters; the stand-in instrument (stubs/TartDB) runs its ops.
Block 0 "DynFreq"
DESCRIPTION "Frequency Sweep"
Return
ParamBlock 0 "DynFreqParam"
Comment 0 "ProcedureType=Dynamic"
Comment 0 "InstrumentType=AresG2"
Comment 0 "OscillationRampType=Frequency"
Return
