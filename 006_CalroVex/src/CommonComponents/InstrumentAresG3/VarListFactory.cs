/*
 * Fills the selectable-variable lists of a set of Tart scalar variables, with a term, equil and
 * repeat list for each procedure family: oscillation, multiwave, step, flow, gap, iso-force,
 * extension, deta and deta DMA. UpdateVarListSet picks a geometry and then builds each list. Term
 * and equil lists come from a temporary results zone of the matching procedure and ramp type.
 * Repeat lists come from hard-coded Guid tables, with ProcedureTemperature in front. When the
 * geometry's calc type is Linear, shear ids are swapped for linear ids. A static flag shared by
 * all instances lets non-forced calls skip the work after the first run.
 */
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Class to update the variable lists, especially the repeat vars, based on terminating vars
    /// </summary>
    public class VarListFactory
    {
        #region Private Members

        /// <summary>
        /// Static, so it is shared by every instance. After any call has run, later calls with
        /// forceUpdate false do nothing.
        /// </summary>
        private static bool bInit = false;
        private readonly AresG3Instrument ares;

        // painful, but just hard code a list of variables we add to repeat vars for deta, since
        // we can't rely on GetVariablesForProcedureType to pick them up.
        private List<Guid> DetaVariables = new List<Guid>
        {
            VariableConstants.ZoneTimeSeconds,
            VariableConstants.Capacitance,
            VariableConstants.DELossTangent,
            VariableConstants.EpsilonDoublePrime,
            VariableConstants.EpsilonPrime,
            VariableConstants.Temperature
        };

        /// <summary>
        /// Repeat list for oscillation ramps other than multiwave, used when the geometry is not an
        /// ARES DMA geometry.
        /// </summary>
        private readonly List<Guid> oscRepeatVars = new List<Guid>
        {
            RheologyVariableConstants.ProcedureAngularFrequency,
            RheologyVariableConstants.ProcedureFrequency,
            RheologyVariableConstants.ProcedureOscillatoryStrain,
            RheologyVariableConstants.ProcedureOscillatoryDisplacement
        };

        /// <summary>
        /// Multiwave repeat list; it has no oscillatory displacement entry.
        /// </summary>
        private readonly List<Guid> oscMultiWaveRepeatVars = new List<Guid>
        {
            RheologyVariableConstants.ProcedureAngularFrequency,
            RheologyVariableConstants.ProcedureFrequency,
            RheologyVariableConstants.ProcedureOscillatoryStrain
        };

        /// <summary>
        /// Used for DMA geometries, where axial displacement takes the place of oscillatory
        /// displacement.
        /// </summary>
        private readonly List<Guid> oscAxialRepeatVars = new List<Guid>
        {
            RheologyVariableConstants.ProcedureAngularFrequency,
            RheologyVariableConstants.ProcedureFrequency,
            RheologyVariableConstants.ProcedureOscillatoryStrain,
            TartVariableConstants.ProcedureOscillatoryAxialDisplacement
        };

        /// <summary>
        /// Repeat list for the Flow procedure type (step rate).
        /// </summary>
        private readonly List<Guid> stepRepeatVars = new List<Guid>
        {
            RheologyVariableConstants.ProcedureStrain,
            RheologyVariableConstants.ProcedureShearRate
        };

        /// <summary>
        /// Repeat list for the FlowSteady procedure type.
        /// </summary>
        private readonly List<Guid> flowRepeatVars = new List<Guid>
        {
            RheologyVariableConstants.ProcedureInitialShearRate,
            RheologyVariableConstants.ProcedureAngularVelocity
        };

        /// <summary>
        /// Shared by the Gap and Constant ramp types.
        /// </summary>
        private readonly List<Guid> gapRepeatVars = new List<Guid>
        {
            RheologyVariableConstants.ProcedureConstantForce,
            RheologyVariableConstants.ProcedureConstantStress,
            RheologyVariableConstants.ProcedureConstantLinearRate,
            RheologyVariableConstants.ProcedureHenckyStrainRate
        };

        /// <summary>
        /// Shared by the Extension and Torsion ramp types.
        /// </summary>
        private readonly List<Guid> extRepeatVars = new List<Guid>
        {
            RheologyVariableConstants.ProcedureTotalTime,
            RheologyVariableConstants.ProcedureFinalStrain,
        };

        private readonly List<Guid> isoForceRepeatVars = new List<Guid>
        {
            RheologyVariableConstants.ProcedureConstantForce,
            RheologyVariableConstants.ProcedureConstantStress,
        };

        /// <summary>
        /// Paired by index with LinearVars; both lists must keep the same order and length. For
        /// example, Torque at index 2 maps to TransForceMagData at index 2.
        /// </summary>
        private readonly List<Guid> ShearVars = new List<Guid> {
            VariableConstants.OscillatoryTorque,
            VariableConstants.OscillatoryDisplacement,
            VariableConstants.Torque,
            VariableConstants.Displacement,
            VariableConstants.Velocity,
        };

        private readonly List<Guid> LinearVars = new List<Guid> {
            RheologyVariableConstants.OscForce,
            RheologyVariableConstants.OscAxialDisp,
            TartVariableConstants.TransForceMagData,
            TartVariableConstants.TransDispMagData,
            TartVariableConstants.TransDispRateData,           
        };

        #endregion


        /// <summary>
        /// Forces a rebuild, so every new instance refreshes the lists whatever the static flag
        /// says.
        /// </summary>
        public VarListFactory(AresG3Instrument ares)
        {
            this.ares = ares;
            this.UpdateVarListSet(true);
        }

        /// <summary>
        /// Updates the list of variables, based on the passed terminating variable.  These
        /// are set both the term and equil lists.
        /// </summary>
        /// <remarks>Variables correspond to editors, which correspond to procedures</remarks>
        public void UpdateVarListSet(bool forceUpdate)
        {
            if (forceUpdate || !InstrumentAresG3.VarListFactory.bInit)
            {
                InstrumentAresG3.VarListFactory.bInit = true;

                // Prefers the instrument's selected geometry, so the lists match what is mounted.
                RheologyGeometry geometry = null;
                bool disposeGeometry = false;
                if (ares.GeometryManager != null)
                    geometry = (RheologyGeometry)ares.GeometryManager.SelectedGeometry;

                // disposeGeometry is set only for a geometry created here, so the selected
                // geometry is never disposed by this method.
                if (geometry == null)
                {
                    //create the most stock ARES G3 geometry to use when determining the variables for each editor
                    disposeGeometry = true;
                    geometry = ares.GeometryFactory.Create(GeometryType.ParallelPlateStock) as RheologyGeometry;
                }

                // OSC VARS
                List<Guid> varList = new List<Guid> { RheologyVariableConstants.NoneVariable };
                // The same list is given to both the term and the equil variable, so they offer
                // identical choices.
                varList = GetVariablesForProcedureType(ProcedureType.Oscillation, (int)OscillationRampType.OscStrain, geometry);

                // NormalForce is added only if the zone did not already supply it, which avoids
                // duplicates.
                if (!varList.Contains(VariableConstants.NormalForce))
                    varList.Add(VariableConstants.NormalForce);

                updateVarList(TartScalarIds.TartProcOscTermVars, varList);
                updateVarList(TartScalarIds.TartProcOscEquilVars, varList);

                // With the OscStrain ramp, the geometry decides between oscAxialRepeatVars (DMA)
                // and oscRepeatVars.
                varList = GetRepeatVariablesForProcedureType(ProcedureType.Oscillation, (int)OscillationRampType.OscStrain, geometry);
                updateVarList(TartScalarIds.TartProcOscRepeatVars, varList);

                varList = GetRepeatVariablesForProcedureType(ProcedureType.Oscillation, (int)OscillationRampType.OscMultiWave, geometry);
                updateVarList(TartScalarIds.TartProcOscMultiWaveRepeatVars, varList);

                // STEP VARS
                varList = GetVariablesForProcedureType(ProcedureType.Flow, (int)FlowRampType.StepRate, geometry);

                if (!varList.Contains(VariableConstants.NormalForce))
                    varList.Add(VariableConstants.NormalForce);

                updateVarList(TartScalarIds.TartProcStepTermVars, varList);
                updateVarList(TartScalarIds.TartProcStepEquilVars, varList);

                varList = GetRepeatVariablesForProcedureType(ProcedureType.Flow, (int)FlowRampType.StepRate, geometry);
                updateVarList(TartScalarIds.TartProcStepRepeatVars, varList);

                // FLOW VARS
                varList = GetVariablesForProcedureType(ProcedureType.FlowSteady, (int)SteadyFlowRampType.SteadyRate, geometry);
                updateVarList(TartScalarIds.TartProcFlowTermVars, varList);
                updateVarList(TartScalarIds.TartProcFlowEquilVars, varList);

                varList = GetRepeatVariablesForProcedureType(ProcedureType.FlowSteady, (int)SteadyFlowRampType.SteadyRate, geometry);
                updateVarList(TartScalarIds.TartProcFlowRepeatVars, varList);

                // GAP VARS
                varList = GetVariablesForProcedureType(ProcedureType.Other, (int)OtherRampType.Gap, geometry);

                // Gap term/equil lists get NormalForce and TransForceMagData, each only when
                // absent.
                if (!varList.Contains(VariableConstants.NormalForce))
                    varList.Add(VariableConstants.NormalForce);

                if (!varList.Contains(TartVariableConstants.TransForceMagData))
                    varList.Add(TartVariableConstants.TransForceMagData);

                updateVarList(TartScalarIds.TartProcGapTermVars, varList);
                updateVarList(TartScalarIds.TartProcGapEquilVars, varList);

                varList = GetRepeatVariablesForProcedureType(ProcedureType.Other, (int)OtherRampType.Gap, geometry);
                updateVarList(TartScalarIds.TartProcGapRepeatVars, varList);

                // Iso-force gets only a repeat list; its term and equil variables are not set
                // here.
                varList = GetRepeatVariablesForProcedureType(ProcedureType.Other, (int)OtherRampType.IsoForce, geometry);
                updateVarList(TartScalarIds.TartProcIsoForceRepeatVars, varList);

                // EXT VARS
                varList = GetVariablesForProcedureType(ProcedureType.Other, (int)OtherRampType.Extension, geometry);
                updateVarList(TartScalarIds.TartProcExtTermVars, varList);
                updateVarList(TartScalarIds.TartProcExtEquilVars, varList);

                // Extension repeat variables are taken from the Extension ramp type, giving
                // extRepeatVars.
                varList = GetRepeatVariablesForProcedureType(ProcedureType.Other, (int)OtherRampType.Extension, geometry);
                updateVarList(TartScalarIds.TartProcExtRepeatVars, varList);

                // Deta Uses Term time, equil comments        
                varList = this.DetaVariables;

                updateVarList(TartScalarIds.TartProcDetaTermVars, varList);
                updateVarList(TartScalarIds.TartProcDetaEquilVars, varList);

                // Consol adds nothing in the repeat switch, so the deta repeat list is just
                // ProcedureTemperature, mapped if the geometry is linear.
                varList = GetRepeatVariablesForProcedureType(ProcedureType.Other, (int)OtherRampType.Consol, geometry);
                updateVarList(TartScalarIds.TartProcDetaRepeatVars, varList);

                // Deta DMA uses the oscillation variables plus the deta variables
                varList = this.GetVariablesForProcedureType(ProcedureType.Oscillation, (int)OscillationRampType.OscStrain, geometry);
                foreach (System.Guid varId in this.DetaVariables)
                {
                    if (!varList.Contains(varId))
                        varList.Add(varId);
                }
                updateVarList(TartScalarIds.TartProcDetaDmaTermVars, varList);
                updateVarList(TartScalarIds.TartProcDetaDmaEquilVars, varList);

                varList = GetRepeatVariablesForProcedureType(ProcedureType.Oscillation, (int)OscillationRampType.OscStrain, geometry);
                updateVarList(TartScalarIds.TartProcDetaDmaRepeatVars, varList);

                // Disposes only the stock geometry created above.
                if (disposeGeometry && geometry != null)
                    geometry.Dispose();
            }
        }

        #region Private Methods

        /// <summary>
        /// Builds a throwaway results file with one zone of the given procedure type, applies a
        /// clone of the geometry and the ramp type, then fills the zone matrix. It returns
        /// NoneVariable followed by the matrix's standard, non-switch-text ids, mapped to linear
        /// ids when the geometry is linear.
        /// </summary>
        private List<Guid> GetVariablesForProcedureType(ProcedureType procedureType, int rampType, IRheologyGeometry geometry)
        {
            List<Guid> guidList = new List<Guid> { RheologyVariableConstants.NoneVariable };

            // The using block disposes the temporary results file, together with the cloned
            // geometry it was given.
            using (ResultsFileAresG3 tempResults = new ResultsFileAresG3())
            {
                tempResults.CreateDefaultObjects();

                // DontAdd keeps the zone empty, so only the variables added below end up in the
                // matrix.
                IResultsZone zone = tempResults.AddZone(procedureType, ResultsFile.AddDefaultVariables.DontAdd, false, false, false, false);

                //only clone IGeometry, do not dispose because
                // SetGeometry will dispose it
                ICloneable clonedGeom = geometry as ICloneable;
                // If the geometry is not ICloneable, no geometry is set on the temporary file.
                if (clonedGeom != null)
                    tempResults.SetGeometry(clonedGeom.Clone() as IGeometry);

                zone.RampType = rampType;

                zone.Matrix.AddStandardFundamentalVariables();
                zone.Matrix.AddAvailableCalculatedVariables();

                List<Guid> cartesian = getVariables(zone);

                // For linear geometries each id goes through GetLinearFromShear. For example,
                // Displacement (ShearVars index 3) becomes TransDispMagData.
                if (geometry.CalcType == GeometryCalcType.Linear)
                {
                    foreach (Guid guid in cartesian)
                        guidList.Add(this.GetLinearFromShear(guid));
                }
                else
                    guidList.AddRange(getVariables(zone));
            }
            return guidList;
        }

        /// <summary>
        /// Always starts with ProcedureTemperature, then adds a table chosen by procedure type and
        /// ramp type. Procedure or ramp types without a case add nothing; for example, Other with
        /// PreLoad yields just [ProcedureTemperature].
        /// </summary>
        private List<Guid> GetRepeatVariablesForProcedureType(ProcedureType procedureType, int rampType, IRheologyGeometry geometry)
        {
            List<Guid> guidList = new List<Guid>();
            guidList.Add(RheologyVariableConstants.ProcedureTemperature);

            switch (procedureType)
            {
                case ProcedureType.Oscillation:
                    // rampType is an int, so it is cast to the ramp enum that matches the
                    // procedure type.
                    switch ((OscillationRampType)rampType)
                    {
                        case OscillationRampType.OscMultiWave:
                            guidList.AddRange(this.oscMultiWaveRepeatVars);
                            break;
                        default:
                            // With a null geometry the non-DMA oscillation table is used.
                            if ((geometry != null) && GeometryAresG3Factory.IsAresDMAGeometry(geometry.Type))
                            {
                                guidList.AddRange(this.oscAxialRepeatVars);
                            }
                            else
                            {
                                guidList.AddRange(this.oscRepeatVars);
                            }
                            break;
                    }
                    break;
                case ProcedureType.Flow:
                    guidList.AddRange(this.stepRepeatVars);
                    break;
                case ProcedureType.FlowSteady:
                    guidList.AddRange(this.flowRepeatVars);
                    break;
                case ProcedureType.Other:
                    switch ((OtherRampType)rampType)
                    {
                        case OtherRampType.Gap:
                        case OtherRampType.Constant:
                            guidList.AddRange(this.gapRepeatVars);
                            break;
                        case OtherRampType.Extension:
                        case OtherRampType.Torsion:
                            guidList.AddRange(this.extRepeatVars);
                            break;
                        case OtherRampType.IsoForce:
                            guidList.AddRange(this.isoForceRepeatVars);
                            break;
                        case OtherRampType.PreLoad: //no repeat vars
                            break;
                        case OtherRampType.SAOS: //no repeat vars
                            break;
                        case OtherRampType.Consol: //no repeat vars
                            break;
                    }
                    break;
            }

            // Maps every entry in place, ProcedureTemperature included. Ids not in ShearVars go
            // through VariablesManager's equivalent lookup.
            if (geometry.CalcType == GeometryCalcType.Linear)
            {
                for (int i = 0; i < guidList.Count; i++)
                    guidList[i] = GetLinearFromShear(guidList[i]);
            }

            return guidList;
        }

        /// <summary>
        /// Looks up the scalar variable registered under varId and replaces its selectable ids with
        /// varList.
        /// </summary>
        private void updateVarList(Guid varId, List<Guid> varList)
        {
            Variable variable = VariablesManager.Instance.FindVariable(varId);
            variable.SetVariableIds(varList);
        }

        /// <summary>
        /// Keeps only ids the matrix marks as standard and whose variable is not switch text, in
        /// the order GetVariables returns them.
        /// </summary>
        private static List<Guid> getVariables(IResultsZone zone)
        {
            ResultsMatrix resultsMatrix = zone.Matrix;
            List<Guid> varIds = resultsMatrix.GetVariables();

            List<Guid> vars = new List<Guid>();
            foreach (Guid varId in varIds)
            {
                if (resultsMatrix.IsVariableStandard(varId))
                {
                    var v = VariablesManager.Instance.FindVariable(varId);
                    if (!v.IsSwitchText)
                    {
                        vars.Add(varId);
                    }
                }
            }

            return vars;
        }

        /// <summary>
        /// Positional lookup. An id found in ShearVars returns the LinearVars entry at the same
        /// index; for example, OscillatoryDisplacement at index 1 gives OscAxialDisp. Any other id
        /// is resolved by GetEquivalent with true.
        /// </summary>
        private Guid GetLinearFromShear(Guid vidShear)
        {
            int index = ShearVars.IndexOf(vidShear);
            if (index == -1)
                return VariablesManager.Instance.GetEquivalent(vidShear, true);
            else
                return LinearVars[index];
        }
        #endregion
    }
}
