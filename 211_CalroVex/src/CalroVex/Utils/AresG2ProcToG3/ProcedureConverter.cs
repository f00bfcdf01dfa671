/*
 * Converts a procedure document's scalar settings for the AresG3 instrument. Convert first stamps
 * the whole procedure with the current creation version and the AresG3 instrument type, then
 * passes each step in order to ConvertStep. ConvertStep picks a step converter from the step's
 * procedure type and ramp type. It snapshots the step's main bucket as name and value text before
 * and after that converter runs. The two snapshots are then compared for entries that were added
 * or changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.Utils.AresG2ProcToG3
{
    public class ProcedureConverter : IProcedureConverter
    {
        /// <summary>
        /// Version number that InitCurrVersion writes into ProcedureCreatedVersion; it is currently
        /// 2.
        /// </summary>
        private const int CURRENT_VERSION = 2;
        public static int CurrentVersion { get { return CURRENT_VERSION; } }

        /// <summary>
        /// Stamps the procedure's main bucket with version 2 and writes the AresG3 type into both
        /// instrument-type scalars. Only ProcedureCreatedVersion is added when it is absent; the
        /// two instrument-type entries are set without a Contains check.
        /// </summary>
        public static void InitCurrVersion(IProcedure proc)
        {
            if (!proc.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureCreatedVersion))
            {
                proc.ScalarPool.MainBucket.Add(RheologyScalarIds.ProcedureCreatedVersion);
            }
            // set the procedure version 
            proc.ScalarPool.MainBucket[RheologyScalarIds.ProcedureCreatedVersion].SetValue(CurrentVersion);

            // set the instrument type
            proc.ScalarPool.MainBucket[RheologyScalarIds.ProcedureInstrumentType].SetValue((int)InstrumentType.AresG3);

            // set the instrument stype as well    
            proc.ScalarPool.MainBucket[ScalarIds.InstrumentType].SetValue((int)InstrumentType.AresG3);

            return;
        }

        /// <summary>
        /// Returns false without changing anything when the document's procedure is not a
        /// Procedure. Otherwise the whole procedure is stamped before its steps are converted. The
        /// returned value comes from the last step alone: if steps 0 and 1 return false and then
        /// true, the result is true, and a procedure with zero steps gives false.
        /// </summary>
        public bool Convert(ProcedureDocBase procDocToConvert)
        {
            bool retVal = false;

            if (procDocToConvert.Procedure is Procedure proc)
            {
                InitCurrVersion(proc);
                proc.InstrumentType = InstrumentType.AresG3;

                for (int i = 0; i < proc.StepCount; i++)
                {
                    retVal = ConvertStep(proc.GetStep(i));
                }
            }

            return retVal;
        }

        private bool ConvertStep(IProcedure step)
        {
            ScalarBucket sb = step.ScalarPool.MainBucket;

            CalroVex.Utils.AresG2ProcToG3.IProcedureTypeConverter procTypeConverter = null;

            // Pick Converter for step based on ProcedureType
            switch (step.ProcedureType)
            {
                case ProcedureType.Oscillation:
                    { 
                        procTypeConverter = new AresG2ToG3ProcedureStepConverters.OscillationProcedureTypeConverter((OscillationRampType)step.RampType); 
                        break;
                    }
                case ProcedureType.Conditioning:
                    { 
                        procTypeConverter = new AresG2ToG3ProcedureStepConverters.ConditioningProcedureTypeConverter((ConditioningCntrlType)step.RampType); 
                        break;
                    }
                case ProcedureType.Step:
                    { 
                        procTypeConverter = new AresG2ToG3ProcedureStepConverters.StepProcedureTypeConverter((StepRampType)step.RampType); 
                        break;
                    }
                case ProcedureType.Flow:
                    { 
                        procTypeConverter = new AresG2ToG3ProcedureStepConverters.FlowProcedureTypeConverter((FlowRampType)step.RampType); 
                        break;
                    }
                case ProcedureType.Other:
                    { 
                        procTypeConverter = new AresG2ToG3ProcedureStepConverters.OtherProcedureTypeConverter((OtherRampType)step.RampType);
                        break;
                    }
                case ProcedureType.EndOfTest:
                    { 
                        procTypeConverter = new AresG2ToG3ProcedureConverter.ProcedureTypeConverters.EndOfTestStepTypeConverter((EndOfTestType)step.RampType);
                        break;
                    }
                default:
                    { 
                        ConverterLog.LogError($"{step.ProcedureType} is not a supported procedure type for conversion");
                        break;
                    }
                    
            }

            // The snapshots taken before and after conversion let DiffBuckets find entries that
            // the converter added or changed. With a null converter the result is false and the
            // two snapshots match.
            Dictionary<string, string> preBucket = bucketDict(sb);
            var retVal = procTypeConverter?.Convert(sb) ?? false;
            Dictionary<string, string> postBucket = bucketDict(sb);

            DiffBuckets(preBucket, postBucket);

            return retVal;
        }

        /// <summary>
        /// Builds a name-to-value map from each scalar's ToString text split at commas. For
        /// example, "Gap,1.5" gives the key "Gap" and the value "1.5", and any text after a second
        /// comma is dropped. Dictionary.Add throws if two scalars yield the same name.
        /// </summary>
        private Dictionary<string, string> bucketDict(ScalarBucket sb)
        {
            Dictionary<string, string> propBag = new Dictionary<string, string>();
            foreach (Scalar item in sb)
            {
                string[] scalarKvpStr = item.ToString().Split(',');
                propBag.Add(scalarKvpStr[0], scalarKvpStr[1]);
            }

            return propBag;
        }

        /// <summary>
        /// The first query selects keys that are present only after conversion. The second selects
        /// keys present in both snapshots whose value text differs.
        /// </summary>
        private void DiffBuckets(Dictionary<string, string> pre, Dictionary<string, string> post)
        {

            foreach (var kvp in post.Where(kvpB => !pre.ContainsKey(kvpB.Key)).ToDictionary((kvp) => kvp.Key, (kvp) => kvp.Value))
            {

            }


            foreach (var kvp in post.Where(kvpB => pre.ContainsKey(kvpB.Key) && pre[kvpB.Key] != kvpB.Value).ToDictionary((kvp) => kvp.Key, (kvp) => kvp.Value))
            {

            }
        }
    }
}
