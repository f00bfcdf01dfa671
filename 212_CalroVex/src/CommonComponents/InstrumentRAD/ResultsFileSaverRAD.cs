/*
 * Writes one results zone's matrix as a tab-separated RAD text file through the StreamWriter given
 * to the constructor. Save picks the zone and the format version. radSaveZero or radSaveTwo then
 * writes the count lines, writeHeader writes a name line and a units line for each column, and
 * writePoints writes one line for each point. Each step has two overloads: one covers every matrix
 * column in matrix order, the other covers only the requested Guids, in list order. Numeric values
 * are converted to display units through varPrefs, and non-numeric columns get the nanValue
 * placeholder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Text;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentRAD
{
    /// <summary>
    /// This class save the matrix data into a result file
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "RAD")]
    public class ResultsFileSaverRAD
    {
        private readonly IVariablePreferences varPrefs;
        private readonly StreamWriter sr;
        private readonly IResultsFile rf;
        /// <summary>
        /// Written in place of every value of a non-numeric column, so each data row still has one
        /// field for every header column.
        /// </summary>
        private const float nanValue = 1.1E+37f;

        /// <summary>
        /// Result file saver class.  Used to output TRIOS2 csv files.
        /// </summary>
        public ResultsFileSaverRAD(StreamWriter sr, IResultsFile rf)
        {
            // Without caller-supplied preferences, units and conversions follow these fixed
            // preferences instead.
            this.varPrefs = new VariablePreferences("SICgs", "SI");
            this.sr = sr;
            this.rf = rf;
        }
        
         /// <summary>
        /// Result file saver class.  Used to output TRIOS2 csv files.
        /// </summary>
        public ResultsFileSaverRAD(StreamWriter sr, IResultsFile rf, IVariablePreferences varPrefs)
        {
            this.varPrefs = varPrefs;
            this.sr = sr;
            this.rf = rf;
        }

        /// <summary>
        /// Saves the contents of the results file to an RAD file.
        /// </summary>
        /// <param name="rz"></param>
        /// <param name="radType"></param>
        /// <returns></returns>
        public bool Save(RadType radType, IResultsZone rz, List<Guid> varId)
        {
            // With no zone given, rf is scanned in order and the first zone whose matrix has
            // points is used; if none has points, rz stays null.
            if (rz == null)
            {
                foreach (IResultsZone item in rf)
                {
                    // Every zone in rf must implement IResultsZoneMain for this cast to succeed.
                    if (((IResultsZoneMain)item).Matrix.PointCount > 0)
                    {
                        rz = item;
                        break;
                    }
                }
            }

            // Both handled versions return true; RadOne or any other value writes nothing and
            // returns false.
            switch (radType)
            {
                case RadType.RadZero:
                    radSaveZero(((IResultsZoneMain)rz).Matrix, varId);
                    return true;
                case RadType.RadTwo:
                    // Version 2 needs the document's file name; when getFileName yields an empty
                    // string, the version 0 layout is written instead.
                    if (getFileName(rz).Length > 0) radSaveTwo(((IResultsZoneMain)rz).Matrix, varId);
                    else radSaveZero(((IResultsZoneMain)rz).Matrix, varId);

                    return true;
            }

            return false;
        }

        private void radSaveZero(ResultsMatrix rm, List<Guid> varId)
        {
            // Requested variables missing from the matrix are added to it first, so the later
            // GetVariableIndex lookups find a column for each. The caller's matrix is changed by
            // this.
            if (varId != null)
            {
                foreach (Guid g in varId)
                {
                    if (!rm.ContainsVariable(g)) 
                        rm.AddVariable(g);
                }
            }

            // Layout: version "0", point count, column count, two header lines per column, then
            // one line per point. For example, 3 points and 2 requested variables give 0, 3, 2,
            // four header lines and three data lines.
            sr.WriteLine(0);
            sr.WriteLine(rm.PointCount);
            if (varId == null)
            {
                sr.WriteLine(rm.VariableCount);
                this.writeHeader(rm);
                this.writePoints(rm);
            }
            else
            {
                sr.WriteLine(varId.Count);
                this.writeHeader(rm, varId);
                this.writePoints(rm, varId);
            }
        }

        private void radSaveTwo(ResultsMatrix rm, List<Guid> varId)
        {
            // Same step as in radSaveZero: requested variables are added to the matrix before
            // anything is written.
            if (varId != null)
            {
                foreach (Guid g in varId)
                {
                    if (!rm.ContainsVariable(g))
                        rm.AddVariable(g);
                }
            }

            // Version 2 is the version 0 block preceded by "2" and the document file name.
            sr.WriteLine(2);
            sr.WriteLine(getFileName(rm.Zone));
            sr.WriteLine(0);
            sr.WriteLine(rm.PointCount);
            if (varId == null)
            {
                sr.WriteLine(rm.VariableCount);
                this.writeHeader(rm);
                this.writePoints(rm);
            }
            else
            {
                sr.WriteLine(varId.Count);
                this.writeHeader(rm, varId);
                this.writePoints(rm, varId);
            }
        }

        private void writeHeader(ResultsMatrix rm)
        {
            Variable variable;
            string name;

            for (int i = 0; i < rm.VariableCount; i++)
            {
                variable = VariablesManager.Instance.FindVariable(rm.GetVariable(i));

                if (variable != null)
                {
                    // An OrcheName entry for the variable replaces its ShortName in the header.
                    name = OrcheName.Instance.ContainsKey(variable.Id) ? OrcheName.Instance[variable.Id] : variable.ShortName;

                    sr.WriteLine(name);
                    sr.WriteLine(this.GetUnits(variable));
                }
                else
                {
                    // An unknown variable still gets two header lines, keeping the header aligned
                    // with the columns. Here the placeholder uses the zero-based column index, so
                    // column 0 is written as Col0 followed by a tab.
                    sr.WriteLine("Col{0}\t", i);
                    sr.WriteLine(" --- ");
                }
            }
        }

        private void writeHeader(ResultsMatrix rm, List<Guid> varId)
        {
            Variable variable;
            string name;
            int j = 0;

            foreach (Guid g in varId)
            {
                variable = VariablesManager.Instance.FindVariable(g);

                if (variable != null)
                {
                    name = OrcheName.Instance.ContainsKey(variable.Id) ? OrcheName.Instance[variable.Id] : variable.ShortName;

                    sr.WriteLine(name);
                    sr.WriteLine(this.GetUnits(variable));
                }
                else
                {
                    // Unlike the other overload, j counts only the unknown variables and starts at
                    // 1. So the first unknown Guid is written as Col1, whatever its position in
                    // varId.
                    sr.WriteLine("Col{0}\t", ++j);
                    sr.WriteLine(" --- ");
                }
            }
        }

        /// <summary>
        /// Method to get the units to be saved to the rad file, in the current variable preference units,
        /// with special characters replaced by plain text.
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
        private string GetUnits(Variable variable)
        {
            // Uses the same varPrefs as ConvertToDisplay in writePoints, so the written units
            // match the converted values.
            string units = variable.GetCurrentUnits(varPrefs, null);

            // Replace special characters in unit name, such as degrees sign.
            units = units.Replace("\u00B0", "deg");
            // For example, "mm³" becomes "mm^3", so the file holds only plain text units.
            units = units.Replace("\u03BC", "micro"); // lower case mu / greek letter mu
            units = units.Replace("\u00B5", "micro"); // micro sign
            units = units.Replace("\u00B3", "^3"); // superscript 3
            units = units.Replace("\u00B2", "^2"); // superscript 2

            return units;
        }

        private void writePoints(ResultsMatrix rm)
        {
            // Each row holds one tab-terminated field per matrix column, so every line ends with a
            // tab. InvariantCulture keeps a '.' decimal separator whatever the machine locale is.
            for (int j = 0; j < rm.PointCount; j++)
            {
                StringBuilder line = new StringBuilder();
                for (int i = 0; i < rm.VariableCount; i++)
                {
                    if (rm.IsColumnNumeric(i))
                    {
                        double d = rm.GetDouble(i, j);
                        // An unknown variable's value is written unconverted; the lookup is
                        // repeated for every cell.
                        Variable variable = VariablesManager.Instance.FindVariable(rm.GetVariable(i));
                        if (variable != null)
                            d = variable.ConvertToDisplay(d, varPrefs, null);
                        line.Append(string.Format(CultureInfo.InvariantCulture, "{0}\t", d));
                    }
                    else
                        line.Append(string.Format(CultureInfo.InvariantCulture, "{0}\t", ResultsFileSaverRAD.nanValue));
                }

                sr.WriteLine(line.ToString());
            }
        }
        
        private void writePoints(ResultsMatrix rm, List<Guid> varId)
        {
            // The column indexes and Variable lookups are done once before the rows. vi and vs run
            // parallel to varId, so position i in all three refers to the same variable.
            int cVar = varId.Count;
            List<int> vi = new List<int>();
            List<Variable> vs = new List<Variable>();

            for (int i = 0; i < cVar; i++)
            {
                vi.Add(rm.GetVariableIndex(varId[i]));
                vs.Add(VariablesManager.Instance.FindVariable(varId[i]));
            }

            for (int j = 0; j < rm.PointCount; j++)
            {
                StringBuilder line = new StringBuilder();
                for (int i = 0; i < cVar; i++)
                {
                    // vi[i] is a valid column only because radSaveZero or radSaveTwo added every
                    // requested variable to the matrix beforehand.
                    if (rm.IsColumnNumeric(vi[i]))
                    {
                        double d = rm.GetDouble(vi[i], j);
                        
                        // A requested Guid unknown to VariablesManager gives a null entry in vs,
                        // and its value is then written unconverted.
                        if (vs[i] != null)
                            d = vs[i].ConvertToDisplay(d, varPrefs, null);

                        line.Append(string.Format(CultureInfo.InvariantCulture, "{0}\t", d));
                    }
                    else
                        line.Append(string.Format(CultureInfo.InvariantCulture, "{0}\t", ResultsFileSaverRAD.nanValue));
                }

                sr.WriteLine(line.ToString());
            }
        }

        private static string getFileName(IResultsZone rz)
        {
            try
            {
                // Follows the zone to its file, then to its document, and returns that document's
                // FileName without directory or extension.
                return Path.GetFileNameWithoutExtension(((IAppDocMain)((IResultsFileMain)((IResultsZoneMain)rz).File).Doc).FileName);
            }
            catch (ArgumentException)
            {
                // An ArgumentException from the path call gives an empty string, which Save treats
                // as no name and answers by writing version 0.
                return string.Empty;
            }
        }

        /// <summary>
        /// Type of RAD file to write out.
        /// </summary>
        public enum RadType
        {
            ///<summary>Rad file version 0.</summary>
            RadZero,
            
            ///<summary>Rad file version 1 - not currently used.</summary>
            RadOne,
            
            ///<summary>Rad file version 2.</summary>
            RadTwo
        }

    }
}
