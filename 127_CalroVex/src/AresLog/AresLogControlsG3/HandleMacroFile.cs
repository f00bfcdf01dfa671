/*
 * Runs a text macro against a Tart database one line at a time, on the calling thread. HandleFile
 * splits the text into lines, logs full-line // comments and strips trailing ones. It passes lines
 * starting with @ to handleCommand and all others to handleLine, which reads a name, an optional
 * [offset] and a value for pokeTocDef to parse, set and push. The first line that fails or throws
 * stops the script, and completion is logged either way. Commands sleep with Thread.Sleep, so a
 * run blocks its caller for seconds.
 */
using System;
using System.Globalization;
using System.Threading;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.AresLog.AresLogControlsG3
{
    /// <summary> public class to parse a macro file </summary>
    public class HandleMacroFile
    {
        public static void HandleFile(ISuperTartDB tart, ILogMsg log, string macroString)
        {
            char[] splitLine = "\r\n".ToCharArray();
            // Splitting on CR and LF separately and dropping empty entries handles both CRLF and
            // LF endings and skips blank lines.
            string[] macroLines = macroString.Split(splitLine, StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in macroLines)
            {
                string trimLine = line.Trim();
                if (trimLine.Length == 0)
                    continue;

                try
                {
                    bool bOk = true;
                    if ((trimLine.StartsWith("//")))
                    {
                        log.Append(trimLine);
                        continue;
                    }
                    // Everything from the first // onward is dropped, even inside a quoted value.
                    if (trimLine.Contains("//"))
                    {
                        int i = trimLine.IndexOf("//");
                        trimLine = trimLine.Substring(0, i);
                    }

                    // Command lines are logged before they run; other lines are logged by
                    // pokeTocDef only after a successful write.
                    if (trimLine.StartsWith("@"))
                    {
                        log.Append(trimLine);
                        bOk = handleCommand(tart, trimLine);
                    }
                    else
                        bOk = handleLine(tart, log, trimLine);

                    // A failing line or an exception stops the script.
                    if (!bOk)
                    {
                        log.Append("HandleMacroFile line Failed");
                        break;
                    }
                }
                catch (Exception ex)
                {
                    log.Append("HandleMacroFile Exception: " + ex.Message);
                    break;
                }
            }
            log.Append("HandleMacroFile done\n");
        }
        private static bool handleLine(ISuperTartDB tart, ILogMsg log, string macroLine)
        {
            char[] splitLine = "\t ".ToCharArray();
            // Parses "name value" or "name[offset] value", where name is a TocDef member or its
            // number; "CmdArgInt_0[2] 0x10" gives name CmdArgInt_0, offset 2 and value "0x10".
            string[] splitString = macroLine.Split(splitLine, StringSplitOptions.RemoveEmptyEntries);

            // A line with a single token throws IndexOutOfRangeException here, which the caller
            // logs before stopping the script.
            string tocDefStr = splitString[0];
            string valueStr = splitString[1];
            TocDef td = TocDef.NO_TOC;
            int offset = 0;

            //a quoted string is all one string, spaces included, without its quotes
            if (splitString[1].StartsWith("\""))
            {
                // The quoted value runs from the first to the last quote on the line, so
                // StmdRemoteFile "a b.txt" yields a b.txt. A lone quote gives a length of -1, and
                // Substring throws, which stops the script.
                int firstQuote = macroLine.IndexOf('"');
                int found = macroLine.LastIndexOf('"') - firstQuote - 1;

                valueStr = macroLine.Substring((firstQuote + 1), found);
            }
            if (tocDefStr.Contains("[") && tocDefStr.Contains("]"))
            {
                int start = tocDefStr.IndexOf('[');
                int found = tocDefStr.IndexOf(']') - start - 1;
                // Bracket content that is not an integer fails the line; otherwise the name
                // becomes the text before '['.
                if (!Int32.TryParse(tocDefStr.Substring(start + 1, found),
                    out offset))
                    return false;
                tocDefStr = tocDefStr.Substring(0, start);
            }

            // An unknown name yields NO_TOC and fails the line.
            td = getTocDef(tocDefStr);
            if (td != TocDef.NO_TOC)
                return pokeTocDef(tart, log, td, offset, valueStr);

            return false;
        }

        // ------------------------------------------------------------
        /// <summary> write a TocDef to a C2F object string </summary>
        private static bool pokeTocDef(ISuperTartDB tart, ILogMsg log,
            TocDef td, int iOffset, string valueStr)
        {
            // The object's type in the database, not the text, decides how the value is parsed.
            TartCast t = tart.GetObjType(td);
            object o = null;
            int count = -1;

            switch (t)
            {
                case TartCast.INT32: //--int
                    // A lower-case "0x" marks hex digits parsed as a bit pattern, so "0xFFFFFFFF"
                    // gives -1 for INT32; decimal text uses the current culture.
                    if (valueStr.StartsWith("0x"))
                    {
                        valueStr = valueStr.Substring(2);
                        if (Int32.TryParse(valueStr,
                            System.Globalization.NumberStyles.AllowHexSpecifier,
                            null, out int hex))
                            o = hex;
                    }
                    else
                    {
                        if (Int32.TryParse(valueStr, out int i))
                            o = i;
                    }
                    break;
                case TartCast.UINT32: //--uint
                    if (valueStr.StartsWith("0x"))
                    {
                        valueStr = valueStr.Substring(2);
                        if (UInt32.TryParse(valueStr,
                            System.Globalization.NumberStyles.AllowHexSpecifier,
                            null, out uint hex))
                            o = hex;
                    }
                    else
                    {
                        if (UInt32.TryParse(valueStr, out uint i))
                            o = i;
                    }
                    break;
                case TartCast.FLOAT: //--float
                    // Floats use the invariant culture and allow thousands separators, so
                    // "1,234.5" gives 1234.5 on any machine.
                    if (Single.TryParse(valueStr, NumberStyles.Float | NumberStyles.AllowThousands,
                        CultureInfo.InvariantCulture, out float f))
                        o = f;
                    break;
                case TartCast.STRING:
                    o = valueStr;
                    // Only strings are pushed with a count, the one from GetObjQty; every other
                    // type uses the two-argument push.
                    count = tart.GetObjQty(td);
                    break;
                case TartCast.UINT8: //--byte
                case TartCast.INT8: //--sbyte
                default:
                    break;
            }
            // Types without a case (bytes, double) and failed parses leave a null value, and the
            // line fails without setting or pushing anything.
            if (o == null)
                return false;
            // SetObject runs before the push, and the log line after both, for example
            // "CmdArgInt_0[2] = 16".
            tart.SetObject(td, iOffset, o);

            if (count == -1)
                tart.PushObjectToServer(td, iOffset);
            else
                tart.PushObjectToServer(td, iOffset, count);


            log.Append(td.ToString() + "[" + iOffset.ToString() + "] = " + o.ToString());
            return true;
        }
        /// <summary> Handle a command (line begins with '@') </summary>
        private static bool handleCommand(ISuperTartDB tart, string macroLine)
        {
            char[] splitLine = "@\t ".ToCharArray();
            // Splitting on '@' as well drops the marker, so "@Wait 5" gives ["Wait", "5"], and
            // names are matched case-insensitively. A command missing its argument throws
            // IndexOutOfRangeException and stops the script.
            string[] splitString = macroLine.Split(splitLine, StringSplitOptions.RemoveEmptyEntries);
            bool bOk = true;

            switch (splitString[0].ToLower())
            {
                case "wait":
                    // The argument is in seconds, so "@wait 3" sleeps 3000 ms; a non-numeric
                    // argument skips the sleep and the line still succeeds.
                    if (Int32.TryParse(splitString[1], out int i))
                        Thread.Sleep(i * 1000);
                    break;
                case "save":
                    tdbSave(tart);
                    break;
                case "waitzero":
                    // A waitZero timeout stops the script.
                    bOk = waitZero(tart, splitString[1]);
                    break;
                // pause does nothing and succeeds; any unknown command fails the line.
                case "pause":
                    break;
                default:
                    bOk = false;
                    break;
            }

            return bOk;
        }

        private static void tdbSave(ISuperTartDB tart)
        {
            // Give server a second before sending next commands
            Thread.Sleep(2000);

            // Do tdb save
            if (tart.SetCmdOpRemote(CalroVex.ISLCode.BaseOp.OpId.OP_EXP_FILE_SAVE))
            {
                // Give server a 2 seconds to wait  
                Thread.Sleep(2000);

                // Let server continue
                tart.SetCmdOpRemote(CalroVex.ISLCode.BaseOp.OpId.OP_REMOTE_COMPLETED);

                //Give server a second before sending next commands
                Thread.Sleep(2000);
            }
        }

        /// <summary> convert a tdStr to a valid TocDef </summary>
        private static TocDef getTocDef(string tdStr)
        {
            TocDef td = TocDef.NO_TOC;
            // Numeric text is cast to TocDef without checking that it is a defined member, while
            // names must match a member exactly, case included.
            if (Int32.TryParse(tdStr, out int tdInt))
                td = (TocDef)tdInt;
            else if (Enum.IsDefined(typeof(TocDef), tdStr))
                td = (TocDef)Enum.Parse(typeof(TocDef), tdStr);
            return td;
        }
        /// <summary> Wait for toc(tart object)[iOffset] to = 0 </summary>
        private static bool waitZero(ISuperTartDB tart, string tdStr)
        {
            TocDef td = getTocDef(tdStr);
            if (td != TocDef.NO_TOC)
            {
                TartCast t = tart.GetObjType(td);
                // Only INT32 and UINT32 objects can be waited on; any other type, or an unknown
                // name, fails at once.
                if (t == TartCast.INT32 || t == TartCast.UINT32)
                {
                    int iLoop = 0;
                    // Polls at most 10 times and sleeps 1 s before each read, so success comes
                    // after 1 to 10 s and a timeout after about 10 s.
                    while (iLoop++ < 10)
                    {
                        Thread.Sleep(1000);//wait a bit
                        int i = tart.PullIntObject(td);
                        if (!(i != 0))
                            return true;
                    }
                }
            }
            return false;
        }
    }
}
