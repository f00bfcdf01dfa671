/*
 * Reads metadata out of thermal results data files and combines that metadata across several
 * files. It walks the public fields of the file's Header with reflection. NGDataFileInfoPeeker
 * wraps one NGDataFileInfo and its ResultsFileThermalNG. Header values come from a named parent
 * field and a named child field, whose text and units are read by invoking the get_value and
 * get_units methods found by name, while sample details come from the results file's
 * SampleThermal. NGDataFileInfoSet holds a list of peekers and reports, per property, the shared
 * value when all items agree and a marker (a resource string, Guid.Empty or TempCalType.Ref) when
 * they don't. Nothing is cached, so every property read repeats the reflection walk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.ThermalCommon;
using CalroVex.ThermalGeneral.Analysis;
using CalroVex.ThermalResources;
using Properties = CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Each instance is read-only after construction: both fields are set once, and IsValid depends
    /// only on whether dfi was obtained.
    /// </summary>
    public class NGDataFileInfoPeeker : INGDataFileInfoPeeker, INGDataFileInfoBase
    {
        /// <summary>
        /// Source of Header, the root of all reflected lookups; null when the peeker was built from
        /// a results file that isn't a ResultsFileThermalNG.
        /// </summary>
        private readonly NGDataFileInfo             dfi;
        private readonly ResultsFileThermalNG       rf;

        /// <summary>
        /// Names of public fields on Header, or nested below it, matched exactly by getFieldObj.
        /// </summary>
        private const string prefName           = "Preferences";
        private const string configName         = "Configuration";
        private const string procName           = "ExperimentProcedure";
        private const string calSetIdsName      = "CalibrationSetIDs";
        private const string tzCalGuidName      = "TzeroCalGUID";

        /// <summary>
        /// Accepts any IResultsFile, but only a ResultsFileThermalNG yields data: for any other
        /// type, or null, both rf and dfi stay null and IsValid is false, so header lookups return
        /// null or empty strings.
        /// </summary>
        public NGDataFileInfoPeeker(IResultsFile rf)
        {
            this.rf = rf as ResultsFileThermalNG;
            if (rf is ResultsFileThermalNG) dfi = (rf as ResultsFileThermalNG).DatafileInfo;
        }

        /// <summary>
        /// Wraps the data file info in a new ResultsFileThermalNG so that the sample-based
        /// properties work the same as with the other constructor.
        /// </summary>
        public NGDataFileInfoPeeker(NGDataFileInfo dfi)
        {
            this.dfi = dfi; 
            this.rf = new ResultsFileThermalNG(dfi);
        }

        public bool IsValid { get { return dfi != null;}}
        
        /// <summary>
        /// Writes to the trace each public field of Header and then, through DumpInfo, details of
        /// the object held in that field; does nothing when no data file info was loaded.
        /// </summary>
        public void Dump()
        {
            if (IsValid)
            {
                object fieldsObj = dfi.Header;

                Type t2 = fieldsObj.GetType();
                System.Reflection.FieldInfo[] fieldInfos = t2.GetFields();

                foreach (System.Reflection.FieldInfo fi in fieldInfos)
                {
                    Trace.WriteLine("FieldInfo: " + fi);

                    object fieldVal = fi.GetValue(fieldsObj);

                    DumpInfo(fieldVal);
                }
            }
        }

        /// <summary>
        /// Traces the runtime type and public field list of obj, then, if the type has a public
        /// get_value method (the getter of a property named value), that method's result; a null
        /// obj writes nothing.
        /// </summary>
        public void DumpInfo(object obj)
        {
            if (obj != null)
            {
                Type t2 = obj.GetType();

                Trace.WriteLine(" ***** DumpInfo: " + obj.GetType());
                System.Reflection.FieldInfo[] fieldInfos = t2.GetFields();

                foreach (System.Reflection.FieldInfo fi in fieldInfos)
                {
                    Trace.WriteLine("      field: " + fi);
                }

                System.Reflection.MethodInfo getValue = t2.GetMethod("get_value");

                if (getValue != null)
                {
                    object valObj = getValue.Invoke(obj, null);

                    Trace.WriteLine("           gotValue: type: " + valObj.GetType() + " = <" + valObj + ">");
                }
            }
        }

        /// <summary>
        /// Like the value step of DumpInfo but needs both get_value and get_units; if either is
        /// missing it traces which of the two were found instead.
        /// </summary>
        public void dumpValueUnits(object obj)
        {
            Type t2 = obj.GetType();

            System.Reflection.MethodInfo getValue   = t2.GetMethod("get_value");
            System.Reflection.MethodInfo getUnits   = t2.GetMethod("get_units");

            if ((null != getValue) && (null != getUnits))
            {
                object valObj   = getValue.Invoke(obj, null);
                object unitsObj = getUnits.Invoke(obj, null);

                Trace.WriteLine("Value: " + valObj + " Units: " + unitsObj);                
            }
            else
                Trace.WriteLine("dumpValueUnits() failed: " + (getValue != null) + " : " + (getUnits != null));
        }

        /// <summary>
        /// Two-level lookup Header.parentName.fieldName; returns null when the peeker is invalid or
        /// either name isn't a public field at its level.
        /// </summary>
        public object GetField(string parentName, string fieldName)
        {
            object parent = getFieldObj(null, parentName);

            if (parent != null)
            {
                object child = getFieldObj(parent, fieldName);

                return child;
            }

            return null;
        }

        /// <summary>
        /// TAListSet&lt;string&gt; values are read through GetDataSetValue, and other field objects
        /// through their get_value getter; a missing field gives an empty string.
        /// </summary>
        public string GetFieldString(string parentName, [System.ComponentModel.Localizable(false)] string fieldName)
        {
            object obj = GetField(parentName, fieldName);

            if (obj is TAListSet<string>)
                return (obj as TAListSet<string>).GetDataSetValue().ToString();
            else
                return getString(obj);
        }

        /// <summary>
        /// Returns the field object's get_units result as text, or an empty string when the field
        /// or the getter is absent.
        /// </summary>
        public string GetFieldUnits(string parentName, string fieldName)
        {
            object obj = GetField(parentName, fieldName);

            return getunits(obj);
        }

        public string ProcId
        {
            // Falls back to the all-zero GUID text when no data file info is loaded.
            get { return  dfi != null ?  dfi.ProcGuid : Guid.Empty.ToString(); }
        }

        public NGDataFileInfo DFI       { get{ return dfi; }}

        public IResultsFile Results { get { return rf; } }

        /// <summary>
        /// Text of obj's value property, found by reflection; empty for a null obj or for a type
        /// without get_value.
        /// </summary>
        private string getString(object obj)
        {
            if (obj == null) return "";

            Type t2 = obj.GetType();

            System.Reflection.MethodInfo getValue = t2.GetMethod("get_value");

            if (null != getValue)
            {
                object valObj   = getValue.Invoke(obj, null);
                
                return valObj.ToString();
            }

            return "";
        }
        
        /// <summary>
        /// Same lookup as getString but for get_units, with the same empty-string results.
        /// </summary>
        private string getunits(object obj)
        {
            if (obj == null) return "";

            Type t2 = obj.GetType();

            System.Reflection.MethodInfo getUnits = t2.GetMethod("get_units");

            if (null != getUnits)
            {
                object unitsObj = getUnits.Invoke(obj, null);

                return unitsObj.ToString();
            }

            return "";
        }

        /// <summary>
        /// Linear search of the public fields of parent by exact, case-sensitive name. A null
        /// parent means Header, so a caller that passes on a null result from an earlier step
        /// restarts the search at Header. Returns null when the peeker is invalid or the name isn't
        /// found.
        /// </summary>
        private object getFieldObj(object parent, string fieldName)
        {
            if (IsValid)
            {
                if (parent == null)
                    parent = dfi.Header;

                Type t2 = parent.GetType();
                System.Reflection.FieldInfo[] fieldInfos = t2.GetFields();

                foreach (System.Reflection.FieldInfo fi in fieldInfos)
                {
                    if (fi.Name == fieldName)
                    {
                        object fieldVal = fi.GetValue(parent);

                        return fieldVal;
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Each of these reads a fixed Header subsection and field through GetFieldString, so an
        /// absent field gives an empty string.
        /// </summary>
        public string InstrumentSerialNumber    { get { return GetFieldString(configName, "InstrumentSerialNumber"); } }
        public string CoolerType                { get { return GetFieldString(prefName, "CoolerType"); } }
        public string CellSerialNumber          { get { return GetFieldString(prefName, "CellSerialNumber"); } }

        public string MyHeatFlow                { get { return GetFieldString(prefName, "SelectHeatFlow"); } }


        /// <summary>
        /// Preferences holds two gas fields, and GasSelector decides which one is reported.
        /// </summary>
        public string GasType
        {
            get
            {
                string gasSelector  = GetFieldString(prefName, "GasSelector");
                // Only the exact selector text for gas 2 picks Gas2Type; any other value,
                // including an empty one, picks Gas1Type.
                string gasTypeStr   = gasSelector == "Common.Gas.Select.Gas2" ? "Gas2Type" : "Gas1Type";

                string retVal = GetFieldString(prefName, gasTypeStr);

                return retVal;
            }
        }

        /// <summary>
        /// The sample-based properties read the results file's sample. When it is missing or not a
        /// SampleThermal they return the mismatch resource string (NaN for SampleMass), the same
        /// marker the set uses for disagreement.
        /// </summary>
        public string PanType
        {
            get
            {
                if (rf != null)
                {
                    SampleThermal st = rf.Sample as SampleThermal;

                    if (st != null)
                        return st.PanType;
                }

                return Properties.Resources.CalibrationStr_Mismatch;
            }
        }

        public SampleThermal Sample { get { return rf.Sample as SampleThermal; } }

        public string SampleName
        {
            get
            {
                if (rf != null)
                {
                    SampleThermal st = rf.Sample as SampleThermal;

                    if (st != null)
                        return st.Name;
                }

                return Properties.Resources.CalibrationStr_Mismatch;
            }
        }

        public double SampleMass
        {
            get
            {
                if (rf != null)
                {
                    SampleThermal st = rf.Sample as SampleThermal;

                    if (st != null)
                        return st.SampleSize;
                }

                return double.NaN;
            }
        }

        public string SampleTemplate
        {
            get
            {
                if (rf != null)
                {
                    SampleThermal st = rf.Sample as SampleThermal;

                    if (st != null)
                        return st.SampleTemplate;
                }

                return Properties.Resources.CalibrationStr_Mismatch;
            }
        }

        /// <summary>
        /// Maps the SelectHeatFlow text to a calibration type by substring. Text containing both T4
        /// and T1 gives T4, because T4 is tested first, and text with none of the three, including
        /// empty text, gives Ref.
        /// </summary>
        public TempCalType HeatFlowType
        {
            get
            {
                string heatFlowStr  = MyHeatFlow;

                // select t4p first, since, t4p contains t4
                if (heatFlowStr.Contains("T4P"))
                    return TempCalType.T4P;
                else if (heatFlowStr.Contains("T4"))
                    return TempCalType.T4;
                else if (heatFlowStr.Contains("T1"))
                    return TempCalType.T1;

                return TempCalType.Ref;
            }
        }

        /// <summary>
        /// Walks Header.ExperimentProcedure.CalibrationSetIDs.TzeroCalGUID by field name. A null at
        /// any step makes the next getFieldObj call search Header instead, so a missing level ends
        /// in null unless Header itself has the next name.
        /// </summary>
        public string TZeroIdStr
        {
            get
            {
                try
                {
                    // work around our xmlrpc backward compatibility.
                    // struct is serialized as {name : value} from the server.
                    // If new field is added into struct, old client cannot parse
                    // data from server because old client struct doesn't have this field!

                    // ExperimentProcedure.CalibrationSetIDs.TzeroCalGUID
                    object procObj      = getFieldObj(null, procName);
                    // CalibrationSetID_struct
                    object calSetObj    = getFieldObj(procObj, calSetIdsName);
                    //{00000000-0000-0000-0000-000000000001}
                    object guidObj      = getFieldObj(calSetObj, tzCalGuidName);

                    // Only a TAStringSet result is accepted; any other object, a null, or an
                    // exception thrown during the walk yields the all-zero GUID text.
                    TAStringSet guidSet = guidObj as TAStringSet;

                    if (guidSet != null)
                        return guidSet.value;
                }
                catch (Exception)
                {
                }

                return Guid.Empty.ToString();
            }
        }

        /// <summary>
        /// Text that doesn't parse as a GUID becomes Guid.Empty.
        /// </summary>
        public Guid TZeroId
        {
            get
            {
                Guid id;

                return Guid.TryParse(TZeroIdStr, out id) ? id : Guid.Empty;
            }
        }
    }

    /// <summary>
    /// A list of per-file peekers exposing the same base interface, so one file and a group of
    /// files can be read alike. String properties return the first item's value when every item
    /// matches it, and return null for an empty set.
    /// </summary>
    public class NGDataFileInfoSet : List<INGDataFileInfoPeeker>, INGDataFileInfoBase
    {
        public NGDataFileInfoSet()
        {
        }

        /// <summary>
        /// Builds one peeker per results file; an item whose file isn't a ResultsFileThermalNG is
        /// still added and makes IsValid false.
        /// </summary>
        public NGDataFileInfoSet(List<IResultsFile> rr)
        {
            foreach (IResultsFile rf in rr)
               Add(new NGDataFileInfoPeeker(rf));
        }

        /// <summary>
        /// Opens each path as an NGDataFileInfo, passing true as its second argument, and wraps it
        /// in a peeker.
        /// </summary>
        public NGDataFileInfoSet(List<string> files)
        {
            foreach (string fn in files)
                Add(new NGDataFileInfoPeeker(new NGDataFileInfo(fn, true)));
        }

        /// <summary>
        /// Dump does nothing for a group, and reading Results throws NotImplementedException.
        /// </summary>
        public void Dump() {}
        public IResultsFile Results { get { throw new NotImplementedException("NGDataFileInfoSet.Results"); } } 

        /// <summary>
        /// The first value read becomes the reference, and a later differing value returns the
        /// mismatch string at once. A null value leaves the reference unset, so the next item's
        /// value becomes the reference. The other string properties below follow the same pattern.
        /// </summary>
        public string CellSerialNumber
        {
            get
            {
                string txt = null;

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (txt == null)
                        txt = ngdfipItem.CellSerialNumber;
                    else if (txt != ngdfipItem.CellSerialNumber)
                        return Properties.Resources.CalibrationStr_Mismatch;
                }

                return txt;
            }
        }
        public string CoolerType
        {
            get
            {
                string txt = null;

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (txt == null)
                        txt = ngdfipItem.CoolerType;
                    else if (txt != ngdfipItem.CoolerType)
                        return Properties.Resources.CalibrationStr_Mismatch;
                }

                return txt;
            }
        }
        public string GasType
        {
            get
            {
                string txt = null;

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (txt == null)
                        txt = ngdfipItem.GasType;
                    else if (txt != ngdfipItem.GasType)
                        return Properties.Resources.CalibrationStr_Mismatch;
                }

                return txt;
            }
        }
        public string PanType
        {
            get
            {
                string txt = null;

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (txt == null)
                        txt = ngdfipItem.PanType;
                    else if (txt != ngdfipItem.PanType)
                        return Properties.Resources.CalibrationStr_Mismatch;
                }
 
                return txt;
            }
        }
        public string SampleName
        {
            get
            {
                string txt = null;

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (txt == null)
                        txt = ngdfipItem.SampleName;
                    else if (txt != ngdfipItem.SampleName)
                        return Properties.Resources.CalibrationStr_Mismatch;
                }

                return txt;
            }
        }
        /// <summary>
        /// Average of the items' sample masses, where any NaN item makes the whole result NaN. For
        /// example, masses 4.0 and 6.0 give 5.0, and an empty set gives 0.0/0, which is NaN.
        /// </summary>
        public double SampleMass
        {
            get
            {
                double value = 0.0;

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (Double.IsNaN(ngdfipItem.SampleMass))
                        return Double.NaN;

                    value += ngdfipItem.SampleMass;
                }

                return value/Count;
            }
        }
        public string SampleTemplate
        {
            get
            {
                string txt = null;

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (txt == null)
                        txt = ngdfipItem.SampleTemplate;
                    else if (txt != ngdfipItem.SampleTemplate)
                        return Properties.Resources.CalibrationStr_Mismatch;
                }

                return txt;
            }
        }
        public string MyHeatFlow
        {
            get
            {
                string txt = null;

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (txt == null)
                        txt = ngdfipItem.MyHeatFlow;
                    else if (txt != ngdfipItem.MyHeatFlow)
                        return Properties.Resources.CalibrationStr_Mismatch;
                }

                return txt;
            }
        }

        /// <summary>
        /// Ref serves both as unset and as the mismatch result. For example, Ref, T4, T4 gives T4
        /// because a leading Ref is replaced; T4, T1 gives Ref; and T4, Ref also gives Ref.
        /// </summary>
        public TempCalType HeatFlowType
        {
            get
            {
                TempCalType txt = TempCalType.Ref;

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (txt == TempCalType.Ref)
                        txt = ngdfipItem.HeatFlowType;
                    else if (txt != ngdfipItem.HeatFlowType)
                        return TempCalType.Ref;
                }

                return txt;
            }
        }

        /// <summary>
        /// On disagreement returns the all-zero GUID text in the default D format, matching what a
        /// single peeker returns when it finds no ID.
        /// </summary>
        public string TZeroIdStr
        {
            get
            {
                string txt = null;

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (txt == null)
                        txt = ngdfipItem.TZeroIdStr;
                    else if (txt != ngdfipItem.TZeroIdStr)
                        return Guid.Empty.ToString("D");
                }

                return txt;
            }
        }

        /// <summary>
        /// Unlike TZeroIdStr, later items with Guid.Empty don't count as disagreement. For example,
        /// A, Empty, A gives A; A, B gives Guid.Empty; and an empty set gives Guid.Empty.
        /// </summary>
        public Guid TZeroId
        {
            get
            {
                Guid id = Guid.Empty;

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (id == Guid.Empty)
                        id = ngdfipItem.TZeroId;
                    else if (ngdfipItem.TZeroId != Guid.Empty && id != ngdfipItem.TZeroId)
                        return Guid.Empty;
                }

                return id;
            }
        }

        /// <summary>
        /// Joins every item's ProcId with a pipe and no trailing separator: three items give a|b|c,
        /// and an empty set gives an empty string because the loop never runs.
        /// </summary>
        public string ProcId
        {
            get
            {
                System.Text.StringBuilder retVal = new System.Text.StringBuilder();
                int c = Count - 1;

                for (int i = 0; i < Count; i++)
                    retVal.Append(i == c ? this[i].ProcId : this[i].ProcId + "|");

                return retVal.ToString();
            }
        }

        public string InstrumentSerialNumber
        {
            get
            {
                string sn = null;

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (sn == null)
                        sn = ngdfipItem.InstrumentSerialNumber;
                    else if (sn != ngdfipItem.InstrumentSerialNumber)
                        return Properties.Resources.CalibrationStr_Mismatch;
                }

                return sn;
            }
        }

        /// <summary>
        /// True only when every item is valid, so an empty set counts as valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                    if (!ngdfipItem.IsValid)
                        return false;

                return true;
            }
        }

        /// <summary>
        /// Compares each item's CalmethodHelper, built from its data file info, against the first
        /// item's using CalmethodHelper.SameAs; an empty set is reported as not the same.
        /// </summary>
        public bool SameMethod
        {
            get
            {
                if (Count == 0) return false;

                CalmethodHelper cmh = new CalmethodHelper(this[0].DFI);

                foreach (INGDataFileInfoPeeker ngdfipItem in this)
                {
                    if (!CalmethodHelper.SameAs(cmh, new CalmethodHelper(ngdfipItem.DFI)))
                        return false;
                }

                return true;
            }
        }

    }

}
