#region File Notes/ChangeList
//
// File description:
// Generated type class file for type StepScalarHandler
//
#endregion
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    // Derived handlers will be used by the step. 
    internal class StepScalarHandler
    {
        /// <summary>
        /// Stores the scalar handler that every dispatch and forwarding method in this class calls
        /// into, after checking it with CheckParameter.ForNull.
        /// </summary>
        public StepScalarHandler(ArProcedureScalarHandler handler)
        {
            CheckParameter.ForNull(handler, null);
            Handler = handler;
        }

        /// <summary>
        /// Leaves Handler unset. A derived class built this way must override every method that
        /// reaches Handler before calling it.
        /// </summary>
        protected StepScalarHandler() { }

        /// <summary>
        /// Assigned only by the public constructor. Each forwarding method and dispatch lookup
        /// reads it.
        /// </summary>
        protected ArProcedureScalarHandler Handler { get; private set; }

        /// <summary>
        /// Empty hook in the base class. A derived handler overrides it to react to a geometry
        /// change.
        /// </summary>
        public virtual void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
        }

        /// <summary>
        /// Empty hook in the base class, overridden where accessory device changes affect step
        /// scalars.
        /// </summary>
        public virtual void AccessoriesDeviceChanged(ScalarBucket scalarBucket)
        {
        }

        /// <summary>
        /// Empty hook in the base class, overridden where a step has defaults to restore.
        /// </summary>
        public virtual void ResetProcedureDefaults(ScalarBucket scalarBucket)
        {
        }

        /// <summary>
        /// Seeds repeat-related scalars on creation. Each step-repeat triple whose first scalar is
        /// in the bucket is passed to StepTerminationScalarChanged as though that scalar had
        /// changed, with the third ID replaced by Guid.Empty. Triples whose first scalar is missing
        /// are skipped.
        /// </summary>
        public virtual void ProcedureCreated(ScalarBucket scalarBucket)
        {
            foreach (var triple in Handler.StepRepeatScalars)
            {
                bool initializeScalar = scalarBucket.Contains(triple.Guid1);
                if (initializeScalar)
                {
                    GuidTriple procedureDefault = new GuidTriple(triple.Guid1, triple.Guid2, Guid.Empty);
                    ArProcedureScalarHandler.StepTerminationScalarChanged(triple.Guid1, procedureDefault, scalarBucket);
                }
            }
        }

        /// <summary>
        /// Routes one changed scalar to the first category whose definition claims it, then
        /// returns. The order of the lookups therefore decides the handler for an ID listed in more
        /// than one definition. Single-value kinds drop scalarIndex, and list kinds pass it on. An
        /// ID matching nothing does nothing.
        /// </summary>
        public virtual void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            // Filled by each lookup and passed to the virtual handlers. The base implementations
            // ignore it.
            int indexInDefinition;
            // Process Displacement
            GuidTriple definition = Handler.GetDisplacementDefinition(scalarId, out indexInDefinition);
            if (definition != null)
            {
                ProcedureDisplacementValueChanged(scalarId, definition, indexInDefinition, scalarBucket);
                return;
            }

            // Process DisplacementList
            definition = Handler.GetDisplacementListDefinition(scalarId, out indexInDefinition);
            if (definition != null)
            {
                ProcedureDisplacementValueChanged(scalarId, definition, indexInDefinition, scalarBucket, scalarIndex);
                return;
            }

            // Process AxialDisplacement
            definition = Handler.GetAxialDisplacementDefinition(scalarId, out indexInDefinition);
            if (definition != null)
            {
                ProcedureAxialDisplacementValueChanged(scalarId, definition, indexInDefinition, scalarBucket);
                return;
            }

            // Process AxialDisplacementList
            definition = Handler.GetAxialDisplacementListDefinition(scalarId, out indexInDefinition);
            if (definition != null)
            {
                ProcedureAxialDisplacementValueChanged(scalarId, definition, indexInDefinition, scalarBucket, scalarIndex);
                return;
            }

            // Process Torque
            GuidPair tripleDefinition = Handler.GetTorqueDefinition(scalarId, out indexInDefinition);
            if (tripleDefinition != null)
            {
                ProcedureTorqueValueChanged(scalarId, tripleDefinition, indexInDefinition, scalarBucket);
                return;
            }

            // Process Torque List
            tripleDefinition = Handler.GetTorqueListDefinition(scalarId, out indexInDefinition);
            if (tripleDefinition != null)
            {
                ProcedureTorqueValueChanged(scalarId, tripleDefinition, indexInDefinition, scalarBucket, scalarIndex);
                return;
            }

            // Process Frequency
            tripleDefinition = Handler.GetFrequencyDefinition(scalarId, out indexInDefinition);
            if (tripleDefinition != null)
            {
                ProcedureFrequencyValueChanged(scalarId, tripleDefinition, indexInDefinition, scalarBucket);
                return;
            }

            // Process Frequency List
            tripleDefinition = Handler.GetFrequencyListDefinition(scalarId, out indexInDefinition);
            if (tripleDefinition != null)
            {
                ProcedureFrequencyValueChanged(scalarId, tripleDefinition, indexInDefinition, scalarBucket, scalarIndex);
                return;
            }

            // Process Velocity
            tripleDefinition = Handler.GetVelocityDefinition(scalarId, out indexInDefinition);
            if (tripleDefinition != null)
            {
                ProcedureVelocityValueChanged(scalarId, tripleDefinition, indexInDefinition, scalarBucket);
                return;
            }

            // Process NormalForce
            tripleDefinition = Handler.GetNormalForceDefinition(scalarId, out indexInDefinition);
            if (tripleDefinition != null)
            {
                ProcedureNormalForceValueChanged(scalarId, tripleDefinition, indexInDefinition, scalarBucket);
                return;
            }

            // Process Force
            tripleDefinition = Handler.GetForceDefinition(scalarId, out indexInDefinition);
            if (tripleDefinition != null)
            {
                ProcedureForceValueChanged(scalarId, tripleDefinition, indexInDefinition, scalarBucket);
                return;
            }

            // The temperature-ramp handler receives the whole bucket rather than the ID, and no
            // definition lookup is needed.
            if (Handler.IsTemperatureRampScalar(scalarId))
            {
                Handler.TemperatureRampScalarChanged(scalarBucket);
                return;
            }

            // Process Step TerminationScalars
            GuidTriple tripleTermination = Handler.GetStepTerminatonDefinition(scalarId, out indexInDefinition);
            // No return follows, so the repeat lookup below also runs. An ID found in both
            // definitions reaches StepTerminationScalarChanged twice.
            if (tripleTermination != null)
            {
                ArProcedureScalarHandler.StepTerminationScalarChanged(scalarId, tripleTermination, scalarBucket);
            }


            // Process Step RepeatScalars
            tripleTermination = Handler.GetStepRepeatDefinition(scalarId, out indexInDefinition);
            if (tripleTermination != null)
            {
                ArProcedureScalarHandler.StepTerminationScalarChanged(scalarId, tripleTermination, scalarBucket);
            }
        }
        /// <summary>
        /// Handles a whole list being replaced, so no element index is passed. Only the
        /// displacement, axial displacement, torque and frequency lists are recognised, and other
        /// IDs are ignored.
        /// </summary>
        public virtual void ProcedureScalarListChanged(ScalarBucket scalarBucket, Guid scalarId)
        {
            int indexInDefinition;
            // Process DisplacementList
            GuidTriple definition = Handler.GetDisplacementListDefinition(scalarId, out indexInDefinition);
            if (definition != null)
            {
                ProcedureDisplacementListChanged(scalarId, definition, indexInDefinition, scalarBucket);
                return;
            }

            // Process AxialDisplacementList
            definition = Handler.GetAxialDisplacementListDefinition(scalarId, out indexInDefinition);
            if (definition != null)
            {
                ProcedureAxialDisplacementListChanged(scalarId, definition, indexInDefinition, scalarBucket);
                return;
            }

            // Process Torque List
            GuidPair tripleDefinition = Handler.GetTorqueListDefinition(scalarId, out indexInDefinition);
            if (tripleDefinition != null)
            {
                ProcedureTorqueListChanged(scalarId, tripleDefinition, indexInDefinition, scalarBucket);
                return;
            }

            // Process Frequency List
            tripleDefinition = Handler.GetFrequencyListDefinition(scalarId, out indexInDefinition);
            if (tripleDefinition != null)
            {
                ProcedureFrequencyListChanged(scalarId, tripleDefinition, indexInDefinition, scalarBucket);
                return;
            }
        }

        /// <summary>
        /// The base versions of these protected hooks forward straight to the matching Handler
        /// method without indexInDefinition. A derived step overrides one to add its own handling
        /// before or instead of the forward.
        /// </summary>
        protected virtual void ProcedureDisplacementValueChanged(Guid scalarId, GuidTriple definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            Handler.DisplacementValueChanged(scalarId, definition, scalarBucket);
        }
        /// <summary>
        /// List-element variant that passes scalarIndex so the handler knows which list entry
        /// changed.
        /// </summary>
        protected virtual void ProcedureDisplacementValueChanged(Guid scalarId, GuidTriple definition, int indexInDefinition, ScalarBucket scalarBucket, int scalarIndex)
        {
            Handler.DisplacementValueChanged(scalarId, definition, scalarBucket, scalarIndex);
        }
        protected virtual void ProcedureDisplacementListChanged(Guid scalarId, GuidTriple definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            Handler.DisplacementListChanged(scalarId, definition, scalarBucket);
        }
        protected virtual void ProcedureAxialDisplacementValueChanged(Guid scalarId, GuidTriple definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            Handler.AxialDisplacementValueChanged(scalarId, definition, scalarBucket);
        }
        protected virtual void ProcedureAxialDisplacementValueChanged(Guid scalarId, GuidTriple definition, int indexInDefinition, ScalarBucket scalarBucket, int scalarIndex)
        {
            Handler.AxialDisplacementValueChanged(scalarId, definition, scalarBucket, scalarIndex);
        }
        protected virtual void ProcedureAxialDisplacementListChanged(Guid scalarId, GuidTriple definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            Handler.AxialDisplacementListChanged(scalarId, definition, scalarBucket);
        }
        protected virtual void ProcedureTorqueValueChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            Handler.TorqueValueChanged(scalarId, definition, scalarBucket);
        }
        protected virtual void ProcedureTorqueValueChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket, int scalarIndex)
        {
            Handler.TorqueValueChanged(scalarId, definition, scalarBucket, scalarIndex);
        }
        protected virtual void ProcedureTorqueListChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            Handler.TorqueListChanged(scalarId, definition, scalarBucket);
        }
        protected virtual void ProcedureFrequencyValueChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            Handler.FrequencyValueChanged(scalarId, definition, scalarBucket);
        }
        protected virtual void ProcedureFrequencyValueChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket, int scalarIndex)
        {
            Handler.FrequencyValueChanged(scalarId, definition, scalarBucket, scalarIndex);
        }
        protected virtual void ProcedureFrequencyListChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            Handler.FrequencyListChanged(scalarId, definition, scalarBucket);
        }
        protected virtual void ProcedureVelocityValueChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            Handler.VelocityValueChanged(scalarId, definition, scalarBucket);
        }
        protected virtual void ProcedureNormalForceValueChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            Handler.NormalForceValueChanged(scalarId, definition, scalarBucket);
        }
        protected virtual void ProcedureForceValueChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            Handler.ForceValueChanged(scalarId, definition, scalarBucket);
        }
        /// <summary>
        /// Forwards oscillation time changes to Handler, following the same pattern as the other
        /// hooks.
        /// </summary>
        protected virtual void ProcedureOscillationTimeValueChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            Handler.OscillationTimeValueChanged(scalarId, definition, scalarBucket);
        }

        /// <summary>
        /// Enforces a minimum magnitude that keeps the sign of a paired scalar. If the absolute
        /// minimum is at or below minValue, it is replaced by defaultValue, negated when the max
        /// scalar is negative. For example, min 0.0001, max -5, minValue 0.001 and default 0.01
        /// give -0.01. A max of 0 gives +0.01.
        /// </summary>
        protected static void SetMinimumIfLessThan(ScalarBucket scalarBucket, Guid minValueScalarId, Guid maxValueScalarId, double minValue, double defaultValue)
        {
            if (DoubleRange.ValueLessThanOrEqual(Math.Abs(scalarBucket[minValueScalarId].GetDouble()), minValue))
            {
                if (scalarBucket[maxValueScalarId].GetDouble() < 0)
                {
                    scalarBucket[minValueScalarId].SetValue(-defaultValue);
                }
                else
                {
                    scalarBucket[minValueScalarId].SetValue(defaultValue);
                }
            }
        }
        /// <summary>
        /// Single-scalar variant that compares the signed value. Any negative value, such as -3
        /// against minValue 0.001, is therefore also replaced by defaultValue.
        /// </summary>
        protected static void SetMinimumIfLessThan(ScalarBucket scalarBucket, Guid minValueScalarId, double minValue, double defaultValue)
        {
            if (DoubleRange.ValueLessThanOrEqual(scalarBucket[minValueScalarId].GetDouble(), minValue))
            {
                scalarBucket[minValueScalarId].SetValue(defaultValue);
            }
        }
        /// <summary>
        /// Picks the ID at the enum's position in the pair and forwards it only when the bucket
        /// holds that scalar, so absent scalars never reach the handler. The enum value must be a
        /// valid position in the pair.
        /// </summary>
        protected void TorqueValueChanged(TorqueIndex scalarIndex, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            Guid scalarId = relatedScalars[(int)scalarIndex];
            if (scalarBucket.Contains(scalarId))
            {
                Handler.TorqueValueChanged(scalarId, relatedScalars, scalarBucket);
            }
        }
        /// <summary>
        /// Same guarded forward as TorqueValueChanged, sent to the handler's torque list method.
        /// </summary>
        protected void TorqueListValueChanged(TorqueIndex scalarIndex, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            Guid scalarId = relatedScalars[(int)scalarIndex];
            if (scalarBucket.Contains(scalarId))
            {
                Handler.TorqueListValueChanged(scalarId, relatedScalars, scalarBucket);
            }
        }
        /// <summary>
        /// Guarded forward for velocity, using the pair position given by the VelocityIndex.
        /// </summary>
        protected void VelocityValueChanged(VelocityIndex scalarIndex, GuidPair relatedScalars, ScalarBucket scalarBucket)
        {
            Guid scalarId = relatedScalars[(int)scalarIndex];
            if (scalarBucket.Contains(scalarId))
            {
                Handler.VelocityValueChanged(scalarId, relatedScalars, scalarBucket);
            }
        }
        /// <summary>
        /// Guarded forward for displacement. The ID is taken from the triple at the
        /// DisplacementIndex position.
        /// </summary>
        protected void DisplacementValueChanged(DisplacementIndex scalarIndex, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            Guid scalarId = relatedScalars[(int)scalarIndex];
            if (scalarBucket.Contains(scalarId))
            {
                Handler.DisplacementValueChanged(scalarId, relatedScalars, scalarBucket);
            }
        }
        /// <summary>
        /// Same as DisplacementValueChanged, but the ID goes to the handler's displacement list
        /// method.
        /// </summary>
        protected void DisplacementListValueChanged(DisplacementIndex scalarIndex, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            Guid scalarId = relatedScalars[(int)scalarIndex];
            if (scalarBucket.Contains(scalarId))
            {
                Handler.DisplacementListValueChanged(scalarId, relatedScalars, scalarBucket);
            }
        }
        /// <summary>
        /// Axial displacement variant. It also uses DisplacementIndex to choose from the triple.
        /// </summary>
        protected void AxialDisplacementValueChanged(DisplacementIndex scalarIndex, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            Guid scalarId = relatedScalars[(int)scalarIndex];
            if (scalarBucket.Contains(scalarId))
            {
                Handler.AxialDisplacementValueChanged(scalarId, relatedScalars, scalarBucket);
            }
        }
        /// <summary>
        /// Axial displacement list variant with the same Contains guard before forwarding.
        /// </summary>
        protected void AxialDisplacementListValueChanged(DisplacementIndex scalarIndex, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            Guid scalarId = relatedScalars[(int)scalarIndex];
            if (scalarBucket.Contains(scalarId))
            {
                Handler.AxialDisplacementListValueChanged(scalarId, relatedScalars, scalarBucket);
            }
        }
    }
}
