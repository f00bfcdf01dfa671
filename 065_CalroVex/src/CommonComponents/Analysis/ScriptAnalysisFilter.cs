/*
 * Turns an AnalysisSet choice into instrument range, instrument type, procedure and minimum model
 * values, then asks the AnalysisManager singleton which models match them. TGA and TGAStep use the
 * same filter values apart from the minimum model, which is 5 for TGA and 2 for TGAStep.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis
{
    public class ScriptAnalysisFilter
    {
        /// <summary>
        /// Returns the list that AvailableModels hands back through its out parameter. The list
        /// created at the start is replaced by that call, so its contents never reach the caller.
        /// </summary>
        public static List<String> GetAnalysisSet(AnalysisSet set)
        {
            List<string> models = new List<string>();
            InstrumentRange range = InstrumentRange.Undefined;
            InstrumentType type = InstrumentType.Undefined;
            // The procedure starts as Undefined and stays Undefined for any set the switch does
            // not match.
            ProcedureType proc = ProcedureType.Undefined;
            int minmodel = 0;

            switch (set)
            {
                case AnalysisSet.TGA:
                    range = InstrumentRange.Thermal;
                    type = InstrumentType.TGA;
                    proc = ProcedureType.TGAStandard;
                    minmodel = 5;
                    break;

                case AnalysisSet.TGAStep:
                    range = InstrumentRange.Thermal;
                    type = InstrumentType.TGA;
                    proc = ProcedureType.TGAStandard;
                    minmodel = 2;
                    break;

                case AnalysisSet.TMA:
                    range = InstrumentRange.Thermal;
                    type = InstrumentType.TMA;
                    proc = ProcedureType.NGTMA;
                    minmodel = 0;
                    break;

                case AnalysisSet.DMA:
                    range = InstrumentRange.Thermal;
                    type = InstrumentType.DMA;
                    proc = ProcedureType.NGDMA;
                    minmodel = 0;
                    break;

                default:
                    break;
            }

            // Sets not matched by the switch query with Undefined range and type, Generic procedure and
            // minimum model 0; the caller gets whatever AvailableModels returns for those values.
            AnalysisManager.Instance.AvailableModels((int)range, (int)type, (int)proc, minmodel
                , true // useable
                , false // options removed
                , false // rules removed
                , false // rangeremoved
                , out models);

            // The returned list holds the model strings that AvailableModels found for the filter
            // values set above.
            return models;
        }
    }
}
