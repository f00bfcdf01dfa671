// Stand-in for the ARES G2 test-script library's template of its default step (the instrument's own test
// programs, ISECode.res, are not in the tree): an oscillation frequency sweep. The program's procedure factory makes
// its step of this type from the ParamBlock's type comments, with the parameters the ParamBlock declares (each in its
// register, by the guid VarGuid.targ names) and the InitBlock's defaults; RunTest calls the Block once it has set the
// step's parameters; the stand-in instrument (stubs/TartDB) runs its ops.
// It declares the start and end frequency in both units, as the factory fills the angular pair from the pair of the
// frequency unit the user's preferences name.
Block 0 "DynFreq"
DESCRIPTION "Frequency Sweep"
Return
ParamBlock 0 "DynFreqParam"
Comment 0 "ProcedureType=Oscillation"
Comment 0 "InstrumentType=AresG2"
Comment 0 "OscillationRampType=Frequency"
FormDblScalar 1 {ProcedureTemperature} "Temperature"
FormDblScalar 2 {ProcedureOscillatoryStrain} "Strain"
FormDblScalar 3 {ProcedureAngularFrequency} "StartFrequency"
FormDblScalar 4 {ProcedureEndAngularFrequency} "EndFrequency"
FormIntScalar 5 {ProcedureFrequencyTypeSelect} "SweepMode"
FormIntScalar 6 {ProcedureFrequencyType} "FrequencyUnit"
FormIntScalar 7 {ProcedureFrequencyPointsPerDecade} "PointsPerDecade"
FormDblScalar 8 {ProcedureFrequency} "StartFrequencyHz"
FormDblScalar 9 {ProcedureEndFrequency} "EndFrequencyHz"
FormDblScalar 10 {e874bdef-f3e4-4df7-9871-5f5fde752da6} "RepeatVariable"
Return
InitBlock 0 "DynFreqInit"
ScalarSetIfFlt 1 25.0f
ScalarSetIfFlt 2 0.01f
ScalarSetIfFlt 3 1.0f
ScalarSetIfFlt 4 100.0f
ScalarSetIfInt 5 0
ScalarSetIfInt 6 1
ScalarSetIfInt 7 5
ScalarSetIfFlt 8 0.1591549f
ScalarSetIfFlt 9 15.91549f
EndOfFunc
