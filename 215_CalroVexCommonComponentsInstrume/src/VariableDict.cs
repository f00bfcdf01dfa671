/*
 * Maps instrument variable codes (TocDef) to variable GUIDs through one instance, built when the
 * class is first used. The constructor copies the DataTocDefGuid.TartGuidID table, deriving a GUID
 * with TartScalar.toGuid for entries whose IdGuid is empty. It then adds a derived GUID for every
 * defined TocDef code from 100 to 399 that the table lacked. After construction the dictionary is
 * only read, and a DEBUG-only dump writes XML entries for mapped GUIDs that VariablesManager does
 * not know.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// A dictionary of Guids for all variables. The dictionary key for tart variables is 
    /// the tart variable.
    /// </summary>
    public class VariableDict
    {
        /// <summary>
        /// The instance know to the world!
        /// </summary>
        public static VariableDict Instance
        {
            get { return instance; }
        }

        private static readonly VariableDict instance = new VariableDict();

        /// <summary>
        /// The dictionary for variableIndex-->Guid associations.
        /// </summary>
        private readonly Dictionary<TocDef, Guid> tdDict = new Dictionary<TocDef, Guid>();

        /// <summary>
        /// Construct the dictionary
        /// </summary>
        private VariableDict()
        {
            foreach (TocGuidDef tg in DataTocDefGuid.TartGuidID)
            {
                // Dictionary.Add throws on a repeated code, so the table must list each TocDef
                // only once.
                if (tg.IdGuid == Guid.Empty)
                    tdDict.Add(tg.td, TartScalar.toGuid(tg.td));
                else
                    tdDict.Add(tg.td, tg.IdGuid);
            }

            const int tocDefMinData = 100;
            const int tocDefMaxData = 399;

            for (int num = tocDefMinData; num <= tocDefMaxData; num++)
            {
                if (Enum.IsDefined(typeof(TocDef), num))
                {
                    TocDef td = (TocDef)num;
                    // Codes already taken from the table keep their table GUID. Only defined codes
                    // in the range that are still missing get a derived one, so a defined code 150
                    // absent from the table maps to TartScalar.toGuid((TocDef)150).
                    if (!tdDict.ContainsKey(td))
                        tdDict.Add(td, TartScalar.toGuid(td));
                }
            }
        }

        public bool IsAresVariable(TocDef td)
        {
            // A code counts only if it maps to a non-empty GUID, and an unmapped code returns
            // false instead of throwing.
            if (tdDict.ContainsKey(td))
                return tdDict[td] != Guid.Empty;
            return false;
        }

        public bool IsAresVariable(int id)
        {
            return IsAresVariable((TocDef)id);
        }

        /// <summary>
        /// Returns the guid for the given variable index.
        /// </summary>
        public Guid GetVariable(TocDef td)
        {
            // Unlike IsAresVariable, this indexer throws KeyNotFoundException for an unmapped
            // code.
            return tdDict[td];
        }

        /// <summary>
        /// Returns the guid for the given variable index.
        /// </summary>
        public Guid GetVariable(AresG2VariableIndex variableIndex)
        {
            // The int and AresG2VariableIndex overloads cast straight to TocDef, so their numbers
            // must match TocDef values.
            return GetVariable((TocDef)variableIndex);
        }

        /// <summary>
        /// Returns the guid for the given variable index.
        /// </summary>
        public Guid GetVariable(int variableIndex)
        {
            return GetVariable((TocDef)variableIndex);
        }

        /// <summary>
        /// Dump VariableDict
        /// </summary>
        [Conditional("DEBUG")]
        public void dbDumpVariablesXML()
        {
            // The Conditional attribute drops calls in builds without DEBUG. Each GUID unknown to
            // VariablesManager becomes one XML Variable entry whose name, short name and symbolic
            // name are all the tart name, and whose description ends with the code in brackets,
            // such as " [150]".
            const string varTemplate = "    <Variable><!--AutoGen-->\r\n      <ID>{0}</ID>\r\n      <Type>Normal</Type>\r\n      <TypeId>{1}</TypeId>\r\n      <Description>{2}</Description>\r\n      <Text Lang=\"en\">\r\n        <Name>{3}</Name>\r\n        <ShortName>{4}</ShortName>\r\n        <SymbolicName>{5}</SymbolicName>\r\n      </Text>\r\n    </Variable>\r\n    ";
            int i = 0;
            StringBuilder sb = new StringBuilder();
            TocDescript tDesc = new TocDescript();
            foreach (TocDef td in tdDict.Keys)
            {
                Guid gID = tdDict[td];
                Variable newVar = VariablesManager.Instance.FindVariable(gID);

                if (newVar == null)
                {
                    i++;
                    string name = TartWrap.GetName(td);

                    string standardName = name;
                    string shortName = standardName;
                    string symbolName = standardName;
                    string desc = tDesc.Fetch(td) + " [" + ((int)td) + "]";

                    string txt = string.Format(varTemplate, gID.ToString(), name, desc, standardName, shortName, symbolName);
                    sb.AppendLine(txt);
                }
            }
            Debug.WriteLine(sb.ToString());
        }
    }
}
