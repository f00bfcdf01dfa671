// Stand-in for the ARES G3 test-script library's template of its default step (the instrument's own test
// programs, ISECode.res, are not in the tree): an oscillation time sweep. The program's procedure factory makes its
// step of this type from the ParamBlock's type comments (the compiler names ramps by the shared ramp types only:
// OscillationRampType's Time is TimeSweepRampType.TimeRamp's value), with the parameters the ParamBlock declares (each
// in its register, by the guid VarGuid.targ names: its frequency and strain in both units and its controlled variable
// among them, which its summary names) and the InitBlock's defaults; RunTest calls the Block once it has set the step's
// parameters; the stand-in instrument (stubs/TartDB) runs its ops.
Block 0 "TimeSweep"
DESCRIPTION "Time sweep"
RetSub
ParamBlock 0 "TimeSweepParam"
Comment 0 "ProcedureType=Oscillation"
Comment 0 "OscillationRampType=Time"
FormDblScalar 1 {ProcedureTotalTime} "Duration"
FormIntScalar 2 {ProcedureSamplingRateType} "SamplingMode"
FormDblScalar 3 {ProcedureSecondsPerSample} "SecondsPerPoint"
FormDblScalar 4 {ProcedureTemperature} "Temperature"
FormDblScalar 5 {ProcedureOscillatoryStrain} "Strain"
FormDblScalar 6 {e874bdef-f3e4-4df7-9871-5f5fde752da6} "RepeatVariable"
FormIntScalar 7 {ProcedureFrequencyType} "FrequencyUnit"
FormDblScalar 8 {ProcedureAngularFrequency} "Frequency"
FormDblScalar 9 {ProcedureFrequency} "FrequencyHz"
FormIntScalar 10 {ProcedureOscillationControlledVariable} "ControlledVariable"
FormDblScalar 11 {ProcedureOscillatoryStrainPercent} "StrainPercent"
InitBlock 0 "TimeSweepInit"
ScalarSetIfFlt 1 60.0f
ScalarSetIfInt 2 0
ScalarSetIfFlt 3 2.0f
ScalarSetIfFlt 4 25.0f
ScalarSetIfFlt 5 0.01f
ScalarSetIfInt 7 1
ScalarSetIfFlt 8 10.0f
ScalarSetIfFlt 9 1.591549f
ScalarSetIfInt 10 0
ScalarSetIfFlt 11 1.0f
EndOfFunc
