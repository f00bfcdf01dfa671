// Stand-in for the ARES G2 test-script library's template of the DMA's single-step default step (the instrument's
// own test programs, ISECode.res, are not in the tree): a DMA oscillation frequency sweep. The program's procedure
// factory makes its step of this type from the ParamBlock's type comments, with the parameters the ParamBlock declares
// (each in its register, by the guid VarGuid.targ names, or by its own guid: register 8 is TartProcOscRepeatVars, the
// step's choice from its repeat-variable list) and the InitBlock's defaults.
Block 0 "DMAFreq"
DESCRIPTION "Frequency Sweep"
Return
ParamBlock 0 "DMAFreqParam"
Comment 0 "ProcedureType=Oscillation"
Comment 0 "InstrumentType=DMA"
Comment 0 "OscillationRampType=DMAFrequency"
FormDblScalar 1 {ProcedureTemperature} "Temperature"
FormDblScalar 2 {ProcedureOscillatoryStrain} "Strain"
FormDblScalar 3 {ProcedureAngularFrequency} "StartFrequency"
FormDblScalar 4 {ProcedureEndAngularFrequency} "EndFrequency"
FormIntScalar 5 {ProcedureFrequencyTypeSelect} "SweepMode"
FormIntScalar 6 {ProcedureFrequencyType} "FrequencyUnit"
FormIntScalar 7 {ProcedureFrequencyPointsPerDecade} "PointsPerDecade"
FormDblScalar 8 {e874bdef-f3e4-4df7-9871-5f5fde752da6} "RepeatVariable"
Return
InitBlock 0 "DMAFreqInit"
ScalarSetIfFlt 1 25.0f
ScalarSetIfFlt 2 0.01f
ScalarSetIfFlt 3 1.0f
ScalarSetIfFlt 4 100.0f
ScalarSetIfInt 5 0
ScalarSetIfInt 6 1
ScalarSetIfInt 7 5
EndOfFunc
