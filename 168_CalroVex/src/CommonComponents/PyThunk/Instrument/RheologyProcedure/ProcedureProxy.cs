/*
 * Builds and reads a multi-step procedure around one IProcedure. New steps come from the factory,
 * chosen by procedure type and ramp type; they are appended to the procedure and handed back as
 * ProcStep wrappers so callers can read or set parameters. A JSON step must carry ProcedureType
 * and RampType keys; otherwise a plain Step with ramp 0 is added. NameStr, Operator and Notes live
 * only on the proxy. The single-argument constructor leaves the factory null, so the add_step
 * overloads that create steps need one of the other constructors.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PyThunk.Instrument.RheologyProcedure;

namespace CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure
{
    public class ProcedureProxy
    {
        IProcedure                  proc;
        IProcedureProxyFactory      instrProxy;

        const string                procedureTypeName   = "ProcedureType";
        const string                rampTypeName        = "RampType";

        public ProcedureProxy(IProcedureProxyFactory aresProxy)
        {
            instrProxy = aresProxy;
            // Starts from an empty new Procedure.
            proc = new Procedure();
        }
        public ProcedureProxy( IProcedureProxyFactory   aresProxy
                             , IProcedure               p)
        {
            instrProxy = aresProxy;
            proc = p;
        }
        public ProcedureProxy(IProcedure    p)
        {
            proc = p;
        }

        public bool IsValid { get { return proc != null; } }

        public int step_count { get { if (!IsValid) return 0; return proc.StepCount; } }

        public string NameStr { get; set; }
        public string Summary { get { if (!IsValid) return string.Empty; return proc.Summary; } }
        public string Operator { get; set; }
        public string Notes { get; set; }

        public System.Guid Id { get { if (!IsValid) return System.Guid.Empty; return proc.Id; } }
        
        public ProcStep get_step(int index)
        {
            // An out-of-range index yields an invalid ProcStep instead of throwing.
            if (IsValid && index < step_count && index >= 0)
            {
                IProcedure step = proc.GetStep(index);              
                return new ProcStep(step);
            }
            return new ProcStep();
        }

        /// <summary>
        /// Adds a step built from a procedure type and ramp type.
        /// </summary>
        /// <param name="procType"></param>
        /// <param name="iRampType"></param>
        /// <returns></returns>
        public ProcStep add_step( ProcedureType   procType
                                , int             iRampType)
        {
            // The factory builds the step and the procedure takes ownership of it; the wrapper
            // only references it.
            IProcedure procStep = instrProxy.GetProcedureStep(procType, iRampType);
            proc.AddStep(procStep);
            return new ProcStep(procStep);
        }

        public ProcStep add_step( RheologyStepType stepType
                                , string jsonStr = null)         // Optional JSON Dictionary - if it Exists and is correctly formed
        {
            ProcedureType procType = ProcedureType.Step;
            int           rampType = 0;

            // Non-empty JSON takes priority, and stepType is then ignored.
            if (jsonStr != null && jsonStr.Length > 0)
            {
                return add_step(jsonStr);
            }

            if (procStepCrossRef.ToProcRampType(stepType, out procType, out rampType))
            {
                return add_step(procType, rampType);
            }
            return add_step(RheologyStepType.None, null);
        }

        public ProcStep add_step(string jsonStr)
        {
            Dictionary<string, object> dict =
                JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonStr);

            if (getProcTypeRampType(dict, out ProcedureType procType, out int rampType))
            {
                ProcStep     rslt = new ProcStep(instrProxy.GetProcedureStep(procType, rampType));

                // Parameters are applied before the step is appended. The ProcedureType and
                // RampType keys are looked up as scalars too, and are skipped unless the step has
                // scalars with those names.
                rslt.UpdateParameters(dict);
                add_step(rslt);
                proc.GetStep(0);
                return rslt;
            }
            // Without both type keys the JSON parameters are discarded and a default Step with
            // ramp 0 is added.
            return add_step(ProcedureType.Step, 0);
        }

        public void add_step(ProcStep procStep)
        {
            proc.AddStep(procStep.ProcedureStep);
        }

        public IProcedure getProcedure()
        {
            return proc;
        }

        private bool getProcTypeRampType(Dictionary<string, object>     parameterDictionary
                                         , out ProcedureType            procType
                                         , out int                      rampType)
        {
            procType = ProcedureType.Step;
            rampType = 0;
            // Both keys are required; if either is missing, the outputs stay at Step and 0 and the
            // method returns false.
            if (parameterDictionary.ContainsKey(procedureTypeName) && 
                parameterDictionary.ContainsKey(rampTypeName))
            {
                // Values are truncated toward zero: for example, RampType 2.0 gives 2 and 1.7
                // gives 1.
                rampType = (int)Convert.ToDouble(parameterDictionary[rampTypeName]);
                procType = (ProcedureType)((int)Convert.ToDouble(parameterDictionary[procedureTypeName]));
                return true;
            }
            return false;
        }

        private void updateProcedureFromParameterDict( Dictionary<string, object>   parameterDictionary
                                                     , ProcStep                     procStep)
        {
        }
    }
}
