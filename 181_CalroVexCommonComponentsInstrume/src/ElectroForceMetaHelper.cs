/*
 * Stores name/value metadata strings in the order they are added and answers lookups by name,
 * either as text or parsed to a double. ElectroForceMetaHelper owns a list of ElectroForceMetaItem
 * entries. Add refuses a name that matches an existing one exactly. Both TryGetMetaValue overloads
 * search ignoring case, and the double overload is built on the string one. Each item can also
 * produce a string-typed Scalar keyed by its ScalarId.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    public class ElectroForceMetaItem
    {
        private readonly string _nameStr;
        private readonly string _valueStr;
        /// <summary>
        /// Always String here, so every Scalar built by BuildScalar holds a string value.
        /// </summary>
        private readonly ValueStorageType vst;

        public ElectroForceMetaItem(string nameStr, string valueStr)
        {
            _nameStr = nameStr;
            _valueStr = valueStr;
            vst = ValueStorageType.String;
        }

        public Scalar BuildScalar()
        {
            // ScalarId is Guid.Empty unless a caller has set it first.
            return new Scalar(ScalarId, vst);
        }

        public Guid ScalarId
        {
            get;
            set;
        }

        public string Name
        {
            get { return _nameStr; }
        }

        public string Value
        {
            get { return _valueStr; }
        }

        public override string ToString()
        {
            return _nameStr + " " + _valueStr;
        }
    }


    public class ElectroForceMetaHelper
    {
        private readonly List<ElectroForceMetaItem> metaList = new List<ElectroForceMetaItem>();

        public bool Add(string nameStr, string valueStr)
        {
            // The duplicate test is an exact, case-sensitive match, so "Notes" and "notes" can
            // both be added.
            if (!HasMetaItem(nameStr))
            {
                metaList.Add(new ElectroForceMetaItem(nameStr, valueStr));
                return true;
            }
            return false;
        }

        public int Count
        {
            get { return metaList.Count; }
        }

        public void Clear()
        {
            metaList.Clear();
        }

        public bool HasMetaItem(string nameStr)
        {
            foreach (var item in metaList)
            {
                if (item.Name == nameStr)
                {
                    return true;
                }
            }
            return false;
        }

        public bool TryGetMetaValue(string name, out string valueStr)
        {
            // Every item is checked without stopping. When several names match ignoring case, the
            // value of the last one is returned. On a miss valueStr stays empty.
            bool result = false;
            valueStr = string.Empty;
            foreach (ElectroForceMetaItem mm in metaList)
            {
                if (mm.Name.ToLower() == name.ToLower())
                {
                    valueStr = mm.Value;
                    result = true;
                }
            }
            return result;
        }

        public bool TryGetMetaValue(string name, out double dblValue)
        {
            // NaN is left only when the name is missing. A value that does not parse gives false
            // and 0, as double.TryParse does under the current culture.
            dblValue = double.NaN;

            string valueStr;
            if (!TryGetMetaValue(name, out valueStr))
            {
                return false;
            }

            return double.TryParse(valueStr, out dblValue);
        }

        public List<string> GetMetaNames()
        {
            List<string> sl = new List<string>();
            foreach (ElectroForceMetaItem mm in metaList)
            {
                sl.Add(mm.Name);
            }
            return sl;
        }

        public void Dump()
        {
            foreach(ElectroForceMetaItem mm in metaList)
            {
                Trace.WriteLine(" ElectroForceMetaItem: " + mm.Name + " = " + mm.Value);
            }
        }
    }
}
