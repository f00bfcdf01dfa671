/*
 * Gives each arbitrary-waveform oscillation procedure an index into a list of distinct zone sets,
 * so procedures with identical zone equations and durations share one index. ArbySetMgr keeps the
 * list, with a default empty set at index 0. ArbySet captures the four zones from a procedure's
 * scalar bucket and compares them zone by zone. SetArbyIndex writes the found or newly added index
 * into the procedure's arby wave set index scalar; Flush resets the list to the default set alone.
 */
using System;
using System.Collections.Generic;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Class that manages tart arby zones. Tart only allows for 4 zones to be active at once.
    /// </summary>
    public class ArbySetMgr
    {
        private readonly List<ArbySet> arbyList;

        public ArbySetMgr()
        {
            arbyList = new List<ArbySet>();
            // Ensures index 0 exists from construction on.
            Flush();
        }

        public void Flush()
        {
            arbyList.Clear();
            // Index 0 is default if we don't implement arby.
            arbyList.Add(new ArbySet()); 
        }

        /// <summary>
        /// In multi-segment tests we often use the same arby waveform multiple times.
        /// </summary>
        public void SetArbyIndex(Procedure p)
        {
            // Procedures that are not arbitrary oscillations are left untouched.
            int index = getArbySet(p);
            if (index == -1)
                return;
            ((SuperValue)p.ScalarPool.MainBucket[TartScalarIds.ProcedureArbyWaveSetIndex]).SetValue(index);
        }

        /// <summary>
        /// Get's index of equivalent zone set.
        /// Creates new zone if it isn't already present.
        /// If no arby zones return -1.
        /// </summary>
        private int getArbySet(Procedure p)
        {
            if (p.ProcedureType == ProcedureType.Oscillation && p.RampType == DynamicType.Arbitrary)
            {
                var ars = new ArbySet(p);

                // Linear scan with the overloaded ==, so each distinct set appears at most once.
                // Example: a procedure with every zone disabled equals the default set and gets 0;
                // a new set added to a two-entry list gets 2.
                for (int i = 0; i < arbyList.Count; i++ )
                {
                    ArbySet lst = arbyList[i];
                    if (ars == lst)
                        return i;
                }
                arbyList.Add(ars);
                return arbyList.Count - 1;
            }
            else
                return -1;
        }
    }

    internal class ArbySet
    {
        const int nZones = 4;

        // must line up with Tart counter parts
        readonly Guid[] enabledIDS = new Guid[] { RheologyScalarIds.ProcedureWave1, 
            RheologyScalarIds.ProcedureWave2,
            RheologyScalarIds.ProcedureWave3,
            RheologyScalarIds.ProcedureWave4 };

        readonly Guid[] eqnIDS = new Guid[] { RheologyScalarIds.ProcedureWave1Equation,
            RheologyScalarIds.ProcedureWave2Equation,
            RheologyScalarIds.ProcedureWave3Equation,
            RheologyScalarIds.ProcedureWave4Equation };

        readonly Guid[] timeIDS = new Guid[] { RheologyScalarIds.ProcedureWave1Time,
            RheologyScalarIds.ProcedureWave2Time,
            RheologyScalarIds.ProcedureWave3Time,
            RheologyScalarIds.ProcedureWave4Time };

        /// <summary>
        /// Per-zone equation text and duration; disabled zones keep empty text and 0.
        /// </summary>
        readonly List<string> eqnSet = new List<string>(nZones);
        readonly List<double> timeSet = new List<double>(nZones);

        internal ArbySet()
        {
            eqnSet = new List<string>(nZones);
            timeSet = new List<double>(nZones);

            for (int i = 0; i < nZones; i++)
            {
                eqnSet.Add(string.Empty);
                timeSet.Add(0); 
            }
        }

        internal ArbySet(Procedure p)
            : this()
        {
            eqnSet = new List<string>(nZones);
            timeSet = new List<double>(nZones);

            for (int i = 0; i < nZones; i++)
            {
                eqnSet.Add(string.Empty);
                timeSet.Add(0);
            }
            {
                ScalarBucket lbk = p.ScalarPool.MainBucket;

                for (int i = 0; i < nZones; i++)
                {
                    // A missing enabled flag counts as disabled, and missing duration or equation
                    // scalars fall back to 0 and empty text. Equations are lower-cased, so sets
                    // differing only in letter case compare equal.
                    bool bEnabled = lbk.Contains(enabledIDS[i]) ?
                        ((SuperValue)lbk[enabledIDS[i]]).GetBool() : false;

                    if (bEnabled)
                    {
                        timeSet[i] = lbk.Contains(timeIDS[i]) ?
                            ((SuperValue)lbk[timeIDS[i]]).GetDouble() : 0;
                        eqnSet[i] = lbk.Contains(eqnIDS[i]) ?
                           ((SuperValue)lbk[eqnIDS[i]]).GetString().ToLower() : "";
                    }
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is ArbySet)
            {
                var other = obj as ArbySet;
                // Equal only if every zone's equation text and duration match exactly; anything
                // that is not an ArbySet, including null, is unequal.
                for (int i = 0; i < nZones; i++)
                {
                    if (eqnSet[i] != other.eqnSet[i])
                        return false;
                    if (timeSet[i] != other.timeSet[i])
                        return false;
                }
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(ArbySet left, ArbySet right)
        {
            // A null left operand is never equal, even to null; a null right operand reaches
            // Equals and yields false.
            if ((object)left == null)
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(ArbySet left, ArbySet right)
        {
            // Mirrors ==, so a null left operand always counts as different.
            if ((object)left == null)
                return true;
            return !left.Equals(right);
        }
    }
}
