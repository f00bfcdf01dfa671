/*
 * Reads the method segments of a thermal data file through NGDataFileInfo and offers lookups by
 * segment type, extraction of numeric arguments, and structural comparison of two methods. Missing
 * file info makes the helper invalid, so it reports no steps and hands out empty segments instead
 * of failing. Find and FindLast return a segment typed "Null" when nothing matches, and the double
 * getters turn that into NaN, so callers test results with IsSegType or double.IsNaN.
 */
using System;
using System.Diagnostics;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.XmlRpc.BaseInterface;

using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.ThermalGeneral.Analysis
{
    public class CalmethodHelper
    {
        public enum SegType { Null, DataCollectionRate, Equilibrate, Ramp, Isothermal };

        private readonly NGDataFileInfo dfi;
        public CalmethodHelper(ResultsFileThermalNG results)
        {
            dfi = results.DatafileInfo;
        }

        public CalmethodHelper(NGDataFileInfo dfi)
        {
            this.dfi = dfi;
        }

        /// <summary>
        /// The other accessors check this, so a helper built from null file info behaves as an
        /// empty method.
        /// </summary>
        public bool IsValid => dfi != null;

        public int StepCount => IsValid ? dfi.NumberOfMethodSegments : 0;

        public SegmentInfo GetSegment(int iseg)
        {
            return IsValid ? dfi.GetMethodSegmentInfo(iseg) : new SegmentInfo("", "",  null, "");
        }

        /// <summary>
        /// Produces "&lt;type&gt; format" followed by one "&lt;T&gt; " entry per argument, where T
        /// is the runtime type name or, for double arguments, their value text.
        /// </summary>
        public static string DumpSegment(SegmentInfo si)
        {
            StringBuilder sb = new StringBuilder("<" + si.type + "> " + si.FormatString);
            for (int ic = si.Arguments.Count, j = 0; j < ic; j++)
            {
                object arg = si.Arguments[j];
                var argType = arg.GetType().ToString();
                if (arg is TADoubleSet dset)
                    argType = dset.ValueText;
                sb.Append("<" + argType + "> ");
            }
            return sb.ToString();
        }

        public void Dump()
        {
            for (int ic = StepCount, i = 0; i < ic; i++)
                Trace.WriteLine("Seg" + i + " " + DumpSegment(GetSegment(i)));
            Trace.WriteLine("");
        }

        /// <summary>
        /// Returns NaN when the index is past the end of the argument list or the argument is not a
        /// TADoubleSet.
        /// </summary>
        public double GetDouble(SegmentInfo si, int ind)
        {
            if (si.Arguments.Count > ind)
            {
                object arg = si.Arguments[ind];
                if (arg is TADoubleSet dset)
                    return dset.value;
            }
            return Double.NaN;
        }
        public double GetDouble(SegmentInfo si)
        {
            return GetDouble(si, 0);
        }
        /// <summary>
        /// Enum.TryParse leaves the default value, Null, when the type string does not parse, so
        /// unrecognized segment types compare equal to SegType.Null.
        /// </summary>
        public static bool IsSegType(SegmentInfo si, SegType st)
        {
            Enum.TryParse(si.type, out SegType stParse);
            return stParse == st;
        }
        /// <summary>
        /// Searches forward from iStart inclusive; with segments Equilibrate, Ramp, Ramp and iStart
        /// 2, the second Ramp is returned.
        /// </summary>
        public SegmentInfo Find(SegType st, int iStart)
        {
            for (int ic = StepCount, i = iStart; i < ic; i++)
            {
                var si = GetSegment(i);
                if (IsSegType(si, st))
                    return si;
            }
            return new SegmentInfo {type = SegType.Null.ToString()};
        }
        /// <summary>
        /// Searches backward from iStart inclusive down to segment 0.
        /// </summary>
        public SegmentInfo FindLast(SegType st, int iStart)
        {
            for (int i = iStart; i >= 0; i--)
            {
                var si = GetSegment(i);
                if (IsSegType(si, st))
                    return si;
            }
            return new SegmentInfo { type = SegType.Null.ToString() };
        }
        public SegmentInfo FindLast(SegType st)
        {
            return FindLast(st, StepCount - 1);
        }
        /// <summary>
        /// Uses the first matching segment at or after iStart and reads argument ind from it.
        /// </summary>
        public double GetDouble(SegType st, int iStart, int ind)
        {
            var si = Find(st, iStart);
            return IsSegType(si, SegType.Null) ? Double.NaN : GetDouble(si, ind);
        }
        public double GetDouble(SegType st)
        {
            return GetDouble(st, 0, 0);
        }

        /// <summary>
        /// Segments match when their type, their argument count and each argument pair agree.
        /// </summary>
        public static bool SameAs(SegmentInfo si1, SegmentInfo si2)
        {
            if (si1.type != si2.type)
                return false;
            if (si1.Arguments.Count != si2.Arguments.Count)
                return false;
            for (int ic = si1.Arguments.Count, j = 0; j < ic; j++)
            {
                var arg1 = si1.Arguments[j];
                var arg2 = si2.Arguments[j];
                if (!argMatch(arg1, arg2))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Requires equal step counts and segments that are equal pair by pair, in order.
        /// </summary>
        public static bool SameAs(CalmethodHelper cmh1, CalmethodHelper cmh2)
        {
            if (cmh1.StepCount != cmh2.StepCount)
                return false;
            for (int ic = cmh1.StepCount, i = 0; i < ic; i++){
                var si1 = cmh1.GetSegment(i);
                var si2 = cmh2.GetSegment(i);
                if (!SameAs(si1, si2))
                {
                    return false;
                }
            }
             return true;
        }

        /// <summary>
        /// Only ResultsFileThermalNG instances can be compared; any other type, or null, gives
        /// false.
        /// </summary>
        public static bool SameAs(IResultsFile rf1, ResultsFile rf2)
        {
            var ntrf1 = rf1 as ResultsFileThermalNG;
            var ntrf2 = rf2 as ResultsFileThermalNG;
            if (ntrf1 == null || ntrf2 == null)
                return false;

            return SameAs(new CalmethodHelper(ntrf1), new CalmethodHelper(ntrf2));
        }

        /// <summary>
        /// Arguments must share a runtime type; doubles are compared with EqualishTo, ints and
        /// bools exactly, and any other argument type never matches, so segments that carry such
        /// arguments never compare equal.
        /// </summary>
        private static bool argMatch(object obj1, object obj2)
        {
            if (obj1.GetType() != obj2.GetType())
                return false;
            if (obj1.GetType() == typeof(TADoubleSet))
            {
                if(!((obj1 as TADoubleSet).value).EqualishTo((obj2 as TADoubleSet).value))
                    return false;
            }
            else if (obj1.GetType() == typeof(TAIntSet))
            {
                if ((obj1 as TAIntSet).value != (obj2 as TAIntSet).value)
                    return false;
            }
            else if (obj1.GetType() == typeof(TABoolSet))
            {
                if ((obj1 as TABoolSet).value != (obj2 as TABoolSet).value)
                    return false;
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
