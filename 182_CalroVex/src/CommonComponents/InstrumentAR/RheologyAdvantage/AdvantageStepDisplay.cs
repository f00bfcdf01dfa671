/*
 * Assembles, for each procedure type and ramp type, an ordered list of scalar display definitions
 * that says which procedure scalars a step shows and on what condition. Each static array is a
 * fragment. A ScalarValueDisplayDefinition names one scalar and may add a controlling scalar, a
 * ScalarDisplayTestType and a comparison value. A ScalarSectionDisplayDefinition puts a list of
 * entries, which may nest further, under one such condition of its own. GetDisplayDefinition
 * switches on the procedure type, casts the ramp type to that procedure's enum, copies a leading
 * fragment into a new list and appends further fragments in a fixed order. Combinations with no
 * matching case return null.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage
{
    /// <summary>
    /// Holds only static readonly fragment arrays and one public lookup, so there is no
    /// per-instance state, and GetDisplayDefinition only reads the arrays. Several arrays repeat
    /// identical blocks instead of sharing one array. The three-section frequency block, the
    /// steady-state tolerance section and the fast-sampling section are examples. A change to one
    /// copy has to be made by hand in every array that holds the same block.
    /// </summary>
    internal static class AdvantageStepDisplay
    {
        /// <summary>
        /// Values of the step scalars below that choose what is shown (values of our own choosing).
        /// </summary>
        private enum OscillationInitialStressType
        {
            /// <summary>
            /// Cast to double and compared with ARProcedureInitialStressType by the
            /// ARProcedureInitialOscillatoryStress entry inside OscillationAdvancedStrain, so a
            /// stored type of 0 matches the stress field. Renumbering this member changes which
            /// stored value picks that field.
            /// </summary>
            Stress = 0,
            /// <summary>
            /// Compared the same way by the ARProcedureInitialOscillatoryTorque entry, so a stored
            /// type of 1 matches the torque field. The two values differ, so at most one of the two
            /// initial-amplitude entries passes its Equal test for any stored type.
            /// </summary>
            Torque = 1,
        }

        /// <summary>
        /// Supplies only the zero used by the NotEqual tests in OscillationStepTermination. The
        /// equilibrium tolerance and consecutive-within entries there need
        /// ARProcedureOscEquilibriumVariables to differ from (double)None.
        /// </summary>
        private enum AdvantageOscillationEquilibiumVariables
        {
            /// <summary>
            /// None = 0 is the one value those tests exclude. A stored selection of 0 fails both
            /// NotEqual tests, while 1 or any other non-zero value passes both.
            /// </summary>
            None = 0,
        }

        /// <summary>
        /// Plays the same role for StepStepTermination, where ARProcedureStepEquilibriumVariables
        /// is tested against this enum's None.
        /// </summary>
        private enum AdvantageStepEquiliumVariables
        {
            /// <summary>
            /// Cast to 0.0 in the step termination tests. Adding a member here would change no
            /// test, because only None is referenced anywhere in the file.
            /// </summary>
            None = 0,
        }

        /// <summary>
        /// Plays the same role for FlowStepTermination, whose equilibrium detail entries are keyed
        /// on ARProcedureFlowEquilibriumVariables.
        /// </summary>
        private enum AdvantageFlowEquilibiumVariables
        {
            /// <summary>
            /// Gives the 0 that the flow tolerance and consecutive-within entries must differ from.
            /// </summary>
            None = 0,
        }

        /// <summary>
        /// Plays the same role for AxialStepTermination, keyed on
        /// ARProcedureAxialEquilibriumVariables.
        /// </summary>
        private enum AdvantageAxialEquiliumVariables
        {
            /// <summary>
            /// Gives the 0 excluded by the axial equilibrium detail entries. All four None members
            /// equal 0, so the four termination arrays apply the same numeric test to four
            /// different selector scalars.
            /// </summary>
            None = 0,
        }

        #region RheologyEnvironmentalStepDisplay
        /// <summary>
        /// Enviromental step display definition for all test and modes, unless specified when called different environmental step(s) display
        /// </summary>
        private static readonly ScalarDisplayDefinition[] EnvironmentalDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTemperature),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEquilibrationTime),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureWaitForTemperature)
        };

        /// <summary>
        /// conditioning environmental step display definition, including the inherit temperature property
        /// </summary>
        private static readonly ScalarDisplayDefinition[] EnvironmentalDisplayConditioning = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTemperature),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureInheritTemperature),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureWaitForTemperature)
        };

        #endregion

        #region RheologyConditioningStepDisplay

        /// <summary>
        /// Lists the conditioning sample fields, which GetDisplayDefinition places after
        /// EnvironmentalDisplayConditioning in the Sample case. Each toggle comes before the
        /// section its IsTrue test reads. Normal force or normal stress is chosen by
        /// ARProcedureNormalForceVariable 0 or 1 inside the wait-for-normal-force section. Preshear
        /// velocity, rate, torque or stress is chosen by ARProcedurePreshearVariable 0 to 3. For
        /// example, preshear enabled with a variable of 2 matches the torque entry, plus preshear
        /// time and motor mode, which have no test. Equilibration time carries its own IsTrue test
        /// instead of a section.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] SampleStepDisplay = {
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureWaitForNormalForceEnabled),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {                    	
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureNormalForce,
                                                             ARScalarIds.ARProcedureNormalForceVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             0),

                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureNormalStress,
                                                             ARScalarIds.ARProcedureNormalForceVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             1)
                },
                ARScalarIds.ARProcedureWaitForNormalForceEnabled,
                ScalarDisplayTestType.IsTrue),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedurePreshearEnabled),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {                    	
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedurePreshearVelocity,
                                                             ARScalarIds.ARProcedurePreshearVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             0),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedurePreshearRate,
                                                             ARScalarIds.ARProcedurePreshearVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             1),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedurePreshearTorque,
                                                             ARScalarIds.ARProcedurePreshearVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             2),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedurePreshearStress,
                                                             ARScalarIds.ARProcedurePreshearVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             3),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedurePreshearTime),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureMotorMode)
                },
                RheologyScalarIds.ProcedurePreshearEnabled,
                ScalarDisplayTestType.IsTrue),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureEquilibrationEnabled),
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureEquilibrationTime, 
                                                             ARScalarIds.ARProcedureEquilibrationEnabled,
                                                             ScalarDisplayTestType.IsTrue)
        };

        /// <summary>
        /// Lists the conditioning options and is returned with no environmental block. The eight
        /// auto-tension fields sit in one section that compares ARProcedureAutoTensionMode with
        /// Conditioning.NormalForceSignalType.Force. The ten min/max limits are keyed only on
        /// ARProcedureControlledStrainVariable. A value of 0 matches the displacement and torque
        /// limits, 1 matches the strain and stress limits, and 2 matches only the percent-strain
        /// pair, so 1 yields four entries and 2 yields two. None of the ten reads
        /// ArProcedureAutoStrainMode, which is tested only by ArProcedureAutoStrainAdjust, at value
        /// 1.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] ConditioningOptionsStepDisplay = {
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureAutoTensionMode),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {        	
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAutoTensionStateType),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureAutoTensionCommandedForce),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAutoTensionCommandedForceSetInitialValue),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAutoTensionSensitivity),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureGapChangeLimitUp),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureGapChangeLimitDown),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAutoTensionCommandedForceReturnType),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAutoTensTimeOut)
                },
                ARScalarIds.ARProcedureAutoTensionMode,
                ScalarDisplayTestType.Equal,
                (double)Conditioning.NormalForceSignalType.Force),
            
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedurePurgeGasOnly),

            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureAutoStrainMode),
            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureAutoStrainAdjust, ARScalarIds.ArProcedureAutoStrainMode, ScalarDisplayTestType.Equal, 1),
            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureMinDisplacement, ARScalarIds.ARProcedureControlledStrainVariable, ScalarDisplayTestType.Equal, 0),
            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureMaxDisplacement, ARScalarIds.ARProcedureControlledStrainVariable, ScalarDisplayTestType.Equal, 0),
            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureMinStrain, ARScalarIds.ARProcedureControlledStrainVariable, ScalarDisplayTestType.Equal, 1),
            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureMaxStrain, ARScalarIds.ARProcedureControlledStrainVariable, ScalarDisplayTestType.Equal, 1),
            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureMinStrainPercent, ARScalarIds.ARProcedureControlledStrainVariable, ScalarDisplayTestType.Equal, 2),
            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureMaxStrainPercent, ARScalarIds.ARProcedureControlledStrainVariable, ScalarDisplayTestType.Equal, 2),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureMinTorque, ARScalarIds.ARProcedureControlledStrainVariable, ScalarDisplayTestType.Equal, 0),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureMaxTorque, ARScalarIds.ARProcedureControlledStrainVariable, ScalarDisplayTestType.Equal, 0),
            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureMinStress, ARScalarIds.ARProcedureControlledStrainVariable, ScalarDisplayTestType.Equal, 1),
            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureMaxStress, ARScalarIds.ARProcedureControlledStrainVariable, ScalarDisplayTestType.Equal, 1)           
        };

        /// <summary>
        /// Lists the end-of-test fields and is returned alone, giving three top-level entries.
        /// ProcedureTemperature appears here under an IsTrue test on ARProcedureDoSetTemperature,
        /// not unconditionally as in EnvironmentalDisplay, and the system-idle flag after it has no
        /// test.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] EndOfTestStepDisplay = {
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureDoSetTemperature),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTemperature, ARScalarIds.ARProcedureDoSetTemperature, ScalarDisplayTestType.IsTrue),
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureSetTemperatureSystemIdle)
        };

        #endregion

        #region RheologyStepUIOscillation

        /// <summary>
        /// Lists the amplitude-sweep fields. The first section holds frequency or angular
        /// frequency, chosen by ProcedureFrequencyType, and tests ProcedureAmplitudeRampType with
        /// MaskAny against the literal 7. The two later sections instead each require one exact
        /// value of that same scalar, Log or Linear. In both later sections every start/end
        /// amplitude pair is keyed on ARProcedureOscillationControlledVariable, so at most one of
        /// the five pairs matches. The log section adds points per decade. The linear section adds
        /// a nested increments section for IncrementsAndOffset and a point count for CountValue.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] OscillationAmplitudeStepDisplay = {
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.Frequency),
                                                             
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.AngularFrequency),
                },
                RheologyScalarIds.ProcedureAmplitudeRampType,
                ScalarDisplayTestType.MaskAny,
                7),
           
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureAmplitudeRampType),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryTorque,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Torque),
                                                                  
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndOscillatoryTorque,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Torque),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryStress,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Stress),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndOscillatoryStress,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Stress),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryDisplacement,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Displacement),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndOscillatoryDisplacement,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Displacement),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryStrain,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Strain),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndOscillatoryStrain,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Strain),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryStrainPercent,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.PercentStrain),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndOscillatoryStrainPercent,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.PercentStrain),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedurePointsPerDecade)
                },
                RheologyScalarIds.ProcedureAmplitudeRampType,
                ScalarDisplayTestType.Equal,
                (double)AmplitudeRampType.Log),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {                        
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryTorque,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Torque),
                                                                  
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndOscillatoryTorque,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Torque),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryStress,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Stress),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndOscillatoryStress,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Stress),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryDisplacement,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Displacement),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndOscillatoryDisplacement,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Displacement),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryStrain,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Strain),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndOscillatoryStrain,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Strain),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryStrainPercent,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.PercentStrain),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndOscillatoryStrainPercent,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.PercentStrain),
    
                    new ScalarSectionDisplayDefinition(
                        new List<ScalarDisplayDefinition>
                        {
                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryTorqueIncrement,
                                                                     ARScalarIds.ARProcedureOscillationControlledVariable,
                                                                     ScalarDisplayTestType.Equal,
                                                                     (double)ControlledOscillationVariable.Torque),
    
                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryStressIncrement,
                                                                     ARScalarIds.ARProcedureOscillationControlledVariable,
                                                                     ScalarDisplayTestType.Equal,
                                                                     (double)ControlledOscillationVariable.Stress),
    
                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryDisplacementIncrement,
                                                                     ARScalarIds.ARProcedureOscillationControlledVariable,
                                                                     ScalarDisplayTestType.Equal,
                                                                     (double)ControlledOscillationVariable.Displacement),
    
                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryStrainIncrement,
                                                                     ARScalarIds.ARProcedureOscillationControlledVariable,
                                                                     ScalarDisplayTestType.Equal,
                                                                     (double)ControlledOscillationVariable.Strain),
    
                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureOscillatoryStrainPercentIncrement,
                                                                     ARScalarIds.ARProcedureOscillationControlledVariable,
                                                                     ScalarDisplayTestType.Equal,
                                                                     (double)ControlledOscillationVariable.PercentStrain)
                        },
                        RheologyScalarIds.ProcedureLinearPointCountType,
                        ScalarDisplayTestType.Equal,
                        (double)OscillationPointCountType.IncrementsAndOffset),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureNumberOfPoints, 
                                                             RheologyScalarIds.ProcedureLinearPointCountType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)OscillationPointCountType.CountValue)
                },
                RheologyScalarIds.ProcedureAmplitudeRampType,
                ScalarDisplayTestType.Equal,
                (double)AmplitudeRampType.Linear)
        };

        /// <summary>
        /// Lists the frequency-sweep fields. Its five amplitude entries test
        /// ARProcedureOscillationControlledVariableWithStrainRate, not the
        /// ARProcedureOscillationControlledVariable used by the other oscillation arrays and by the
        /// advanced blocks appended after it. The log and linear sections are chosen by
        /// ProcedureFrequencyTypeSelect against FrequencyRampType.Log or Linear. Inside each
        /// section, ProcedureFrequencyType picks plain or angular start and end values. The linear
        /// section nests the increment entries under ProcedureFrequencyLinearPointCountType equal
        /// to IncrementsAndOffset and lists the point count for CountValue.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] OscillationFrequencyStepDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryTorque,
                                                             ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Torque),
                                                                  
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryStress,
                                                             ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Stress),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryDisplacement,
                                                             ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Displacement),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryStrain,
                                                             ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Strain),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryStrainPercent,
                                                             ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.PercentStrain),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureFrequencyTypeSelect),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.AngularFrequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndAngularFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.AngularFrequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequencyPointsPerDecade)           
                },
                RheologyScalarIds.ProcedureFrequencyTypeSelect,
                ScalarDisplayTestType.Equal,
                (double)FrequencyRampType.Log),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.AngularFrequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndAngularFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.AngularFrequency),
    
                    new ScalarSectionDisplayDefinition(
                        new List<ScalarDisplayDefinition>
                        {
                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequencyIncrement, 
                                                                     RheologyScalarIds.ProcedureFrequencyType,
                                                                     ScalarDisplayTestType.Equal, 
                                                                     (double)FrequencyType.Frequency),

                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequencyIncrement, 
                                                                     RheologyScalarIds.ProcedureFrequencyType,
                                                                     ScalarDisplayTestType.Equal, 
                                                                     (double)FrequencyType.AngularFrequency)
                        },                        
                        RheologyScalarIds.ProcedureFrequencyLinearPointCountType,
                        ScalarDisplayTestType.Equal,
                        (double)OscillationPointCountType.IncrementsAndOffset),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequencyNumberOfPoints, 
                                                             RheologyScalarIds.ProcedureFrequencyLinearPointCountType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)OscillationPointCountType.CountValue)
                },
                RheologyScalarIds.ProcedureFrequencyTypeSelect,
                ScalarDisplayTestType.Equal,
                (double)FrequencyRampType.Linear)
        };

        /// <summary>
        /// Lists the time-sweep fields, starting with total time and a sampling choice on
        /// ARProcedureSamplingRateType: 0 for seconds per sample, 1 for sample points. After the
        /// five amplitude entries and the frequency selector come three sections keyed on
        /// ProcedureFrequencyType equal to 0, 1 and 2. They hold a single frequency, a start/end
        /// range with points per decade, and a start/end range with linear point settings. The same
        /// three-section block is repeated in OscillationTemperatureRampStepDisplay and
        /// OscillationTemperatureSweepStepDisplay.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] OscillationTimeStepDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTotalTime),
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureSecondsPerSample, ARScalarIds.ARProcedureSamplingRateType, ScalarDisplayTestType.Equal, 0),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureSamplePoints, ARScalarIds.ARProcedureSamplingRateType, ScalarDisplayTestType.Equal, 1),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryTorque,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Torque),
                                                                  
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryStress,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Stress),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryDisplacement,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Displacement),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryStrain,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Strain),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryStrainPercent,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.PercentStrain),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureFrequencyTypeSelect),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.Frequency),
                                                             
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.AngularFrequency)
                },
        RheologyScalarIds.ProcedureFrequencyType,
                ScalarDisplayTestType.Equal,
                0),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.AngularFrequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndAngularFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.AngularFrequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequencyPointsPerDecade)           
                },
                RheologyScalarIds.ProcedureFrequencyType,
                ScalarDisplayTestType.Equal,
                1),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.AngularFrequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndAngularFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.AngularFrequency),
    
                    new ScalarSectionDisplayDefinition(
                        new List<ScalarDisplayDefinition>
                        {
                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequencyIncrement, 
                                                                     RheologyScalarIds.ProcedureFrequencyType,
                                                                     ScalarDisplayTestType.Equal, 
                                                                     (double)FrequencyType.Frequency),

                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequencyIncrement, 
                                                                     RheologyScalarIds.ProcedureFrequencyType,
                                                                     ScalarDisplayTestType.Equal, 
                                                                     (double)FrequencyType.AngularFrequency)
                        },                        
                        RheologyScalarIds.ProcedureFrequencyLinearPointCountType,
                        ScalarDisplayTestType.Equal,
                        (double)OscillationPointCountType.IncrementsAndOffset),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequencyNumberOfPoints, 
                                                             RheologyScalarIds.ProcedureFrequencyLinearPointCountType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)OscillationPointCountType.CountValue)
                },
                RheologyScalarIds.ProcedureFrequencyType,
                ScalarDisplayTestType.Equal,
                2)
        };

        /// <summary>
        /// Describes the oscillation temperature ramp. The ramp is given either as a rate or as a
        /// total time, chosen by ARProcedureTemperatureRampTimeType. Sampling is selected here by
        /// the oscillation-specific sampling rate type, not by ARProcedureSamplingRateType. The
        /// frequency sections are keyed on ProcedureFrequencyType values 0, 1 and 2, so one
        /// section shows at a time.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] OscillationTemperatureRampStepDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTemperature),
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureInheritTemperature),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEquilibrationTime),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureWaitForTemperature),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEndTemperature),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEquilibrationTimeAtEnd),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureTemperatureRampTimeType),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTemperatureRampRate,
                                                             ARScalarIds.ARProcedureTemperatureRampTimeType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)RampAmountType.Rate),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTotalTime,
                                                             ARScalarIds.ARProcedureTemperatureRampTimeType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)RampAmountType.Time),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureSecondsPerSample, ARScalarIds.ARProcedureOscillationSamplingRateType, ScalarDisplayTestType.Equal, 0),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureSamplePoints, ARScalarIds.ARProcedureOscillationSamplingRateType, ScalarDisplayTestType.Equal, 1),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryTorque,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Torque),
                                                                  
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryStress,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Stress),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryDisplacement,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Displacement),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryStrain,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Strain),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryStrainPercent,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.PercentStrain),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureFrequencyTypeSelect),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.Frequency),
                                                             
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.AngularFrequency)
                },
                RheologyScalarIds.ProcedureFrequencyType,
                ScalarDisplayTestType.Equal,
                0),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.AngularFrequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndAngularFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.AngularFrequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequencyPointsPerDecade)           
                },
                RheologyScalarIds.ProcedureFrequencyType,
                ScalarDisplayTestType.Equal,
                1),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.AngularFrequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndAngularFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.AngularFrequency),
    
                    new ScalarSectionDisplayDefinition(
                        new List<ScalarDisplayDefinition>
                        {
                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequencyIncrement, 
                                                                     RheologyScalarIds.ProcedureFrequencyType,
                                                                     ScalarDisplayTestType.Equal, 
                                                                     (double)FrequencyType.Frequency),

                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequencyIncrement, 
                                                                     RheologyScalarIds.ProcedureFrequencyType,
                                                                     ScalarDisplayTestType.Equal, 
                                                                     (double)FrequencyType.AngularFrequency)
                        },                        
                        RheologyScalarIds.ProcedureFrequencyLinearPointCountType,
                        ScalarDisplayTestType.Equal,
                        (double)OscillationPointCountType.IncrementsAndOffset),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequencyNumberOfPoints, 
                                                             RheologyScalarIds.ProcedureFrequencyLinearPointCountType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)OscillationPointCountType.CountValue)
                },
                RheologyScalarIds.ProcedureFrequencyType,
                ScalarDisplayTestType.Equal,
                2)
        };

        /// <summary>
        /// Lists the temperature-sweep fields. Unlike the temperature ramp array, it has no
        /// equilibration-at-end, ramp-rate or sampling entries. ARProcedureTemperatureIncrementType
        /// chooses between ProcedureTemperatureSteps for IncrementSize and
        /// ARProcedureNumberOfTemperatures for NumberOfSteps. The array starts with its own
        /// temperature, inherit, equilibration and wait entries, and GetDisplayDefinition does not
        /// prepend EnvironmentalDisplay for this ramp type. Prepending it would list
        /// ProcedureTemperature, ProcedureEquilibrationTime and ProcedureWaitForTemperature twice.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] OscillationTemperatureSweepStepDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTemperature),
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureInheritTemperature),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEquilibrationTime),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureWaitForTemperature),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEndTemperature),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureTemperatureIncrementType),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTemperatureSteps,
                                                             ARScalarIds.ARProcedureTemperatureIncrementType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)OscillationTemperatureIncrementType.IncrementSize),
    
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureNumberOfTemperatures,
                                                             ARScalarIds.ARProcedureTemperatureIncrementType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)OscillationTemperatureIncrementType.NumberOfSteps),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryTorque,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Torque),
                                                                  
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryStress,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Stress),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryDisplacement,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Displacement),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryStrain,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Strain),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureOscillatoryStrainPercent,
                                                             ARScalarIds.ARProcedureOscillationControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.PercentStrain),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureFrequencyTypeSelect),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.Frequency),
                                                             
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.AngularFrequency)
                },
                RheologyScalarIds.ProcedureFrequencyType,
                ScalarDisplayTestType.Equal,
                0),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.AngularFrequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndAngularFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.AngularFrequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequencyPointsPerDecade)           
                },
                RheologyScalarIds.ProcedureFrequencyType,
                ScalarDisplayTestType.Equal,
                1),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.Frequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequency,
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FrequencyType.AngularFrequency),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureEndAngularFrequency, 
                                                             RheologyScalarIds.ProcedureFrequencyType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)FrequencyType.AngularFrequency),
    
                    new ScalarSectionDisplayDefinition(
                        new List<ScalarDisplayDefinition>
                        {
                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequencyIncrement, 
                                                                     RheologyScalarIds.ProcedureFrequencyType,
                                                                     ScalarDisplayTestType.Equal, 
                                                                     (double)FrequencyType.Frequency),

                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularFrequencyIncrement, 
                                                                     RheologyScalarIds.ProcedureFrequencyType,
                                                                     ScalarDisplayTestType.Equal, 
                                                                     (double)FrequencyType.AngularFrequency)
                        },                        
                        RheologyScalarIds.ProcedureFrequencyLinearPointCountType,
                        ScalarDisplayTestType.Equal,
                        (double)OscillationPointCountType.IncrementsAndOffset),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureFrequencyNumberOfPoints, 
                                                             RheologyScalarIds.ProcedureFrequencyLinearPointCountType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)OscillationPointCountType.CountValue)
                },
                RheologyScalarIds.ProcedureFrequencyType,
                ScalarDisplayTestType.Equal,
                2)
        };
        /// <summary>
        /// Holds only the controlled-variable selector for manual oscillation. The advanced strain
        /// and stress blocks appended after it test ARProcedureOscillationControlledVariable, so
        /// the value set here decides which of those two blocks applies. This ramp type lists no
        /// start or end amplitude entries.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] OscillationManualStepDisplay = {
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureOscillationControlledVariable)
        };

        /// <summary>
        /// Holds the strain-controlled options block. Its outer section is shown only when the
        /// oscillation controlled variable is greater than ControlledOscillationVariable.Stress.
        /// OscillationAdvancedStress uses the opposite test, less than or equal to Stress. For any
        /// value exactly one of the two blocks is visible, and changing either test without the
        /// other breaks that split.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] OscillationAdvancedStrain = {
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureControlledStrainType),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureMotorMode),
                    new ScalarSectionDisplayDefinition(
                        new List<ScalarDisplayDefinition> 
                        {
                            new ScalarValueDisplayDefinition(RheologyScalarIds.ProcedureTorque,
                                                             ARScalarIds.ARProcedureOscillationControlledFlowVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Torque)
                            {
                                // The object initializer sets DisplayText on this entry to a
                                // resource string, so the shared ProcedureTorque scalar carries a
                                // controlled-flow label here. The same scalar appears in the flow
                                // and creep arrays with no DisplayText set. These four flow
                                // entries are keyed on
                                // ARProcedureOscillationControlledFlowVariable: Torque and Stress
                                // come from the enum cast, and the literals 2 and 3 go with
                                // velocity and shear rate. The same four appear in
                                // OscillationAdvancedStress, but this copy also sits under the
                                // enclosing section's NotEqual 2 test on
                                // ARProcedureControlledStrainType.
                                DisplayText    = Resources.ControlledFlowTorque
                            },
                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureStress,
                                                             ARScalarIds.ARProcedureOscillationControlledFlowVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledOscillationVariable.Stress)
                            {
                                DisplayText = Resources.ControlledFlowStress
                            },
                            new ScalarValueDisplayDefinition(RheologyScalarIds.ProcedureAngularVelocity,
                                                             ARScalarIds.ARProcedureOscillationControlledFlowVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             2)
                            {
                                DisplayText = Resources.ControlledFlowVelocity
                            },
                            new ScalarValueDisplayDefinition(RheologyScalarIds.ProcedureShearRate,
                                                             ARScalarIds.ARProcedureOscillationControlledFlowVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             3)
                            {
                                DisplayText = Resources.ControlledFlowShearRate
                            },
                            new ScalarValueDisplayDefinition(ARScalarIds.ARProcedureInitialOscillatoryTorque,
                                                             ARScalarIds.ARProcedureInitialStressType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)OscillationInitialStressType.Torque),
                            new ScalarValueDisplayDefinition(ARScalarIds.ARProcedureInitialOscillatoryStress,
                                                             ARScalarIds.ARProcedureInitialStressType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)OscillationInitialStressType.Stress),
                            new ScalarValueDisplayDefinition(ARScalarIds.ARProcedureLowerTorqueLimit),
                            new ScalarValueDisplayDefinition(ARScalarIds.ARProcedureControlledStrainNumberOfTries),
                            new ScalarValueDisplayDefinition(ARScalarIds.ARProcedureControlledStrainTolerance),
                            new ScalarValueDisplayDefinition(ARScalarIds.ARProcedureStoreAllTriesAsPoints)
                        },
                        ARScalarIds.ARProcedureControlledStrainType,
                        ScalarDisplayTestType.NotEqual,
                        2),
                    new ScalarValueDisplayDefinition(RheologyScalarIds.ProcedureNumberOfPoints,
                           RheologyScalarIds.ProcedureLinearPointCountType,
                           ScalarDisplayTestType.Equal,
                           (double)OscillationPointCountType.CountValue),
                },
                ARScalarIds.ARProcedureOscillationControlledVariable,
                ScalarDisplayTestType.GreaterThan,
                (double)ControlledOscillationVariable.Stress)
        };
        /// <summary>
        /// Holds the stress-controlled counterpart of OscillationAdvancedStrain. It is gated on the
        /// oscillation controlled variable being less than or equal to ControlledOscillationVariable.Stress,
        /// which is the exact complement of the strain block's test. Both arrays are appended to
        /// every oscillation step, so the user sees exactly one of them.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] OscillationAdvancedStress = {
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(ARScalarIds.ARProcedureControlledStressType),
                    new ScalarValueDisplayDefinition(RheologyScalarIds.ProcedureTorque,
                                                     ARScalarIds.ARProcedureOscillationControlledFlowVariable,
                                                     ScalarDisplayTestType.Equal,
                                                     (double)ControlledOscillationVariable.Torque)
                    {
                        DisplayText = Resources.ControlledFlowTorque
                    },
                    new ScalarValueDisplayDefinition(RheologyScalarIds.ProcedureStress,
                                                     ARScalarIds.ARProcedureOscillationControlledFlowVariable,
                                                     ScalarDisplayTestType.Equal,
                                                     (double)ControlledOscillationVariable.Stress)
                    {
                        DisplayText = Resources.ControlledFlowStress
                    },
                    new ScalarValueDisplayDefinition(RheologyScalarIds.ProcedureAngularVelocity,
                                                     ARScalarIds.ARProcedureOscillationControlledFlowVariable,
                                                     ScalarDisplayTestType.Equal,
                                                     2)
                    {
                        DisplayText = Resources.ControlledFlowVelocity
                    },
                    new ScalarValueDisplayDefinition(RheologyScalarIds.ProcedureShearRate,
                                                     ARScalarIds.ARProcedureOscillationControlledFlowVariable,
                                                     ScalarDisplayTestType.Equal,
                                                     3)
                    {
                        DisplayText = Resources.ControlledFlowShearRate
                    },
                },
                ARScalarIds.ARProcedureOscillationControlledVariable,
                ScalarDisplayTestType.LessThanOrEqual, (double)ControlledOscillationVariable.Stress)
        };

        /// <summary>
        /// Lists the conditioning and sampling durations appended to every oscillation step. Each
        /// duration has its own selector, ARProcedureOscillationConditioningType or
        /// ARProcedureOscillationSamplingType, compared with OscillationStep.TimeOrCycles.Time or
        /// Cycles, so the two choices are independent. For example, conditioning by cycles with
        /// sampling by time matches the ARProcedureConditioningCycles and ARProcedureSamplingTime
        /// entries and neither of the other two.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] OscillationTimes = {
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureConditioningTime,
                                                             ARScalarIds.ARProcedureOscillationConditioningType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)OscillationStep.TimeOrCycles.Time),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureConditioningCycles,
                                                             ARScalarIds.ARProcedureOscillationConditioningType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)OscillationStep.TimeOrCycles.Cycles),
    
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureSamplingTime,
                                                             ARScalarIds.ARProcedureOscillationSamplingType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)OscillationStep.TimeOrCycles.Time),
    
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureSamplingCycles,
                                                             ARScalarIds.ARProcedureOscillationSamplingType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)OscillationStep.TimeOrCycles.Cycles)
        };

        /// <summary>
        /// Lists the two oscillation end conditions, each an enable flag followed by a section
        /// whose IsTrue test reads that flag. In the comparison section, the selector
        /// ARProcedureOscTerminationVariables has no test of its own. The comparison type and value
        /// need that selector to differ from RheologyStepTerminationVariables.None. The equilibrium
        /// section does the same with ARProcedureOscEquilibriumVariables and this file's None of 0.
        /// StepStepTermination, FlowStepTermination and AxialStepTermination copy this four-entry
        /// shape with other selector scalars.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] OscillationStepTermination = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTerminationComparisonEnabled),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureOscTerminationVariables),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationComparisonType,
                                                             ARScalarIds.ARProcedureOscTerminationVariables,
                                                             ScalarDisplayTestType.NotEqual,
                                                             (double)RheologyStepTerminationVariables.None),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationComparisonValue,
                                                             ARScalarIds.ARProcedureOscTerminationVariables,
                                                             ScalarDisplayTestType.NotEqual,
                                                             (double)RheologyStepTerminationVariables.None)
                },
                RheologyScalarIds.ProcedureTerminationComparisonEnabled,
                ScalarDisplayTestType.IsTrue),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTerminationEquilibriumEnabled),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureOscEquilibriumVariables),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationEquilibriumTolerance,
                                                             ARScalarIds.ARProcedureOscEquilibriumVariables,
                                                             ScalarDisplayTestType.NotEqual,
                                                             (double)AdvantageOscillationEquilibiumVariables.None),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin,
                                                             ARScalarIds.ARProcedureOscEquilibriumVariables,
                                                             ScalarDisplayTestType.NotEqual,
                                                             (double)AdvantageOscillationEquilibiumVariables.None),
                },
                RheologyScalarIds.ProcedureTerminationEquilibriumEnabled,
                ScalarDisplayTestType.IsTrue)
        };

        #endregion

        #region RheologyStepUICreep

        /// <summary>
        /// Lists the creep fields. Torque or stress is chosen by
        /// ARProcedureControlledStressVariable against StepControlledStressType. Steady-state
        /// sensing carries its tolerance trio in a section with an IsTrue test. Fast sampling
        /// carries the initial time between samples and the adjust flag, with points-before-change
        /// nested one level deeper under an IsTrue test on ARProcedureAdjustSampleTime. That last
        /// entry therefore sits behind both the fast-sampling and adjust tests. AxialStepDisplay
        /// repeats the fast-sampling block.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] CreepStepDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTotalTime),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTorque,
                                                             ARScalarIds.ARProcedureControlledStressVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)StepControlledStressType.Torque),
                                                             
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureStress,
                                                             ARScalarIds.ARProcedureControlledStressVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)StepControlledStressType.Stress),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureCreepBraking),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureSteadyStateSensing),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedurePercentTolerance),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureToleranceOverTime),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureConsecutiveWithinTolerance)
                },
                RheologyScalarIds.ProcedureSteadyStateSensing,
                ScalarDisplayTestType.IsTrue),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureFastSampling),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureInitialTimeBetweenSamples),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureAdjustSampleTime),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureNumberOfPointsBeforeChange,
                                                            ARScalarIds.ARProcedureAdjustSampleTime,
                                                            ScalarDisplayTestType.IsTrue)
                },
                ARScalarIds.ARProcedureFastSampling,
                ScalarDisplayTestType.IsTrue)

        };

        /// <summary>
        /// Lists the repeated-creep fields. Unlike CreepStepDisplay, it has no ProcedureTotalTime
        /// entry and lists creep time, recovery time and repeat count instead, none of them
        /// conditioned. Torque or stress is chosen as in creep. The multiplier and its repeat count
        /// sit in a section whose IsTrue test reads ARProcedureValueMultiplication.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] RepeatedCreepStepDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTorque,
                                                             ARScalarIds.ARProcedureControlledStressVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)StepControlledStressType.Torque),
                                                             
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureStress,
                                                             ARScalarIds.ARProcedureControlledStressVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)StepControlledStressType.Stress),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureValueMultiplication),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureValueMultiplier),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureMultiplyNumberOfRepeats)
                },
                ARScalarIds.ARProcedureValueMultiplication,
                ScalarDisplayTestType.IsTrue),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureCreepTime),
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureRecoveryTime),
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureNumberOfRepeats),
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureZeroDisplacementAtStart),
        };

        /// <summary>
        /// Lists the stress-relaxation fields. The controlled amount is displacement, strain or
        /// percent strain, matched by ARProcedureControlledStrainVariable against
        /// StepControlledStrainType. ConditioningOptionsStepDisplay compares that same selector
        /// scalar with the literals 0, 1 and 2. The steady-state section repeats the one in
        /// CreepStepDisplay, and ARProcedureStrainRiseTime comes last with no test.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] StressRelaxationStepDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTotalTime),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureDisplacement,
                                                             ARScalarIds.ARProcedureControlledStrainVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)StepControlledStrainType.Displacement),
                                                             
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureStrain,
                                                             ARScalarIds.ARProcedureControlledStrainVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)StepControlledStrainType.Strain),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureStrainPercent,
                                                             ARScalarIds.ARProcedureControlledStrainVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)StepControlledStrainType.StrainPercent),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureSteadyStateSensing),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedurePercentTolerance),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureToleranceOverTime),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureConsecutiveWithinTolerance)
                },
                RheologyScalarIds.ProcedureSteadyStateSensing,
                ScalarDisplayTestType.IsTrue),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureStrainRiseTime),
        };

        #endregion

        #region RheologyStepUIStep

        /// <summary>
        /// Is the termination block appended after every creep, repeated-creep and
        /// stress-relaxation step. It has the same four top-level entries as
        /// OscillationStepTermination but reads ARProcedureStepTerminationVariables and
        /// ARProcedureStepEquilibriumVariables. The latter is compared with
        /// AdvantageStepEquiliumVariables.None, which is 0.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] StepStepTermination = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTerminationComparisonEnabled),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureStepTerminationVariables),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationComparisonType,
                                                             ARScalarIds.ARProcedureStepTerminationVariables,
                                                             ScalarDisplayTestType.NotEqual,
                                                             (double)RheologyStepTerminationVariables.None),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationComparisonValue,
                                                             ARScalarIds.ARProcedureStepTerminationVariables,
                                                             ScalarDisplayTestType.NotEqual,
                                                             (double)RheologyStepTerminationVariables.None)
                },
                RheologyScalarIds.ProcedureTerminationComparisonEnabled,
                ScalarDisplayTestType.IsTrue),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTerminationEquilibriumEnabled),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureStepEquilibriumVariables),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationEquilibriumTolerance,
                                                             ARScalarIds.ARProcedureStepEquilibriumVariables,
                                                             ScalarDisplayTestType.NotEqual,
                                                             (double)AdvantageStepEquiliumVariables.None),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin,
                                                             ARScalarIds.ARProcedureStepEquilibriumVariables,
                                                             ScalarDisplayTestType.NotEqual,
                                                             (double)AdvantageStepEquiliumVariables.None),
                },
                RheologyScalarIds.ProcedureTerminationEquilibriumEnabled,
                ScalarDisplayTestType.IsTrue)
        };

        #endregion

        #region RheologyStepUIFlow

        /// <summary>
        /// Lists the peak-hold fields. One of shear rate, angular velocity, stress or torque is
        /// matched through ARProcedureFlowControlledVariable. The sampling section comes before the
        /// ARProcedureRateFastSampling entry that its IsFalse test reads. Inside it,
        /// ARProcedureSamplingRateType picks seconds per sample for FlowSamplingRateType.Time or
        /// sample points for Points. Motor mode carries a LessThan 2 test on the controlled
        /// variable, the same cut used by the paired sections in FlowRampStepDisplay and
        /// FlowSweepStepDisplay.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] FlowPeakHoldStepDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTotalTime),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureShearRate,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Rate),
                                                             
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureAngularVelocity,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Velocity),
                           
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureStress,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Stress),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTorque,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Torque),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureInheritRate),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureSecondsPerSample,
                                                             ARScalarIds.ARProcedureSamplingRateType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FlowSamplingRateType.Time),
    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureSamplePoints,
                                                             ARScalarIds.ARProcedureSamplingRateType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FlowSamplingRateType.Points)
                },
                ARScalarIds.ARProcedureRateFastSampling,
                ScalarDisplayTestType.IsFalse),
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureRateFastSampling),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureMotorMode, ARScalarIds.ARProcedureFlowControlledVariable, ScalarDisplayTestType.LessThan, 2),

            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureFlowEndOfStep)
        };

        /// <summary>
        /// Holds the flow ramp fields. The sampling fields show for ramp mode 0, and points per
        /// decade shows for ramp mode 1. ARProcedureOversampling is listed in two sections, one for
        /// a controlled variable below 2 and one for a controlled variable of 2 or more, so exactly
        /// one copy shows.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] FlowRampStepDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTotalTime),
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureRampMode),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureShearRate,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Rate),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEndShearRate,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Rate),
                                                             
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureAngularVelocity,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Velocity),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEndAngularVelocity,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Velocity),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureStress,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Stress),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEndStress,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Stress),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTorque,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Torque),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEndTorque,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Torque),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureInheritRate),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureInheritDuration),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureSecondsPerSample,
                                                                ARScalarIds.ARProcedureSamplingRateType,
                                                                ScalarDisplayTestType.Equal,
                                                                (double)FlowSamplingRateType.Time),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureSamplePoints,
                                                                ARScalarIds.ARProcedureSamplingRateType,
                                                                ScalarDisplayTestType.Equal,
                                                                (double)FlowSamplingRateType.Points)
                },
                ARScalarIds.ARProcedureRampMode,
                ScalarDisplayTestType.Equal,
                0),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedurePointsPerDecade)
                },
                ARScalarIds.ARProcedureRampMode,
                ScalarDisplayTestType.Equal,
                1),


            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureMotorMode),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureOversampling)
                },
                ARScalarIds.ARProcedureFlowControlledVariable,
                ScalarDisplayTestType.LessThan,
                2),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureOversampling)
                },
                ARScalarIds.ARProcedureFlowControlledVariable,
                ScalarDisplayTestType.GreaterThanOrEqual,
                2),

            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureFlowEndOfStep)
        };

        /// <summary>
        /// Lists the flow-sweep fields. The start/end pairs follow
        /// ARProcedureFlowControlledVariable as in the ramp. The log/linear choice is read from
        /// ProcedureAmplitudeRampType against FlowSweepType: points per decade for Log, and for
        /// Linear either increments under IncrementsAndOffset or ProcedureFrequencyNumberOfPoints
        /// under CountValue. Steady-state sensing splits into an IsFalse section holding
        /// delay-before-measure and an IsTrue section holding max point time, tolerance and the
        /// consecutive count. Measurement time, scale delay and its factor appear in both.
        /// ARProcedureIntegerRotationAveraging sits under both the below-2 and the 2-or-above test,
        /// so exactly one copy matches.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] FlowSweepStepDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureShearRate,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Rate),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEndShearRate,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Rate),
                                                             
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureAngularVelocity,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Velocity),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEndAngularVelocity,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Velocity),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureStress,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Stress),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEndStress,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Stress),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTorque,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Torque),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEndTorque,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Torque),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedurePointsPerDecade,
                                                             RheologyScalarIds.ProcedureAmplitudeRampType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FlowSweepType.Log),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarSectionDisplayDefinition(
                        new List<ScalarDisplayDefinition> 
                        {
                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureShearRateIncrement, 
                                                                     ARScalarIds.ARProcedureFlowControlledVariable,
                                                                     ScalarDisplayTestType.Equal,
                                                                     (double)ControlledFlowVariable.Rate),

                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureAngularVelocityIncrement,
                                                                     ARScalarIds.ARProcedureFlowControlledVariable,
                                                                     ScalarDisplayTestType.Equal,
                                                                     (double)ControlledFlowVariable.Velocity),

                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureStressIncrement,
                                                                     ARScalarIds.ARProcedureFlowControlledVariable,
                                                                     ScalarDisplayTestType.Equal,
                                                                     (double)ControlledFlowVariable.Stress),

                            new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTorqueIncrement,
                                                                     ARScalarIds.ARProcedureFlowControlledVariable,
                                                                     ScalarDisplayTestType.Equal,
                                                                     (double)ControlledFlowVariable.Torque)
                        },
                        RheologyScalarIds.ProcedureLinearPointCountType,
                        ScalarDisplayTestType.Equal,
                        (double)OscillationPointCountType.IncrementsAndOffset),

                    new ScalarValueDisplayDefinition( RheologyScalarIds.ProcedureFrequencyNumberOfPoints, 
                                                             RheologyScalarIds.ProcedureLinearPointCountType,
                                                             ScalarDisplayTestType.Equal, 
                                                             (double)OscillationPointCountType.CountValue)
                },
                RheologyScalarIds.ProcedureAmplitudeRampType,
                ScalarDisplayTestType.Equal,
                (double)FlowSweepType.Linear),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureSteadyStateSensing),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {    
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureDelayBeforeMeasure),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureMeasurementTime),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureScaleDelay),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTimeScalingFactor,
                                                             RheologyScalarIds.ProcedureScaleDelay,
                                                             ScalarDisplayTestType.IsTrue)
                },
                RheologyScalarIds.ProcedureSteadyStateSensing,
                ScalarDisplayTestType.IsFalse),
    
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureMaxPointTime),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureMeasurementTime),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedurePercentTolerance),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureConsecutiveWithinTolerance),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureScaleDelay),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTimeScalingFactor,
                                                             RheologyScalarIds.ProcedureScaleDelay,
                                                             ScalarDisplayTestType.IsTrue),
                },
                RheologyScalarIds.ProcedureSteadyStateSensing,
                ScalarDisplayTestType.IsTrue), 
            
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureMotorMode),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureIntegerRotationAveraging)
                },
                ARScalarIds.ARProcedureFlowControlledVariable,
                ScalarDisplayTestType.LessThan,
                2),

            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {        
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureIntegerRotationAveraging)
                },
                ARScalarIds.ARProcedureFlowControlledVariable,
                ScalarDisplayTestType.GreaterThanOrEqual,
                2)
        };

        /// <summary>
        /// Lists the flow temperature-ramp fields, starting with its own temperature, inherit,
        /// equilibration and wait entries, so GetDisplayDefinition uses it as the leading fragment
        /// instead of EnvironmentalDisplay. Unlike the oscillation temperature ramp,
        /// ProcedureTemperatureRampRate has no test and no total-time alternative. The sampling
        /// pair is tested directly on ARProcedureSamplingRateType, with no enclosing section. Motor
        /// mode uses the same LessThan 2 test as in FlowPeakHoldStepDisplay.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] FlowTemperatureRampStepDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTemperature),
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureInheritTemperature),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEquilibrationTime),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureWaitForTemperature),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTemperatureRampRate),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEndTemperature),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureEquilibrationTimeAtEnd),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureShearRate,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Rate),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureAngularVelocity,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Velocity),
                           
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureStress,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Stress),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTorque,
                                                             ARScalarIds.ARProcedureFlowControlledVariable,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)ControlledFlowVariable.Torque),
    
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureSecondsPerSample,
                                                             ARScalarIds.ARProcedureSamplingRateType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FlowSamplingRateType.Time),
    
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureSamplePoints,
                                                             ARScalarIds.ARProcedureSamplingRateType,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)FlowSamplingRateType.Points),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureMotorMode, ARScalarIds.ARProcedureFlowControlledVariable, ScalarDisplayTestType.LessThan, 2),
            
            new ScalarValueDisplayDefinition(                ARScalarIds.ArProcedureFlowEndOfStep)
        };

        /// <summary>
        /// Is the termination block shared by all four flow ramp types, reading
        /// ARProcedureFlowTerminationVariables and ARProcedureFlowEquilibriumVariables. The
        /// comparison pair fails its tests only when its selector equals
        /// RheologyStepTerminationVariables.None. The equilibrium pair fails only when its selector
        /// equals AdvantageFlowEquilibiumVariables.None, which is 0.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] FlowStepTermination = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTerminationComparisonEnabled),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureFlowTerminationVariables),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationComparisonType,
                                                            ARScalarIds.ARProcedureFlowTerminationVariables,
                                                            ScalarDisplayTestType.NotEqual,
                                                            (double)RheologyStepTerminationVariables.None),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationComparisonValue,
                                                            ARScalarIds.ARProcedureFlowTerminationVariables,
                                                            ScalarDisplayTestType.NotEqual,
                                                            (double)RheologyStepTerminationVariables.None)
                },
                RheologyScalarIds.ProcedureTerminationComparisonEnabled,
                ScalarDisplayTestType.IsTrue),
            
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTerminationEquilibriumEnabled),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition>
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureFlowEquilibriumVariables),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationEquilibriumTolerance,
                                                            ARScalarIds.ARProcedureFlowEquilibriumVariables,
                                                            ScalarDisplayTestType.NotEqual,
                                                            (double)AdvantageFlowEquilibiumVariables.None),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin,
                                                            ARScalarIds.ARProcedureFlowEquilibriumVariables,
                                                            ScalarDisplayTestType.NotEqual,
                                                             (double)AdvantageFlowEquilibiumVariables.None),
                },
                RheologyScalarIds.ProcedureTerminationEquilibriumEnabled,
                ScalarDisplayTestType.IsTrue)
        };

        #endregion

        #region RheologyStepUIAxial

        /// <summary>
        /// Holds the axial step fields. Total time or distance is chosen by
        /// ARProcedureDurationOrDistance. The fast-sampling detail fields are gated with IsTrue,
        /// so they show while fast sampling is on, as in the same block in
        /// CreepStepDisplay.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] AxialStepDisplay = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTotalTime,
                                                             ARScalarIds.ARProcedureDurationOrDistance,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)OtherSteps.AxisStepDurationOrDistance.Duration),
    
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureDistance,
                                                             ARScalarIds.ARProcedureDurationOrDistance,
                                                             ScalarDisplayTestType.Equal,
                                                             (double)OtherSteps.AxisStepDurationOrDistance.Distance),

            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureMotorDirection),
            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureGapSpeed),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureAngularVelocity),

            new ScalarValueDisplayDefinition(                ARScalarIds.ARProcedureFastSampling),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureInitialTimeBetweenSamples),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureAdjustSampleTime),
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureNumberOfPointsBeforeChange,
                                                            ARScalarIds.ARProcedureAdjustSampleTime,
                                                            ScalarDisplayTestType.IsTrue)
                },
                ARScalarIds.ARProcedureFastSampling,
                ScalarDisplayTestType.IsTrue)
        };

        /// <summary>
        /// Is the axial termination block, the fourth copy of the comparison-then-equilibrium
        /// shape, keyed on ARProcedureAxialTerminationVariables and
        /// ARProcedureAxialEquilibriumVariables. It is appended last in the Axial case, so its four
        /// entries are the final four of that 14-entry list.
        /// </summary>
        private static readonly ScalarDisplayDefinition[] AxialStepTermination = {
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTerminationComparisonEnabled),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureAxialTerminationVariables),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationComparisonType,
                                                             ARScalarIds.ARProcedureAxialTerminationVariables,
                                                             ScalarDisplayTestType.NotEqual,
                                                             (double)RheologyStepTerminationVariables.None),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationComparisonValue,
                                                             ARScalarIds.ARProcedureAxialTerminationVariables,
                                                             ScalarDisplayTestType.NotEqual,
                                                             (double)RheologyStepTerminationVariables.None)
                },
                RheologyScalarIds.ProcedureTerminationComparisonEnabled,
                ScalarDisplayTestType.IsTrue),
            new ScalarValueDisplayDefinition(                RheologyScalarIds.ProcedureTerminationEquilibriumEnabled),
            new ScalarSectionDisplayDefinition(
                new List<ScalarDisplayDefinition> 
                {
                    new ScalarValueDisplayDefinition(        ARScalarIds.ARProcedureAxialEquilibriumVariables),
                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationEquilibriumTolerance,
                                                            ARScalarIds.ARProcedureAxialEquilibriumVariables,
                                                            ScalarDisplayTestType.NotEqual,
                                                            (double)AdvantageAxialEquiliumVariables.None),

                    new ScalarValueDisplayDefinition(        RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin,
                                                            ARScalarIds.ARProcedureAxialEquilibriumVariables,
                                                            ScalarDisplayTestType.NotEqual,
                                                            (double)AdvantageAxialEquiliumVariables.None),
                },
                RheologyScalarIds.ProcedureTerminationEquilibriumEnabled,
                ScalarDisplayTestType.IsTrue)
        };

        #endregion

        /// <summary>
        /// Returns a new list for the given procedure and ramp type. It returns null when
        /// procedureType matches no case, or when rampType, after the cast, matches no member
        /// handled under that procedure. Casting an int to an enum type never throws, so an
        /// out-of-range number simply falls through the inner switch. The list holds references to
        /// the shared definition objects, not copies. Adding or removing list items is harmless,
        /// but changing an item's properties would show up in every later call.
        /// </summary>
        public static IEnumerable<ScalarDisplayDefinition> GetDisplayDefinition(ProcedureType procedureType, int rampType)
        {
            // Stays null unless a case below assigns it. No switch here has a default branch, so
            // null is what unhandled combinations return.
            List<ScalarDisplayDefinition> scalarDisplayDefintion = null;
            // The outer switch picks the procedure family, and each family casts rampType to its
            // own enum, so the same integer names different steps in different families.
            switch(procedureType)
            {
                // Only Sample among the conditioning cases starts with an environmental fragment,
                // and it uses the conditioning variant.
                case ProcedureType.Conditioning:
                {
                    // Three conditioning control types are handled; any other value leaves the
                    // result null.
                    switch((ConditioningCntrlType)rampType)
                    {
                        // Sample gives 9 top-level entries: the three conditioning environmental
                        // entries followed by the six of SampleStepDisplay.
                        case ConditioningCntrlType.Sample:
                        {
                            // EnvironmentalDisplayConditioning lists ProcedureInheritTemperature
                            // where EnvironmentalDisplay lists ProcedureEquilibrationTime. The
                            // equilibration entry this case offers is ARProcedureEquilibrationTime
                            // inside SampleStepDisplay.
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EnvironmentalDisplayConditioning);
                            // Appended after the environment entries, so the temperature fields
                            // head the list, followed by normal force, preshear and equilibration.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.SampleStepDisplay);
                            // Leaves the inner switch; the break after it then leaves the
                            // Conditioning case.
                            break;
                        }
                        // End-of-test uses its array alone. Prepending EnvironmentalDisplay would
                        // put an unconditioned ProcedureTemperature next to the conditioned one in
                        // EndOfTestStepDisplay.
                        case ConditioningCntrlType.EndOfTest:
                        {
                            // Copied into a new list even though nothing is appended, so the
                            // caller never receives the static array itself, whose slots it could
                            // otherwise overwrite.
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EndOfTestStepDisplay);
                            break;
                        }
                        // Options gives 15 top-level entries, all from
                        // ConditioningOptionsStepDisplay, with no temperature fields.
                        case ConditioningCntrlType.Options:
                        {
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.ConditioningOptionsStepDisplay);
                            break;
                        }
                    }
                    // Reached for every conditioning value, matched or not, and leaves the result
                    // null when the control type was unmatched.
                    break;
                }
                // All six oscillation cases end with the same four appended fragments: advanced
                // strain, advanced stress, times and termination. Together they add 10 top-level
                // entries to whatever leads the list.
                case ProcedureType.Oscillation:
                {
                    // Six oscillation ramp types are handled; any other cast value leaves the list
                    // null.
                    switch((OscillationRampType)rampType)
                    {
                        // Amplitude gives 3 environmental + 4 amplitude + 10 shared = 17 top-level
                        // entries.
                        case OscillationRampType.Amplitude:
                        {
                            // EnvironmentalDisplay leads for amplitude, frequency, time and
                            // manual. The two temperature cases replace it with arrays carrying
                            // their own temperature entries.
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EnvironmentalDisplay);
                            // The amplitude entries come before the advanced blocks, so the
                            // start/end amplitude fields precede the controlled-strain and
                            // controlled-stress options in list order.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAmplitudeStepDisplay);
                            // The strain block's single top-level section counts as one list entry
                            // however many fields it nests, which is why it adds 1 to the totals.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAdvancedStrain);
                            // Appended right after the strain block. Dropping either block of this
                            // pair from a case would leave a range of controlled-variable values
                            // with no advanced options.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAdvancedStress);
                            // The four duration entries follow the advanced options in every
                            // oscillation ramp type, manual included.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationTimes);
                            // Termination comes last in every oscillation case, so its four
                            // entries are always the tail of the list.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationStepTermination);
                            break;
                        }
                        // Frequency gives 3 + 8 + 10 = 21 top-level entries.
                        case OscillationRampType.Frequency:
                        {
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EnvironmentalDisplay);
                            // Its amplitude entries read
                            // ARProcedureOscillationControlledVariableWithStrainRate, while the
                            // advanced blocks appended next read
                            // ARProcedureOscillationControlledVariable. These are two separate
                            // scalars, tested independently.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationFrequencyStepDisplay);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAdvancedStrain);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAdvancedStress);
                            // OscillationTimes matches one conditioning entry and one sampling
                            // entry when each of its selectors holds Time or Cycles.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationTimes);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationStepTermination);
                            break;
                        }
                        // Time gives 3 + 12 + 10 = 25 top-level entries. The time array
                        // contributes total time, two sampling entries, five amplitude entries,
                        // the frequency selector and three frequency sections.
                        case OscillationRampType.Time:
                        {
                            // Time keeps EnvironmentalDisplay because OscillationTimeStepDisplay
                            // has no temperature entries of its own.
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EnvironmentalDisplay);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationTimeStepDisplay);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAdvancedStrain);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAdvancedStress);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationTimes);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationStepTermination);
                            break;
                        }
                        // Temperature ramp gives 20 entries from its own array plus 10 shared, 30
                        // in all, the longest oscillation list.
                        case OscillationRampType.TemperatureRamp:
                        {
                            // No EnvironmentalDisplay here, because the ramp array already lists
                            // ProcedureTemperature, ProcedureEquilibrationTime and
                            // ProcedureWaitForTemperature. It also uses
                            // ARProcedureInheritTemperature, not the RheologyScalarIds inherit
                            // scalar found in EnvironmentalDisplayConditioning.
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.OscillationTemperatureRampStepDisplay);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAdvancedStrain);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAdvancedStress);
                            // The ramp array has its own seconds-per-sample and sample-points pair
                            // keyed on ARProcedureOscillationSamplingRateType. OscillationTimes,
                            // appended here, adds the separate conditioning and sampling durations
                            // keyed on other selectors.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationTimes);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationStepTermination);
                            break;
                        }
                        // Temperature sweep gives 17 entries from its own array plus 10 shared, 27
                        // in all.
                        case OscillationRampType.TemperatureSweep:
                        {
                            // Leads with the sweep array, as the ramp case leads with its own
                            // array. The sweep array lacks ProcedureEquilibrationTimeAtEnd, so of
                            // the two temperature cases only the ramp lists an end equilibration.
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.OscillationTemperatureSweepStepDisplay);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAdvancedStrain);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAdvancedStress);
                            // The sweep array has no sampling-rate pair, so OscillationTimes is
                            // the only sampling-related fragment in this list.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationTimes);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationStepTermination);
                            break;
                        }
                        // Manual gives 3 + 1 + 10 = 14 top-level entries, the shortest oscillation
                        // list.
                        case OscillationRampType.Manual:
                        {
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EnvironmentalDisplay);
                            // The single selector entry comes before the advanced blocks whose
                            // outer tests read it.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationManualStepDisplay);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAdvancedStrain);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationAdvancedStress);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationTimes);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.OscillationStepTermination);
                            break;
                        }
                    }
                    break;
                }
                // Every flow case appends FlowStepTermination last; the four ramp types differ
                // only in the leading fragment and the step fields.
                case ProcedureType.Flow:
                {
                    // Four flow ramp types are handled; other values leave the result null.
                    switch((FlowRampType) rampType)
                    {
                        // Peak hold gives 3 + 10 + 4 = 17 top-level entries.
                        case FlowRampType.PeakHold:
                        {
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EnvironmentalDisplay);
                            // The peak-hold fields include ARProcedureRateFastSampling and a
                            // sampling section with an IsFalse test on it, so the sampling choice
                            // applies only when fast sampling is off.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.FlowPeakHoldStepDisplay);
                            // The flow termination selectors are separate scalars from those read
                            // by the oscillation, step and axial termination blocks.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.FlowStepTermination);
                            break;
                        }
                        // Ramp gives 3 + 17 + 4 = 24 top-level entries.
                        case FlowRampType.Ramp:
                        {
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EnvironmentalDisplay);
                            // The ramp array is the only flow fragment that has both
                            // ProcedureInheritRate and ProcedureInheritDuration; peak hold has
                            // only the first.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.FlowRampStepDisplay);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.FlowStepTermination);
                            break;
                        }
                        // Sweep gives 3 + 15 + 4 = 22 top-level entries.
                        case FlowRampType.Sweep:
                        {
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EnvironmentalDisplay);
                            // Like the flow temperature ramp array, the sweep array has no
                            // ProcedureTotalTime entry.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.FlowSweepStepDisplay);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.FlowStepTermination);
                            break;
                        }
                        // Temperature ramp gives 15 + 4 = 19 top-level entries. There is no
                        // EnvironmentalDisplay, because the ramp array lists its own temperature,
                        // equilibration and wait entries.
                        case FlowRampType.TemperatureRamp:
                        {
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.FlowTemperatureRampStepDisplay);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.FlowStepTermination);
                            break;
                        }
                    }
                    
                    break;
                }
                // Every step case prepends EnvironmentalDisplay and appends StepStepTermination,
                // so each list starts with the same three entries and ends with the same four.
                case ProcedureType.Step:
                {
                    switch((StepRampType)rampType)
                    {
                        // Creep gives 3 + 8 + 4 = 15 top-level entries.
                        case StepRampType.Creep:
                        {
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EnvironmentalDisplay);
                            // Creep adds ARProcedureCreepBraking and the fast-sampling block that
                            // AxialStepDisplay also carries.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.CreepStepDisplay);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.StepStepTermination);
                            break;
                        }
                        // Repeated creep gives 3 + 8 + 4 = 15 top-level entries, the same count as
                        // creep though the entries differ.
                        case StepRampType.RepeatedCreep:
                        {
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EnvironmentalDisplay);
                            // Repeated creep lists ARProcedureZeroDisplacementAtStart as its last
                            // entry, with no test, directly before the termination block.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.RepeatedCreepStepDisplay);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.StepStepTermination);
                            break;
                        }

                        // Stress relaxation gives 3 + 7 + 4 = 14 top-level entries.
                        case StepRampType.StressRelaxation:
                        {
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EnvironmentalDisplay);
                            // Stress relaxation shares the steady-state tolerance section with
                            // creep but has no fast-sampling block.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.StressRelaxationStepDisplay);
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.StepStepTermination);
                            break;
                        }
                    }
                    break;
                }
                // Only the axial ramp type is handled under Other; any other value leaves the
                // result null.
                case ProcedureType.Other:
                {
                    switch((OtherRampType)rampType)
                    {
                        // Axial gives 3 + 7 + 4 = 14 top-level entries.
                        case OtherRampType.Axial:
                        {
                            // Axial keeps EnvironmentalDisplay, so its temperature entries come
                            // before the duration-or-distance choice.
                            scalarDisplayDefintion = new List<ScalarDisplayDefinition>(AdvantageStepDisplay.EnvironmentalDisplay);
                            // The axial array chooses total time or distance through
                            // ARProcedureDurationOrDistance, then lists direction, gap speed and
                            // angular velocity with no tests.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.AxialStepDisplay);
                            // Axial termination reads its own axial selectors, so equilibrium
                            // settings chosen for a flow or oscillation step live in separate
                            // scalars.
                            scalarDisplayDefintion.AddRange(AdvantageStepDisplay.AxialStepTermination);
                            break;
                        }
                    }
                    break;
                }
            }
            // Returns the built list, or the initial null for unhandled combinations, so a caller
            // iterating the result must check for null first.
            return scalarDisplayDefintion;
        }
    }
}
