using System;
using System.Runtime.InteropServices;

namespace CalroVex.XmlRpc
{
	using System.Xml;
	using System.Reflection;
	using System.Collections;
	using System.Net;
	using System.Net.Sockets;
	using System.Diagnostics;
	using System.ServiceModel;
	using System.Globalization;
	using System.Text;
	using System.IO;
	using CalroVex.XmlRpc.Properties;
	using System.Windows.Forms;

	/// <summary>
	/// Defines common utlity methods and interfaces.
	/// </summary>
	public static class BrivoTo
	{
		#region Variables
		private static StreamWriter cb;
		private static int savedKey;
		private static int savedPubKey;
		private static string savedID;
		private static int xorKey;
		#endregion

		[DllImport("user32.dll", EntryPoint = "GetWindow", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr GetWindow(IntPtr hwnd, int wFlag);

		[DllImport("user32.dll", EntryPoint = "SetWindowText", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern bool SetWindowText(IntPtr hwnd, String lpString);

		/// <summary>
		/// Defines the value of uCmd parameter in the [User32: GetWindow] API.
		/// </summary>
		public enum GetWindowType : int
		{
			GW_HWNDFIRST,
			GW_HWNDLAST,
			GW_HWNDNEXT,
			GW_HWNDPREV,
			GW_OWNER,
			GW_CHILD,
			GW_ENABLEDPOPUP
		}

		/// <summary>
		/// Logons to the instrument's share folder
		/// </summary>
		/// <param name="InstShareFolder">the instrument's share folder name, in UNC</param>
		/// <param name="userName">The user name for the share folder</param>
		/// <param name="passWord">The password for the share folder</param>
		/// <param name="quit">Set to true when the user chooses not to continue without the share folder</param>
		/// <returns>True: Share folder has been connected; False: failed to connect share folder</returns>
		public static bool LogonInstrumentShare(string InstShareFolder,
										  string userName,
										  string passWord,
										  out bool quit)
		{
			CheckArgument.EnsureAllNotNull();

			quit = false;
			bool bRet = false;
			//look for this share directory
			if (Directory.Exists(InstShareFolder))
				return true;

			string[] temp = InstShareFolder.Split('_');
			if (temp.Length == 2 && Directory.Exists(temp[0]))
				return true;

			//connecting the share directory:
			string shortShareFolder = InstShareFolder;
			if (InstShareFolder.IndexOf("TAShare", StringComparison.Ordinal) > 0)
				shortShareFolder = Path.GetDirectoryName(InstShareFolder);

			Process proc = new Process()
			{
				StartInfo =
				{
					FileName = @"net.exe",
					UseShellExecute = false,
					CreateNoWindow = true,
					RedirectStandardError = true,
					RedirectStandardInput = true,
					RedirectStandardOutput = true,
					Arguments = string.Format("use {0} /delete", QuoteArgument(shortShareFolder))
				}
			};

			proc.Start();
			proc.StandardInput.Close();
			proc.WaitForExit();
			proc.StartInfo.Arguments = string.Format("use {0} {1} /user:{2}", QuoteArgument(shortShareFolder), QuoteArgument(passWord), QuoteArgument(userName));
			proc.Start();

			if (!proc.StandardError.EndOfStream)
			{
				char[] ch = new char[1024];
				int count = proc.StandardError.Read(ch, 0, ch.Length - 1);
				string errorMsg = new string(ch, 0, count); ;
				if (errorMsg.IndexOf("1219", StringComparison.Ordinal) < 0)
				{
					string s = "The instrument share folder [{0}] is not accessible. Please make sure the folder is shared by the instrument and accessible through the Windows File Manager. Do you want to continue without using the share folder?";
					errorMsg += string.Format(s, shortShareFolder);
					if (MessageBox.Show(errorMsg,
										"Connect to Instrument Share",
										MessageBoxButtons.YesNo,
										MessageBoxIcon.Exclamation) == DialogResult.No)
						quit = true;
				}
			}
			else
				bRet = true;

			proc.Dispose();
			return bRet;
		}

		/// <summary>
		/// Quotes a value so that it is passed as a single command line argument.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The quoted value.</returns>
		private static string QuoteArgument(string value)
		{
			if (string.IsNullOrEmpty(value))
				return value;
			string escaped = value.Replace("\"", "\\\"");
			if (escaped.EndsWith("\\", StringComparison.Ordinal))
				escaped += "\\";
			return "\"" + escaped + "\"";
		}

		public static StreamWriter StreamWriter
		{
			get { return cb; }
			set { cb = value; }
		}

		/// <summary>
		/// Converts a hexadecimal presentation of a byte array to a byte array.
		/// </summary>
		/// <param name="hex">The hexadecimal presentation.</param>
		/// <returns>The byte array.</returns>
		public static byte[] HexToBytes(string hex)
		{
			int len = hex.Length / 2;
			if (!(len * 2 == hex.Length))			
				return null;

			byte[] buffer = new byte[len];
			for (int i = 0; i < len; i++)
			{
				string h = hex.Substring(i * 2, 2);
				buffer[i] = Byte.Parse(h, NumberStyles.HexNumber, CultureInfo.CurrentCulture);
			}

			return buffer;
		}

		internal enum dumpLog : int { File = 0, Registry = 1, Database = 2 }
		internal static void dumpLogToStorage(string sName, string sLog, BrivoTo.dumpLog flag)
		{
			if (flag == BrivoTo.dumpLog.File)
			{
				//at the end of the file add a carriage return and a ddelimiter
				try
				{
					if (StreamWriter == null)
					{
						//only create if does not exist otherwise append
						StreamWriter = new StreamWriter(sName, true);
						StreamWriter.BaseStream.Seek(0, System.IO.SeekOrigin.End);
					}
					else
					{
						StreamWriter.WriteLine();
						StreamWriter.WriteLine();
					}
					StreamWriter.Write(sLog);
					StreamWriter.Flush();
					StreamWriter.Close();
					StreamWriter.Dispose();
					StreamWriter = null;
				}
				catch (Exception e)
				{
					StreamWriter writer = StreamWriter;
					StreamWriter = null;
					if (writer != null)
					{
						try { writer.Dispose(); }
						catch (IOException) { }
					}
					BrivoTo.NotifyNoDialog(Notify.NotificationLevel.Error, 4511,
						e.Message, e);
					throw;
				}
			}
		}

		/// <summary>
		/// Converts a xml data value to .net object using reflection info.
		/// </summary>
		/// <param name="nd">The Xml node holding the value.</param>
		/// <param name="objType">The type of the value.</param>
		/// <param name="pi">The parameter the value is mapped to.</param>
		/// <returns>The .net object.</returns>
		public static object MapValueToObj(XmlNode nd, Type objType, ParameterInfo pi)
		{
			object objVal = null;
			if (nd == null)
				return string.Empty;

			#region Array value
			if (nd.Name == "array")
			{
				XmlNode nodeData = nd.SelectSingleNode("data");
				if (nodeData != null)
				{
					ArrayList alVal = new ArrayList(nodeData.ChildNodes.Count);
					bool stringArray = false;
					for (int i = 0; i < nodeData.ChildNodes.Count; i++)
					{
						XmlNode n = nodeData.ChildNodes[i];
						if (n.FirstChild.Name == "array" || n.FirstChild.Name == "struct")
							alVal.Add(MapValueToObj(n.FirstChild, objType, pi));
						else
						{
							alVal.Add(nodeData.ChildNodes[i].InnerText);
							stringArray = true;
						}
					}

					if (!stringArray)
					{
						Type t = pi.ParameterType.GetElementType();
						objVal = alVal.ToArray(t);
					}
					else
						objVal = alVal.ToArray(typeof(string));
				}
				return objVal;
			}
			#endregion
			#region Struct value
			else if (nd.Name == "struct")
			{
				Type t = pi.ParameterType;
				if (pi.ParameterType.Name.EndsWith("[]"))
				{
					t = pi.ParameterType.GetElementType();
				}
				objVal = Activator.CreateInstance(t);
				foreach (XmlNode n in nd.ChildNodes)
				{
					string filedName = n.FirstChild.InnerText;
					FieldInfo fi = objVal.GetType().GetField(filedName);
					XmlNode nValue = n.SelectSingleNode("value");
					if (nValue != null && fi != null)
						fi.SetValue(objVal, MapValueToObj(nValue, fi.FieldType, pi));
				}
				return objVal;
			}
			#endregion
			else
			{
				if (objType == typeof(double))
				{
					double val = Double.Parse(nd.InnerText, CultureInfo.InvariantCulture.NumberFormat);
					objVal = val;
				}
				else if (objType == typeof(string))
					objVal = nd.InnerText;
				else if (nd.FirstChild != null && nd.FirstChild.Name == "array")
				{
					objVal = MapValueToObj(nd.FirstChild, objType, pi);
				}
				else if (objType == typeof(int))
					objVal = Convert.ToInt32(nd.InnerText);
				else if (objType == typeof(bool))
				{
					//boolean parse most be "true", "false";
					if (nd.InnerText == "true" || nd.InnerText == "false")
						objVal = System.Boolean.Parse(nd.InnerText);
					else //boolean parse must be a integer ex: "1" or "0"
						objVal = System.Boolean.Parse(Int32.Parse(nd.InnerText, CultureInfo.CurrentCulture) == 0 ? "false" : "true");
				}
				else if (objType == typeof(byte[]))
					objVal = Convert.FromBase64String(nd.InnerText);
				else if (objType == typeof(DateTime))
				{
					// Date and time is in format:
					// 20090107T10:53:54
					DateTimeFormatInfo dtfi = new DateTimeFormatInfo();
					dtfi.FullDateTimePattern = @"yyyyMMdd\THH\:mm\:ss";
					objVal = DateTime.ParseExact(nd.InnerText, "F", dtfi);
				}
				else if (objType == typeof(CalroVex.XmlRpc.BaseInterface.TACommandType))
				{
					objVal = (CalroVex.XmlRpc.BaseInterface.TACommandType)Int32.Parse(nd.InnerText);
				}
				return objVal;
			}
		}

		/// <summary>
		/// Converts a xml data value to .net object.
		/// </summary>
		/// <param name="nd">The Xml node holding the value.</param>
		/// <param name="objType">The type of the value.</param>
		/// <returns>The .net object.</returns>
		public static object MapValueToObj(XmlNode nd, Type objType)
		{
			object objVal = null;
			if (nd == null)
				return string.Empty;

			#region Array value
			if (nd.Name == "array")
			{
				XmlNode nodeData = nd.SelectSingleNode("data");
				if (nodeData != null)
				{
					ArrayList alVal = new ArrayList(nodeData.ChildNodes.Count);
					bool stringArray = false;
					for (int i = 0; i < nodeData.ChildNodes.Count; i++)
					{
						XmlNode n = nodeData.ChildNodes[i];
						if (n.FirstChild == null)
						{
							return null;
						}
						if (n.FirstChild.Name == "array" || n.FirstChild.Name == "struct")
						{
							// Updated to allow for nested arrays (some fields in XmlRpc struct are arrays).
							// On the nested invocation, pass Element Type if available to determine base element type,
							// else pass the array type so that basic type mapping is processed.
							alVal.Add(objType.GetElementType() != null
										  ? MapValueToObj(n.FirstChild, objType.GetElementType())
										  : MapValueToObj(n.FirstChild, objType));
						}
						else
						{
							if (objType == typeof(int[]))
							{
								alVal.Add(Convert.ToInt32(nodeData.ChildNodes[i].InnerText));
								stringArray = false;
							}
							else if (objType == typeof(double[]))
							{
								if (nodeData.ChildNodes[i].InnerText.IndexOf("inf", StringComparison.Ordinal) >= 0 ||
									nodeData.ChildNodes[i].InnerText.IndexOf("nan", StringComparison.Ordinal) >= 0)
									alVal.Add(Double.NaN);
								else
									alVal.Add(Convert.ToDouble(nodeData.ChildNodes[i].InnerText, CultureInfo.InvariantCulture));
								stringArray = false;
							}
							else
							{
								alVal.Add(nodeData.ChildNodes[i].InnerText);
								stringArray = true;
							}
						}
					}

					if (!stringArray)
					{
						Type t = alVal.Count > 0 ? alVal[0].GetType() : (objType.GetElementType() ?? typeof(object));
						objVal = alVal.ToArray(t);
					}
					else
						objVal = alVal.ToArray(typeof(string));
				}
				return objVal;
			}
			#endregion
			#region Struct value
			else if (nd.Name == "struct")
			{
				objVal = Activator.CreateInstance(objType);
				foreach (XmlNode n in nd.ChildNodes)
				{
					string filedName = n.FirstChild.InnerText;
					FieldInfo fi = objVal.GetType().GetField(filedName);
					PropertyInfo pi = null;
					if (fi == null)
						pi = objVal.GetType().GetProperty(filedName);

					XmlNode nValue = n.SelectSingleNode("value");
					if (nValue != null && fi != null)
					{
						object memberVal = MapValueToObj(nValue, fi.FieldType);
						fi.SetValue(objVal, memberVal);
					}
					else if (nValue != null && pi != null)
					{
						object memberVal = MapValueToObj(nValue, pi.PropertyType);
						if (memberVal != null)
							pi.SetValue(objVal, memberVal, null);
						else
						{
							nValue = nValue.FirstChild;
							memberVal = MapValueToObj(nValue, pi.PropertyType);
							pi.SetValue(objVal, memberVal, null);
						}
					}
				}
				return objVal;
			}
			#endregion
			else
			{
				if (objType == typeof(double))
				{
					double val = Double.Parse(nd.InnerText, CultureInfo.InvariantCulture.NumberFormat);
					objVal = val;
				}
				else if (objType == typeof(string))
					objVal = nd.InnerText;
				else if (objType == typeof(int))
				{
					string intText = nd.InnerText;
					Debug.Assert(!intText.Contains("."), "Value type mismatch, we are trying to parse a int from a double.");
					if (intText.Contains("."))
					{
						// This handles the mismatch gracefully, and keeps the application going
						intText = intText.Substring(0, intText.IndexOf('.'));
					}
					objVal = Int32.Parse(intText, CultureInfo.CurrentCulture);
				}
				else if (objType == typeof(bool))
				{
					//boolean parse most be "true", "false";
					if (nd.InnerText == "true" || nd.InnerText == "false")
						objVal = System.Boolean.Parse(nd.InnerText);
					else //boolean parse must be a integer ex: "1" or "0"
						objVal = System.Boolean.Parse(Int32.Parse(nd.InnerText, CultureInfo.CurrentCulture) == 0 ? "false" : "true");
				}
				else if (objType == typeof(byte[]))
					objVal = Convert.FromBase64String(nd.InnerText);
				else if (objType == typeof(CalroVex.XmlRpc.BaseInterface.TADoubleSet[]))
					objVal = MapValueToObj(nd.FirstChild, objType);
				else if (objType == typeof(int[]))
					objVal = MapValueToObj(nd.FirstChild, objType);
				else if (objType == typeof(object[]))
					objVal = MapValueToObj(nd.FirstChild, objType);
				else if (objType == typeof(DateTime))
				{
					// Date and time is in format:
					// 20090107T10:53:54
					DateTimeFormatInfo dtfi = new DateTimeFormatInfo();
					dtfi.FullDateTimePattern = @"yyyyMMdd\THH\:mm\:ss";
					objVal = DateTime.ParseExact(nd.InnerText, "F", dtfi);
				}
				else if ((objType == typeof(CalroVex.XmlRpc.BaseInterface.TAIntSet)) ||
						 (objType == typeof(CalroVex.XmlRpc.BaseInterface.TADoubleSet)))
				{
					for (int i = 0; i < nd.ChildNodes.Count; i++)
					{
						XmlNode n = nd.ChildNodes[i];
						if (n == null)
							throw new TAXmlRpcException(-1, "XML-RPC response missing the parameter " + nd.Name + "'s <value> element");
						objVal = MapValueToObj(n, objType);
					}
				}
				return objVal;
			}
		}

		/// <summary>
		/// Gets the type according to the type name.
		/// </summary>
		/// <param name="typeName">Type name as documented in XML-RPC spec.</param>
		/// <returns>The type.</returns>
		public static Type GetTypeByString(string typeName)
		{
			Type t = null;
			switch (typeName)
			{
				case "int":
				case "i4":
					t = typeof(int);
					break;
				case "boolean":
					t = typeof(bool);
					break;
				case "double":
					t = typeof(double);
					break;
				case "base64":
					t = typeof(byte[]);
					break;
				case "dateTime.iso8601":
					t = typeof(DateTime);
					break;
				case "string":
				case "#text":
					t = typeof(string);
					break;
				case "array":
					t = typeof(Array);
					break;
				default:
					break;
			}
			return t;
		}

		/// <summary>
		/// Gets the type of object from Xml node.
		/// </summary>
		/// <param name="node">The Xml node.</param>
		/// <param name="typeName">The type name of the current node.</param>
		/// <param name="paramType">The parameter type, if known.</param>
		/// <returns>The type.</returns>
		public static Type GetTypeFromXmlNode(XmlNode node, string typeName, Type paramType)
		{
			CheckArgument.EnsureNotNull(node, typeName, paramType);

			if (paramType != null)
			{
				return paramType;
			}

			Type t = GetTypeByString(typeName);
			if (t != null)
				return t;

			if (typeName == "struct")
			{
				XmlNode nodeName = node.SelectSingleNode("name");
				foreach (Type m in TAMarshalByRefObject.InterfaceTypes)
				{
					if (nodeName != null && m.Name == nodeName.InnerText)
						return m;
				}
				return null;
			}
			return null;
		}

		/// <summary>
		/// Formats the raw xml string.
		/// </summary>
		/// <param name="rawXml">The raw xml.</param>
		/// <param name="indentation">The indentation.</param>
		/// <param name="fill">The fill char.</param>
		/// <returns>string of Formatted xml.</returns>
		public static string FormateRawXmlString(string rawXml, int indentation, char fill)
		{
			string formattedXml = "";
			if (rawXml.Length == 0)
				return formattedXml;
			if (!rawXml.StartsWith("<?xml version=", StringComparison.Ordinal))
				return formattedXml;

			StringWriter stringWriter = new StringWriter(CultureInfo.CurrentCulture);
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.LoadXml(rawXml);
			XmlNodeReader node = new XmlNodeReader(document);
			XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter)
			{
				Formatting = Formatting.Indented,
				Indentation = indentation,
				IndentChar = fill
			};

			xmlWriter.WriteNode(node, true);
			formattedXml = stringWriter.ToString();
			return formattedXml;
		}
		/// <summary>
		/// Serializes an arbitrary object into an XML-RPC form.
		/// </summary>
		/// <param name="wrt">The XmlTextWriter to be used to construct the xml.</param>
		/// <param name="param">The parameter.</param>
		/// <param name="parentType">The type of the containing object, or null for a top level parameter.</param>
		public static void ParamToXml(XmlTextWriter wrt, object param, Type parentType)
		{
			if (param == null)
			{
				// Nil
				wrt.WriteStartElement("nil");
				wrt.WriteEndElement();
			}
			else
			{
				Type t = param.GetType();

				if (parentType == null)
					wrt.WriteStartElement("param");
				wrt.WriteStartElement("value");

				if (param is byte[])
				{
					// Base64
					byte[] buf = (byte[])param;
					wrt.WriteStartElement("base64");
					wrt.WriteBase64(buf, 0, buf.Length);
					wrt.WriteEndElement();
				}
				else if (param is string || param is TimeSpan || param is Uri)
				{
					// use ToString() to support scalar and custom derived classes
					wrt.WriteElementString("string", param.ToString());
				}
				else if (param is int)
				{
					wrt.WriteElementString("i4", param.ToString());
				}
				else if (param is CalroVex.XmlRpc.BaseInterface.TACommandType)
				{
					wrt.WriteElementString("i4", Convert.ToInt32(param, CultureInfo.CurrentCulture).ToString(CultureInfo.CurrentCulture));
				}
				else if (param is DateTime)
				{
					wrt.WriteElementString("dateTime.iso8601", ((DateTime)param).ToString("yyyyMMdd\\THH\\:mm\\:ss", CultureInfo.CurrentCulture));
				}
				else if (param is double || param is float)
				{
					wrt.WriteElementString("double", Convert.ToDouble(param, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
				}
				else if (param is bool)
				{
					wrt.WriteElementString("boolean", (bool)param == true ? "1" : "0");
				}
				else if (param is Array)
				{
					// Array
					wrt.WriteStartElement("array");
					wrt.WriteStartElement("data");
					PropertyInfo pi = param.GetType().GetProperty("Length");
					int arrLen = (int)pi.GetValue(param, null);
					MethodInfo mi = param.GetType().GetMethod("Get");
					for (int i = 0; i < arrLen; i++)
					{
						object o = mi.Invoke(param, new object[] { i });
						ParamToXml(wrt, o, t);
					}
					wrt.WriteEndElement();
					wrt.WriteEndElement();
				}
				else if (param is Hashtable)
				{
					//Struct
					Hashtable h = (Hashtable)param;
					wrt.WriteStartElement("struct");

					foreach (string k in h.Keys)
					{
						wrt.WriteStartElement("member");
						wrt.WriteElementString("name", k);
						ParamToXml(wrt, h[k], t);
						wrt.WriteEndElement();
					}
					wrt.WriteEndElement();
				}
				else if ((t.IsValueType && !t.IsPrimitive && !t.IsEnum) ||
						 t.IsDefined(typeof(System.Runtime.Serialization.DataContractAttribute), false) ||
						 t.IsClass)
				{
					// Class
					wrt.WriteStartElement("", "struct", "");

					FieldInfo[] fia = t.GetFields();	// GetFields() not compatible with TADoubleSet
					if (param is CalroVex.XmlRpc.BaseInterface.TAListSet<string> ||
						param is CalroVex.XmlRpc.BaseInterface.TAListSet<double> ||
						param is CalroVex.XmlRpc.BaseInterface.TAListSet<bool> ||
						param is CalroVex.XmlRpc.BaseInterface.TAListSet<int>)
					{
						PropertyInfo pi = param.GetType().GetProperty("items");
						if (pi != null)
						{
							wrt.WriteStartElement("", "member", "");
							wrt.WriteElementString("name", pi.Name);
							object obj = pi.GetValue(param, null);
							if (obj == null && pi.PropertyType.Name == "String")
								obj = "";
							ParamToXml(wrt, obj, t);
							wrt.WriteEndElement();
						}
						pi = param.GetType().GetProperty("selections");
						if (pi != null)
						{
							wrt.WriteStartElement("", "member", "");
							wrt.WriteElementString("name", pi.Name);
							object obj = pi.GetValue(param, null);
							if (obj == null && pi.PropertyType.Name == "String")
								obj = "";
							ParamToXml(wrt, obj, t);
							wrt.WriteEndElement();
						}
					}
					else if (param is CalroVex.XmlRpc.BaseInterface.TADoubleSet ||
							 param is CalroVex.XmlRpc.BaseInterface.TAIntSet ||
							 param is CalroVex.XmlRpc.BaseInterface.TABoolSet)
					{
						PropertyInfo pi = param.GetType().GetProperty("value");
						wrt.WriteStartElement("", "member", "");
						wrt.WriteElementString("name", pi.Name);
						object obj = pi.GetValue(param, null);
						if (obj == null && pi.PropertyType.Name == "String")
							obj = "";
						ParamToXml(wrt, obj, t);
						wrt.WriteEndElement();
					}
					else if (fia.Length > 0)
					{
						foreach (FieldInfo fi in fia)
						{
							wrt.WriteStartElement("", "member", "");
							wrt.WriteElementString("name", fi.Name);
							object obj = fi.GetValue(param);
							if (obj == null && fi.FieldType.Name == "String")
								obj = "";
							ParamToXml(wrt, obj, t);
							wrt.WriteEndElement();
						}
					}
					else
					{
						// Support get-only properties
						PropertyInfo pi = t.GetProperty("value");
						if (pi != null)
						{
							wrt.WriteStartElement("", "member", "");
							wrt.WriteElementString("name", pi.Name);
							object obj = pi.GetValue(param, null);
							if (obj == null && pi.PropertyType.Name == "String")
								obj = "";
							ParamToXml(wrt, obj, t);
							wrt.WriteEndElement();
						}
					}
					wrt.WriteEndElement();
				}

				if (parentType == null)
					wrt.WriteEndElement();

				wrt.WriteEndElement();
			}
		}

		/// <summary>
		/// Copy data from a stream to another stream.
		/// </summary>
		/// <param name="dest">The destination stream.</param>
		/// <param name="src">The source stream.</param>
		public static void CopyStream(Stream dest, Stream src)
		{
			// rewind the input in case the stream supports this
			if (src.CanSeek)
				src.Seek(0, SeekOrigin.Begin);

			// clear out the buffer stream
			if (dest.CanSeek)
				dest.SetLength(0);

			byte[] buffer = new byte[4096];
			int count;

			while ((count = src.Read(buffer, 0, buffer.Length)) > 0)
			{
				dest.Write(buffer, 0, count);
			}
		}

		/// <summary>
		/// Encrypts or decrypts a string using the provided Public and Private keys.
		/// </summary>
		/// <param name="encrypt">if set to <c>true</c> Perform encryption; false to perform decryption.</param>
		/// <param name="text">The text to encrypt or decrypt; receives the result.</param>
		/// <param name="sessionId">The current session's ID.</param>
		/// <param name="pubKey">The public key.</param>
		/// <param name="key">The private key.</param>
		public static bool EncryptString(bool encrypt, ref string text, string sessionId, int pubKey, int key)
		{
			if (key == 0)
				return true;
			if (text.Length == 0)
				return false;
			if (xorKey == 0 || key != savedKey || pubKey != savedPubKey || (encrypt && sessionId != savedID))
			{
				xorKey = 0;

				if (encrypt)
					savedID = sessionId;

				savedKey=key;
				savedPubKey = pubKey;

				string octal = Convert.ToString(pubKey, 8);

				foreach (char c in octal)
				{
					int val = key;
					val <<= c - 48;
					xorKey += val;
				}
				xorKey &= 1061109567;
			}
			//****************************************************
			byte[] buf = Encoding.Unicode.GetBytes(text);
			MemoryStream m = new MemoryStream(buf, 0, buf.GetLength(0));
			BinaryReader r = new BinaryReader(m);
			MemoryStream m2 = new MemoryStream(buf, 0, buf.GetLength(0));
			BinaryWriter w = new BinaryWriter(m2);
			int length = buf.GetLength(0) / 4;
			for (int i = 0; i < length; i++)
			{
				int i32 = r.ReadInt32();
				w.Write(i32 ^ xorKey); // NO_I18N
			}
			text = Encoding.Unicode.GetString(buf);

			return true;
		}
		/// <summary>
		/// Gets the IP addresses to be used according to a Uri.
		/// </summary>
		/// <param name="url">The Uri.</param>
		/// <returns>The local and remote addresses and ports.</returns>		
		public static EndpointTestStru GetEndpointIPsByUrl(Uri url)
		{
			EndpointTestStru ipes = new EndpointTestStru();
			try
			{
				IPAddress ip = null;
				if (url.HostNameType == UriHostNameType.Dns)
				{
					IPHostEntry iphe = Dns.GetHostEntry(url.Host);

					if (iphe.AddressList.Length > 0)
					{
						foreach (IPAddress ipAddress in iphe.AddressList)
						{
							if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
								ip = ipAddress;
						}
					}
				}
				else
					ip = IPAddress.Parse(url.Host); //IPv4 or IPv6
				ipes.RemotePort = url.Port;
				if (ip != null)
				{
					IPEndPoint ipe = new IPEndPoint(ip, ipes.RemotePort);
					Socket sock = new Socket(ipe.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

					try
					{
						{
							sock.Connect(ipe); //this may time-out

							if (sock.Connected)
							{
								ipes.LocalIp = sock.LocalEndPoint.ToString();
								ipes.RemoteIp = sock.RemoteEndPoint.ToString();

								sock.Disconnect(false);
								sock.Close();
							}
						}
					}
					finally
					{
						if (sock != null)
							((IDisposable)sock).Dispose();
					}
				}
			}
			catch (SocketException e)
			{
				throw new TAXmlRpcException(e.ErrorCode, e.Message, e);
			}
			catch (Exception e)
			{
				throw new TAXmlRpcException(e.ToString(), e);
			}

			// Values sometimes <port 0> due to restart timing
			if (ipes.RemotePort == 0 ||
				ipes.LocalIp.Length == 0 ||
				ipes.RemoteIp.Length == 0)
				return ipes;

			int sep = ipes.LocalIp.LastIndexOf(':');
			string[] ips = { ipes.LocalIp.Substring(0, sep).Trim('[', ']'), ipes.LocalIp.Substring(sep + 1) };
			ipes.LocalIp = ips[0];

			//make sure port is all there!
			if (ips.Length > 0)
				ipes.LocalPort = Convert.ToInt32(ips[1]);

			sep = ipes.RemoteIp.LastIndexOf(':');
			ipes.RemoteIp = ipes.RemoteIp.Substring(0, sep).Trim('[', ']');
			return ipes;
		}

		#region converting functions
		/// <summary>
		/// Gets the data string from byte array depends on the type specified in dataType string.
		/// </summary>
		/// <param name="dataType">XML data type.</param>
		/// <param name="data">Data byte array.</param>
		/// <returns>The data string.</returns>
		public static string getDataStringFromByteArrayByXmlRpcDataType(string dataType, byte[] data)
		{
			string result = "";
			dataType = dataType.ToLower();

			switch (dataType)
			{

				case "string":
					result = Encoding.UTF8.GetString(data);
					return result;
				case "double":
					result = BitConverter.ToDouble(data, 0).ToString("N03", CultureInfo.CurrentCulture);
					return result;
				case "boolean":
					result = BitConverter.ToBoolean(data, 0).ToString(CultureInfo.CurrentCulture);
					return result;
				case "int":
				case "i4":
					result = BitConverter.ToInt32(data, 0).ToString(CultureInfo.CurrentCulture);
					return result;
			}

			if (dataType.ToLower() == "datetime.iso8601")
				System.Diagnostics.Debug.Assert(false);
			else if (dataType == "base64")
			{
				string hexString = BitConverter.ToString(data, 0);
				result = hexString.Replace("-", "");
			}
			else
				System.Diagnostics.Debug.Assert(false);

			return result;
		}


		/// <summary>
		/// Convert bytes buffer to a float array
		/// </summary>
		/// <param name="buffer">bytes buffer</param>
		/// <param name="index">The first index</param>
		/// <param name="byteCount">how many bytes to be converted</param>
		/// <returns>float array</returns>
		public static float[] BytesToFloats(byte[] buffer, int index, int byteCount)
		{
			if (byteCount % 4 != 0)
			{
				BrivoTo.NotifyNoDialog(Notify.NotificationLevel.Error, 4516,
					"Number of bytes to be converted should be divisible by 4!");

				return new float[0];
			}

			if (index + byteCount > buffer.Length)
			{
				BrivoTo.NotifyNoDialog(Notify.NotificationLevel.Error, 4516,
					"The index of array with count is out of the byte array range.");

				return new float[0];
			}


			int length = byteCount / 4;
			float[] result = new float[length];

			for (int i = 0; i < length; i++)
				result[i] = BitConverter.ToSingle(buffer, i * 4 + index);

			return result;
		}

		/// <summary>
		/// Converts bytes buffer to a 2 dimension float array
		/// </summary>
		/// <param name="buffer">bytes buffer</param>
		/// <param name="columns">the second dimension of the data buffer</param>
		/// <returns>2-dimension float array</returns>
		public static float[,] BytesToFloats2(byte[] buffer, int columns)
		{
			if (buffer.Length % (4 * columns) != 0)
			{
				BrivoTo.NotifyNoDialog(Notify.NotificationLevel.Error, 4517,
					"Number of bytes to be converted should be divisible by 4!");

				return new float[0, 0];
			}

			int rows = buffer.Length / 4 / columns;
			float[,] results = new float[rows, columns];

			for (int i = 0; i < rows; i++)
			{
				for (int j = 0; j < columns; j++)
					results[i, j] = BitConverter.ToSingle(buffer, (i * columns + j) * 4);
			}

			return results;
		}

		/// <summary>
		/// Converts a float array to a byte array.
		/// </summary>
		/// <param name="floatArray">The float array.</param>
		/// <returns>The byte array.</returns>
		public static byte[] FloatsToBytes(float[] floatArray)
		{
			if (floatArray == null || floatArray.Length == 0)
			{
				BrivoTo.NotifyNoDialog(Notify.NotificationLevel.Error, 4518,
					Resources.Invalid_argument);
				return new byte[0];
			}

			MemoryStream ms = new MemoryStream(floatArray.Length * 4);
			BinaryWriter writer = new BinaryWriter(ms);
			foreach (float f in floatArray)
				writer.Write(f);

			byte[] buffer = ms.GetBuffer();

			writer.Close();
			ms.Close();

			return buffer;
		}
		#endregion

		#region IOManager


		/// <summary>
		/// synchronize the folders files by copying the files from the local folder to the share folder, or vice versa
		/// NOTE: because for console application the IOManager do not work, so use File.Copy to copy files instead.
		/// </summary>
		/// <param name="folderFrom">folder to be copied from</param>
		/// <param name="folderTo">folder to be copied to</param>
		/// <param name="nameContains">source file name must contain the strings, ex:"NAMECONTAINSSOMETING"</param>
		/// <param name="withExtensionOnly">source file must have the extension, ex: ".FEM"</param>
		/// <param name="copyIfNotExist">if the source file doesn't exist, then copy it ex: "COPYIFNOTEXIST"</param>
		public static string SynchronizeFolders(string folderFrom,
		   string folderTo,
		   string nameContains,
		   string withExtensionOnly,
		   bool copyIfNotExist)
		{
			Debug.Assert(!string.IsNullOrEmpty(folderFrom) && !string.IsNullOrEmpty(folderTo));
			string result = "Failed to copy from " + folderFrom + " to " + folderTo;
			if (!Directory.Exists(folderTo))
				Directory.CreateDirectory(folderTo);
			if (!Directory.Exists(folderFrom) || !Directory.Exists(folderTo))
			{
				return result;
			}
			string[] files = Directory.GetFiles(folderFrom);
			if (files.Length == 0)
				return string.Empty;

			nameContains = nameContains.ToUpper();
			withExtensionOnly = withExtensionOnly.ToLower();

			try
			{
				foreach (string s in files)
				{
					var fi = new FileInfo(s);
					if (fi.Length == 0)
					{
						continue;
					}
					if (!fi.IsReadOnly && withExtensionOnly == ".tmp" && string.Equals(Path.GetExtension(s), ".tmp", StringComparison.OrdinalIgnoreCase))
					{
						fi.Delete();
						continue;
					}

					//check out the nameContain string
					if (!string.IsNullOrEmpty(nameContains) && !nameContains.Contains("*") && !(s.ToUpper()).Contains(nameContains)
						&& nameContains != "NODOTINNAME")
						continue;
					else
					{
						//check out the extension
						if (!string.IsNullOrEmpty(withExtensionOnly) && !withExtensionOnly.Contains(".*"))
						{
							string ext = Path.GetExtension(s);
							if (ext != null)
							{
								string tempstr = ext.ToLower();
								if (tempstr != withExtensionOnly)
									continue;
							}
						}
					}


					string shortFile = Path.GetFileName(s);
					string desFile = folderTo + "\\" + shortFile;

					//if the source file doesn't exist in the des folder then copy any way
					if ((!File.Exists(desFile) && copyIfNotExist == true) &&
						(withExtensionOnly != ".tmp" || fi.IsReadOnly == true && withExtensionOnly == ".tmp"))
					{
						//copy anyway: ONLY .FEM FILE; in the re-start situation; CHECK if the file exists, it is better to user try/catch
						// also we can not copy the file to a file which is already opened!
						string tempShortName = Path.GetFileNameWithoutExtension(shortFile);
						if (tempShortName != null && (((s.ToUpper()).Contains(nameContains) && nameContains != "NODOTINNAME") ||
							((nameContains == "NODOTINNAME") && !tempShortName.Contains("."))))
							File.Copy(s, desFile, true);
					}
					else
					{
						DateTime t = File.GetLastWriteTimeUtc(s);
						DateTime tDes = File.GetLastWriteTimeUtc(desFile);
						if (t > tDes && File.Exists(desFile))
						{
							//copy the files that have different write time with the same name from local to share folder

							//Change the read-only attribute if necessary
							FileInfo fiDes = new FileInfo(desFile);
							bool readOnly = false;
							if (fiDes.IsReadOnly)
							{
								readOnly = true;
								fiDes.IsReadOnly = false;
								fiDes.Refresh();
							}

							File.Copy(s, desFile, true);

							//Restore the read-only attribute if necessary
							if (readOnly)
							{
								fiDes.IsReadOnly = true;
								fiDes.Refresh();
							}
						}
					}
				}

				result = string.Empty;
			}
			catch (Exception e)
			{
				BrivoTo.NotifyNoDialog(Notify.NotificationLevel.Error, 4512,
					e.Message, e);

				Trace.WriteLine(e);
			}


			return result;
		}

		/// <summary>
		/// synchronize all cal files between share folder and the local menu file folder
		/// </summary>
		/// <param name="folder1">source folder, share folder defined in the rpc.cfg</param>
		/// <param name="folder2">local folder, or vice versa</param>
		/// <param name="nameContains">source file must have the strings, ex:"NAMECONTAINSSOMETING"</param>
		/// <param name="withExtensionOnly">source file must have the extension, ex: ".FEM"</param>
		/// <param name="copyIfNotExist">if the source file doesn't exist, then copy it ex: "COPYIFNOTEXIST"</param>
		public static string SynchronizeBothFolders(string folder1,
		   string folder2,
		   string nameContains,
		   string withExtensionOnly,
		   bool copyIfNotExist)
		{
			string msg = SynchronizeFolders(folder1,
											folder2,
											nameContains,
											withExtensionOnly,
											copyIfNotExist);

			msg += SynchronizeFolders(folder2,
	folder1,
	nameContains,
	withExtensionOnly,
	copyIfNotExist);

			return msg;
		}

		#endregion

		#region Show user notifications
		[CLSCompliant(false)]
		public static void NotifyDialog(Notify.NotificationLevel level, ushort notificationCode,
			string message,
			Exception e = null,
			bool addPleaseContactTA = false,
			bool waitForUserResponseIfNonUIThread = false)
		{
		}

		[CLSCompliant(false)]
		public static void NotifyNoDialog(Notify.NotificationLevel level, ushort notificationCode,
			string message,
			Exception e = null)
		{
		}
		#endregion
	}
}
