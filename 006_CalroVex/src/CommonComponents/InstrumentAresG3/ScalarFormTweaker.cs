/*
 * Applies the ProcTypeDic rules for one procedure and instrument to the procedure's main scalar
 * bucket. It changes Visible for Hide and Show rules and sets Editable to false for ReadOnly
 * rules. It runs one pass keyed by the procedure's own ramp type, then a second pass keyed by ramp
 * type 0. Scalars that are not in the bucket are skipped.
 */
using System;
using System.Linq;
using IInstrumentPointData = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentPointData;
using IInstrument = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument;
using IProcedure = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure;
using IHasScalars = CalroVex.CommonComponents.General.IHasScalars;
using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public class ScalarFormTweaker
    {
        public static void TweakProc(IProcedure proc, IInstrument instr)
        {
            // Uses the instrument only for its InstrumentType.
            TweakProc(proc, instr.InstrumentType);
        }

        /// <summary>
        /// The GetTweak result is ignored because a miss gives an empty array and changes nothing.
        /// No pass ever sets Editable back to true. The ramp-0 Hide runs after the first pass's
        /// Show, so it can hide a scalar that the first pass showed.
        /// </summary>
        public static void TweakProc(IProcedure proc, InstrumentType instrType)
        {
            Guid[] guids;
            // First pass uses the procedure's own ramp type. Hide entries set Visible to false,
            // ReadOnly entries set Editable to false, and Show entries run last, so Show wins over Hide.
            ProcTypeDic.Instance.GetTweak(proc.ProcedureType, proc.RampType, instrType, TweakType.Hide, out guids);
            showHideScalar(proc, guids, false);
            ProcTypeDic.Instance.GetTweak(proc.ProcedureType, proc.RampType, instrType, TweakType.ReadOnly, out guids);
            enableScalar(proc, guids, false);
            ProcTypeDic.Instance.GetTweak(proc.ProcedureType, proc.RampType, instrType, TweakType.Show, out guids);
            showHideScalar(proc, guids, true);

            // NOTE: See diff involving first and second argument value below.
            ProcTypeDic.Instance.GetTweak(proc.ProcedureType, 0, instrType, TweakType.Hide, out guids);
            showHideScalar(proc, guids, false);
            ProcTypeDic.Instance.GetTweak(proc.ProcedureType, 0, instrType, TweakType.ReadOnly, out guids);
            enableScalar(proc, guids, false);
        }

        /// <summary>
        /// Returns false without any change when the id is not in MainBucket. The array overload
        /// ignores this result.
        /// </summary>
        private static bool enableScalar(IProcedure proc, Guid id, bool editFlag)
        {
            if (proc.ScalarPool.MainBucket.Contains(id))
            {
                proc.ScalarPool.MainBucket[id].Editable = editFlag;
                return true;
            }
            else
            {
                return false;
            }
        }

        private static void enableScalar(IProcedure proc, Guid[] ids, bool editFlag)
        {
            foreach (Guid id in ids)
            {
                enableScalar(proc, id, editFlag);
            }
        }

        /// <summary>
        /// Returns false without any change when the id is not in MainBucket. The array overload
        /// ignores this result.
        /// </summary>
        private static bool showHideScalar(IProcedure proc, Guid id, bool showFlag)
        {
            if (proc.ScalarPool.MainBucket.Contains(id))
            {
                proc.ScalarPool.MainBucket[id].Visible = showFlag;
                return true;
            }
            else
            {
                return false;
            }
        }

        private static void showHideScalar(IProcedure proc, Guid[] ids, bool showFlag)
        {
            foreach (Guid id in ids)
            {
                showHideScalar(proc, id, showFlag);
            }
        }
    }
}
