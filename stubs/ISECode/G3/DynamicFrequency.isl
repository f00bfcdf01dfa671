// Stand-in for the ARES G3 test-script library's template of its oscillation frequency sweep (the instrument's own
// test programs, ISECode.res, are not in the tree), in the form of the time sweep (TimeSweep.isl) with the parameters
// of the G2 library's frequency sweep (G2/DynamicFrequency.isl) and, as the time sweep, its controlled variable and
// strain in percent, which its summary names: the procedure factory makes a step of this type, as a G2 frequency
// sweep converted for the G3 is, from it.
Block 0 "DynFreq"
DESCRIPTION "Frequency Sweep"
RetSub
ParamBlock 0 "DynFreqParam"
Comment 0 "ProcedureType=Oscillation"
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
FormIntScalar 11 {ProcedureOscillationControlledVariable} "ControlledVariable"
FormDblScalar 12 {ProcedureOscillatoryStrainPercent} "StrainPercent"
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
ScalarSetIfInt 11 0
ScalarSetIfFlt 12 1.0f
EndOfFunc
