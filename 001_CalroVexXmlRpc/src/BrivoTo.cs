/*
 * Static helpers for an XML-RPC client layer: ParamToXml turns .NET values into XML-RPC value
 * elements for requests, and the two MapValueToObj overloads read response value elements back
 * into scalars, arrays or objects, guided by a target type. The other helpers cover network share
 * logon, endpoint probing with ping and a TCP connect, folder synchronization, byte and float
 * conversions, an XOR string transform and a log dump to a file. Three pieces of static state are
 * shared between calls: the StreamWriter property used by the log dump, the cached XOR key fields,
 * and the signature cache used by the notification helpers. Errors are reported through
 * NotifyDialog and NotifyNoDialog, which find the host application object by reflection on an open
 * form. When that object is missing, they throw instead, so every helper that notifies can throw
 * when used outside that host.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.XmlRpc
{
    ///<summary>Contains some Utility functions.</summary>
    public static class BrivoTo
    {
        /// <summary>
        /// Enumeration of the Flags that WIN32's GetWindow takes as arguments.
        /// </summary>
        public enum GetWindowType
        {
            /// <summary>
            /// The values are the Win32 GW_ constants; pass them cast to int as the wFlag argument
            /// of GetWindow.
            /// </summary>
            GW_HWNDFIRST = 0,
            GW_HWNDLAST = 1,
            GW_HWNDNEXT = 2,
            GW_HWNDPREV = 3,
            GW_OWNER = 4,
            GW_CHILD = 5,
            GW_ENABLEDPOPUP = 6
        }

        /// <summary>
        /// Gets the specified window handle.
        /// </summary>
        /// <param name="hwnd">
        /// A handle to a window.
        /// The window handle retrieved is relative to this window, based on the value of the <em>wFlag</em> parameter.
        /// </param>
        /// <param name="wFlag">The relationship between the specified window and the window whose handle is to be retrieved.</param>
        /// <returns>
        /// <para>
        /// If the function succeeds, the return value is a window handle.
        /// </para>
        /// <para>
        /// If no window exists with the specified relationship to the specified window, the return value is <see cref="IntPtr.Zero"/>.
        /// To get extended error information, call <see cref="Marshal.GetLastWin32Error"/>.
        /// </para>
        /// </returns>
        [DllImport("user32.dll", EntryPoint = "GetWindow", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr GetWindow(IntPtr hwnd, int wFlag);

        /// <summary>
        /// Set the text for the given window or control.
        /// </summary>
        /// <param name="hwnd">Window/control handle</param>
        /// <param name="lpString">Text</param>
        /// <returns>success-failure</returns>
        [DllImport("user32.dll", EntryPoint = "SetWindowText", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetWindowText(IntPtr hwnd, string lpString);

        /// <summary>
        /// Dump xmlrpc communications to a file.
        /// </summary>
        internal enum dumpLog { File, Registry, Database }

        /// <summary>
        /// Shared by dumpLogToStorage, which opens a writer when this is null and closes it and
        /// sets it back to null after every write, so it is normally null between calls.
        /// </summary>
        public static StreamWriter StreamWriter { get; set; }

        /// <summary>
        /// Caches, by method name, whether the host's method of that name has the same signature as
        /// the calling notifier; it is created on first use and filled by
        /// IsMethodSignatureIdentical.
        /// </summary>
        private static DictionarySr<string, bool> methodCheckedDic;

        #region "LogonInstrumentShareFile"

        /// <summary>
        /// Connect to the specific instrument share folder.
        /// </summary>
        /// <param name="InstShareFolder">Instrument share folder full path</param>
        /// <param name="userName">The specific user name</param>
        /// <param name="passWord">The user's password</param>
        /// <param name="quit">Whether ESP will quit if connect the instrument fail</param>
        /// <returns>Success/Fail</returns>
        public static bool LogonInstrumentShare(string InstShareFolder, string userName, string passWord, out bool quit)
        {
            CheckArgument.EnsureAllNotNull();
            quit = false;
            var logInSucess = false;

            //inst share space
            if (Directory.Exists(InstShareFolder))
            {
                // An existing folder counts as already connected, so no net.exe call is made.
                return true;
            }
            // dataContext
            var foldersAndId = InstShareFolder.Split('_');
            // A path with exactly one underscore is treated as folder plus suffix: for
            // "\\host\share_12" only "\\host\share" is checked. A path with no underscore or with
            // two or more underscores skips this check.
            if (foldersAndId.Length == 2)
            {
                if (Directory.Exists(foldersAndId[0]))
                {
                    return true;
                }
            }

            // The connection target is the path itself, unless "TAShare" appears after its first
            // character, in which case the parent directory is used, e.g. "\\host\data\TAShare"
            // connects "\\host\data".
            var directoryName = InstShareFolder;
            if(InstShareFolder.IndexOf("TAShare", StringComparison.Ordinal) > 0)
                directoryName = Path.GetDirectoryName(InstShareFolder);

            // Every stream is redirected and no window is created, so net.exe runs hidden and its
            // error output can be read below.
            using (var proc = new Process
            {
                StartInfo =
                {
                    FileName = @"net.exe",
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    Arguments = String.Format("use {0} /delete", QuoteArgument(directoryName))
                }
            })
            {
            // The first run drops any existing connection to the target, and its result is
            // ignored. Stdin is closed so net.exe cannot wait on a prompt, and WaitForExit makes
            // the delete finish before the new connection is made.
            proc.Start();
            proc.StandardInput.Close();
            proc.WaitForExit();
            // The same Process object is started again with new arguments. Every value is passed
            // through QuoteArgument, so spaces or quotes in the path, password or user name stay
            // in a single argument.
            proc.StartInfo.Arguments = String.Format(@"use {0} {1} /user:{2}", QuoteArgument(directoryName), QuoteArgument(passWord), QuoteArgument(userName));
            proc.Start();
            // Anything on standard error counts as a failure. Only the absence of error output
            // sets the success result.
            if (!proc.StandardError.EndOfStream)
            {
                // At most 1023 characters of the error text are read, enough for the message box
                // and the code check below.
                var err = new char[1024];
                var offset = proc.StandardError.Read(err, 0, err.Length - 1);
                var strErr = new string(err, 0, offset);
                // Error text that contains "1219" shows no dialog and leaves quit false, but the
                // method still returns false.
                if (strErr.IndexOf("1219", StringComparison.Ordinal) < 0)
                {
                    strErr += String.Format(Resources.ConnectInstShareError, directoryName);
                    TAMessageBox.Show(strErr, Resources.ConnectInstShareErrorTitle, MessageBoxIcon.Exclamation, "");
                    // The caller decides what to do with quit; this method only shows the message
                    // and raises the flag.
                    quit = true;
                }
            }
            else
                logInSucess = true;
            return logInSucess;
            }
        }

        /// <summary>
        /// Wraps a value in double quotes for a Windows command line. Null becomes "", `a"b`
        /// becomes `"a\"b"`, and a trailing backslash is doubled so it cannot escape the closing
        /// quote: `C:\dir\` becomes `"C:\dir\\"`.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Each quote is escaped, and any backslashes just before it are doubled first, so
            // `x\"` becomes `x\\\"`.
            var escaped = Regex.Replace(value ?? string.Empty, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled because the closing quote added next would
            // otherwise be read as escaped.
            escaped = Regex.Replace(escaped, @"(\\+)$", @"$1$1");
            return "\"" + escaped + "\"";
        }

        #endregion

        #region HexToBytes

        /// <summary>
        /// Converts pairs of hex digits into bytes: "0A1F" gives {0x0A, 0x1F}. An odd-length string
        /// returns null, an empty string gives an empty array, and a non-hex pair makes byte.Parse
        /// throw.
        /// </summary>
        public static byte[] HexToBytes(string hex)
        {
            var lengthHex = hex.Length / 2;
            // Integer division drops the last digit of an odd length, so doubling it no longer
            // matches the length: for length 5, 2*2 != 5.
            if (lengthHex * 2 != hex.Length)
                return null;
            var arraoBytes = new byte[lengthHex];
            for (int i = 0; i < lengthHex; i++)
            {
                var number = hex.Substring(i * 2, 2);
                arraoBytes[i] = byte.Parse(number, NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture);
            }
            return arraoBytes;
        }

        #endregion //HexToBytes

        #region SaveXmlRpcLog

        /// <summary>
        /// Only dumpLog.File does anything; the Registry and Database values fall through with no
        /// effect. sName is the path of the log file, and sLog is appended to it.
        /// </summary>
        internal static void dumpLogToStorage(string sName, string sLog, dumpLog flag)
        {
            if (flag == dumpLog.File)
            {
                try
                {
                    // A null writer opens the file in append mode, and the seek to the end makes
                    // sure new text lands after the existing content.
                    if (StreamWriter is null)
                    {
                        StreamWriter = new StreamWriter(sName, true);
                        StreamWriter.BaseStream.Seek(0, SeekOrigin.End);
                    }
                    else
                    {
                        // A writer that is already set gets two blank lines before the entry, to
                        // separate it from the previous one.
                        StreamWriter.WriteLine();
                        StreamWriter.WriteLine();
                    }
                    StreamWriter.Write(sLog);
                    StreamWriter.Flush();
                    // The writer is closed and cleared after each entry, so the file is not held
                    // open between dumps and the next call reopens it.
                    StreamWriter.Close();
                    StreamWriter.Dispose();
                    StreamWriter = null;
                }
                catch (Exception e)
                {
                    // The writer is cleared before it is disposed, so the next call starts with a
                    // fresh one. An IOException from the dispose is ignored, so it cannot hide the
                    // original error.
                    var writer = StreamWriter;
                    StreamWriter = null;
                    try { writer?.Dispose(); } catch (IOException) { }
                    // Outside the host application NotifyNoDialog throws its own exception
                    // wrapping e, so the rethrow below runs only when the host handled the
                    // notification.
                    NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 4511, e.Message, e);
                    throw;
                }
            }
        }
        #endregion //SaveXmlRpcLog

        #region MapValueToObj

        /// <summary>
        /// Reads one XML-RPC element into a value. The target type comes from objType for scalars,
        /// and from pi.ParameterType for arrays and structs. Recursive calls pass the same pi, and
        /// a null node returns string.Empty rather than null.
        /// </summary>
        public static object MapValueToObj(XmlNode nd, Type objType, ParameterInfo pi)
        {
            object retVal = null;

            if(nd == null)
                return string.Empty;
            // An array element needs a data child. Without one the result is null.
            if (nd.Name == "array")
            {
                var data = nd.SelectSingleNode("data");
                if (data != null)
                {
                    var arrayValue = new ArrayList(data.ChildNodes.Count);
                    bool stringType = false;
                    for (var i = 0; i < data.ChildNodes.Count; i++)
                    {
                        var value = data.ChildNodes[i];
                        // Each child of data is a value element. If its first child is a nested
                        // array or struct, it is mapped recursively; otherwise its text is kept as
                        // a string. A value with no child element makes FirstChild null and
                        // throws.
                        if (value.FirstChild.Name == "array" || value.FirstChild.Name == "struct")
                            arrayValue.Add(MapValueToObj(value.FirstChild, objType, pi));
                        else
                        {
                            arrayValue.Add(data.ChildNodes[i].InnerText);
                            stringType = true;
                        }
                    }

                    // A single scalar element is enough to make the whole result a string array.
                    // Only arrays whose elements are all arrays or structs are converted to the
                    // element type of pi's parameter type.
                    if (!stringType)
                    {
                        Type elemType = pi.ParameterType.GetElementType();
                        retVal = arrayValue.ToArray(elemType);
                    }
                    else
                        retVal = arrayValue.ToArray(typeof(string));
                }
                return retVal;
            }
            // A struct is built by instantiating the parameter type, or its element type when that
            // type is an array, so it needs a public parameterless constructor.
            if (nd.Name == "struct")
            {
                Type realType = pi.ParameterType;
                if (pi.ParameterType.Name.EndsWith("[]"))
                {
                    realType = pi.ParameterType.GetElementType();
                }
                retVal = Activator.CreateInstance(realType);
                foreach (XmlNode retStruct in nd.ChildNodes)
                {
                    // Each member's first child is taken as its name, and only a public field of
                    // that exact name is filled. Members with no matching field, or with no value
                    // child, are skipped.
                    var memberName = retStruct.FirstChild.InnerText;
                    FieldInfo info = retVal.GetType().GetField(memberName);
                    XmlNode value = retStruct.SelectSingleNode("value");
                    if (value != null && info != null)
                        info.SetValue(retVal, MapValueToObj(value, info.FieldType, pi));

                }
                return retVal;
            }

            // Scalars are chosen by objType. Doubles are parsed with the invariant culture, so
            // "0.5" reads the same in every locale.
            if (objType == typeof(double))
            {
                var ret = double.Parse(nd.InnerText, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                retVal = ret;
            }

            else if (objType == typeof(string))
                retVal = nd.InnerText;

            else if (nd.FirstChild != null && (nd.FirstChild.Name == "array") )
            {
                // A value whose first child is an array is unwrapped and mapped as an array. This
                // check runs after the double and string checks, so those types never reach it.
                retVal = MapValueToObj(nd.FirstChild, objType, pi);
            }
            else if (objType == typeof(int))
                retVal = Convert.ToInt32(nd.InnerText);
            else if (objType == typeof(bool))
            {
                // A bool accepts "true" and "false" or an integer, where 0 is false and any other
                // number is true: "1" and "-3" both give true.
                if (nd.InnerText == "true" || nd.InnerText == "false")
                    retVal = bool.Parse(nd.InnerText);
                else
                    retVal = bool.Parse(int.Parse(nd.InnerText, System.Globalization.CultureInfo.CurrentCulture) == 0 ? "false" :"true");
            }
            else if (objType == typeof(byte[]))
                retVal = Convert.FromBase64String(nd.InnerText);
            else if (objType == typeof(DateTime))
            {
                // With FullDateTimePattern set, the "F" format parses the compact form
                // yyyyMMddTHH:mm:ss that ParamToXml writes.
                var dateTimeFormat = new DateTimeFormatInfo { FullDateTimePattern = @"yyyyMMdd\THH\:mm\:ss" };
                retVal = DateTime.ParseExact(nd.InnerText, "F", dateTimeFormat);
            }
            else if (objType == typeof(TACommandType))
            {
                // An unmatched objType leaves the result null.
                retVal = (TACommandType)(int.Parse(nd.InnerText));
            }
            return retVal;
        }

        /// <summary>
        /// A type-driven version with no ParameterInfo. Nested arrays and structs use objType's
        /// element type, struct members are matched against public fields and then public
        /// properties, and typed arrays of int or double are converted element by element.
        /// </summary>
        public static object MapValueToObj(XmlNode nd, Type objType)
        {
            object retVal = null;

            if (nd == null)
                return string.Empty;
            if (nd.Name == "array")
            {
                var data = nd.SelectSingleNode("data");
                if (data != null)
                {
                    var arrayValue = new ArrayList(data.ChildNodes.Count);
                    bool stringType = false;
                    for (var i = 0; i < data.ChildNodes.Count; i++)
                    {
                        var value = data.ChildNodes[i];
                        // A value child with no element inside makes the whole array result null,
                        // not just that element.
                        if (value.FirstChild == null)
                        {
                            return null;
                        }
                        if (value.FirstChild.Name == "array" || value.FirstChild.Name == "struct")
                        {
                            // Nested arrays or structs are mapped with objType's element type when
                            // objType is an array type, and with objType itself otherwise.
                            if (objType.GetElementType() != null)
                                arrayValue.Add(MapValueToObj(value.FirstChild, objType.GetElementType()));
                            else
                                arrayValue.Add(MapValueToObj(value.FirstChild, objType));
                        }
                        else
                        {
                            // For int[] and double[] each scalar is converted right away, so the
                            // result keeps that element type. Any other target keeps the text and
                            // ends up as a string array.
                            if (objType == typeof(int[]))
                            {
                                arrayValue.Add(Convert.ToInt32(data.ChildNodes[i].InnerText));
                                stringType = false;
                            }
                            else if (objType == typeof(double[]))
                            {
                                // Text that contains "inf" or "nan" becomes NaN; this check is
                                // case-sensitive and ordinal. Other text is parsed with the
                                // invariant culture, so "1.25" gives 1.25.
                                if (data.ChildNodes[i].InnerText.IndexOf("inf", StringComparison.Ordinal) >= 0 ||
                                    data.ChildNodes[i].InnerText.IndexOf("nan", StringComparison.Ordinal) >= 0)
                                    arrayValue.Add(double.NaN);
                                else
                                    arrayValue.Add(Convert.ToDouble(data.ChildNodes[i].InnerText, CultureInfo.InvariantCulture));
                                stringType = false;
                            }
                            else
                            {
                                arrayValue.Add(data.ChildNodes[i].InnerText);
                                stringType = true;
                            }
                        }
                    }

                    if (!stringType)
                    {
                        // The element type of the result is the runtime type of the first element,
                        // so {1, 2} gives int[]. An empty array falls back to objType's element
                        // type, or to object when objType is not an array type.
                        Type elemType = arrayValue.Count > 0 ? arrayValue[0].GetType() : objType.GetElementType() ?? typeof(object);
                        retVal = arrayValue.ToArray(elemType);
                    }
                    else
                        retVal = arrayValue.ToArray(typeof(string));

                }
                return retVal;
            }
            if (nd.Name == "struct")
            {
                // The struct target is objType itself, so it needs a public parameterless
                // constructor.
                retVal = Activator.CreateInstance(objType);
                foreach (XmlNode retStruct in nd.ChildNodes)
                {
                    var memberName = retStruct.FirstChild.InnerText;
                    FieldInfo info = retVal.GetType().GetField(memberName);
                    PropertyInfo propertyInfo = null;
                    // A property of that name is looked up only when no public field matches, so a
                    // field always wins over a property with the same name.
                    if(info == null)
                        propertyInfo = retVal.GetType().GetProperty(memberName);
                    XmlNode value = retStruct.SelectSingleNode("value");
                    if (value != null && info != null)
                    {
                        object result = MapValueToObj(value, info.FieldType);
                        info.SetValue(retVal, result);
                    }
                    else if (value != null && propertyInfo != null)
                    {
                        var result = MapValueToObj(value, propertyInfo.PropertyType);
                        // A null result usually means the value wrapped another element. The
                        // mapping is retried with the value's first child, and whatever comes
                        // back, including null, is assigned.
                        if (result == null)
                        {
                            value = value.FirstChild;
                            result = MapValueToObj(value, propertyInfo.PropertyType);
                            propertyInfo.SetValue(retVal, result, null);
                        }
                        else
                            propertyInfo.SetValue(retVal, result, null);
                    }
                }
                return retVal;
            }

            if (objType == typeof(double))
            {
                var ret = double.Parse(nd.InnerText, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                retVal = ret;
            }

            else if (objType == typeof(string))
                retVal = nd.InnerText;

            else if (objType == typeof(int))
            {
                // An int keeps only the part before the first dot, with no rounding: "3.7" gives 3
                // and "-2.5" gives -2. The rest is parsed with int.Parse.
                var val = nd.InnerText;
                if (val.Contains(@"."))
                {
                    val = val.Substring(0, val.IndexOf('.'));
                }
                retVal = int.Parse(val, System.Globalization.CultureInfo.CurrentCulture);
            }
            else if (objType == typeof(bool))
            {
                if (nd.InnerText == "true" || nd.InnerText == "false")
                    retVal = bool.Parse(nd.InnerText);
                else
                    retVal = bool.Parse(int.Parse(nd.InnerText, System.Globalization.CultureInfo.CurrentCulture) == 0 ? "false" : "true");
            }
            else if (objType == typeof(byte[]))
                retVal = Convert.FromBase64String(nd.InnerText);
            else if (objType == typeof(TADoubleSet[]))
            {
                // These array targets expect a value element whose first child is the array
                // element, so the call recurses one level down into it.
                retVal = MapValueToObj(nd.FirstChild, objType);
            }
            else if (objType == typeof(int[]))
            {
                retVal = MapValueToObj(nd.FirstChild, objType);
            }
            else if (objType == typeof(object[]))
            {
                retVal = MapValueToObj(nd.FirstChild, objType);
            }
            else if (objType == typeof(DateTime))
            {
                var dateTimeFormat = new DateTimeFormatInfo { FullDateTimePattern = @"yyyyMMdd\THH\:mm\:ss" };
                retVal = DateTime.ParseExact(nd.InnerText, "F", dateTimeFormat);
            }
            else if (objType == typeof(TAIntSet) || objType == typeof(TADoubleSet))
            {
                // Each child is mapped with the same set type, and each result replaces the
                // previous one, so the result comes from the last child.
                for (var i = 0; i < nd.ChildNodes.Count; i++)
                {
                    XmlNode child = nd.ChildNodes[i];
                    if (child == null)
                        throw new TAXmlRpcException(-1, string.Format(Resources.BrivoTo_MapValueToObj_XML_RPC_response_missing_the_parameter__0__s__value__element, nd.Name));
                    retVal = MapValueToObj(child, objType);
                }
            }

            return retVal;
        }
        #endregion //MapValueToObj

        #region GetTypeFromXml
        /// <summary>
        /// Maps XML-RPC type tag names to .NET types. "#text" is the name of a bare text node, so
        /// an untyped value counts as a string. Unknown names, including "struct", return null.
        /// </summary>
        public static Type GetTypeByString(string typeName)
        {
            switch (typeName)
            {
                case "int":
                case "i4":
                    return typeof(int);
                case "boolean":
                    return typeof(bool);
                case "double":
                    return (typeof(double));
                case "base64":
                    return typeof(byte[]);
                case "dateTime.iso8601":
                    return typeof(DateTime);
                case "#text":
                case "string":
                    return typeof(string);
                case "array":
                    return typeof(Array);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Finds the .NET type for a value. A non-null paramType is returned as is; otherwise the
        /// tag name is mapped, and for "struct" the text of the node's name child is matched by
        /// simple type name against TAMarshalByRefObject.InterfaceTypes.
        /// </summary>
        public static Type GetTypeFromXmlNode(XmlNode node, string typeName, Type paramType)
        {
            CheckArgument.EnsureNotNull(node, typeName, paramType);

            if (paramType != null)
            {
                return paramType;
            }
            Type innerType = GetTypeByString(typeName);
            if (innerType != null)
                return innerType;
            if (typeName == "struct")
            {
                // A struct with no name child, or with a name that matches no listed type, gives
                // null.
                var structName = node.SelectSingleNode("name");
                foreach (var t in TAMarshalByRefObject.InterfaceTypes)
                {
                    if (structName != null && t.Name == structName.InnerText)
                        return t;
                }
                return null;
            }
            return null;
        }
        #endregion //GetTypeFromXml

        #region FormateRawXml
        /// <summary>
        /// Re-indents an XML document string, using indentation copies of fill per level. Input
        /// that is empty, or that does not begin with an XML declaration, returns an empty string,
        /// and malformed XML makes LoadXml throw.
        /// </summary>
        public static string FormateRawXmlString(string rawXml, int indentation, char fill)
        {
            var sRet = "";
            if (rawXml.Length == 0)
                return sRet;
            if (!rawXml.StartsWith("<?xml version=", StringComparison.Ordinal))
                return sRet;

            // The log page splits the text at "\r\n", whichever platform writes it.
            var stringWriter = new StringWriter { NewLine = "\r\n" };
            // With no resolver, external DTDs and entities referenced by the document are not
            // fetched while loading.
            var xmlDocument = new XmlDocument { XmlResolver = null };
            xmlDocument.LoadXml(rawXml);

            XmlNodeReader nodeReader = new XmlNodeReader(xmlDocument);
            XmlTextWriter textWriter = new XmlTextWriter(stringWriter)
            {
                Formatting = System.Xml.Formatting.Indented,
                Indentation = indentation,
                IndentChar = fill
            };
            // WriteNode copies the whole document through the indenting writer, and the
            // StringWriter then holds the formatted text.
            textWriter.WriteNode(nodeReader, true);

            sRet = stringWriter.ToString();
            return sRet;
        }
        #endregion // FormateRawXml

        #region ParamToXml
        /// <summary>
        /// Writes one parameter as XML-RPC. A null parentType marks a top-level call, which adds a
        /// param wrapper around the value. Recursive calls for array elements and struct members
        /// pass the current type so only a value element is written.
        /// </summary>
        public static void ParamToXml(XmlTextWriter wrt, object param, Type parentType)
        {
            // Null writes a bare nil element, with no param or value wrapper around it.
            if (param == null)
            {
                wrt.WriteStartElement(@"nil");
                wrt.WriteEndElement();
            }
            else
            {
                Type paramType = param.GetType();
                // Only a top-level call opens param, and the matching check at the end closes it,
                // so the two must stay in step.
                if (parentType == null)
                    wrt.WriteStartElement(@"param");
                wrt.WriteStartElement(@"value");
                // byte[] is checked before the general Array branch, so byte arrays are sent as
                // base64 and not as an array of numbers.
                if (param is byte[])
                {
                    var b = (byte[])param;
                    wrt.WriteStartElement(@"base64");
                    wrt.WriteBase64(b, 0, b.Length);
                    wrt.WriteEndElement();
                }
                else if (param is string || param is TimeSpan || param is Uri)
                {
                    wrt.WriteElementString(@"string", param.ToString());
                }
                else if (param is int)
                {
                    wrt.WriteElementString(@"i4", param.ToString());
                }

                else if (param is TACommandType)
                {
                    // The enum is sent as its integer value in an i4 element.
                    wrt.WriteElementString(@"i4", (Convert.ToInt32(param, CultureInfo.CurrentCulture)).ToString(CultureInfo.CurrentCulture));
                }
                else if (param is DateTime)
                {
                    // The format matches the pattern MapValueToObj uses to parse dates, so sent
                    // and received dates round-trip.
                    wrt.WriteElementString(@"dateTime.iso8601", ((DateTime)param).ToString(@"yyyyMMdd\THH\:mm\:ss", System.Globalization.CultureInfo.CurrentCulture));
                }
                else if (param is double || param is float)
                {
                    //double is 0.45 in instrument means 0.45 in ESP2 no matter what the culture of instrument and ESP2
                    string value = Convert.ToDouble(param, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    wrt.WriteElementString(@"double", value);
                }

                else if (param is bool)
                {
                    // Booleans are sent as 1 and 0; both MapValueToObj overloads accept this
                    // integer form as well as true and false.
                    wrt.WriteElementString(@"boolean", ((bool)param) ? @"1" : @"0");
                }
                else if (param is Array)
                {
                    // Other primitives, such as long or char, and enums other than TACommandType
                    // match no branch, so they produce an empty value element.
                    wrt.WriteStartElement(@"array");
                    wrt.WriteStartElement(@"data");

                    // Length and Get are read by reflection, so any array type works, and each
                    // element is written recursively without a param wrapper.
                    PropertyInfo propertyInfo = param.GetType().GetProperty(@"Length");
                    int count = (int)propertyInfo.GetValue(param, null);
                    MethodInfo method = param.GetType().GetMethod(@"Get");
                    for (int i = 0; i < count; i++)
                    {
                        object obj = method.Invoke(param, new object[] { i });
                        ParamToXml(wrt, obj, paramType);
                    }

                    wrt.WriteEndElement();
                    wrt.WriteEndElement();
                }
                else if (param is Hashtable)
                {
                    Hashtable hash = param as Hashtable;
                    wrt.WriteStartElement(@"struct");
                    // Each key is cast to string in the loop, so a Hashtable with a non-string key
                    // throws InvalidCastException.
                    foreach (string key in hash.Keys)
                    {
                        wrt.WriteStartElement(@"member");
                        wrt.WriteElementString(@"name", key);
                        ParamToXml(wrt, hash[key], paramType);
                        wrt.WriteEndElement();
                    }
                    wrt.WriteEndElement();
                }
                else if ((paramType.IsValueType && !paramType.IsPrimitive && !paramType.IsEnum) ||
                    paramType.IsDefined(typeof(DataContractAttribute), false) || paramType.IsClass)
                {
                    // This branch catches non-primitive structs, data-contract types and any class
                    // that did not match earlier, and writes them all as an XML-RPC struct.
                    wrt.WriteStartElement(System.String.Empty, @"struct", System.String.Empty);
                    FieldInfo[] fInfo = paramType.GetFields();
                    // The list sets send only their items and selections properties, in that
                    // order, each written as a struct member.
                    if (param is TAListSet<string> || param is TAListSet<double> || param is TAListSet<bool> || param is TAListSet<int>)
                    {
                        PropertyInfo propertyInfo = param.GetType().GetProperty(@"items");
                        if (propertyInfo != null)
                        {
                            wrt.WriteStartElement(System.String.Empty, @"member", System.String.Empty);
                            wrt.WriteElementString(@"name", propertyInfo.Name);
                            object property = propertyInfo.GetValue(param, null);
                            // A null string property is sent as an empty string instead of nil;
                            // the same rule applies to the other members below.
                            if (property == null && propertyInfo.PropertyType.Name == "String") property = "";
                            ParamToXml(wrt, property, paramType);
                            wrt.WriteEndElement();
                        }

                        propertyInfo = param.GetType().GetProperty(@"selections");
                        if (propertyInfo != null)
                        {
                            wrt.WriteStartElement(System.String.Empty, @"member", System.String.Empty);
                            wrt.WriteElementString(@"name", propertyInfo.Name);
                            object property = propertyInfo.GetValue(param, null);
                            if (property == null && propertyInfo.PropertyType.Name == "String") property = "";
                            ParamToXml(wrt, property, paramType);
                            wrt.WriteEndElement();
                        }
                    }
                    else if (param is TADoubleSet || param is TAIntSet || param is TABoolSet)
                    {
                        // The single-value sets send only their value property as one member.
                        PropertyInfo propertyInfo = param.GetType().GetProperty(@"value");
                        wrt.WriteStartElement(System.String.Empty, @"member", System.String.Empty);
                        wrt.WriteElementString(@"name", propertyInfo.Name);
                        object property = propertyInfo.GetValue(param, null);
                        if (property == null && propertyInfo.PropertyType.Name == "String") property = "";
                        ParamToXml(wrt, property, paramType);
                        wrt.WriteEndElement();
                    }
                    else if (fInfo.Length > 0)
                    {
                        // Other types send every public field as a member, using the field name,
                        // in the order reflection returns them.
                        foreach (FieldInfo info in fInfo)
                        {
                            wrt.WriteStartElement(System.String.Empty, @"member", System.String.Empty);
                            wrt.WriteElementString(@"name", info.Name);
                            object field = info.GetValue(param);
                            if (field == null && info.FieldType.Name == "String") field = "";
                            ParamToXml(wrt, field, paramType);
                            wrt.WriteEndElement();
                        }
                    }
                    else
                    {
                        // A type with no public fields falls back to a property named value. If
                        // there is none, the struct is written empty.
                        PropertyInfo propertyInfo = paramType.GetProperty(@"value");
                        if (propertyInfo != null)
                        {
                            wrt.WriteStartElement(System.String.Empty, @"member", System.String.Empty);
                            wrt.WriteElementString(@"name", propertyInfo.Name);
                            object property = propertyInfo.GetValue(param, null);
                            if (property == null && propertyInfo.PropertyType.Name == "String") property = "";
                            ParamToXml(wrt, property, paramType);
                            wrt.WriteEndElement();
                        }
                    }
                    wrt.WriteEndElement();
                }

                // This closes param only for top-level calls, and the next line closes value,
                // mirroring the order in which they were opened.
                if (parentType == null)
                    wrt.WriteEndElement();
                wrt.WriteEndElement();
            }
        }
        #endregion //ParamToXml

        #region CopyStream

        /// <summary>
        /// Standardized method for copying bytes from one memory stream to another.
        /// </summary>
        public static void CopyStream(Stream dest, Stream src)
        {
            //recommand seek origin begin to avoid trim data.
            if (src.CanSeek)
                src.Seek(0, SeekOrigin.Begin);
            // Truncating dest first means the copy replaces its content instead of overwriting
            // only its start. A non-seekable dest is appended to as it is.
            if (dest.CanSeek)
              dest.SetLength(0);  // Truncate
            // The data is copied in 4096-byte blocks until Read returns 0. Neither stream is
            // rewound or closed afterwards.
            var buffer = new byte[4096];
            int bytesRead;
            while ((bytesRead = src.Read(buffer, 0, buffer.Length)) > 0)
                dest.Write(buffer, 0, bytesRead);
        }
        #endregion //CopyStream

        #region Encryption
        /// <summary>
        /// The derived XOR key and the inputs it came from are cached across calls in these static
        /// fields. A key of 0 means none has been derived yet.
        /// </summary>
        static int xorKey;
        static int savedKey;
        static int savedPubKey;
        static string savedID;

        /// <summary>
        /// XORs the UTF-16 bytes of text, four bytes at a time, with a key derived from pubKey and
        /// key. Applying it twice with the same inputs restores the text, so encrypt mainly affects
        /// caching. It returns false only for empty text, and true otherwise.
        /// </summary>
        public static bool EncryptString(bool encrypt, ref string text, [Localizable(false)] string sessionId, int pubKey, int key)
        {
            // A key of 0 turns the transform off: text is left unchanged and the call reports
            // success.
            if( key == 0) return true;
            if (text.Length == 0) return false;
            // The key is derived again when none is cached, or when key or pubKey changed. The
            // session id is compared and stored only when encrypting, so decryption reuses the id
            // saved by the last encryption.
            if (xorKey == 0 || key != savedKey || pubKey != savedPubKey || (encrypt && sessionId != savedID))
            {

                xorKey = 0;
                if (encrypt) savedID = sessionId;
                savedKey = key;
                savedPubKey = pubKey;

                // pubKey is written in octal, and for each digit d, key shifted left by d is
                // added. For pubKey 10 ("12" in octal) and key 1, the result is 2 + 4 = 6, which
                // the mask below leaves at 6.
                string s = Convert.ToString(pubKey, 8);
                foreach(char ch in s)
                {
                    int f = key;
                    f <<= ch - '0';
                    xorKey += f;
                }
                xorKey &= 0x3f3f3f3f;

            }

            // Do the actual En/Decryption
            var data = Encoding.Unicode.GetBytes(text);
            // The reader and the writer wrap the same byte array. Each chunk is read before it is
            // overwritten at the same position, so the result replaces the data in place.
            var memRead = new MemoryStream(data, 0, data.GetLength(0));
            var br = new BinaryReader(memRead);
            var memWrite = new MemoryStream(data, 0, data.GetLength(0));
            var bw = new BinaryWriter(memWrite);

            // Only whole 4-byte chunks are changed: "abc" is 6 bytes, so one chunk is transformed
            // and the last character is left as it was.
            int len = data.GetLength(0)/4;
            for( int i = 0; i < len; ++i)
            {
                int chunk = br.ReadInt32();
                bw.Write(chunk ^ xorKey);
            }
            // Replace original data with result
            text = System.Text.Encoding.Unicode.GetString(data);

            // The result is decoded as UTF-16 again, so the transformed text may contain
            // characters that cannot be printed.
            return true;
        }
        #endregion //Encryption

        #region GetEndpointIPsByUrl
        /// <summary>
        /// Resolves the URL to an IP address, pings it, then makes a TCP connection to its port to
        /// learn which local and remote endpoints are used. Addresses are returned without ports,
        /// and the local port is returned separately. Any failure is rethrown as TAXmlRpcException.
        /// </summary>
        public static EndpointTestStru GetEndpointIPsByUrl(Uri url)
        {
            var endpointTestStru = new EndpointTestStru()
            {
                RemotePort = url.Port
            };

            try
            {
                IPAddress ipAddress = null;
                // For a DNS name, the last IPv4 address in the lookup result wins. If there is no
                // IPv4 address, nothing is connected and the struct comes back with only its port
                // set.
                if (url.HostNameType == UriHostNameType.Dns)
                {
                    IPHostEntry entry = Dns.GetHostEntry(url.Host);
                    if (entry.AddressList.Length > 0)
                    {
                        foreach (var ip in entry.AddressList)
                            if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                ipAddress = ip;
                    }
                }
                else
                    ipAddress = IPAddress.Parse(url.Host);

                if (ipAddress != null)
                {
                    IPEndPoint ipEndPoint = new IPEndPoint(ipAddress, endpointTestStru.RemotePort);
                    using (var sock = new System.Net.Sockets.Socket(ipEndPoint.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp))
                    {
                        // A 100 ms ping runs before connecting, so an unreachable host fails fast
                        // with code 10060 instead of waiting for the connect timeout.
                        if (!PingInstrument(ipEndPoint.Address, 100))
                        {
                            throw new TAXmlRpcException(10060, "A connection attempt failed because the connected party did not properly respond after a period of time, or established connection failed because connected host has failed to respond " + ipEndPoint, null);
                        }
                        // The endpoints are read only while connected. The socket is then
                        // disconnected and closed, so the probe leaves no connection open.
                        sock.Connect(ipEndPoint);
                        if (sock.Connected)
                        {
                            endpointTestStru.LocalIp = sock.LocalEndPoint.ToString();
                            endpointTestStru.RemoteIp = sock.RemoteEndPoint.ToString();
                            sock.Disconnect(false);
                            sock.Close();
                        }
                    }
                }
            }
            catch (System.Net.Sockets.SocketException e)
            {
                // Socket errors keep their native error code in the wrapping exception; all other
                // errors are wrapped with their full text.
                throw new TAXmlRpcException(e.ErrorCode, e.Message, e);
            }
            catch (Exception e)
            {
                throw new TAXmlRpcException(e.ToString(), e);
            }

            // When any of these values is missing, the struct is returned as it is, with no
            // splitting of ports.
            if (endpointTestStru.RemotePort == 0 ||
                endpointTestStru.LocalIp.Length == 0 ||
                endpointTestStru.RemoteIp.Length == 0)
            {
                return endpointTestStru;
            }
            var sep = endpointTestStru.LocalIp.LastIndexOf(':');
            var splitEle = new[] { endpointTestStru.LocalIp.Substring(0, sep).Trim('[', ']'), endpointTestStru.LocalIp.Substring(sep + 1) };
            endpointTestStru.LocalIp = splitEle[0];
            if (splitEle.Length > 0)
                endpointTestStru.LocalPort = Convert.ToInt32(splitEle[1]);
            sep = endpointTestStru.RemoteIp.LastIndexOf(':');
            // The remote port is already known from the URL, so only the address part is kept
            // here.
            endpointTestStru.RemoteIp = endpointTestStru.RemoteIp.Substring(0, sep).Trim('[', ']');

            return endpointTestStru;
        }

        #endregion GetEndpointIPsByUrl

        #region PingInstrument
        /// <summary>
        /// Sends one ICMP echo with a 32-byte payload and don't-fragment set. It returns true only
        /// when the reply status is Success, so a timeout gives false.
        /// </summary>
        public static bool PingInstrument(IPAddress ip, int timeOutMilliSeconds)
        {
            using (var pingSender = new Ping())
            {
            var options = new PingOptions {DontFragment = true};
            var data = @"aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
            var buffer = Encoding.ASCII.GetBytes(data);
            var timeout = timeOutMilliSeconds;
            var reply = pingSender.Send(ip, timeout, buffer, options);
            return (reply.Status == IPStatus.Success);
            }
        }
        #endregion PingInstrument

        #region getDataStringFromByteArrayByXmlRpcDataType

        /// <summary>
        /// getDataStringFromByteArrayByXmlRpcDataType
        /// </summary>
        /// <param name="dataType">dataType</param>
        /// <param name="data">data</param>
        /// <returns>dataString</returns>
        public static string getDataStringFromByteArrayByXmlRpcDataType(string dataType, byte[] data)
        {
            var dataString = "";
            // The type name is lowercased first, so "Double" and "DOUBLE" behave like "double".
            // Numbers are read with BitConverter in the machine's byte order, starting at index 0.
            dataType = dataType.ToLower();
            switch (dataType)
            {
                case "string":
                    dataString = Encoding.UTF8.GetString(data);
                    break;
                case "double":
                    // Doubles are shown with group separators and three decimals in the current
                    // culture: 1234.5 gives "1,234.500" under en-US.
                    dataString = BitConverter.ToDouble(data, 0).ToString(@"N03", CultureInfo.CurrentCulture);
                    break;
                case "boolean":
                    // Only the first byte counts for a boolean: any nonzero value gives True.
                    dataString = BitConverter.ToBoolean(data, 0).ToString(CultureInfo.CurrentCulture);
                    break;
                case "int":
                case "i4":
                    dataString = BitConverter.ToInt32(data, 0).ToString(CultureInfo.CurrentCulture);
                    break;
                default:
                    // dateTime.iso8601 values are not converted and give an empty string, as do
                    // unknown types.
                    if (dataType.ToLower() == "datetime.iso8601") break;
                    if (dataType == "base64")
                    {
                        // base64 data is shown as uppercase hex with no separators: {0x0A, 0xFF}
                        // gives "0AFF".
                        var sTemp = BitConverter.ToString(data, 0);
                        dataString = sTemp.Replace("-", "");
                    }
                    break;
            }
            return dataString;
        }
        #endregion getDataStringFromByteArrayByXmlRpcDataType

        #region BytesToFloats
        /// <summary>
        /// Reads byteCount bytes starting at index as 4-byte floats in the machine's byte order.
        /// With index 2 and byteCount 8 it returns two floats, from bytes 2–5 and 6–9.
        /// </summary>
        public static float[] BytesToFloats(byte[] buffer, int index, int byteCount)
        {
            // An invalid count or range notifies and returns an empty array. Outside the host
            // application NotifyNoDialog throws instead.
            if (byteCount % 4 != 0)
            {
                NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 4516, Resources.BrivoTo_BytesToFloats_Number_of_bytes_to_be_converted_should_be_divisible_by_4_);
                return new float[]{};
            }

            if (index + byteCount > buffer.Length)
            {
                NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 4516, Resources.BrivoTo_BytesToFloats_The_index_of_array_with_count_is_out_of_the_byte_array_range_);
                return new float[] { };
            }
            var length = byteCount / 4;
            float[] floatArray = new float[length];
            for (int i = 0; i < length; i++)
                floatArray[i] = BitConverter.ToSingle(buffer, i * 4 + index);
            return floatArray;
        }
        #endregion

        #region BytesToFloats2
        /// <summary>
        /// Fills a rows-by-columns matrix in row-major order: with 3 columns, 24 bytes give 2 rows,
        /// and element [1,0] is read from byte 12. A columns value of 0 throws
        /// DivideByZeroException in the check below.
        /// </summary>
        public static float[,] BytesToFloats2(byte[] buffer, int columns)
        {
            if (buffer.Length % (4 * columns) != 0)
            {
                NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 4517, Resources.BrivoTo_BytesToFloats_Number_of_bytes_to_be_converted_should_be_divisible_by_4_);
                return new float[0,0];
            }
            // The row count comes from the total length, so the whole buffer is always read.
            var rows = buffer.Length / 4 / columns;
            float[,] floatArray = new float[rows, columns];
            for (int i = 0; i < rows; ++i)
            {
                for (int j = 0; j < columns; ++j)
                    floatArray[i, j] = BitConverter.ToSingle(buffer, (i * columns + j) * 4);
            }
            return floatArray;
        }
        #endregion

        #region FloatsToBytes
        /// <summary>
        /// Writes each float as 4 little-endian bytes, so {1f, 2f} gives 8 bytes. Null or empty
        /// input notifies and returns an empty array.
        /// </summary>
        public static byte[] FloatsToBytes(float[] floatArray)
        {
            if (floatArray == null || floatArray.Length == 0)
            {
                NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 4518, Resources.Invalid_argument);
                return new byte[]{};
            }
            // The capacity is exactly 4 bytes per float, so GetBuffer returns exactly the written
            // bytes, with no unused tail.
            MemoryStream stream = new System.IO.MemoryStream(floatArray.Length * 4);
            BinaryWriter bw = new System.IO.BinaryWriter(stream);
            foreach (float temp in floatArray)
                bw.Write(temp);
            var bytes = stream.GetBuffer();
            bw.Close();
            stream.Close();
            return (bytes);
        }
        #endregion //FloatsToBytes

        #region SynchronizeFolders
        /// <summary>
        /// Copies files from folderFrom to folderTo by name and extension filters. It returns an
        /// empty string on success and a "failed to copy" message otherwise. nameContains and
        /// withExtensionOnly must not be null, because they are normalized before the try block.
        /// </summary>
        public static string SynchronizeFolders(string folderFrom, string folderTo, [Localizable(false)]string nameContains, [Localizable(false)]string withExtensionOnly, bool copyIfNotExist)
        {
            string ret = string.Format(Resources.BrivoTo_SynchronizeFolders_Failed_to_copy_from__0__to__1_, folderFrom, folderTo);
            // A missing destination is created first; if either folder still does not exist, the
            // failure message is returned.
            if (!Directory.Exists(folderTo)) Directory.CreateDirectory(folderTo);
            if (!Directory.Exists(folderFrom) || !Directory.Exists(folderTo))
            {
                return ret;
            }

            string[] fileList = Directory.GetFiles(folderFrom);
            // An empty source folder counts as success.
            if (fileList.Length == 0) return string.Empty;

            nameContains = nameContains.ToUpper();
            withExtensionOnly = withExtensionOnly.ToLower();

            try
            {
                foreach (string fileFrom in fileList)
                {
                    var fileInfo = new FileInfo(fileFrom);
                    //When ESP copies the zero-length file to test machine, sometimes ESP should open and cache zero-length file. Should not bubble the zero-length file.
                    //Especially for the file of <...>-<...>.tmp.
                    if (fileInfo.Length == 0)
                    {
                        continue;
                    }

                    // A name filter containing "*" matches everything. NODOTINNAME passes here and
                    // is applied later, only to files copied because they are missing. Any other
                    // filter keeps only paths that contain it, ignoring case.
                    if (!string.IsNullOrEmpty(nameContains) &&
                        !nameContains.Contains(@"*") &&
                        !fileFrom.ToUpper().Contains(nameContains) &&
                        nameContains != "NODOTINNAME")
                        continue;

                    // The extension filter must include the dot, such as ".tmp", and is compared
                    // exactly without case; ".*" or an empty filter allows every extension.
                    if (!string.IsNullOrEmpty(withExtensionOnly) &&
                        !withExtensionOnly.Contains(@".*"))
                    {
                        var extension = Path.GetExtension(fileFrom);
                        if (extension != null)
                        {
                            var fileExten = extension.ToLower();
                            if (fileExten != withExtensionOnly)
                                continue;
                        }
                    }

                    // When filtering for ".tmp", writable source files are deleted rather than
                    // copied, and only read-only ones go on to be copied.
                    if (!fileInfo.IsReadOnly && withExtensionOnly == ".tmp") //dump files
                    {
                        fileInfo.Delete();
                        continue;

                    }
                    var fileNameFrom = Path.GetFileName(fileFrom);
                    // The destination path is built with a backslash, so this expects
                    // Windows-style folders.
                    var fileTo = folderTo + @"\" + fileNameFrom;
                    var bFileToExists = (File.Exists(fileTo));
                    // A missing destination file is copied only when copyIfNotExist is set; either
                    // way, the loop then moves on without the date check below.
                    if (!bFileToExists && copyIfNotExist && (withExtensionOnly != ".tmp" || fileInfo.IsReadOnly && withExtensionOnly == ".tmp"))
                    {
                        var fileFromNameNoExtens = Path.GetFileNameWithoutExtension(fileNameFrom);
                        // Under NODOTINNAME, only names with no dot before the extension are
                        // copied: "a.txt" is copied and "a.b.txt" is not. Otherwise the name
                        // filter is checked again.
                        if (fileFromNameNoExtens != null && ((nameContains.Contains(@"*") || fileFrom.ToUpper().Contains(nameContains)) && nameContains != "NODOTINNAME" || nameContains == "NODOTINNAME" && !fileFromNameNoExtens.Contains(@".")))
                            File.Copy(fileFrom, fileTo, true);
                        continue;
                    }
                    // An existing destination is overwritten only when the source's UTC last-write
                    // time is later, so equal or older sources are left alone.
                    DateTime fileFromWriteTime = File.GetLastWriteTimeUtc(fileFrom);
                    if( bFileToExists)
                    {
                        DateTime fileToWriteTime = File.GetLastWriteTimeUtc(fileTo);
                        if (fileFromWriteTime > fileToWriteTime)
                        {
                            if (File.Exists(fileTo))
                            {
                                FileInfo fileInfoTo = new FileInfo(fileTo);
                                bool bWithReadOnlyAttribFrom = false;
                                // A read-only destination has the attribute cleared so File.Copy
                                // can overwrite it, and restored afterwards.
                                if (fileInfoTo.IsReadOnly)
                                {
                                    bWithReadOnlyAttribFrom = true;
                                    fileInfoTo.IsReadOnly = false;
                                    fileInfoTo.Refresh();
                                }
                                File.Copy(fileFrom, fileTo, true);
                                if (bWithReadOnlyAttribFrom)
                                {
                                    fileInfoTo.IsReadOnly = true;
                                    fileInfoTo.Refresh();
                                }
                            }
                        }
                    }
                }
                // Success is reported only when the whole loop finishes. An exception partway
                // through keeps the failure message, but files already copied stay copied.
                ret = string.Empty;
            }
            catch (Exception ex)
            {
                // The error is reported and traced instead of thrown, unless NotifyNoDialog itself
                // throws outside the host application.
                NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 		4512, ex.Message, ex);
                Trace.WriteLine(ex);
            }
            return ret;
        }

        /// <summary>
        /// Runs the one-way sync in both directions, folder1 to folder2 first. It returns the two
        /// results joined, so the result is empty only when both passes succeed.
        /// </summary>
        public static string SynchronizeBothFolders(string folder1, string folder2, [Localizable(false)]string nameContains, [Localizable(false)]string withExtensionOnly, bool copyIfNotExist)
        {
            string ret = SynchronizeFolders(folder1, folder2, nameContains, withExtensionOnly, copyIfNotExist);
            ret += SynchronizeFolders(folder2, folder1, nameContains, withExtensionOnly, copyIfNotExist);
            return ret;
        }
        #endregion //SynchronizeFolders

        #region Notify
        /// <summary>
        ///     notify .dll must provide a way to show message box on esp2
        /// </summary>
        /// <param name="level">message's import level</param>
        /// <param name="notificationCode">notification code number </param>
        /// <param name="message">notify message</param>
        /// <param name="e">The exception that may cause this notification</param>
        /// <param name="addPleaseContactTA">if true, it will ask you to contact support</param>
        /// <param name="waitForUserResponseIfNonUIThread">if notify module used in non-ui thread, you can make it wait for a user response.</param>
        [CLSCompliant(false)]
        public static void NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel level, ushort notificationCode, string message, Exception e =null, bool addPleaseContactTA = false, bool waitForUserResponseIfNonUIThread = false)
        {
            // The host application object is found through an open form. Without it, the message
            // is thrown as an exception so the calling program can handle it.
            if (EuphylliaMainApp == null)
            {
                //for those non-esp applications who use xml rpc. just throw an exception so that it will be handled in their own application.
                throw new Exception(message, e);
            }
            // The host's method is found by name via reflection, and it is called only if it
            // exists and its parameter types and return type match this method's.
            var mInfo = EuphylliaMainApp.GetType().GetMethod(@"NotifyDialog");
            if (mInfo != null)
            {
                if (IsMethodSignatureIdentical(mInfo))
                    mInfo.Invoke(EuphylliaMainApp, new object[] {level, notificationCode, message, e, addPleaseContactTA, waitForUserResponseIfNonUIThread});
            }
        }
        [CLSCompliant(false)]
        public static void NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool ensureControlVisible = false)
        {
            // Outside the host application the notification becomes a thrown exception, with e as
            // the inner exception.
            if (EuphylliaMainApp == null)
            {
                throw new Exception(message, e);
            }
            // As in NotifyDialog, the host's NotifyNoDialog is called by reflection only if its
            // signature matches this one; otherwise the notification is silently dropped.
            var mInfo = EuphylliaMainApp.GetType().GetMethod(@"NotifyNoDialog");
            if (mInfo != null)
            {
                if (IsMethodSignatureIdentical(mInfo))
                    mInfo.Invoke(EuphylliaMainApp, new object[] {level, notificationCode, message, e, ensureControlVisible});
            }
        }

        /// <summary>
        /// Compares mInfo with the method that called this one, found through the stack: parameter
        /// count, return type and each parameter type in order must all match. The answer is cached
        /// by method name, so each name is checked only once.
        /// </summary>
        private static bool IsMethodSignatureIdentical( MethodInfo mInfo)
        {
            #region check whether method exists and has the same signature
            // The cache is created on first use; a cached answer is returned without inspecting
            // the stack again.
            if (methodCheckedDic == null)
                methodCheckedDic = new DictionarySr<string, bool>();
            bool methodHasChecked;
            if (methodCheckedDic.TryGetValue(mInfo.Name, out methodHasChecked))
                return methodHasChecked;
            ParameterInfo[] mInfoParamInfos = mInfo.GetParameters();
            // Frame 1 is the direct caller, so this only works when it is called directly from
            // NotifyDialog or NotifyNoDialog.
            var stackTrace = new StackTrace();
            var mSelf = stackTrace.GetFrame(1).GetMethod();
            var mSelfInfo = mSelf as MethodInfo;
            ParameterInfo[] mSelfParamInfos = mSelf.GetParameters();
            // A different parameter count or return type fails at once. Otherwise, each parameter
            // type is compared in order.
            if (mSelfParamInfos.Length == mInfoParamInfos.Length &&
                mSelfInfo != null && mInfo.ReturnType == mSelfInfo.ReturnType)
            {
                for (var i = 0; i < mSelfParamInfos.Length; i++)
                {
                    if (mSelfParamInfos[i].ParameterType != mInfoParamInfos[i].ParameterType)
                    {
                        methodCheckedDic.Add(mInfo.Name, false);
                        return false;
                    }
                }
            }
            else
            {
                methodCheckedDic.Add(mInfo.Name, false);
                return false;
            }
            // Both success and failure are cached under the method name, so later calls skip the
            // comparison.
            methodCheckedDic.Add(mInfo.Name, true);
            return true;
            #endregion
        }

        #endregion

#region use reflection to get eu
        /// <summary>
        /// used to store notification message on esp2
        /// </summary>
        public static Form EuphylliaMainForm
        {
            get
            {
                // Looks up an open form whose Name is EuphylliaMainForm and returns null when none
                // is open.
                var form = Application.OpenForms[@"EuphylliaMainForm"];
                return form ?? null;
            }
        }
        /// <summary>
        /// Returns the value of the property named eu on that form, read by reflection. It gives
        /// null when the form is not open, the property is missing, or its value is null.
        /// </summary>
        public static object EuphylliaMainApp
        {
            get
            {
                if (EuphylliaMainForm != null)
                {
                    // Each use of EuphylliaMainForm searches the open forms again, so this getter
                    // is re-evaluated on every notification.
                    var pInfo = EuphylliaMainForm.GetType().GetProperty(@"eu");
                    if (pInfo == null)
                    {
                        return null;
                    }
                    var eu = pInfo.GetValue(EuphylliaMainForm, null);
                    if (eu == null)
                    {
                        return null;
                    }
                    return eu;
                }
                return null;
            }
        }
#endregion

    }
}
