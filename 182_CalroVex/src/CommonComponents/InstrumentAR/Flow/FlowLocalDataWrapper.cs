/*
 * Holds one locally produced flow point as a flat array of doubles, filled through SetValue by
 * variable Guid and read back through the typed properties or GetValue by position. The
 * constructor sizes the array from the step's extended data configuration plus the four diagnostic
 * temperature flags. It records the count for the step's plain data configuration separately as
 * the standard-value count. Positions 0 to 10 are fixed by VariableIdToIndex and match the typed
 * properties. Any other variable is placed by searching the run trail's additional-variable list.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// Local Points have their own set of data and not all variables are 
    /// populated.  This handles differences between local and global data.  
    /// </summary>
    internal class FlowLocalDataWrapper : FlowDataWrapper
    {
        /// <summary>
        /// The typed getters assume the computed array length covers at least the eleven fixed
        /// positions 0 to 10; a shorter array makes them throw IndexOutOfRangeException.
        /// </summary>
        public FlowLocalDataWrapper(ProcedureStep step)
        {
            Step = step;

            // Local data does not contain diagnostic data.
            // So force on to be saved of course with the extended data.
            DataConfigureSettings local = DataConfigureSettings.GTUppHeatSinkTemperature |
                                          DataConfigureSettings.GTLppHeatSinkTemperature |
                                          DataConfigureSettings.GTCirculatorSetTemperature |
                                          DataConfigureSettings.GTCirculatorTemperature;

            // number of local standard values is the local data configuration count
            LocalStandardValuesCount = ProcedureStep.CountConfigurationValues(Step.DataConfiguration);

            // The total number of values we need to support is the data plus the local
            _values = new double[ProcedureStep.CountConfigurationValues(Step.ExtendedDataConfiguration | local)];
        }

        public override double Time
        {
            get { return _values[0]; }
        }

        public override double Temperature
        {
            get { return _values[1]; }
        }

        public override double Torque
        {
            get { return _values[2]; }
        }

        public override double Velocity
        {
            get { return _values[3]; }
        }

        public override double Displacement
        {
            // Displacement lives at position 5 and NormalForce at 4, the same positions
            // VariableIdToIndex assigns, so any change must be made in both places.
            get { return _values[5]; }
        }

        public override double NormalForce
        {
            get { return _values[4]; }
        }

        public override double Gap
        {
            get { return _values[6]; }
        }

        public override double UppHeatSinkTemperature
        {
            get
            {
                return _values[7];
            }
        }

        public override double LppHeatSinkTemperature
        {
            get
            {
                return _values[8];
            }
        }

        public override double CirculatorSetTemperature
        {
            get
            {
                return _values[9];
            }
        }

        public override double CirculatorTemperature
        {
            get
            {
                return _values[10];
            }
        }

        public override bool ContainsData
        {
            // Reports data even before any SetValue call, when every slot still holds 0.
            get { return true; }
        }


        public override int StandardValuesCount
        {
            // NOTE this doesn't have to be the same thing as count now
            get { return LocalStandardValuesCount; }
        }

        public override int Count
        {
            // Counts the whole array, including the four diagnostic temperatures and any extended
            // values, so it can be larger than StandardValuesCount.
            get { return _values.Length; }
        }

        public override DataConfigureSettings DataFlags
        {
            // The standard point values followed by the four local temperatures, as laid out in _values.
            get { return DataConfigureSettings.PtAll |
                         DataConfigureSettings.GTUppHeatSinkTemperature |
                         DataConfigureSettings.GTLppHeatSinkTemperature |
                         DataConfigureSettings.GTCirculatorSetTemperature |
                         DataConfigureSettings.GTCirculatorTemperature; }
        }

        public override double GetValue(int index)
        {
            // No range check beyond the array's own: an index below 0 or at or past Count throws
            // IndexOutOfRangeException.
            return _values[index];
        }

        /// <summary>
        /// A fixed variable is written straight to its slot. Any other Guid is looked up among the
        /// run trail's additional variables, and the first match whose computed position falls
        /// inside the array receives the value. An unknown Guid, or a match with no valid position,
        /// is ignored without error.
        /// </summary>
        public void SetValue(double value, Guid variableId)
        {
            int index = VariableIdToIndex(variableId);

            // check for standard values
            if (index >= 0)
            {
                _values[index] = value;
            }
            else // now look for additional values.  
            {
                // This list is fetched again on every call for a non-fixed variable.
                List<DataConfigurationToVariable> list = Step.RunTrail.GetAdditionalDataConfigurationVariables
                    (Step.ExtendedDataConfiguration, Step);
                foreach (DataConfigurationToVariable d in list)
                {
                    if (variableId == d.VariableId)
                    {
                        index = ProcedureStep.CountConfigurationValues(Step.ExtendedDataConfiguration, d.ConfigureSetting);
                        // A position outside the array is skipped, and the search moves on to
                        // later entries with the same Guid.
                        if (index >= 0 && index < _values.Length)
                        {
                            _values[index] = value;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the eleven fixed variables to their array positions and returns -1 for every other
        /// Guid, which SetValue takes as the signal to search the additional variables. Time is
        /// keyed by ZoneTimeSeconds.
        /// </summary>
        private static int VariableIdToIndex(System.Guid variableId)
        {
            int index = -1;
            if (variableId == VariableConstants.ZoneTimeSeconds)
            {
                index = 0;
            }
            else if (variableId == VariableConstants.Temperature)
            {
                index = 1;
            }
            else if (variableId == VariableConstants.Torque)
            {
                index = 2;
            }
            else if (variableId == VariableConstants.Velocity)
            {
                index = 3;
            }
            else if (variableId == VariableConstants.Displacement)
            {
                index = 5;
            }
            else if (variableId == VariableConstants.NormalForce)
            {
                index = 4;
            }
            else if (variableId == VariableConstants.Gap)
            {
                index = 6;
            }
            else if (variableId == ARVariableConstants.UppHeatSinkTemperature)
            {
                index = 7;
            }
            else if (variableId == ARVariableConstants.LppHeatSinkTemperature)
            {
                index = 8;
            }
            else if (variableId == ARVariableConstants.CirculatorSetTemperature)
            {
                index = 9;
            }
            else if (variableId == ARVariableConstants.CirculatorTemperature)
            {
                index = 10;
            }
            return index;
        }

        protected ProcedureStep Step { get; private set; }

        /// <summary>
        /// Set only in the constructor, from the step's plain DataConfiguration rather than the
        /// extended one.
        /// </summary>
        protected int LocalStandardValuesCount { get; private set; }

        /// <summary>
        /// Sized once in the constructor and never resized, so Count stays fixed for the object's
        /// lifetime.
        /// </summary>
        private readonly double[] _values;
    }
}
