/*
 * Debug helpers that write out the variables held in results matrices. DumpVariables() walks every
 * zone of the active results document and writes a header per zone and one tab-separated line per
 * variable into a temp file. It then opens that file with notepad.exe, and does nothing when the
 * active document is not an IResultsDoc. DumpVariableManager instead writes the registered result
 * variables to the trace output.
 */
using System.Diagnostics;
using System.IO;

using System.Text;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace Trios.DebugTesting
{
    public class ResultsMatrixHelper
    {
        public static void DumpVariables()
        {
            IResultsDoc rd = EuphylliaAppWrap.Instance.ActiveDoc as IResultsDoc;
            if (rd != null)
            {
                // Read once and passed to every zone, so all variable units are resolved against
                // the same preferences.
                IVariablePreferences vp = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                StringBuilder sb = new StringBuilder();
                foreach (var r in rd.Results)
                {
                    sb.AppendLine("File:" + r.File.FullFileName);
                    sb.AppendLine("Zone:" + r.Name + " Variables: " + r.Matrix.VariableCount.ToString());
                    sb.AppendLine("ProcedureType:" + r.ProcedureType.ToString() + " RampType: " + r.RampType.ToString());
                    sb.AppendLine(" Variable Name\tShortName\tSymbolicName\tUnits\tTypeId\tDescription\tGuid");
                    sb.AppendLine(" ========================================");
                    DumpVariables(r, vp, sb);
                }
                // GetTempFileName creates an empty file with a unique name, which the writer then
                // overwrites. The file stays on disk after the dump.
                string tempFile = Path.GetTempFileName();
                using (StreamWriter sw = new StreamWriter(tempFile))
                {
                    sw.WriteLine(sb.ToString());
                    sw.Close();
                }
                // Disposing the Process only releases this handle; the started editor keeps
                // running with the file.
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = "notepad.exe";
                    p.StartInfo.Arguments = tempFile;
                    p.Start();
                }
            }
        }

        /// <summary>
        /// Appends one line per variable id in the zone's matrix, looked up in VariablesManager. An
        /// id with no definition gets a "Missing variable" line instead. Any exception, including a
        /// zone that is not an IResultsZoneMain, stops this zone's dump with a single error line
        /// and keeps the lines already written.
        /// </summary>
        public static void DumpVariables(IResultsZone z, IVariablePreferences varPrefs, StringBuilder sb)
        {
            try
            {
                // iterate through the result variables...
                ResultsMatrix rm = (z as IResultsZoneMain).Matrix;
                var vars = rm.GetVariables();
                foreach (var v in vars)
                {
                    var variable = VariablesManager.Instance.FindVariable(v);
                    if (variable == null)
                    {
                        sb.AppendLine("Missing variable: " + v.ToString());
                    }
                    else
                        sb.AppendLine(
                        variable.Name + "\t" +
                        variable.ShortName + "\t" +
                        variable.SymbolicName + "\t [" +
                        variable.GetCurrentUnits(varPrefs, null) + "]\t : " +
                        variable.TypeId + "\t" +
                        variable.Description + "\t" +
                        variable.Id.ToString());
                }
            }
            catch (System.Exception ex)
            {
                sb.AppendLine("DumpVariables exception: " + ex.Message);
            }
        }

        public static void DumpVariableManager()
        {
            VariableCollection vc = VariablesManager.Instance.GetVariables(VariableType.Result);
            int i = 0;
            foreach (var v in vc)
            {
                // i is pre-incremented, so numbering starts at 1.
                Trace.WriteLine(++i + "\t" + v.TypeId + "\t" + v.Name + "\t" + v.ShortName + "\t" + v.SymbolicName);
            }
        }
    }
}
