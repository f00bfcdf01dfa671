/*
 * Fills the instrument's list-type variables with the variable IDs offered for termination,
 * equilibration and repeat settings of each procedure kind: oscillation, step, flow, gap,
 * extension, DETA and DETA-DMA. UpdateVarListSet picks a geometry. For each procedure and ramp
 * type it then asks GetVariablesForProcedureType for the standard variables that a throwaway
 * results zone would hold, and GetRepeatVariablesForProcedureType for a fixed repeat set. For
 * linear geometries both helpers translate shear IDs into linear ones through GetLinearFromShear,
 * and updateVarList writes each finished list into VariablesManager.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.XmlExport;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Each instance rebuilds all lists once when it is constructed, while the static bInit flag is
    /// shared by every instance.
    /// </summary>
    public class VarListFactory
    {

        /// <summary>
        /// The reference to The Instrument
        /// </summary>
        private readonly AresG2Instrument ares;

        /// <summary>
        /// The list of Variables that are present after Dynamic DETA
        /// </summary>
        private List<Guid> DetaVariables = new List<Guid>()
        {
            VariableConstants.ZoneTimeSeconds,
            VariableConstants.Capacitance,
            VariableConstants.DELossTangent,
            VariableConstants.EpsilonDoublePrime,
            VariableConstants.EpsilonPrime,
            VariableConstants.Temperature
        };

        /// <summary>
        /// The Repeat variables that are OSCILLATION specific
        /// </summary>
        private readonly List<Guid> oscRepeatVars = new List<Guid>()
        {
            RheologyVariableConstants.ProcedureAngularFrequency,
            RheologyVariableConstants.ProcedureFrequency,
            RheologyVariableConstants.ProcedureOscillatoryStrain
        };

        /// <summary>
        /// The Repeat variables that are STEP specific
        /// </summary>
        private readonly List<Guid> stepRepeatVars = new List<Guid>()
        {
            RheologyVariableConstants.ProcedureStrain,
            RheologyVariableConstants.ProcedureShearRate
        };

        /// <summary>
        /// The Repeat variables that are FLOW specific
        /// </summary>
        private readonly List<Guid> flowRepeatVars = new List<Guid>()
        {};

        /// <summary>
        /// The Repeat variables that are GAP specific
        /// </summary>
        private readonly List<Guid> gapRepeatVars = new List<Guid>()
        {

        };

        /// <summary>
        /// The Repeat variables that are EXTENSION specific
        /// </summary>
        private readonly List<Guid> extRepeatVars = new List<Guid>()
        {

        };

        /// <summary>
        /// This is used for stuff like clamps where parallelplate is the clamp and not shear or linear
        /// </summary>
        private readonly List<Guid> ShearVars = new List<Guid>()
        {
            VariableConstants.OscillatoryTorque,
            VariableConstants.OscillatoryDisplacement,
            VariableConstants.Torque,
            VariableConstants.Displacement,
            VariableConstants.Velocity
        };
        /// <summary>
        /// LinearVars pairs by position with ShearVars: both hold five IDs, and entry i here
        /// replaces entry i there, so Torque at index 2 becomes TransForceMagData and Velocity at
        /// index 4 becomes TransDispRateData. Reordering either list changes the mapping.
        /// </summary>
        private readonly List<Guid> LinearVars = new List<Guid>()
        {
            RheologyVariableConstants.OscForce,
            RheologyVariableConstants.OscAxialDisp,
            TartVariableConstants.TransForceMagData,
            TartVariableConstants.TransDispMagData,
            TartVariableConstants.TransDispRateData
        };

        /// <summary>
        /// The Constructor
        /// </summary>
        public VarListFactory(AresG2Instrument ares)
        {
            this.ares = ares;
            // The constructor passes true, so the lists are rebuilt every time a factory is
            // created, whatever bInit holds.
            UpdateVarListSet(true);
        }

        /// <summary>
        /// Updates variable lists (happens to all instruments).
        /// </summary>
        /// <param name="forceUpdate">Forces an Update. Only needed once when variable manager created.</param>
        public void UpdateVarListSet(bool forceUpdate)
        {
            // bInit is static, so once any instance has built the lists, later calls with
            // forceUpdate false do nothing.
            if (forceUpdate || !bInit)
            {
                bInit = true;

                List<Guid> gList;
                RheologyGeometry geo = null; ;
                bool bCreated = false;
                // SelectedGeometry is cast directly to RheologyGeometry, so when a geometry
                // manager exists its selection must be of that type.
                if (ares.GeometryManager != null)
                    geo = (RheologyGeometry)ares.GeometryManager.SelectedGeometry;
                // Without a selected geometry, a temporary one is made to suit the instrument
                // type: Force for SER3, Cone4deg2cm for rotational instruments, and a DMA clamp
                // geometry otherwise. bCreated marks it so that it is disposed at the end.
                if (geo == null)
                {
                    bCreated = true;
                    if (ares.InstrumentType == InstrumentType.SER3)
                        geo = ares.GeometryFactory.Create(GeometryType.Force) as RheologyGeometry;
                    else if (ares.InstrumentType == InstrumentType.Rotational)
                        geo = ares.GeometryFactory.Create(GeometryType.Cone4deg2cm) as RheologyGeometry;
                    else
                        geo = new Geometries.DMAClampGeometry();
                }

                gList = new List<Guid> { RheologyVariableConstants.NoneVariable };

                //****************************
                // Oscillation
                //****************************

                gList = GetVariablesForProcedureType(ProcedureType.Oscillation, 1, geo);
                // Termination and equilibration receive the same list, and the repeat list is
                // built separately.
                updateVarList(TartScalarIds.TartProcOscTermVars, gList);
                updateVarList(TartScalarIds.TartProcOscEquilVars, gList);
                gList = GetRepeatVariablesForProcedureType(ProcedureType.Oscillation, 1, geo);
                updateVarList(TartScalarIds.TartProcOscRepeatVars, gList);

                //****************************
                // Step
                //****************************

                gList = GetVariablesForProcedureType(ProcedureType.SteadyState, 2, geo);
                updateVarList(TartScalarIds.TartProcStepTermVars, gList);
                updateVarList(TartScalarIds.TartProcStepEquilVars, gList);
                gList = GetRepeatVariablesForProcedureType(ProcedureType.SteadyState, 2, geo);
                updateVarList(TartScalarIds.TartProcStepRepeatVars, gList);


                //****************************
                // Flow
                //****************************

                gList = GetVariablesForProcedureType(ProcedureType.Flow, 3, geo);
                updateVarList(TartScalarIds.TartProcFlowTermVars, gList);
                updateVarList(TartScalarIds.TartProcFlowEquilVars, gList);
                gList = GetRepeatVariablesForProcedureType(ProcedureType.Flow, 3, geo);
                updateVarList(TartScalarIds.TartProcFlowRepeatVars, gList);

                //****************************
                // Clamp
                //****************************

                gList = GetVariablesForProcedureType(ProcedureType.Clamp, 1, geo);
                //NormalForce is not part of the geometry, but term of a clamp mode
                if (!gList.Contains(VariableConstants.NormalForce))
                    gList.Add(VariableConstants.NormalForce);
                // Clamp lists always get NormalForce and TransForceMagData, each added only if
                // missing so that neither appears twice.
                if (!gList.Contains(TartVariableConstants.TransForceMagData))
                    gList.Add(TartVariableConstants.TransForceMagData);
                updateVarList(TartScalarIds.TartProcGapTermVars, gList);
                updateVarList(TartScalarIds.TartProcGapEquilVars, gList);
                gList = GetRepeatVariablesForProcedureType(ProcedureType.Clamp, 1, geo);
                updateVarList(TartScalarIds.TartProcGapRepeatVars, gList);

                //****************************
                // Extension
                //****************************

                gList = GetVariablesForProcedureType(ProcedureType.Clamp, 2, geo);
                updateVarList(TartScalarIds.TartProcExtTermVars, gList);
                updateVarList(TartScalarIds.TartProcExtEquilVars, gList);
                gList = GetRepeatVariablesForProcedureType(ProcedureType.Clamp, 1, geo);
                updateVarList(TartScalarIds.TartProcExtRepeatVars, gList);

                //****************************
                // Dynamic Deta
                //****************************

                gList = DetaVariables;
                // The DETA lists use the DetaVariables field itself rather than a copy, and they
                // do not depend on the geometry.
                updateVarList(TartScalarIds.TartProcDetaTermVars, gList);
                updateVarList(TartScalarIds.TartProcDetaEquilVars, gList);
                gList = GetRepeatVariablesForProcedureType(ProcedureType.Clamp, 6, geo);
                updateVarList(TartScalarIds.TartProcDetaRepeatVars, gList);

                //****************************
                // Dynamic Dma
                //****************************

                gList = GetVariablesForProcedureType(ProcedureType.Oscillation, 1, geo);
                // DETA-DMA combines the oscillation variables with the DETA ones and skips IDs
                // already present. The additions go to the fresh list returned by
                // GetVariablesForProcedureType, so DetaVariables itself stays unchanged.
                foreach (var id in DetaVariables)
                {
                    if (!gList.Contains(id))
                        gList.Add(id);
                }
                updateVarList(TartScalarIds.TartProcDetaDmaTermVars, gList);
                updateVarList(TartScalarIds.TartProcDetaDmaEquilVars, gList);
                gList = GetRepeatVariablesForProcedureType(ProcedureType.Oscillation, 1, geo);
                updateVarList(TartScalarIds.TartProcDetaDmaRepeatVars, gList);

                //Cleanup the ref we setup earlier if needed
                if (bCreated && geo != null)
                {
                    ((IDisposable)geo).Dispose();
                }
            }
        }

        private List<Guid> GetVariablesForProcedureType(ProcedureType procedureType, int rampType, IRheologyGeometry geometry)
        {
            // The result always starts with NoneVariable, ahead of the matrix variables.
            List<Guid> retval = new List<Guid>()
                                        {
                                            RheologyVariableConstants.NoneVariable
                                        };

            //Must do this because we can't guarantee that the zone.RampType is an RStyleRampType so I set it
            using (ResultsFileAresG2 dummyResults = new ResultsFileAresG2())
            {
                dummyResults.CreateDefaultObjects();

                // A throwaway results file with one zone of the requested procedure type is built
                // only to learn which variables that zone offers, and the using block disposes it
                // afterwards.
                IResultsZone newZone = dummyResults.AddZone(procedureType, ResultsFile.AddDefaultVariables.None, false, false);

                ICloneable cln = geometry as ICloneable;

                // The geometry is cloned so the throwaway file holds its own copy; a geometry that
                // is not ICloneable leaves the file without one.
                if (cln != null)
                    dummyResults.SetGeometry(cln.Clone() as IGeometry);

                newZone.RampType = rampType;

                newZone.Matrix.AddStandardFundamentalVariables();
                newZone.Matrix.AddAvailableCalculatedVariables();

                List<Guid> activeMatrixList = getVariables(newZone);

                //Added for Clamps - Selected Clamp Geometry shows the needed variables (Torsional or Linear)
                if (geometry.CalcType == GeometryCalcType.Linear)
                {
                    // For linear geometries each standard variable is translated one by one, in
                    // order, so a Torque entry yields TransForceMagData.
                    foreach (Guid varID in activeMatrixList)
                    {
                        retval.Add(GetLinearFromShear(varID));
                    }
                }
                else
                {
                    // Other geometries take the zone's standard variables unchanged.
                    retval.AddRange(getVariables(newZone));
                }
            }

            return retval;
        }

        private List<Guid> GetRepeatVariablesForProcedureType(ProcedureType procedureType, int rampType, IRheologyGeometry geometry)
        {
            List<Guid> retval = new List<Guid>();
            // Procedure temperature always comes first, followed by the procedure-specific set.
            // Oscillation, for example, yields four IDs, and flow yields only this one because
            // flowRepeatVars is empty.
            retval.Add(RheologyVariableConstants.ProcedureTemperature);

            switch (procedureType)
            {
                case ProcedureType.Oscillation:
                    retval.AddRange(oscRepeatVars);
                    break;
                case ProcedureType.SteadyState:
                    retval.AddRange(stepRepeatVars);
                    break;
                case ProcedureType.Flow:
                    retval.AddRange(flowRepeatVars);
                    break;
                case ProcedureType.Clamp:
                    // For clamp procedures the ramp type number is read as OtherRampType:
                    // compression and isothermal take the gap set, tension and extension take the
                    // extension set, and DETA or any other value adds nothing. Both of those sets
                    // are empty here, so clamp repeats hold only procedure temperature.
                    switch ((OtherRampType)rampType)
                    {
                        case OtherRampType.Compression:
                        case OtherRampType.Isothermal:
                            retval.AddRange(gapRepeatVars);
                            break;
                        case OtherRampType.Tension:
                        case OtherRampType.Extension:
                            retval.AddRange(extRepeatVars);
                            break;
                        case OtherRampType.DETA:
                            //The DETA Repeat stuff is different since the variables don't all depend on the geometry.
                            break;
                    }
                    break;
            }

            // Linear geometries translate each entry in place, including procedure temperature,
            // which is not in ShearVars and so goes through GetEquivalent.
            if (geometry.CalcType == GeometryCalcType.Linear)
            {
                for (int i = 0; i < retval.Count; i++)
                    retval[i] = GetLinearFromShear(retval[i]);
            }
            return retval;
        }

        private void updateVarList(Guid varId, List<Guid> varList)
        {
            // varId must name a variable known to VariablesManager, because the result is used
            // directly.
            Variable V = VariablesManager.Instance.FindVariable(varId);
            V.SetVariableIds(varList);
        }

        private static List<Guid> getVariables(IResultsZone zone)
        {
            ResultsMatrix matrix = zone.Matrix;

            List<Guid> matrixVars = matrix.GetVariables();

            List<Guid> goodVars = new List<Guid>();

            // Only IDs that the matrix marks as standard and whose variable is not switch text are
            // kept, in matrix order.
            foreach (Guid id in matrixVars)
            {
                if (matrix.IsVariableStandard(id))
                {
                    Variable v = VariablesManager.Instance.FindVariable(id);
                    if (!v.IsSwitchText)
                        goodVars.Add(id);
                }
            }
            return goodVars;
        }


        /// <summary>
        /// For Linear Clamps Only
        /// </summary>
        /// <param name="vidShear"></param>
        /// <returns></returns>
        private Guid GetLinearFromShear(Guid vidShear)
        {
            // An ID found in ShearVars maps to the LinearVars entry at the same index. An ID that
            // is not found (index -1) is passed to VariablesManager.GetEquivalent with true
            // instead.
            int index = ShearVars.IndexOf(vidShear);
            if (index == -1)
                return VariablesManager.Instance.GetEquivalent(vidShear, true);
            return LinearVars[index];
        }

        /// <summary>
        /// Only notify the first time
        /// </summary>
        private static bool bInit = false;
    }
}
