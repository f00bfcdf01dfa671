using System.Net;
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using System.Threading;
using System.Diagnostics;

using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.ThermalDMCComponents.Properties;
using CalroVex.ThermalDMCComponents.AppServices;

namespace CalroVex.ThermalDMCComponents
{
	public partial class VELLALORMainForm : Form
	{
		private const int MOUSEEVENTF_LEFTDOWN = 0x0002;
		private const int MOUSEEVENTF_LEFTUP = 0x0004;
		private const int MOUSEEVENTF_RIGHTDOWN = 0x0008;
		private const int MOUSEEVENTF_RIGHTUP = 0x0010;

		private const string guid = "0DD500A18A704d7bBE46718A6B642337";

		private static char[] invalidChars = new char[]{' ', '_', '<', '>', ',', '.', '/', '?',
			':', '"', ';', '\'', '|', '{', '}', '`', '~', '!', '@', '#', '$', '%',
			'^', '&', '*', '(', ')', '+', '='};

		private static string setString = @"TAIntSet.TADoubleSet.TAStringSet.TABinarySet.TABoolSet";
		private string[] MethodList;

		private bool expending;
		private bool endApp = false;

		private static Uri lastURL = null;

		private ParamEditForm<TreeNode> paramDlg;

		private bool formInitialized = false;

		public TreeView TreeMethodList { get { return treeMethodList; } }
		public static DMCSettings DmcSettings;
		private static SessionSettings Session;

		public static Uri LastURL
		{
			get { return VELLALORMainForm.lastURL; }
			set { VELLALORMainForm.lastURL = value; }
		}

		private Font defaultFont = new Font("Microsoft Sans Serif", 9.0F,
			System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

		private Button butExeMini = new Button();
		internal Button butExeMiniR = new Button();
		public bool AsExternalComponent = false;
		private rpcCMethodInfo RPCMethodInfo;

		private TreeNode selectedMethodNode = null;

		public TreeNode SelectedMethodNode { get { return selectedMethodNode; } }

		public VELLALORMainForm(string inComingURL)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			butExeMini.Name = "butExeMini";
			butExeMiniR.Name = "butExeMiniR";
			initMiniExecButton(butExeMini, treeMethodList);
			initMiniExecButton(butExeMiniR, treeResult);
			Session = new SessionSettings(this);

			if (!String.IsNullOrEmpty( inComingURL ))
				Session.LastAccessedServer = inComingURL;

			DmcSettings = new DMCSettings(this, null);
			TAXmlRpcProxyBase.ServerConnected += new EventHandler<EventArgs>(OnServerConnected);
			ParamEditForm<TreeNode>.EditorClosed += new EventHandler<EventArgs>(OnEditorClosed);
			this.cbAccssoryFormat.SelectedIndex = 0;
			this.treeMethodList.Nodes[0].Tag = new NodeObj("methodRoot");
			this.treeMethodList.Nodes[1].Tag = new NodeObj("methodInfo");
			this.treeMethodList.Nodes[2].Tag = new NodeObj("RpcLog");
			this.treeMethodList.Nodes[3].Tag = new NodeObj("FileTransfer");
			this.treeMethodList.Nodes[4].Tag = new NodeObj("InstCallback");

			CreatTabPage<PageFileTransfer>(this.FileTransfer, this);
			CreatTabPage<PageInstNotify>(this.InstCallback, this);
		}

		private void CreatTabPage<T>(TabPage parentPage, Form mainForm)
		{
			T page = (T)Activator.CreateInstance(typeof(T),
					new object[] { parentPage, mainForm });
		
		}

		private void initMiniExecButton(Button butExeMini, TreeView tree)
		{
			butExeMini.Enabled = true;
			butExeMini.Visible = (butExeMini.Name == "butExeMiniR");
			butExeMini.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			butExeMini.ImageAlign = ContentAlignment.MiddleCenter;
			butExeMini.ImageIndex = 7;
			butExeMini.ImageList = this.imageList2;
			butExeMini.Size = new Size(20, 20);
			toolTipMainForm.SetToolTip(butExeMini, "Execute the method");
			butExeMini.UseVisualStyleBackColor = true;

			tree.Controls.Add(butExeMini);
			if (butExeMini.Name == "butExeMini")
			{
				butExeMini.Location = new System.Drawing.Point(12, 12);
				butExeMini.Click += new EventHandler(OnExecuteMethod);
			}
			else if (butExeMiniR.Name == "butExeMiniR")
			{
				butExeMini.Location = new System.Drawing.Point(2, 14);
				butExeMini.Click += new EventHandler(OnExecuteMethodR);
			}
		}

		public static string GetDataTypeDefinitionFromInstrument(Uri URL)
		{
			string dataSource = TAXmlRpcProxyBase.ConnInfo[URL]
				.Proxy.system_getDataTypeSource();

			dataSource = dataSource.Replace("public:", "public");
			dataSource = dataSource.Replace("\tstruct ", "\tpublic struct ");
			dataSource = dataSource.Replace("//using System", "using System");
			dataSource = dataSource.Replace("using namespace ", "//using namespace ");
			dataSource = dataSource.Replace("#ifdef", "#if");
			dataSource = dataSource.Replace("#include ", "//#include ");
			dataSource = dataSource.Replace("#ifndef ", "#if !");
			dataSource = dataSource.Replace("\n", "\r\n");

			return dataSource;
		}

		private static void SetCommandTypeNode(TreeNode paramNd, TACommandType cmdType)
		{
			if (IsReadOnlyInTADataSet(paramNd, null))
			{
				NodeObj nodeObj = (NodeObj)paramNd.PrevNode.Tag;
				nodeObj.nodeData = cmdType;
				string[] label = paramNd.PrevNode.Text.Split(new char[] { '=' });
				Debug.Assert(label.Length > 1);
				label[1] = cmdType.ToString();
				paramNd.PrevNode.Text = string.Format("{0} = {1}", label[0], label[1]);
			}
		}

		private void fillTree(string[] methods)
		{
			Cursor = Cursors.WaitCursor;
			SuspendLayout();

			TreeNode[] mNds = treeMethodList.Nodes.Find("Methods", false);
			mNds[0].Nodes.Clear();
			selectedMethodNode = null;
			treeResult.Nodes[0].Nodes.Clear();
			fillTree(mNds[0], methods);
			ResumeLayout();
			Cursor = Cursors.Default;
		}

		private static object getMemberdata(object Obj, string paramName)
		{
			System.Reflection.FieldInfo[] fields = Obj.GetType().GetFields();
			foreach (System.Reflection.FieldInfo fInfo in fields)
				if (fInfo.Name == paramName)
					return fInfo.GetValue(Obj);
			return null;
		}

		private void fillTree(TreeNode node, string[] children)
		{
			Cursor = Cursors.WaitCursor;

			if (node.TreeView != null && node.TreeView.Name == "treeResult")
				node.Text = ((NodeObj)node.Tag).nodeData.GetType().Name;

			foreach (string child in children)
			{
				if (node.TreeView == null && IsReadOnlyInTADataSet(node, child))
					continue;
				string remain = child;

				TreeNode root = node;
				int dotIndex = remain.IndexOf(".");
				while (dotIndex > 0)
				{
					string subRoot = remain.Substring(0, dotIndex);
					remain = remain.Substring(dotIndex + 1);
					TreeNode[] subRootNode = root.Nodes.Find(subRoot, false);
					if (subRootNode.Length == 0)
					{
						TreeNode newSubRoot = new TreeNode(subRoot);
						int index = subRoot.IndexOf(' ');
						string postFix = (index > 0) ? "-" + subRoot.Substring(0, index) : "";
						newSubRoot.Name = subRoot;
						string parentNodeType = ((NodeObj)root.Tag).nodeType;
						string rootNodeType = (parentNodeType == "methodName") ? "parameter" + postFix : "namespace";
						newSubRoot.Tag = new NodeObj(rootNodeType);
						if (rootNodeType == "namespace")
							newSubRoot.Text = "[" + newSubRoot.Text + "]";

						newSubRoot.NodeFont = defaultFont;
						int pos = root.Nodes.Add(newSubRoot);
						root = root.Nodes[pos];
					}
					else
						root = subRootNode[0];
					dotIndex = remain.IndexOf(".");
				}
				if (root.Nodes.Find(remain, false).Length == 0)
				{
					TreeNode newChild = new TreeNode(remain);
					newChild.Name = remain;
					int index = remain.IndexOf(' ');
					string postFix = (index > 0) ? "-" + remain.Substring(0, index) : "";
					string member = (index > 0) ? remain.Substring(index + 1) : "";
					if (root.Tag != null && node.TreeView != null && node.TreeView.Name == "treeResult")
					{
						object memberData = getMemberdata(((NodeObj)root.Tag).nodeData, member);
						newChild.Tag = new NodeObj(memberData != null ? "parameter-" + memberData.GetType() : "parameter" + postFix, memberData);
						root.Nodes.Add(newChild);
						if (setString.Contains(root.Text) && newChild.Text.EndsWith(" value"))
						{
							TreeNode methodName = FindNodeTowardRoot(treeMethodList.SelectedNode, "methodName");
							if (methodName != null)
							{
								TreeNode[] subNodes = methodName.Nodes.Find(newChild.Text, true);
								if (subNodes.Length > 0)
								{
									subNodes[0].Tag = newChild.Tag;
									subNodes[0].Text = string.Format("{0} = {1}", newChild.Text, memberData);
								}
							}
						}
					}
					else
					{
						string parentNodeType = ((NodeObj)root.Tag).nodeType;
						string childNodeType = (parentNodeType == "methodName" ||
							((NodeObj)root.Tag).nodeType.IndexOf("parameter-") == 0) ? "parameter" + postFix : "methodName";
						if (childNodeType == "methodName")
						{
							newChild.ForeColor = Color.Black;
						}

						newChild.Tag = new NodeObj(childNodeType);
						if (childNodeType.IndexOf("parameter-") == 0)
							GetControlType(newChild);
						newChild.NodeFont = this.defaultFont;
						root.Nodes.Add(newChild);
					}
				}
			}
			node.Expand();
			Cursor = Cursors.Default;
		}

		private TreeNode FindNodeTowardRoot(TreeNode selectedNode, string nodeType)
		{
			if (selectedNode == null)
				return null;

			while (((NodeObj)selectedNode.Tag).nodeType != nodeType
				&& selectedNode.Parent != null)
				selectedNode = selectedNode.Parent;
			if (((NodeObj)selectedNode.Tag).nodeType == nodeType)
				return selectedNode;
			else
				return null;
		}

		/// <summary>
		/// Gathers the remote name, signature, description, parameters and return type of the
		/// RPC method that holds the given node. With no method node above it, the info is empty.
		/// </summary>
		public rpcCMethodInfo GetRPCMethodInfo(TreeNode selectedNode)
		{
			rpcCMethodInfo info = new rpcCMethodInfo();
			info.Clear();

			if (selectedNode == null || !(selectedNode.Tag is NodeObj) || lastURL == null)
				return info;
			TreeNode methodNode = FindNodeTowardRoot(selectedNode, "methodName");
			if (methodNode == null)
				return info;

			// The remote name is the method name behind its namespace nodes, joined by dots.
			string name = methodNode.Name;
			for (TreeNode parent = methodNode.Parent;
				parent != null && parent.Tag is NodeObj && ((NodeObj)parent.Tag).nodeType == "namespace";
				parent = parent.Parent)
				name = parent.Name + "." + name;

			TAXmlRpcProxyBase proxy = TAXmlRpcProxyBase.ConnInfo[lastURL].Proxy;
			object[] defs = proxy.system_methodDefs(name);
			string desc = proxy.system_methodInfo(name);

			// The first definition is the return type, the others are the parameters ("type name").
			string returnTypeName = (defs != null && defs.Length > 0 && defs[0] != null) ? defs[0].ToString().Trim() : "void";
			List<string> args = new List<string>();
			if (defs != null)
				for (int i = 1; i < defs.Length; i++)
					if (defs[i] != null)
						args.Add(defs[i].ToString().Trim());
			if (args.Count == 0)
				args.Add("void");

			info.name = name;
			info.node = methodNode;
			info.desc = desc ?? "";
			info.args = args.ToArray();
			info.signature = string.Format("{0} {1}({2})", returnTypeName, name,
				args[0] == "void" ? "" : string.Join(", ", args.ToArray()));
			info.returnType = GetRpcReturnType(returnTypeName);
			return info;
		}

		private Type GetRpcReturnType(string typeName)
		{
			switch (typeName.ToLower())
			{
				case "void": return typeof(void);
				case "double": return typeof(double);
				case "int": case "int32": return typeof(int);
				case "bool": case "boolean": return typeof(bool);
				case "string": case "xml": return typeof(string);
				case "string[]": return typeof(string[]);
				case "byte[]": case "base64": return typeof(byte[]);
				case "datetime": return typeof(DateTime);
				case "tadoublearrayset": return typeof(TADoubleArraySet);
			}
			Type found = GetNonStandardDataType(typeName.ToLower());
			if (found != null && typeName.EndsWith("[]"))
				found = found.MakeArrayType();
			return found ?? typeof(object);
		}


		private void populateTreeControl(XmlNode document, TreeNodeCollection nodes)
		{
			foreach (XmlNode child in document.ChildNodes)
			{
				string text = (child.Value != null) ? child.Value :
					((child.Attributes != null && child.Attributes.Count > 0) ? child.Attributes[0].Value : child.Name);

				TreeNode parent = new TreeNode(text);
				nodes.Add(parent);
				populateTreeControl(child, parent.Nodes);

			}
		}

		private void fillTree(string xmlString, TreeNode node)
		{
			Cursor = Cursors.WaitCursor;

			node.Nodes.Clear();
			int parentLevel = 0;
			int indentSize = -1;
			string str = "";
			TreeNode parent = null;
			while (!string.IsNullOrEmpty(str = getLineFromString(ref xmlString)))
			{
				int firstLetter = str.IndexOf("<", StringComparison.CurrentCulture);
				if (firstLetter == 0)
				{
					parent = node.Nodes.Add(str);
				}
				else
				{
					if (indentSize == -1)
						indentSize = firstLetter;

					int level = firstLetter / indentSize;
					if (level > parentLevel)
					{
						parent = parent.Nodes.Add((firstLetter > 0) ? str.Substring(firstLetter) : str);
					}
					else if (level == parentLevel)
					{
						if (parent.Parent != null)
							parent = parent.Parent.Nodes.Add((firstLetter > 0) ? str.Substring(firstLetter) : str);
					}
					else if (level < parentLevel)
					{
						if (parent.Parent != null && parent.Parent.Parent != null)
						{
							parent = parent.Parent.Parent;
							parent = parent.Nodes.Add((firstLetter > 0) ? str.Substring(firstLetter) : str);
						}
					}
					parentLevel = level;
				}
			}
			Cursor = Cursors.Default;
		}

		private static string getLineFromString(ref string strSource)
		{
			string str = "";

			int pos = strSource.IndexOf("\r\n");
			if (pos >= 0)
			{
				str = strSource.Substring(0, pos);
				strSource = strSource.Substring(pos + 2);
			}
			else
			{
				str = strSource;
				strSource = "";
			}

			return str;
		}

		public void updateLogPage(TAXmlRpcProxyBase proxy)
		{
			if (proxy == null)
				throw new ArgumentNullException("proxy",
					"proxy has not been specified for function updateLogPage()");

			if (proxy == null)
				return;

			if (!proxy.LogContent)
			{
				for (int i = 0; i < this.trRequest.Nodes.Count; i++)
				{
					this.trRequest.Nodes[i].Nodes.Clear();
					this.trRequest.Nodes[i].ToolTipText = "Not logged. You can enable the LogContent settings on the Settings dialog";
				}

				for (int i = 0; i < this.trResponse.Nodes.Count; i++)
				{
					this.trResponse.Nodes[i].Nodes.Clear();
					this.trResponse.Nodes[i].ToolTipText = "Not logged. You can enable the LogContent settings on the Settings dialog";
				}
			}
			else
			{
				string str = "";
				string source = "";
				TreeNode node = null;

				node = trRequest.Nodes["reqHttpHeader"];
				if (node == null)
					return;
				node.Nodes.Clear();
				source = proxy.RequestHttpHeader;
				while (!string.IsNullOrEmpty(str = getLineFromString(ref source)))
				{
					node.Nodes.Add(str);
				}
				node.ToolTipText = proxy.RequestHttpHeader;

				node = trResponse.Nodes["respHttpHeader"];
				if (node == null)
					return;
				node.Nodes.Clear();
				source = proxy.ResponseHttpHeader;
				while (!string.IsNullOrEmpty(str = getLineFromString(ref source)))
				{
					node.Nodes.Add(str);
				}
				node.ToolTipText = proxy.ResponseHttpHeader;

				node = trRequest.Nodes["reqXmlContent"];
				if (node == null)
					return;
				node.Nodes.Clear();
				str = BrivoTo.FormateRawXmlString(proxy.RequestXmlContent, 4, ' ');
				if (proxy.XmlEncrypting)
					node.ToolTipText = proxy.RequestEncryptedXmlContent;
				else
					node.ToolTipText = str;
				fillTree(str, node);

				node = trResponse.Nodes["respXmlContent"];
				if (node == null || String.IsNullOrEmpty(proxy.ResponseXmlContent))
					return;
				node.Nodes.Clear();
				str = BrivoTo.FormateRawXmlString(proxy.ResponseXmlContent, 4, ' ');
				if (proxy.XmlEncrypting)
					node.ToolTipText = proxy.ResponseEncryptedXmlContent;
				else
					node.ToolTipText = str;
				fillTree(str, node);
			}
		}

		private void setPageActive(TreeNode nodeIn)
		{
			TreeNode nodeOut = nodeIn.Parent;
			while (nodeOut != null && nodeOut.Parent != null)
			{
				nodeIn = nodeOut.Parent;
				nodeOut = nodeOut.Parent;
			}

			if (nodeOut != null)
				tabControl.SelectTab(nodeOut.Index);
			else if (nodeIn != null)
				tabControl.SelectTab(nodeIn.Index);
		}

		private Type getTypeByName(string typeName)
		{
			typeName = typeName.ToLower();

			if (typeName == "int" || typeName == "int" || typeName == "int32")
				return typeof(int);
			else if (typeName == "boolean" || typeName == "bool")
				return typeof(bool);
			else if (typeName == "double")
				return typeof(double);
			else if (typeName == "base64" || typeName == "byte[]")
				return typeof(byte[]);
			else if (typeName == "datetime" || typeName == "datetime.iso8601")
				return typeof(DateTime);
			else if (typeName == "string")
				return typeof(string);
			else if (typeName == "string[]")
				return typeof(string[]);
			else if (typeName == "array")
				return typeof(Array);
			else if (typeName == "double[][]")
				return typeof(double[][]);
			else if (typeName == "double[]")
				return typeof(double[]);
			else if (typeName == "void")
				return typeof(void);
			else
				return GetNonStandardDataType(typeName);
		}

		private Type GetNonStandardDataType(string typeName)
		{
			int i = 0;
			Type foundType = null;

			int size = TAXmlRpcProxyBase.ConnInfo[lastURL].CommonDataTypes.Count;


			for (i = 0; i < size; i++)
			{
				Type eachType = TAXmlRpcProxyBase.ConnInfo[lastURL].CommonDataTypes[i];
				if (eachType.Name.ToLower() == typeName)
				{
					foundType = eachType;
					break;
				}
				else if (eachType.Name.ToLower() + "[]" == typeName)
				{
					foundType = eachType;
					break;
				}
			}

			return foundType;
		}

		public controlType GetControlType(TreeNode node)
		{
			if (node.Tag == null && node.Parent.Tag is TADoubleArraySet)
			{
				return controlType.textBox;
			}
			else if (((NodeObj)node.Tag).nodeType.IndexOf("parameter") != 0)
			{
				MessageBox.Show("Invalid node for parameter editing!");
				return controlType.unknown;
			}


			controlType eType = controlType.unknown;
			int index = node.Name.IndexOf(' ');
			string stype = (index > 0) ? node.Name.Substring(0, index) : node.Name;
			string type = stype.ToLower().Trim();

			switch (type)
			{
				case "double":
					eType = controlType.textBox;
					if (((NodeObj)node.Tag).nodeData == null)
						((NodeObj)node.Tag).nodeData = 0.0;
					break;
				case "tadoublearrayset":
					eType = controlType.datagrid4DoubleArraySet;
					if (((NodeObj)node.Tag).nodeData == null)
						((NodeObj)node.Tag).nodeData = Activator.CreateInstance(typeof(TADoubleArraySet));
					break;
				case "string":
				case "xml":
					eType = controlType.textBox;
					if (((NodeObj)node.Tag).nodeData == null)
						((NodeObj)node.Tag).nodeData = "";
					break;
				case "int32":
				case "int":
					eType = controlType.textBox;
					if (((NodeObj)node.Tag).nodeData == null)
						((NodeObj)node.Tag).nodeData = 0;
					break;
				case "byte[]":
					eType = controlType.textBox;
					if (((NodeObj)node.Tag).nodeData == null)
						((NodeObj)node.Tag).nodeData = new byte[32];
					break;
				case "base64":
					eType = controlType.textBox;
					break;
				case "datetime":
					eType = controlType.textBox;
					if (((NodeObj)node.Tag).nodeData == null)
						((NodeObj)node.Tag).nodeData = new DateTime();
					break;
				case "tacommandtype":
					eType = controlType.comboBox;
					((NodeObj)node.Tag).nodeData = TACommandType.TAGET_VALUE;
					break;

				case "boolean":
				case "bool":
					eType = controlType.checkBox;
					if (((NodeObj)node.Tag).nodeData == null)
					{
						((NodeObj)node.Tag).nodeData = Activator.CreateInstance(typeof(bool));
					}
					break;
				default:
					NodeObj nodeDataObj = (NodeObj)node.Tag;
					string[] pieces = getDataMembersByStringType(type, TAXmlRpcProxyBase.ConnInfo[lastURL].CommonDataTypes, ref nodeDataObj);
					if (pieces.Length > 0)
					{
						node.Tag = nodeDataObj;
						fillTree(node, pieces);
						updateParamValueOnMethodNode(node);
						break;
					}

					throw new InvalidDataException(string.Format("Parameter type [{0}] for editing was not recognized.", stype));
			}

			return eType;
		}

		private static string[] getDataMembersByStringType(string sType, List<Type> types, ref NodeObj typedObj)
		{
			string[] members = new string[0];
			sType = sType.ToLower();
			for (int i = 0; i < types.Count; i++)
			{
				string eachName = types[i].Name.ToLower();
				if (eachName == sType)
				{
					typedObj.nodeData = Activator.CreateInstance(types[i]);
					ArrayList tempMembers = new ArrayList();
					FieldInfo[] infos = types[i].GetFields();
					foreach (FieldInfo info in infos)
					{
						string memberName = info.ToString();
						memberName = memberName.Replace("System.", "");
						memberName = memberName.Replace("TADataTypes.", "");
						tempMembers.Add(memberName);
					}

					members = new string[tempMembers.Count];
					tempMembers.CopyTo(members);
					return members;
				}
			}

			if (sType == "string[]")
			{
				typedObj.nodeData = new String[10];
				members = new string[10];
				for (int i = 0; i < members.Length; i++)
					members[i] = string.Format("string s{0}", (i + 1));
				return members;
			}
			else if (sType == "tadoubleset[]")
			{
				typedObj.nodeData = new TADoubleSet[10];
				members = new string[10];
				for (int i = 0; i < members.Length; i++)
				{
					((TADoubleSet[])typedObj.nodeData)[i] = new TADoubleSet(0.0, "");
					members[i] = ((TADoubleSet[])typedObj.nodeData)[i].ToString();
				}
				return members;
			}

			return members;
		}

		internal void UpdateMiniExecButton(TreeNode node)
		{
			if (node == null || node.Parent == null )
			{
				butExeMini.Visible = false;
				butExeMiniR.Visible = false;
				return;
			}

			string nodeText = ((NodeObj)node.Tag).nodeType;
			if ((!nodeText.StartsWith("methodName") && !nodeText.StartsWith("parameter")) || node == null)
			{
				butExeMini.Visible = false;
				butExeMiniR.Visible = false;
			}
			else
			{
				butExeMini.SetBounds(node.Bounds.Location.X + node.Bounds.Size.Width + 2,
					node.Bounds.Location.Y + 0 - 1, 20, 20);
						
				butExeMini.Visible = true;
				butExeMiniR.Visible = (treeResult.GetNodeCount(true) > 1);
			}
		}

		private void OnTreeNodeClicked(object sender, EventArgs e)
		{
			if (sender != null && !expending)
			{
				TreeViewHitTestInfo nodeClicked = treeMethodList.HitTest(((MouseEventArgs)e).Location);
				if (nodeClicked == null || nodeClicked.Node == null)
				{
					return;
				}

				nodeClicked.Node.EnsureVisible();
				treeMethodList.SelectedNode = nodeClicked.Node;
				System.Diagnostics.Trace.WriteLine("Clicked on " + nodeClicked.Node.ToString());
			}

			expending = false;

			GotoLastMethodNode();

			RPCMethodInfo = GetRPCMethodInfo(treeMethodList.SelectedNode);
			rTextMethodSignature.Text = RPCMethodInfo.signature;
			textMethodDesc.Text = RPCMethodInfo.desc;
			setPageActive(treeMethodList.SelectedNode);
			TreeNodeCollection rootNodes = treeMethodList.SelectedNode.Parent != null ? treeMethodList.SelectedNode.Parent.Nodes
				: treeMethodList.Nodes;

			if (((NodeObj)rootNodes[0].Tag).nodeType.IndexOf("parameter") < 0)
			{
				if (DmcSettings.EnableAutoCollapse)
				{
					for (int i = 0; i < rootNodes.Count; i++)
					{
						if (rootNodes[i] != treeMethodList.SelectedNode )
							rootNodes[i].Collapse();
						else
						{
							if (treeMethodList.SelectedNode.IsExpanded)
							{
								rootNodes[i].Expand();
								if (rootNodes[i].Nodes.Count > 0 && ((NodeObj)rootNodes[i].Tag).nodeType.IndexOf("methodName") == 0)
								{
									for (int j = 0; j < rootNodes[i].Nodes.Count; j++)
										rootNodes[i].Nodes[j].Expand();
								}
							}
						}
					}
				}
			}

			if (paramDlg != null)
			{
				paramDlg.Close();
				paramDlg.Dispose();
				paramDlg = null;
			}

			if (((NodeObj)treeMethodList.SelectedNode.Tag).nodeType.IndexOf("parameter") == 0)
			{
				OnParemeterNodeSelected(treeMethodList.SelectedNode);
				UpdateMiniExecButton(treeMethodList.SelectedNode);
			}
			else
			{
				if (RPCMethodInfo.args != null &&
					RPCMethodInfo.args.Length >= 1 &&
					RPCMethodInfo.args[0] != "void")
				{
					if (treeMethodList.SelectedNode.Nodes.Count == 0)
					{
						try
						{
							fillTree(treeMethodList.SelectedNode, RPCMethodInfo.args);
						}
						catch (Exception exc)
						{
							HandleException(exc, "TAMethodTesterForm.OnTreeNodeClicked()");
						}
					}

					updateParamValueOnMethodNode(treeMethodList.SelectedNode);

					if (treeMethodList.SelectedNode.Nodes.Count > 1 && DmcSettings.EnableAutoGetData)
					{
						if (treeMethodList.SelectedNode.Nodes[0].Text.StartsWith("TACommandType"))
						{
							TreeNode paramNd = treeMethodList.SelectedNode.Nodes[1];
							TACommandType cmdType = TACommandType.TAGET_VALUE;
							SetCommandTypeNode(paramNd, cmdType);
						}

						if (treeMethodList.SelectedNode.Nodes.Count > 0)
							OnExecuteMethod(this, EventArgs.Empty);
					}
				}
				else
					treeResult.Nodes[0].Nodes.Clear();

				UpdateMiniExecButton(treeMethodList.SelectedNode);
			}
		}

		private void GotoLastMethodNode()
		{
			if (treeMethodList.SelectedNode.FullPath.StartsWith("Instrument RPC Methods"))
			{
				if (selectedMethodNode != null && !selectedMethodNode.IsVisible
					&& treeMethodList.SelectedNode.Parent == null)
				{
					TreeNode[] foundNodes = treeMethodList.Nodes.Find(selectedMethodNode.Name, true);
					if (foundNodes.Length > 0)
					{
						for (int i = 0; i < foundNodes.Length; i++)
						{
							if (foundNodes[i].FullPath == selectedMethodNode.FullPath)
							{
								treeMethodList.SelectedNode = foundNodes[i];
								break;
							}

						}
						treeMethodList.SelectedNode.EnsureVisible();
					}
				}
				else
					selectedMethodNode = treeMethodList.SelectedNode;
			}
		}

		private static bool IsReadOnlyInTADataSet(TreeNode node, string paramName)
		{
			string nodeString = node.Name;
			string[] nodePieces = nodeString.Split(' ');
			bool isSetString = (nodePieces.Length > 0 && setString.Contains(nodePieces[0]));

			if (paramName == null || paramName.Length == 0)
				paramName = node.Name;
			string[] paramPieces = paramName.Split(' ');

			if (isSetString && paramPieces.Length > 1 && paramPieces[1] == "value" ||
				!isSetString)
				return false;
			else
				return true;

		}

		private static void updateParamValueOnMethodNode(TreeNode node)
		{
			for (int j = 0; j < node.Nodes.Count; j++)
			{
				TreeNode nd = node.Nodes[j];
				if (nd.Nodes.Count == 0 && ((NodeObj)nd.Tag).nodeData != null)
				{
					if (((NodeObj)nd.Tag).nodeData.GetType() == typeof(byte[]))
						nd.Text = nd.Name + " = " + System.BitConverter.ToString((byte[])((NodeObj)nd.Tag).nodeData);
					else
						nd.Text = nd.Name + " = " + ((NodeObj)nd.Tag).nodeData.ToString();
				}
				else
					nd.Expand();
			}
		}

		private object[] getParamFromMethodNode(TreeNode node)
		{
			ArrayList objs = new ArrayList();
			#region whatever
			if (node.Nodes.Count == 0)
			{
				objs.Add(((NodeObj)node.Tag).nodeData);
			}
			else
			{

				for (int i = 0; i < node.Nodes.Count; i++)
				{
					if (node.Nodes[i].Nodes.Count > 0)
					{
						int index = 0;
						if (((NodeObj)node.Nodes[i].Tag).nodeData == null)
						{
							continue;
						}

						Type nodeObjType = ((NodeObj)node.Nodes[i].Tag).nodeData.GetType();

						System.Reflection.FieldInfo[] fields = nodeObjType.GetFields();
						foreach (TreeNode nd in node.Nodes[i].Nodes)
						{
							if (nd.Nodes.Count > 0)
							{
								object subNodes = getParamFromMethodNode(nd);
								if (((NodeObj)nd.Tag).nodeData.GetType() == typeof(string[]))
								{
									object[] content = (object[])subNodes;
									string[] setContent = new string[content.Length];
									Array.Copy(content, setContent, setContent.Length);
									fields[index + 1].SetValue(((NodeObj)node.Nodes[i].Tag).nodeData, setContent);
								}
								else if (((NodeObj)nd.Tag).nodeData.GetType() == typeof(TADoubleSet[]))
								{
									object[] content = (object[])subNodes;
									TADoubleSet[] setContent = new TADoubleSet[content.Length];
									Array.Copy(content, setContent, setContent.Length);
									fields[index + 1].SetValue(((NodeObj)node.Nodes[i].Tag).nodeData, setContent);

								}
								else
									fields[index + 1].SetValue(((NodeObj)node.Nodes[i].Tag).nodeData, getParamFromMethodNode(nd));
							}
							else if (fields.Length > 0)
							{
								index = 0;

								for (; index < fields.Length; index++)
								{
									int spaceIndex = nd.Name.IndexOf(' ');
									string member = (spaceIndex > 0) ? nd.Name.Substring(spaceIndex + 1) : nd.Name;
									if (member == fields[index].Name)
									{
										fields[index].SetValue(((NodeObj)node.Nodes[i].Tag).nodeData, ((NodeObj)nd.Tag).nodeData);
										break;
									}
								}
							}
							else if (nodeObjType.Name.ToLower() == "string[]")
							{
								if (((NodeObj)nd.Tag).nodeData.ToString() == "")
								{
									break;
								}
								objs.Add(getParamFromMethodNode(nd));
							}

						}
					}
					object subVal = ((NodeObj)node.Nodes[i].Tag).nodeData;
					if (subVal != null && subVal is String[])
					{
						if (subVal.GetType() == typeof(TACommandType))
						{
							int valv = (int)subVal;
							objs.Add(valv);
						}

						else
							objs.Add(subVal);
					}
					else if (subVal != null)
						objs.Add(subVal);
				}
			}
			#endregion

			object[] objects = new object[objs.Count];
			objs.CopyTo(objects);
			return objects;
		}


		public void fillResultTree(TreeNode node, object ObjToFill)
		{
			if (ObjToFill == null)
				return;

			TreeNode subNd = null;
			Type t = ObjToFill.GetType();

			switch (ObjToFill.GetType().Name)
			{
				case "String[]":
					string[] values = (string[])ObjToFill;

					for (int i = 0; i < values.Length; i++)
					{
						subNd = new TreeNode("String = " + values[i]);
						node.Nodes.Add(subNd);
					}

					break;

				case "Double[]":
					double[] dvalues = (double[])ObjToFill;

					for (int i = 0; i < dvalues.Length; i++)
					{
						subNd = new TreeNode("double = " + dvalues[i].ToString());
						node.Nodes.Add(subNd);
					}

					break;

				case "TADoubleArraySet":
					TADoubleArraySet dAraySet = GetTADoubleArraySet(ObjToFill);

					if (dAraySet != null && dAraySet.Points != null)
					{
						subNd = new TreeNode(string.Format("<Measured> <Correct> [Number of points = {0}]", dAraySet.Points.value));
						node.Nodes.Add(subNd);
						for (int i = 0; i < dAraySet.Points.value && dAraySet.Correct != null && dAraySet.Measured != null; i++)
						{
							subNd = new TreeNode(string.Format("  {0:N3}, {1:N3}", dAraySet.Measured[i].value, dAraySet.Correct[i].value));
							node.Nodes.Add(subNd);
						}
					}
					break;

				case "TAListSet":
					TAListSet<object> list = GetTAListSet(ObjToFill);
					if (list.selections == null)
						list.selections = new int[0];

					if (list != null && list.selections != null && list.items != null)
					{
						subNd = new TreeNode(string.Format("{0} [Number of selections = {1}]",
							list.items.GetType().GetElementType().Name, list.selections.Length));
						node.Nodes.Add(subNd);
						for (int i = 0; i < list.items.Length; i++)
						{
							string context;
							if (list.items[i] is string )
								context = TAXmlRpcProxyBase.GetInstString((string)list.items[i], null);
							else
								context = list.items[i].ToString();

							bool isSelection = false;
							for (int j = 0; j < list.selections.Length; j++)
								if (list.selections[j] == i)
									isSelection = true;

							subNd = new TreeNode(string.Format("[{0}] - {1}", isSelection ? "x" : "  ", context));
							node.Nodes.Add(subNd);
						}
					}
					break;


				case "Object[]":
					Object[] values1 = (object[])ObjToFill;

					for (int i = 0; i < values1.Length; i++)
						fillResultTree(node, values1[i]);

					break;

				case "Byte[]":
					byte[] values2 = (byte[])ObjToFill;
					byte[] tempBytes = new byte[32];
					int startingIndex = 0;

					while (startingIndex < values2.Length - tempBytes.Length)
					{
						System.Buffer.BlockCopy(values2, startingIndex, tempBytes, 0, tempBytes.Length);
						node.Nodes.Add(new TreeNode(BitConverter.ToString(tempBytes)));
						startingIndex += tempBytes.Length;
					}

					if (values2.Length - startingIndex <= tempBytes.Length)
					{
						tempBytes = new byte[values2.Length - startingIndex];
						System.Buffer.BlockCopy(values2, startingIndex, tempBytes, 0, tempBytes.Length);
						node.Nodes.Add(new TreeNode(BitConverter.ToString(tempBytes)));
					}

					break;

				case "String":
				case "Double":
				case "Int32":
				case "Boolean":
				case "DateTime":
					subNd = new TreeNode(t.Name + " = " + ObjToFill.ToString());
					node.Nodes.Add(subNd);
					break;

				default:
					NodeObj nodeDataObj = new NodeObj("parameter-" + ObjToFill.GetType().Name);
					string[] subNodes = getDataMembersByStringType(ObjToFill.GetType().Name, TAXmlRpcProxyBase.ConnInfo[lastURL].CommonDataTypes, ref nodeDataObj);
					if (subNodes.Length > 0)
					{
						nodeDataObj.nodeData = ObjToFill;
						subNd = new TreeNode(t.Name);

						node = node.Nodes[node.Nodes.Add(subNd)];
						node.Tag = nodeDataObj;
						fillTree(node, subNodes);
						updateParamValueOnMethodNode(node);
						break;
					}

					throw new InvalidDataException("Parameter type for tree node was not recognized.");
			}

			node.ExpandAll();
		}

		private TAListSet<object> GetTAListSet(object ObjToFill)
		{
			int[] selections = (int[])GetObjectField("selections", ObjToFill);
			Object[] items = (Object[])GetObjectField("items", ObjToFill);
			TAListSet<object> list = new TAListSet<object>(items, selections);
			return list;

		}

		private TADoubleArraySet GetTADoubleArraySet(object ObjToFill)
		{
			if (ObjToFill is TADoubleArraySet)
				return ObjToFill as TADoubleArraySet;
			else
			{
				TADoubleArraySet set = new TADoubleArraySet();

				object pointsObject = GetObjectField("Points", ObjToFill);
				int numberOfPoints = (int)GetObjectField("value", pointsObject);

				object[] measured = (object[])GetObjectField("Measured", ObjToFill);
				TADoubleSet[] mea = null;
				if (measured != null)
				{
					mea = new TADoubleSet[measured.Length];
					for (int i = 0; i < measured.Length; i++)
						mea[i] = new TADoubleSet((double)GetObjectField("value", measured[i]));
				}

				object[] correct = (object[])GetObjectField("Correct", ObjToFill);
				TADoubleSet[] corr = null;
				if (correct != null)
				{
					corr = new TADoubleSet[correct.Length];
					for (int i = 0; i < correct.Length; i++)
						corr[i] = new TADoubleSet((double)GetObjectField("value", correct[i]));
				}

				SetObjectField("Measured", set, mea);
				SetObjectField("Correct", set, corr);

				SetObjectField("Points", set, new TAIntSet(numberOfPoints));

				return set;
			}
		}

		private bool VerifyMethodName(string name)
		{
			int pos = name.IndexOf('\\');
			if (pos >= 0)
				name = name.Substring(pos + 1);
			string fullMethodName = name.Replace("]\\[", ".");
			fullMethodName = fullMethodName.Replace("]\\", ".");
			fullMethodName = fullMethodName.Replace("[", "");

			name = name.Replace("]\\[", "");
			name = name.Replace("]\\", "");
			name = name.Replace("[", "");

			pos = name.IndexOfAny(invalidChars);
			if (pos > 0)
			{
				MessageBox.Show(string.Format("The full name of the RPC method [{0}] contains an invalid character \"{1}\". Please correct the name and try again.",
					fullMethodName, name.Substring(pos, 1)), "Invalid RPC Method Name",
					 MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return pos < 0;

		}

		private int getExecutionTimes()
		{
			if (this.radio100X.Checked)
				return 100;
			else if (radioRunMultipleTimes.Checked && !String.IsNullOrEmpty(textRunMultipleTimes.Text))
				return Convert.ToInt32(textRunMultipleTimes.Text);
			else
				return 1;
		}

		private void RestoreLastSession()
		{
			if (DmcSettings.EnableRestoreWindowPosition)
				RestoreFormPosition();

			if (!AsExternalComponent)
			{
				ShowInTaskbar = true;
				string lastServer = Session.LastAccessedServer;
				if (lastServer.Length > 0 && DmcSettings.EnableAutoLogin )
				{
					cmbURL.Text = lastServer;
					Refresh();
					OnButtonConnect(this, EventArgs.Empty);
					if (DmcSettings.EnableGotoLastTreeNode)
					{
						string lastTreeNode = Session.LastTreeNode;
						string lastTreeNodeFullPath = Session.LastTreeNodeFullPath;
						if (lastTreeNode.Length > 0)
						{
							TreeNode[] lastTreeNodes = treeMethodList.Nodes.Find(lastTreeNode, true);
							foreach (TreeNode lastTreeNodeIt in lastTreeNodes)
							{
								if (lastTreeNodeIt.FullPath == lastTreeNodeFullPath)
								{
									treeMethodList.SelectedNode = lastTreeNodeIt;
									lastTreeNodeIt.EnsureVisible();
									Rectangle treeNodeRegion = treeMethodList.SelectedNode.Bounds;
									MouseEventArgs mce = new MouseEventArgs(System.Windows.Forms.MouseButtons.Left,
										1, treeNodeRegion.X + 2, treeNodeRegion.Y + 2, 0);
									try
									{
										OnTreeNodeClicked(treeMethodList, mce);
									}
									catch (Exception excp)
									{
										MessageBox.Show(string.Format("Cannot access the original tree node [{0}].\n", lastTreeNodeFullPath)
											+ excp.Message, "Restore Last Session", MessageBoxButtons.OK, MessageBoxIcon.Hand);
									}
									break;
								}
							}
						}
					}
				}
				

			}

			string urlList = GetUrlList();
			string savedUrlList = Session.AccessedUrlList;
			if ( !savedUrlList.Equals(urlList))
			{
				ArrayList urlArray = new ArrayList();
				int pos = savedUrlList.IndexOf(";");
				while ( pos > 0 )
				{
					urlArray.Add(savedUrlList.Substring(0,pos));
					savedUrlList = savedUrlList.Substring(pos+1);
					pos = savedUrlList.IndexOf(";");
				}
				object[] urlObjs = new object[urlArray.Count];
				urlArray.CopyTo(urlObjs);
				cmbURL.Items.Clear();
				cmbURL.Items.AddRange( urlObjs );
			}

			if (LastURL != null)
			{
				try
				{
					cmbURL.Text = LastURL.AbsoluteUri;
					SubscribeCallbackEvents();
					ConnectionInfo reply;
					if ( TAXmlRpcProxyBase.ConnInfo.TryGetValue(LastURL,out reply))
						UpdateInstInfoPage(TAXmlRpcProxyBase.ConnInfo[LastURL].LoggingOuput);
					else if (reply == null)
					{
						reply = new ConnectionInfo(true);
						reply.Proxy = TAXmlRpcProxyBase.GetProxy(LastURL, typeof(TAXmlRpcProxyBase),DmcSettings.EnableLogging,DmcSettings.EnableSaveToStorage, DmcSettings.EnableEncrypt);
						OnButtonConnect(this, EventArgs.Empty);
						TAXmlRpcProxyBase.ConnInfo[LastURL] = reply;

					}

					if (treeMethodList.Nodes.Count == 0)
					{
						if (MethodList == null || MethodList.Length == 0)
							MethodList = TAXmlRpcProxyBase.ConnInfo[lastURL].Proxy.system_methodList();
						UpdateMiniExecButton(null);
						fillTree(MethodList);

					}

					AppSettings.Set<string>("SessionSettings.LastAccessedServer", LastURL.OriginalString);
					Cursor = Cursors.Default;
					if (TAXmlRpcProxyBase.ConnInfo.ContainsKey(LastURL) &&
						TAXmlRpcProxyBase.ConnInfo[LastURL].Proxy != null)
						updateLogPage(TAXmlRpcProxyBase.ConnInfo[LastURL].Proxy);
					
					if (AsExternalComponent)
					{
						ckMaster.Checked = TAXmlRpcProxyBase.ConnInfo[LastURL].LoggingOuput.master;
						ckMaster.Enabled = false;
						cmbURL.Enabled = false;
					}
				}
				catch ( Exception excp)
				{
					MessageBox.Show(excp.Message, "Open DMC Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}

			Refresh();
		}

		private void SaveCurrentSession()
		{
			Session.LastTreeNode = treeMethodList.SelectedNode != null ? treeMethodList.SelectedNode.Name : "";
			Session.LastTreeNodeFullPath = treeMethodList.SelectedNode != null ? treeMethodList.SelectedNode.FullPath : "";
			if (lastURL != null)
				Session.LastAccessedServer = lastURL.OriginalString;

			Session.MainFormPosition = new Rectangle(Location, Size);
			Session.MainFormState = WindowState;

			Session.AccessedUrlList = GetUrlList();
			Session.SaveCurrentSession();

		}

		public string GetUrlList()
		{
			// record the last accessed list
			string urlList = "";
			System.Collections.IEnumerator enmrator = cmbURL.Items.GetEnumerator();
			while (enmrator.MoveNext())
				urlList += enmrator.Current.ToString() + ";";
			if (cmbURL.SelectedIndex < 0 && !String.IsNullOrEmpty(cmbURL.Text))
				urlList = cmbURL.Text + ";" + urlList;
			return urlList;

		}

		private void CacheSuccess()
		{
			string valueName = System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name + "-SessionState";
			using (RegistryKey rKey = Registry.CurrentUser.CreateSubKey("SessionInformation"))
			{
				if (rKey != null)
					rKey.SetValue(valueName, guid, RegistryValueKind.String);
			}
		}

		private bool WasSessionSuccess()
		{
			string valueName = System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name + "-SessionState";
			using (RegistryKey rKey = Registry.CurrentUser.OpenSubKey("SessionInformation"))
			{
				if (rKey == null)
					return false;

				string[] valuesName = rKey.GetValueNames();
				if (valuesName.Contains(valueName))
					return (string)rKey.GetValue(valueName) == guid;
				else
					return false;
			}
		}

		private bool VerifyUserFromApplicationService()
		{
			if (WasSessionSuccess())
				return true;

			AppServiceMain service = new AppServiceMain();
			this.Cursor = Cursors.WaitCursor;
			bool loggedInSuccess = false;
			try
			{
				if (!service.ValidateUser(Environment.UserName, Assembly.GetExecutingAssembly().ManifestModule.Name))
					MessageBox.Show("Unable to authenticate. Please call Sam at 1000 for help.",
					"Not logged in", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				else
				{
					CacheSuccess();
					loggedInSuccess = true;
				}
			}
			catch (System.Net.WebException excp)
			{
				if (System.Web.ClientServices.ConnectivityStatus.IsOffline)
				{
					MessageBox.Show(excp.ToString());
				}
			}
			catch (System.InvalidOperationException excp)
			{
				if (System.Web.ClientServices.ConnectivityStatus.IsOffline)
				{
					MessageBox.Show(excp.ToString());
				}
			}
			this.Cursor = Cursors.Default;

			return loggedInSuccess;
		}

		private void RestoreFormPosition()
		{
            FormWindowState state = Session.MainFormState;
			if (state == FormWindowState.Normal)
			{
				Rectangle position = Session.MainFormPosition;
				if (position.Location != Location || position.Size != this.Size)
				{
					Location = position.Location;
					Size = position.Size;
				}

				int splitterDisatnce = Session.MainFormSplitterDistance;
				if (splitterDisatnce != splitContainer.SplitterDistance)
				{
					splitContainer.SplitterDistance = splitterDisatnce;
				}
			}
		}

		public int GetSplitterPosition()
		{
			return splitContainer.SplitterDistance;
		}

		private void OnUpdateServerInfo(object sender, serverTimeArgs e)
		{
			if (this.endApp)
				return;

			if (this.InvokeRequired)
			{
				SetUICallback d = new SetUICallback(OnUpdateServerInfo);
				try
				{
					this.Invoke(d, new object[] { sender, e });
				}
				catch
				{
				}
			}
			else
			{
				txtServerTime.Text = e.ServerTime.ToString();
				txtServerName.Text = e.ServerName;
			}
		}

		private void OnUpdateServerNote(object sender, serverNoteArgs e)
		{
			if (this.endApp)
				return;

			if (this.InvokeRequired)
			{
				SetUINoteCallback d = new SetUINoteCallback(OnUpdateServerNote);
				try
				{
					this.Invoke(d, new object[] { sender, e });
				}
				catch
				{
				}
			}
			else
			{
				if (this.tabControl.TabPages.ContainsKey("InstCallback"))
				{
					TabPage page = this.tabControl.TabPages["InstCallback"];
					if (page == null)
						return;

					PageInstNotify instNotify = (PageInstNotify)page.Controls["PageInstNotify"];
					instNotify.LvContent.BeginUpdate();
					instNotify.AdjustViewLength(instNotify.LvContent);
					instNotify.AddCallbackNoteItem(e);
					instNotify.LvContent.EndUpdate();

					instNotify.LvContent.Invalidate();
				}
			}
		}

		private void OnEditorClosed(object sender, EventArgs e)
		{
			if (DmcSettings.EnableAutoSetData && sender is TreeNode )
			{
				TreeNode nd = (sender as TreeNode).Parent;
				if (nd.PrevNode != null && nd.PrevNode.Text.StartsWith("TACommandType"))
				{
					TACommandType cmdType = TACommandType.TASET_VALUE;
					SetCommandTypeNode(nd, cmdType);
					OnExecuteMethod(this, EventArgs.Empty);
					
				}
				else if ((sender as TreeNode).Nodes.Count == 0 && nd.Nodes.Count == 1)
				{
					OnExecuteMethod(this, EventArgs.Empty);
				}
				else
				{
					int X = Cursor.Position.X;
					int Y = Cursor.Position.Y;
					try
					{
						NativeMethods.mouse_event(MOUSEEVENTF_LEFTDOWN | MOUSEEVENTF_LEFTUP, (uint)X, (uint)Y, 0, 0);
					}
					catch (TypeLoadException)
					{
						// No Windows user32 (Mono): no click is made for the user.
					}
				}

			}
		}

		private void OnServerConnected(Object sender, EventArgs e)
		{
			this.butExportInterface.Enabled = (sender != null && ((TALoginReplyStruct)sender).ID != 0);
		}

		private void OnButtonConnect(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;

			InstStartupInfo startupInfo = new InstStartupInfo();
			startupInfo.SetIPnPortByUrlString(cmbURL.Text);
			startupInfo.EnableCallback = DmcSettings.EnableCallBack;
			startupInfo.BeMaster = ckMaster.Checked;
			startupInfo.EnableRpcLogging = DmcSettings.EnableLogging;
			startupInfo.EnableSaveLogToStorage = DmcSettings.EnableSaveToStorage;
			startupInfo.EnableRpcEncrypt = DmcSettings.EnableEncrypt;
			startupInfo.InstOffline = false;


			try
			{
				TALoginReplyStruct reply = TAXmlRpcProxyBase.ConnectToInstrument(startupInfo, typeof(TAXmlRpcProxyBase),
					new string[0], new string[]{"Cell.Temperature", "serverTime"}, true, true, false);

				if (reply.sessionID == "")
				{
					MessageBox.Show("Failed to connect to the instrument. ");
					Cursor = Cursors.Default;
					return;
				}

				lastURL = startupInfo.GetUrl();
				
				SubscribeCallbackEvents();
				TAXmlRpcProxyBase.ConnInfo[lastURL].ClearTypeArrays();
				
				UpdateInstInfoPage(reply);

				//populate methodTree control
				MethodList = TAXmlRpcProxyBase.ConnInfo[lastURL].Proxy.system_methodList();
				if (MethodList != null && MethodList.Length > 0)
				{
					UpdateMiniExecButton(null);
					fillTree(MethodList);
				}
				AppSettings.Set<string>("SessionSettings.LastAccessedServer", LastURL.OriginalString);
				this.Cursor = Cursors.Default;
				if (TAXmlRpcProxyBase.ConnInfo.ContainsKey(LastURL) &&
					TAXmlRpcProxyBase.ConnInfo[LastURL].Proxy != null)
					updateLogPage(TAXmlRpcProxyBase.ConnInfo[LastURL].Proxy);

			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.ToString());
			}

			Cursor = Cursors.Default;

			return;
		}

		private void UpdateInstInfoPage(TALoginReplyStruct reply)
		{
			this.tbName.Text = reply.name;
			this.tbType.Text = reply.type;
			this.tbSerialNo.Text = reply.serialNo;
			this.tbInstID.Text = reply.ID.ToString();
			int first = (int)(reply.accessoryBits & 0xFFFF0000) >> 16;
			int second = reply.accessoryBits & 0xFFFF;
			this.tbAccessoryBits.Text = string.Format("B [{0}-{1}-{2}-{3}]",
			Convert.ToString((first & 0xFF00) >> 8, 2).PadLeft(8, '0'),
			Convert.ToString((first & 0xFF), 2).PadLeft(8, '0'),
			Convert.ToString((second & 0xFF00) >> 8, 2).PadLeft(8, '0'),
			Convert.ToString((second & 0xFF), 2).PadLeft(8, '0'));

			this.tbLanguageID.Text = reply.locale;
			this.tbLocation.Text = reply.location;
			this.tbTimeout.Text = reply.sessionTimeout.ToString();
			this.checkCallBackEstablished.Checked = reply.callbackEnabled;
			this.checkMaster.Checked = reply.master;
		}

		private void SubscribeCallbackEvents()
		{
			if ( TAXmlRpcProxyBase.ListeningObj != null)
			{
				CallbackService.ServerTimeReceived -= new CallbackService.ServerTimeHandler( OnUpdateServerInfo);
				CallbackService.ServerTimeReceived += new CallbackService.ServerTimeHandler(OnUpdateServerInfo);

				CallbackService.ServerNoteReceived -= new CallbackService.ServerNoteHandler(OnUpdateServerNote);
				CallbackService.ServerNoteReceived += new CallbackService.ServerNoteHandler(OnUpdateServerNote);
			}
		}

		private void OnParemeterNodeSelected(TreeNode node)
		{
			if (node.Nodes.Count > 0)
			{
				return;
			}

			paramDlg = new ParamEditForm<TreeNode>(treeMethodList, node,  GetControlType(node));
			paramDlg.Show(treeMethodList);
		}

		private void OnLocationSizeChanged(object sender, EventArgs e)
		{
			if (formInitialized)
			{
				Session.MainFormPosition = new Rectangle(Location, Size);
				Session.MainFormSplitterDistance = splitContainer.SplitterDistance;
				Session.MainFormState = this.WindowState;

			}
			if (paramDlg != null)
				paramDlg.OnLocationSizeChanged(sender, e);
		}

		private void OnSelectFormatChanged(object sender, EventArgs e)
		{
			if (cmbURL.Text.Length == 0)
				return;

			string selFormat = cbAccssoryFormat.SelectedItem.ToString();

			Uri lastURL = new Uri(cmbURL.Text);

			int first = (int)(TAXmlRpcProxyBase.ConnInfo[lastURL].LoggingOuput.accessoryBits & 0xFFFF0000) >> 16;
			int second = TAXmlRpcProxyBase.ConnInfo[lastURL].LoggingOuput.accessoryBits & 0xFFFF;
			switch(selFormat)
			{
				case "Binary":
					this.tbAccessoryBits.Text = string.Format("B [{0}-{1}-{2}-{3}]",
						Convert.ToString((first & 0xFF00) >> 8, 2).PadLeft(8, '0'),
						Convert.ToString((first & 0xFF), 2).PadLeft(8, '0'),
						Convert.ToString((second & 0xFF00) >> 8, 2).PadLeft(8, '0'),
						Convert.ToString((second & 0xFF), 2).PadLeft(8, '0'));
					break;

				case "Hex":
					this.tbAccessoryBits.Text = string.Format("X [{0}-{1}]", first.ToString("X4"),
						second.ToString("X4"));
					break;

				case "Decimal":
					this.tbAccessoryBits.Text = string.Format("D [{0}]", TAXmlRpcProxyBase.ConnInfo[lastURL].LoggingOuput.accessoryBits);
					break;

				default:
					throw new TAXmlRpcException(-1, "Unsupported format in OnSelectFormatchanged()");
			}
		}

		private void OnCheckEncryption(object sender, EventArgs e)
		{
			if (TAXmlRpcProxyBase.ConnInfo[lastURL].Proxy != null)
				TAXmlRpcProxyBase.ConnInfo[lastURL].Proxy.XmlEncrypting = DmcSettings.EnableEncrypt;
		}

		private void OnCheckLogging(object sender, EventArgs e)
		{
			if (TAXmlRpcProxyBase.ConnInfo[lastURL].Proxy != null)
				TAXmlRpcProxyBase.ConnInfo[lastURL].Proxy.LogContent = DmcSettings.EnableLogging;
		}

		private void butOpenLog_Click(object sender, System.EventArgs e)
		{
			string logFileName = cmbURL.Text;
			logFileName = logFileName.Replace("http://", "TAXmlRpcContentDump_");
			logFileName = logFileName.Replace(":", "_");
			int index = logFileName.LastIndexOfAny(new char[] { '/', '\\' });
			if (index > 0)
			{
				logFileName = logFileName.Substring(0, index) + ".Txt";
				Process.Start(logFileName);
			}
			else
				MessageBox.Show("The log file has not been created", "Open Log File",
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
					(MessageBoxOptions)0);
		}

		private void OnLogTreeNodeClicked(object sender, EventArgs e)
		{
			TreeView view = (TreeView)sender;
			TreeViewHitTestInfo nodeClicked = view.HitTest(((MouseEventArgs)e).Location);

			if (nodeClicked == null || nodeClicked.Node == null)
				return;

			if (nodeClicked.Node.Parent == null)
			{
				if (nodeClicked.Node.FirstNode != null)
				{
					if (!nodeClicked.Node.FirstNode.IsVisible)
						nodeClicked.Node.ExpandAll();
					else
						nodeClicked.Node.Collapse();

				}

				return;
			}
		}

		private void butLocateInstrument_Click(object sender, System.EventArgs faultEventargs)
		{
#if DEBUG
			if (System.IO.File.Exists(@"C:\CSharp\XmlSerialization\XmlSerialization\bin\Debug\XmlSerilization.exe"))
			{
				Assembly assembly = Assembly.LoadFile(@"C:\CSharp\XmlSerialization\XmlSerialization\bin\Debug\XmlSerilization.exe");
				if (assembly != null)
				{
					Type t = assembly.GetType("XmlSerialization.Calibration");
					if (t != null)
					{
						object objInst = Activator.CreateInstance(t);
						System.Reflection.MethodInfo mInfo = objInst.GetType().GetMethod("getInstData");
						object[] param = new object[] { "" };
						objInst = mInfo.Invoke(objInst, param);
						Console.WriteLine(objInst.ToString());
					}
				}
			}
#endif

			Cursor = Cursors.WaitCursor;
			try
			{
				this.taRpcDataLink1.GetDataFromServer(lastURL);
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message);
			}

			Cursor = Cursors.Default;
		}

		private void butExportInterface_Click(object sender, System.EventArgs faultEventargs)
		{
			Uri URL = new Uri(cmbURL.Text);
			if (!TAXmlRpcProxyBase.ConnInfo.ContainsKey(URL))
			{
				butExportInterface.Enabled = false;
			}
			else
			{
				ExportForm expdlg = new ExportForm(this);
				if (expdlg.ShowDialog(this) == DialogResult.Cancel)
					return;

				Cursor = Cursors.WaitCursor;
				if (expdlg.OutputFileNames.Length == 0)
				{
					Cursor = Cursors.Default;
					return;
				}

				Cursor = Cursors.Default;
			}
		}

		public void OnExecuteMethodR(object sender, EventArgs e)
		{
			object[] paramObjs = RPCMethodInfo.node != null ? getParamFromMethodNode(RPCMethodInfo.node) : new object[0];
			if (paramObjs.Length > 0 && (TACommandType)paramObjs[0] == TACommandType.TAGET_VALUE)
				( RPCMethodInfo.node.Nodes[0].Tag as NodeObj ).nodeData = TACommandType.TASET_VALUE;
			OnExecuteMethod(sender, e);
		}

		private void OnExecuteMethod(object sender, EventArgs e)
		{
			if (paramDlg != null)
			{
				paramDlg.Dispose();
				paramDlg = null;
			}

			if (RPCMethodInfo.node == null)
			{
				MessageBox.Show("No RPC method is selected. The operation is canceled.", "Application Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (!VerifyMethodName(RPCMethodInfo.node.FullPath))
				return;

			object[] paramObjs = getParamFromMethodNode(RPCMethodInfo.node);

			if (paramObjs.Length == 0 && (sender as Control).Name == "butExeMiniR" &&
				treeResult.Nodes[0].Tag.GetType().ToString() == "TADataTypes.TAListSet") {

				paramObjs = new object[] { TACommandType.TASET_VALUE, treeResult.Nodes[0].Tag };

			}
			else if (RPCMethodInfo.returnType.Name == "TADoubleArraySet")
			{
				if ((sender as Control).Name == "butExeMiniR")
				{
					paramObjs[1] = treeResult.Nodes[0].Tag;
				}
				else
					paramObjs[0] = TACommandType.TAGET_VALUE;
			}

			Uri URL = new Uri(cmbURL.Text);
			if (TAXmlRpcProxyBase.ConnInfo[URL].Proxy != null)
			{
				TAXmlRpcProxyBase.ConnInfo[URL].Proxy =
					TAXmlRpcProxyBase.GetProxy(URL, typeof(TAXmlRpcProxyBase),DmcSettings.EnableLogging,DmcSettings.EnableSaveToStorage, DmcSettings.EnableEncrypt);

				Cursor = Cursors.WaitCursor;
				try
				{
					int count = getExecutionTimes();
					object result = null;
					DateTime startTime = DateTime.Now;

					while (count-- > 0)
					{
						if (RPCMethodInfo.returnType.Name == "TADoubleArraySet")
							result = TAXmlRpcProxyBase.ConnInfo[URL].Proxy.
								InvokDynamicRemoteCall(RPCMethodInfo.name, typeof(TADoubleArraySet),
								DmcSettings.EnableLogging,DmcSettings.EnableEncrypt, paramObjs);
						else
							result = TAXmlRpcProxyBase.ConnInfo[URL].Proxy.
								InvokDynamicRemoteCall(RPCMethodInfo.name, RPCMethodInfo.returnType,
								DmcSettings.EnableLogging,DmcSettings.EnableEncrypt, paramObjs);
					}

					TimeSpan span = DateTime.Now - startTime;

					textExecutionTime.Text = string.Format("{0:N2}", span.TotalMilliseconds);
					textAvgTime.Text = string.Format("{0:N2}", span.TotalMilliseconds / getExecutionTimes());

					if (result != null &&
						(sender as Control).Name == "butExeMiniR" &&
						!(result is TADoubleArraySet))
					{
						if (paramObjs.Length > 0 && (TACommandType)paramObjs[0] == TACommandType.TASET_VALUE)
						{
							if (RPCMethodInfo.node.Nodes.Count > 1 &&
								(RPCMethodInfo.node.Nodes[0].Tag as NodeObj).nodeType.EndsWith("TACommandType"))
							{
								(RPCMethodInfo.node.Nodes[1].Tag as NodeObj).nodeData = result;
								string[] strs = RPCMethodInfo.node.Nodes[1].Nodes[0].Text.Split(new char[] { '=' });
								RPCMethodInfo.node.Nodes[1].Nodes[0].Text = string.Format("{0} = {1}",
										strs[0].Trim(), GetObjectField("value", result));
							}
						}
					}

					treeResult.Nodes[0].Nodes.Clear();
					if (result != null)
					{
						treeResult.BeginUpdate();
						fillResultTree(treeResult.Nodes[0], result);
						treeResult.Nodes[0].Tag = result;
						treeResult.ExpandAll();
						treeResult.EndUpdate();
						treeResult.Invalidate();
					}
				}
				catch (Exception exp)
				{
					Cursor = Cursors.Default;
					HandleException(exp, "TAMethodTesterForm.OnExecuteMethod");
				}
				finally
				{
					Cursor = Cursors.Default;
					updateLogPage(TAXmlRpcProxyBase.ConnInfo[URL].Proxy);
				}
			}
		}

		private void OnClose(object sender, FormClosedEventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			endApp = true;
			if ( TAXmlRpcProxyBase.ListeningObj != null)
			{
				CallbackService.ServerTimeReceived -= new CallbackService.ServerTimeHandler(OnUpdateServerInfo);
				CallbackService.ServerNoteReceived -= new CallbackService.ServerNoteHandler(OnUpdateServerNote);
				Thread.Sleep(100);
			}

			if (!AsExternalComponent)
			{
				TAXmlRpcProxyBase.LogoutFromInstrument(lastURL);

				if (TAXmlRpcProxyBase.ListeningObj != null)
					TAXmlRpcProxyBase.ListeningObj.StopThread = true;

				if (TAXmlRpcProxyBase.ListeningThread != null)
					TAXmlRpcProxyBase.ListeningThread.Join();

				TAXmlRpcProxyBase.ListeningThread = null;
				TAXmlRpcProxyBase.ListeningObj = null;
		
			}

			SaveCurrentSession();

			if ( !this.TopLevel )
				this.DialogResult = DialogResult.None;
		}

		private void OnExecTimesSelected(object sender, System.EventArgs e)
		{
			if (!radioRunMultipleTimes.Checked)
				textRunMultipleTimes.Text = "0";

			textRunMultipleTimes.Enabled = radioRunMultipleTimes.Checked;
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			if (AsExternalComponent)
				butExportInterface.Enabled = true;

			RestoreLastSession();
			ckMaster.Checked = DmcSettings.EnableMaster;
			formInitialized = true;
			this.BringToFront();
		}

		private void OnChangeSettings(object sender, EventArgs e)
		{
			if (DmcSettings != null)
			{
				DmcSettings.LastURL = LastURL;
				if (DmcSettings.ShowDialog() == DialogResult.OK)
				{
					Opacity = DmcSettings.EnableTransparency ? 0.96 : 1;
				}
			}
		}

		private void OnSplitterMoved(object sender, SplitterEventArgs e)
		{
			tabControl.SelectedTab.Invalidate();
			if ( formInitialized)
				Session.MainFormSplitterDistance = splitContainer.SplitterDistance;

		}

		private void OnTooltipPopup(object sender, PopupEventArgs e)
		{
			System.Drawing.Point p = System.Windows.Forms.Cursor.Position; 
		
			p.X -= 4;
			System.Windows.Forms.Cursor.Position = p;

			if (e.AssociatedControl is TreeView )
			{
				TreeNode node = ((TreeView)e.AssociatedControl).GetNodeAt(p);
				if (node != null)
					toolTipMainForm.ToolTipTitle = node.Text;
				else
					toolTipMainForm.ToolTipTitle = "RPC call transmitted Content";
			}
			else
				toolTipMainForm.ToolTipTitle = "Tooltip";
		}

		public void HandleException(Exception ex, string functionName)
		{
			string pre = "Exception in Function [" + functionName +"]";

			try
			{
				throw ex;
			}
			catch (System.Net.WebException excp)
			{
				MessageBox.Show("Web exception: " + excp.Message, pre, MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (excp.Response != null)
					excp.Response.Close();
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, pre, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void OnDrawTreeNode(object sender, DrawTreeNodeEventArgs e)
		{
			System.Diagnostics.Trace.WriteLine("Called OnDrawTreeNode");
			TreeView trView = (TreeView)sender;
			Font font = e.Node.NodeFont;
			if (font == null)
				font = new Font("Microsoft Sans Serif", 9.0f, System.Drawing.FontStyle.Regular,
					System.Drawing.GraphicsUnit.Point, ((byte)(0)));

			Rectangle bounds = e.Bounds;
			Brush foreBrush = ((trView.SelectedNode == e.Node) && trView.Focused) ? Brushes.White :
				(e.Node.Parent == null ? Brushes.Green : Brushes.Black);

			if (e.State == TreeNodeStates.Selected && e.Node.Parent != null)
			{
				e.Graphics.DrawString(e.Node.Text, font, foreBrush, e.Bounds);
			}
			else
			{
				e.Graphics.DrawString(e.Node.Text, font, foreBrush, bounds);
			}
			UpdateMiniExecButton((sender as TreeView).SelectedNode);
		}

		private void OnTabClicked(object sender, EventArgs e)
		{
			TabControl ctrl = (TabControl)sender;
			string tabName = ctrl.TabPages[ctrl.SelectedIndex].Name;

			TreeNode[] ndNodes = treeMethodList.Nodes.Find(tabName, false);
			if (ndNodes.Length == 1)
			{
				treeMethodList.CollapseAll();
				treeMethodList.SelectedNode = ndNodes[0];
				GotoLastMethodNode();
				UpdateMiniExecButton(treeMethodList.SelectedNode);
			}
			else
				Debug.Assert(false);
		}

		private void OnFormShown(object sender, EventArgs e)
		{
			this.Update();
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			TAXmlRpcProxyBase.ServerConnected -= new EventHandler<EventArgs>(OnServerConnected);
			ParamEditForm<TreeNode>.EditorClosed -= new EventHandler<EventArgs>(OnEditorClosed);
		}

		private object GetObjectField(string nameOfField, object holder)
		{
			FieldInfo info = holder.GetType().GetField(nameOfField);
			if (info == null)
				throw new Exception("No filed is found in the specified Get object");
			return info.GetValue(holder);
		}

		private void SetObjectField(string nameOfField, object holder, object newValue)
		{
			FieldInfo info = holder.GetType().GetField(nameOfField);
			if (info == null)
				throw new Exception("No filed is found in the specify Set object");

			info.SetValue(holder, newValue);
		}

		private void OnResultNodeClicked(object sender, EventArgs e)
		{
			TreeView view = sender as TreeView;
			TreeViewHitTestInfo info = view.HitTest(((MouseEventArgs)e).Location);
			if (info == null || info.Node == null)
				return;
			view.SelectedNode = info.Node;
			if (view.SelectedNode.Parent == null)
				return;

			RPCMethodInfo = GetRPCMethodInfo(treeMethodList.SelectedNode);
			rTextMethodSignature.Text = RPCMethodInfo.signature;
			textMethodDesc.Text = RPCMethodInfo.desc;
			setPageActive(treeMethodList.SelectedNode);

			if (paramDlg != null)
			{
				paramDlg.Close();
				paramDlg.Dispose();
				paramDlg = null;
			}

			if (view.SelectedNode.Name.EndsWith(" value") || view.SelectedNode.Parent.Tag is TADoubleArraySet)
			{
				paramDlg = new ParamEditForm<TreeNode>(view, view.SelectedNode, GetControlType(view.SelectedNode));
				paramDlg.Show(view);
				UpdateMiniExecButton(treeMethodList.SelectedNode);
			}
			else if (treeResult.Nodes[0].Tag.GetType().ToString() == "TADataTypes.TAListSet")
			{
				bool multiSelectEnabled = (bool)GetObjectField("multiSelectEnabled", view.SelectedNode.Parent.Tag);
				string textOfList = view.SelectedNode.Text;

				if (textOfList.StartsWith("[x]"))
				{
					textOfList = textOfList.Replace("[x]", "[  ]");
				}
				else if (textOfList.StartsWith("[  ]"))
				{
					if (!multiSelectEnabled)
						clearAllSelectedItems(view.SelectedNode.Parent);

					textOfList = textOfList.Replace("[  ]", "[x]");
				}

				view.SelectedNode.Text = textOfList;
				int[] selections = getSelectedItemIndeces(view.SelectedNode.Parent);
				SetObjectField("selections", view.SelectedNode.Parent.Tag, selections);
			}
		}

		private int[] getSelectedItemIndeces(TreeNode treeNode)
		{
			ArrayList indcs = new ArrayList();
			for (int i = 0; i < treeNode.Nodes.Count; i++)
			{
				if (treeNode.Nodes[i].Text.StartsWith("[x]"))
				{
					indcs.Add(i - 1);
				}
			}
			int[] selections = new int[indcs.Count];
			for (int j = 0; j < indcs.Count; j++)
				selections[j] = (int)indcs[j];

			return selections;
		}

		private void clearAllSelectedItems(TreeNode treeNode)
		{
			foreach (TreeNode nd in treeNode.Nodes)
			{
				string txt = nd.Text;
				if (txt.StartsWith("[x]"))
				{
					txt = txt.Replace("[x]", "[  ]");
					nd.Text = txt;
				}
			}
		}

		#region Generated Windows Form Designer

		private void treeMethodList_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			expending = true;
			Trace.WriteLine("Expending...");
			treeMethodList.SelectedNode = e.Node;
		}

		private void treeMethodList_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{

		}

		private System.Windows.Forms.TreeView treeMethodList;
		private System.Windows.Forms.ToolTip toolTipMainForm;
		private System.Windows.Forms.Button butLocateInstrument;
		private System.Windows.Forms.Button butConnect;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage Methods;
		private System.Windows.Forms.TabPage XmlRpcLog;
		private System.Windows.Forms.TabPage InstInfo;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox textMethodDesc;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RichTextBox rTextMethodSignature;
		private System.Windows.Forms.Button butExportInterface;
		private System.Windows.Forms.TreeView treeResult;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textExecutionTime;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radio100X;
		private System.Windows.Forms.RadioButton radio1X;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textRunMultipleTimes;
		private System.Windows.Forms.RadioButton radioRunMultipleTimes;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.CheckBox checkCallBackEstablished;
		private System.Windows.Forms.CheckBox checkMaster;
		private System.Windows.Forms.TextBox tbLocation;
		private System.Windows.Forms.TextBox tbLanguageID;
		private System.Windows.Forms.TextBox tbAccessoryBits;
		private System.Windows.Forms.TextBox tbInstID;
		private System.Windows.Forms.TextBox tbSerialNo;
		private System.Windows.Forms.TextBox tbType;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox tbTimeout;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox cbAccssoryFormat;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TreeView trResponse;
		private System.Windows.Forms.TreeView trRequest;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox textAvgTime;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Button butOpenLog;
		private System.Windows.Forms.Button butExecute;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox txtServerTime;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.TextBox txtServerName;
		private System.Windows.Forms.ComboBox cmbURL;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TextBox CellSetTemperature;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.TextBox CellTempSetpoint;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Button btChangeSettings;
		private System.Windows.Forms.CheckBox ckMaster;
		private System.Windows.Forms.TabPage FileTransfer;
		private TARpcDataLink taRpcDataLink1;
		private System.Windows.Forms.TabPage InstCallback;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("HTTP Header");
			System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("XML Content");
			System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("HTTP Header");
			System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("XML Content");
			System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Returned Value");
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VELLALORMainForm));
			System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Instrument RPC Methods");
			System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Instrument Information");
			System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("XML-PRC Log");
			System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("File Transfer");
			System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("Instrument Notes");
			this.toolTipMainForm = new System.Windows.Forms.ToolTip(this.components);
			this.textExecutionTime = new System.Windows.Forms.TextBox();
			this.radio1X = new System.Windows.Forms.RadioButton();
			this.radio100X = new System.Windows.Forms.RadioButton();
			this.radioRunMultipleTimes = new System.Windows.Forms.RadioButton();
			this.textRunMultipleTimes = new System.Windows.Forms.TextBox();
			this.trRequest = new System.Windows.Forms.TreeView();
			this.trResponse = new System.Windows.Forms.TreeView();
			this.textAvgTime = new System.Windows.Forms.TextBox();
			this.treeResult = new System.Windows.Forms.TreeView();
			this.cmbURL = new System.Windows.Forms.ComboBox();
			this.CellSetTemperature = new System.Windows.Forms.TextBox();
			this.CellTempSetpoint = new System.Windows.Forms.TextBox();
			this.FileTransfer = new System.Windows.Forms.TabPage();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.Methods = new System.Windows.Forms.TabPage();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.butExecute = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.label16 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.rTextMethodSignature = new System.Windows.Forms.RichTextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textMethodDesc = new System.Windows.Forms.TextBox();
			this.InstInfo = new System.Windows.Forms.TabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.label19 = new System.Windows.Forms.Label();
			this.txtServerName = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.txtServerTime = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.cbAccssoryFormat = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.tbTimeout = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.tbLocation = new System.Windows.Forms.TextBox();
			this.tbLanguageID = new System.Windows.Forms.TextBox();
			this.tbAccessoryBits = new System.Windows.Forms.TextBox();
			this.tbInstID = new System.Windows.Forms.TextBox();
			this.tbSerialNo = new System.Windows.Forms.TextBox();
			this.tbType = new System.Windows.Forms.TextBox();
			this.tbName = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.checkCallBackEstablished = new System.Windows.Forms.CheckBox();
			this.checkMaster = new System.Windows.Forms.CheckBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.XmlRpcLog = new System.Windows.Forms.TabPage();
			this.butOpenLog = new System.Windows.Forms.Button();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.InstCallback = new System.Windows.Forms.TabPage();
			this.btChangeSettings = new System.Windows.Forms.Button();
			this.butConnect = new System.Windows.Forms.Button();
			this.butExportInterface = new System.Windows.Forms.Button();
			this.butLocateInstrument = new System.Windows.Forms.Button();
			this.label20 = new System.Windows.Forms.Label();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.treeMethodList = new System.Windows.Forms.TreeView();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.ckMaster = new System.Windows.Forms.CheckBox();
			this.taRpcDataLink1 = new CalroVex.ThermalDMCComponents.TARpcDataLink(this.components);
			this.tabControl.SuspendLayout();
			this.Methods.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.InstInfo.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.XmlRpcLog.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// toolTipMainForm
			// 
			this.toolTipMainForm.Active = false;
			this.toolTipMainForm.AutoPopDelay = 500000;
			this.toolTipMainForm.InitialDelay = 900;
			this.toolTipMainForm.ReshowDelay = 300;
			this.toolTipMainForm.ShowAlways = true;
			this.toolTipMainForm.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTipMainForm.ToolTipTitle = "Tooltip";
			this.toolTipMainForm.Popup += new System.Windows.Forms.PopupEventHandler(this.OnTooltipPopup);
			// 
			// textExecutionTime
			// 
			this.textExecutionTime.Location = new System.Drawing.Point(96, 30);
			this.textExecutionTime.Name = "textExecutionTime";
			this.textExecutionTime.ReadOnly = true;
			this.textExecutionTime.Size = new System.Drawing.Size(54, 20);
			this.textExecutionTime.TabIndex = 0;
			this.textExecutionTime.TabStop = false;
			this.toolTipMainForm.SetToolTip(this.textExecutionTime, "Time spent for executing the remote XML-RPC call. If the value is too small to dis" +
        "play, select 100X or 1000X to get average time.");
			// 
			// radio1X
			// 
			this.radio1X.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radio1X.AutoSize = true;
			this.radio1X.Checked = true;
			this.radio1X.Location = new System.Drawing.Point(14, 244);
			this.radio1X.Name = "radio1X";
			this.radio1X.Size = new System.Drawing.Size(83, 17);
			this.radio1X.TabIndex = 11;
			this.radio1X.TabStop = true;
			this.radio1X.Text = "Execute 1 X";
			this.toolTipMainForm.SetToolTip(this.radio1X, "Run the method for one time only");
			this.radio1X.UseVisualStyleBackColor = true;
			// 
			// radio100X
			// 
			this.radio100X.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radio100X.AutoSize = true;
			this.radio100X.Location = new System.Drawing.Point(14, 267);
			this.radio100X.Name = "radio100X";
			this.radio100X.Size = new System.Drawing.Size(95, 17);
			this.radio100X.TabIndex = 12;
			this.radio100X.TabStop = true;
			this.radio100X.Text = "Execute 100 X";
			this.toolTipMainForm.SetToolTip(this.radio100X, "Run the method for 100 times");
			this.radio100X.UseVisualStyleBackColor = true;
			// 
			// radioRunMultipleTimes
			// 
			this.radioRunMultipleTimes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioRunMultipleTimes.AutoSize = true;
			this.radioRunMultipleTimes.Location = new System.Drawing.Point(14, 291);
			this.radioRunMultipleTimes.Name = "radioRunMultipleTimes";
			this.radioRunMultipleTimes.Size = new System.Drawing.Size(64, 17);
			this.radioRunMultipleTimes.TabIndex = 13;
			this.radioRunMultipleTimes.TabStop = true;
			this.radioRunMultipleTimes.Text = "Execute";
			this.toolTipMainForm.SetToolTip(this.radioRunMultipleTimes, "Run the method for specified times");
			this.radioRunMultipleTimes.UseVisualStyleBackColor = true;
			this.radioRunMultipleTimes.CheckedChanged += new System.EventHandler(this.OnExecTimesSelected);
			// 
			// textRunMultipleTimes
			// 
			this.textRunMultipleTimes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.textRunMultipleTimes.Location = new System.Drawing.Point(78, 290);
			this.textRunMultipleTimes.Name = "textRunMultipleTimes";
			this.textRunMultipleTimes.Size = new System.Drawing.Size(45, 20);
			this.textRunMultipleTimes.TabIndex = 14;
			this.textRunMultipleTimes.Text = "1000";
			this.toolTipMainForm.SetToolTip(this.textRunMultipleTimes, "Enter number of times the method to be executed");
			// 
			// trRequest
			// 
			this.trRequest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.trRequest.Location = new System.Drawing.Point(11, 28);
			this.trRequest.Name = "trRequest";
			treeNode1.Name = "reqHttpHeader";
			treeNode1.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			treeNode1.Text = "HTTP Header";
			treeNode2.Name = "reqXmlContent";
			treeNode2.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			treeNode2.Text = "XML Content";
			this.trRequest.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2});
			this.trRequest.ShowLines = false;
			this.trRequest.ShowNodeToolTips = true;
			this.trRequest.ShowRootLines = false;
			this.trRequest.Size = new System.Drawing.Size(544, 142);
			this.trRequest.TabIndex = 3;
			this.toolTipMainForm.SetToolTip(this.trRequest, "Method request content");
			this.trRequest.Click += new System.EventHandler(this.OnLogTreeNodeClicked);
			// 
			// trResponse
			// 
			this.trResponse.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.trResponse.Location = new System.Drawing.Point(11, 199);
			this.trResponse.Name = "trResponse";
			treeNode3.Name = "respHttpHeader";
			treeNode3.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			treeNode3.Text = "HTTP Header";
			treeNode4.Name = "respXmlContent";
			treeNode4.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			treeNode4.Text = "XML Content";
			this.trResponse.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode3,
            treeNode4});
			this.trResponse.ShowLines = false;
			this.trResponse.ShowNodeToolTips = true;
			this.trResponse.ShowRootLines = false;
			this.trResponse.Size = new System.Drawing.Size(544, 226);
			this.trResponse.TabIndex = 4;
			this.toolTipMainForm.SetToolTip(this.trResponse, "Method response content");
			this.trResponse.Click += new System.EventHandler(this.OnLogTreeNodeClicked);
			// 
			// textAvgTime
			// 
			this.textAvgTime.Location = new System.Drawing.Point(96, 56);
			this.textAvgTime.Name = "textAvgTime";
			this.textAvgTime.ReadOnly = true;
			this.textAvgTime.Size = new System.Drawing.Size(54, 20);
			this.textAvgTime.TabIndex = 0;
			this.textAvgTime.TabStop = false;
			this.toolTipMainForm.SetToolTip(this.textAvgTime, "Average time of multiple execution");
			// 
			// treeResult
			// 
			this.treeResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.treeResult.Location = new System.Drawing.Point(14, 19);
			this.treeResult.Name = "treeResult";
			treeNode5.Name = "Data Returned by Method Call";
			treeNode5.Text = "Returned Value";
			treeNode5.ToolTipText = "The returned value after the method is executed";
			this.treeResult.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode5});
			this.treeResult.ShowNodeToolTips = true;
			this.treeResult.Size = new System.Drawing.Size(359, 352);
			this.treeResult.TabIndex = 0;
			this.treeResult.TabStop = false;
			this.toolTipMainForm.SetToolTip(this.treeResult, "List the result of the RPC method call.");
			this.treeResult.Click += new System.EventHandler(this.OnResultNodeClicked);
			// 
			// cmbURL
			// 
			this.cmbURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbURL.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.cmbURL.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cmbURL.FormattingEnabled = true;
			this.cmbURL.Items.AddRange(new object[] {
            "http://10.52.11.1:8080/system.fileXfer",
            "http://10.52.11.7:8080/system.fileXfer",
            "http://10.52.11.5:8080/system.fileXfer",
            "http://buildpc.example:5670/ThermalInst.rmt",
            "http://workstation1.example:5670/ThermalInst.rmt",
            "http://workstation2.example:5670/ThermalInst.rmt"});
			this.cmbURL.Location = new System.Drawing.Point(166, 18);
			this.cmbURL.Name = "cmbURL";
			this.cmbURL.Size = new System.Drawing.Size(472, 21);
			this.cmbURL.TabIndex = 2;
			this.toolTipMainForm.SetToolTip(this.cmbURL, "Please enter the server\'s URL or click the combo-box buton to select defautl URL");
			// 
			// CellSetTemperature
			// 
			this.errorProvider1.SetIconPadding(this.CellSetTemperature, -16);
			this.CellSetTemperature.Location = new System.Drawing.Point(199, 95);
			this.CellSetTemperature.Name = "CellSetTemperature";
			this.CellSetTemperature.Size = new System.Drawing.Size(112, 20);
			this.CellSetTemperature.TabIndex = 4;
			this.toolTipMainForm.SetToolTip(this.CellSetTemperature, "Setpoint");
			// 
			// CellTempSetpoint
			// 
			this.CellTempSetpoint.Location = new System.Drawing.Point(199, 95);
			this.CellTempSetpoint.Name = "CellTempSetpoint";
			this.taRpcDataLink1.SetRpcMethodName(this.CellTempSetpoint, "Cell.SetTemperature");
			this.CellTempSetpoint.Size = new System.Drawing.Size(112, 20);
			this.CellTempSetpoint.TabIndex = 15;
			this.toolTipMainForm.SetToolTip(this.CellTempSetpoint, "Cell temperature setpoint");
			// 
			// FileTransfer
			// 
			this.FileTransfer.ImageIndex = 7;
			this.FileTransfer.Location = new System.Drawing.Point(4, 39);
			this.FileTransfer.Name = "FileTransfer";
			this.FileTransfer.Padding = new System.Windows.Forms.Padding(3);
			this.FileTransfer.Size = new System.Drawing.Size(607, 569);
			this.FileTransfer.TabIndex = 4;
			this.FileTransfer.Text = "File Transfer";
			this.toolTipMainForm.SetToolTip(this.FileTransfer, "Send file to or receive from the connected instrument");
			this.FileTransfer.UseVisualStyleBackColor = true;
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.Methods);
			this.tabControl.Controls.Add(this.InstInfo);
			this.tabControl.Controls.Add(this.XmlRpcLog);
			this.tabControl.Controls.Add(this.FileTransfer);
			this.tabControl.Controls.Add(this.InstCallback);
			this.tabControl.ImageList = this.imageList1;
			this.tabControl.Location = new System.Drawing.Point(3, 4);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.ShowToolTips = true;
			this.tabControl.Size = new System.Drawing.Size(615, 612);
			this.tabControl.TabIndex = 10;
			this.toolTipMainForm.SetToolTip(this.tabControl, "Exchange files between instrument and local PC");
			this.tabControl.Click += new System.EventHandler(this.OnTabClicked);
			// 
			// Methods
			// 
			this.Methods.Controls.Add(this.groupBox4);
			this.Methods.Controls.Add(this.rTextMethodSignature);
			this.Methods.Controls.Add(this.groupBox2);
			this.Methods.Controls.Add(this.groupBox1);
			this.Methods.ImageIndex = 0;
			this.Methods.Location = new System.Drawing.Point(4, 39);
			this.Methods.Name = "Methods";
			this.Methods.Padding = new System.Windows.Forms.Padding(6);
			this.Methods.Size = new System.Drawing.Size(607, 569);
			this.Methods.TabIndex = 0;
			this.Methods.Text = "XML-RPC Method";
			this.Methods.ToolTipText = "Detailed method information and execute the method";
			this.Methods.UseVisualStyleBackColor = true;
			// 
			// groupBox4
			// 
			this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox4.Controls.Add(this.label1);
			this.groupBox4.Controls.Add(this.radio1X);
			this.groupBox4.Controls.Add(this.textExecutionTime);
			this.groupBox4.Controls.Add(this.label3);
			this.groupBox4.Controls.Add(this.textAvgTime);
			this.groupBox4.Controls.Add(this.butExecute);
			this.groupBox4.Controls.Add(this.radio100X);
			this.groupBox4.Controls.Add(this.label16);
			this.groupBox4.Controls.Add(this.textRunMultipleTimes);
			this.groupBox4.Controls.Add(this.label17);
			this.groupBox4.Controls.Add(this.label2);
			this.groupBox4.Controls.Add(this.radioRunMultipleTimes);
			this.groupBox4.Location = new System.Drawing.Point(407, 163);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(188, 383);
			this.groupBox4.TabIndex = 1;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = " Run the Method  ";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(11, 33);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(83, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Execution Time:";
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(126, 295);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(14, 13);
			this.label3.TabIndex = 13;
			this.label3.Text = "X";
			// 
			// butExecute
			// 
			this.butExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.butExecute.Enabled = false;
			this.butExecute.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.butExecute.ImageIndex = 8;
			this.butExecute.ImageList = this.imageList1;
			this.butExecute.Location = new System.Drawing.Point(14, 330);
			this.butExecute.Name = "butExecute";
			this.butExecute.Size = new System.Drawing.Size(156, 41);
			this.butExecute.TabIndex = 1;
			this.butExecute.Tag = "\"ButExecute\"";
			this.butExecute.Text = "Run Method";
			this.toolTipMainForm.SetToolTip(this.butExecute, "Execute the method by specified time(s)");
			this.butExecute.UseVisualStyleBackColor = true;
			this.butExecute.Click += new System.EventHandler(this.OnExecuteMethod);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "changeVariables.ico");
			this.imageList1.Images.SetKeyName(1, "about.ico");
			this.imageList1.Images.SetKeyName(2, "note_edit.ico");
			this.imageList1.Images.SetKeyName(3, "clicknrun.png");
			this.imageList1.Images.SetKeyName(4, "katomic.png");
			this.imageList1.Images.SetKeyName(5, "kexi.png");
			this.imageList1.Images.SetKeyName(6, "kaddressbook.png");
			this.imageList1.Images.SetKeyName(7, "server_to_client.png");
			this.imageList1.Images.SetKeyName(8, "gears_run.png");
			this.imageList1.Images.SetKeyName(9, "logic_and.png");
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(11, 59);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(76, 13);
			this.label16.TabIndex = 5;
			this.label16.Text = "Average Time:";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(153, 59);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(20, 13);
			this.label17.TabIndex = 7;
			this.label17.Text = "ms";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(153, 33);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(20, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "ms";
			// 
			// rTextMethodSignature
			// 
			this.rTextMethodSignature.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.rTextMethodSignature.BackColor = System.Drawing.Color.White;
			this.rTextMethodSignature.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rTextMethodSignature.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rTextMethodSignature.HideSelection = false;
			this.rTextMethodSignature.Location = new System.Drawing.Point(9, 21);
			this.rTextMethodSignature.Name = "rTextMethodSignature";
			this.rTextMethodSignature.ReadOnly = true;
			this.rTextMethodSignature.ShowSelectionMargin = true;
			this.rTextMethodSignature.Size = new System.Drawing.Size(589, 45);
			this.rTextMethodSignature.TabIndex = 0;
			this.rTextMethodSignature.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.treeResult);
			this.groupBox2.Location = new System.Drawing.Point(9, 163);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 3, 6, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(389, 383);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = " Method Result ";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.textMethodDesc);
			this.groupBox1.Location = new System.Drawing.Point(9, 72);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 3, 6, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(586, 71);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = " Description of the Method";
			// 
			// textMethodDesc
			// 
			this.textMethodDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textMethodDesc.BackColor = System.Drawing.Color.White;
			this.textMethodDesc.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textMethodDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textMethodDesc.Location = new System.Drawing.Point(14, 19);
			this.textMethodDesc.Multiline = true;
			this.textMethodDesc.Name = "textMethodDesc";
			this.textMethodDesc.ReadOnly = true;
			this.textMethodDesc.Size = new System.Drawing.Size(554, 40);
			this.textMethodDesc.TabIndex = 0;
			this.textMethodDesc.TabStop = false;
			// 
			// InstInfo
			// 
			this.InstInfo.Controls.Add(this.groupBox3);
			this.InstInfo.ImageIndex = 1;
			this.InstInfo.Location = new System.Drawing.Point(4, 39);
			this.InstInfo.Name = "InstInfo";
			this.InstInfo.Padding = new System.Windows.Forms.Padding(6);
			this.InstInfo.Size = new System.Drawing.Size(607, 569);
			this.InstInfo.TabIndex = 2;
			this.InstInfo.Text = "Instrument Info";
			this.InstInfo.ToolTipText = "Appliction settings";
			this.InstInfo.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this.groupBox5);
			this.groupBox3.Controls.Add(this.cbAccssoryFormat);
			this.groupBox3.Controls.Add(this.label12);
			this.groupBox3.Controls.Add(this.tbTimeout);
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Controls.Add(this.tbLocation);
			this.groupBox3.Controls.Add(this.tbLanguageID);
			this.groupBox3.Controls.Add(this.tbAccessoryBits);
			this.groupBox3.Controls.Add(this.tbInstID);
			this.groupBox3.Controls.Add(this.tbSerialNo);
			this.groupBox3.Controls.Add(this.tbType);
			this.groupBox3.Controls.Add(this.tbName);
			this.groupBox3.Controls.Add(this.label10);
			this.groupBox3.Controls.Add(this.checkCallBackEstablished);
			this.groupBox3.Controls.Add(this.checkMaster);
			this.groupBox3.Controls.Add(this.label9);
			this.groupBox3.Controls.Add(this.label8);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Location = new System.Drawing.Point(17, 23);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(509, 364);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = " About Connected Instrument ";
			// 
			// groupBox5
			// 
			this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox5.Controls.Add(this.CellTempSetpoint);
			this.groupBox5.Controls.Add(this.label19);
			this.groupBox5.Controls.Add(this.txtServerName);
			this.groupBox5.Controls.Add(this.label18);
			this.groupBox5.Controls.Add(this.txtServerTime);
			this.groupBox5.Controls.Add(this.label15);
			this.groupBox5.Location = new System.Drawing.Point(0, 230);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(482, 134);
			this.groupBox5.TabIndex = 13;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Server Callbacks";
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(64, 98);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(129, 13);
			this.label19.TabIndex = 4;
			this.label19.Text = "Cell Temperature Setpoint";
			// 
			// txtServerName
			// 
			this.txtServerName.Location = new System.Drawing.Point(142, 24);
			this.txtServerName.Name = "txtServerName";
			this.txtServerName.ReadOnly = true;
			this.txtServerName.Size = new System.Drawing.Size(169, 20);
			this.txtServerName.TabIndex = 3;
			this.txtServerName.TabStop = false;
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(64, 27);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(72, 13);
			this.label18.TabIndex = 2;
			this.label18.Text = "Server Name:";
			// 
			// txtServerTime
			// 
			this.txtServerTime.Location = new System.Drawing.Point(142, 52);
			this.txtServerTime.Name = "txtServerTime";
			this.txtServerTime.ReadOnly = true;
			this.txtServerTime.Size = new System.Drawing.Size(169, 20);
			this.txtServerTime.TabIndex = 1;
			this.txtServerTime.TabStop = false;
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(64, 55);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(67, 13);
			this.label15.TabIndex = 0;
			this.label15.Text = "Server Time:";
			// 
			// cbAccssoryFormat
			// 
			this.cbAccssoryFormat.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cbAccssoryFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAccssoryFormat.FormattingEnabled = true;
			this.cbAccssoryFormat.Items.AddRange(new object[] {
            "Binary",
            "Hex",
            "Decimal"});
			this.cbAccssoryFormat.Location = new System.Drawing.Point(401, 121);
			this.cbAccssoryFormat.Name = "cbAccssoryFormat";
			this.cbAccssoryFormat.Size = new System.Drawing.Size(67, 21);
			this.cbAccssoryFormat.TabIndex = 12;
			this.cbAccssoryFormat.SelectedIndexChanged += new System.EventHandler(this.OnSelectFormatChanged);
			// 
			// label12
			// 
			this.label12.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top);
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(445, 92);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(24, 13);
			this.label12.TabIndex = 11;
			this.label12.Text = "sec";
			// 
			// tbTimeout
			// 
			this.tbTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbTimeout.Location = new System.Drawing.Point(360, 89);
			this.tbTimeout.Name = "tbTimeout";
			this.tbTimeout.ReadOnly = true;
			this.tbTimeout.Size = new System.Drawing.Size(79, 20);
			this.tbTimeout.TabIndex = 10;
			this.tbTimeout.TabStop = false;
			this.tbTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(269, 92);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(85, 13);
			this.label11.TabIndex = 9;
			this.label11.Text = "Session Timeout";
			// 
			// tbLocation
			// 
			this.tbLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbLocation.Location = new System.Drawing.Point(101, 155);
			this.tbLocation.Name = "tbLocation";
			this.tbLocation.ReadOnly = true;
			this.tbLocation.Size = new System.Drawing.Size(367, 20);
			this.tbLocation.TabIndex = 8;
			this.tbLocation.TabStop = false;
			// 
			// tbLanguageID
			// 
			this.tbLanguageID.Location = new System.Drawing.Point(101, 89);
			this.tbLanguageID.Name = "tbLanguageID";
			this.tbLanguageID.ReadOnly = true;
			this.tbLanguageID.Size = new System.Drawing.Size(148, 20);
			this.tbLanguageID.TabIndex = 8;
			this.tbLanguageID.TabStop = false;
			// 
			// tbAccessoryBits
			// 
			this.tbAccessoryBits.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbAccessoryBits.Location = new System.Drawing.Point(102, 122);
			this.tbAccessoryBits.Name = "tbAccessoryBits";
			this.tbAccessoryBits.ReadOnly = true;
			this.tbAccessoryBits.Size = new System.Drawing.Size(286, 20);
			this.tbAccessoryBits.TabIndex = 8;
			this.tbAccessoryBits.TabStop = false;
			// 
			// tbInstID
			// 
			this.tbInstID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbInstID.Location = new System.Drawing.Point(360, 56);
			this.tbInstID.Name = "tbInstID";
			this.tbInstID.ReadOnly = true;
			this.tbInstID.Size = new System.Drawing.Size(108, 20);
			this.tbInstID.TabIndex = 8;
			this.tbInstID.TabStop = false;
			// 
			// tbSerialNo
			// 
			this.tbSerialNo.Location = new System.Drawing.Point(101, 56);
			this.tbSerialNo.Name = "tbSerialNo";
			this.tbSerialNo.ReadOnly = true;
			this.tbSerialNo.Size = new System.Drawing.Size(148, 20);
			this.tbSerialNo.TabIndex = 8;
			this.tbSerialNo.TabStop = false;
			// 
			// tbType
			// 
			this.tbType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbType.Location = new System.Drawing.Point(360, 23);
			this.tbType.Name = "tbType";
			this.tbType.ReadOnly = true;
			this.tbType.Size = new System.Drawing.Size(108, 20);
			this.tbType.TabIndex = 8;
			this.tbType.TabStop = false;
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(101, 23);
			this.tbName.Name = "tbName";
			this.tbName.ReadOnly = true;
			this.tbName.Size = new System.Drawing.Size(148, 20);
			this.tbName.TabIndex = 8;
			this.tbName.TabStop = false;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(271, 59);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(70, 13);
			this.label10.TabIndex = 7;
			this.label10.Text = "Instrument ID";
			// 
			// checkCallBackEstablished
			// 
			this.checkCallBackEstablished.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.checkCallBackEstablished.AutoSize = true;
			this.checkCallBackEstablished.Enabled = false;
			this.checkCallBackEstablished.Location = new System.Drawing.Point(250, 195);
			this.checkCallBackEstablished.Name = "checkCallBackEstablished";
			this.checkCallBackEstablished.Size = new System.Drawing.Size(124, 17);
			this.checkCallBackEstablished.TabIndex = 6;
			this.checkCallBackEstablished.TabStop = false;
			this.checkCallBackEstablished.Text = "Callback Established";
			this.checkCallBackEstablished.UseVisualStyleBackColor = true;
			// 
			// checkMaster
			// 
			this.checkMaster.AutoSize = true;
			this.checkMaster.Enabled = false;
			this.checkMaster.Location = new System.Drawing.Point(14, 195);
			this.checkMaster.Name = "checkMaster";
			this.checkMaster.Size = new System.Drawing.Size(177, 17);
			this.checkMaster.TabIndex = 5;
			this.checkMaster.TabStop = false;
			this.checkMaster.Text = "Approved as a Master Controller";
			this.checkMaster.UseVisualStyleBackColor = true;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(12, 125);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(76, 13);
			this.label9.TabIndex = 4;
			this.label9.Text = "Accessory Bits";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(11, 92);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(69, 13);
			this.label8.TabIndex = 3;
			this.label8.Text = "Language ID";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(12, 158);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(48, 13);
			this.label6.TabIndex = 2;
			this.label6.Text = "Location";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(12, 59);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(73, 13);
			this.label7.TabIndex = 2;
			this.label7.Text = "Serial Number";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(11, 26);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(87, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Instrument Name";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(271, 26);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(83, 13);
			this.label5.TabIndex = 1;
			this.label5.Text = "Instrument Type";
			// 
			// XmlRpcLog
			// 
			this.XmlRpcLog.Controls.Add(this.butOpenLog);
			this.XmlRpcLog.Controls.Add(this.trResponse);
			this.XmlRpcLog.Controls.Add(this.trRequest);
			this.XmlRpcLog.Controls.Add(this.label14);
			this.XmlRpcLog.Controls.Add(this.label13);
			this.XmlRpcLog.ImageIndex = 2;
			this.XmlRpcLog.Location = new System.Drawing.Point(4, 39);
			this.XmlRpcLog.Name = "XmlRpcLog";
			this.XmlRpcLog.Padding = new System.Windows.Forms.Padding(3);
			this.XmlRpcLog.Size = new System.Drawing.Size(607, 569);
			this.XmlRpcLog.TabIndex = 1;
			this.XmlRpcLog.Text = "XML-RPC Log";
			this.XmlRpcLog.ToolTipText = "Display captured XML-RPC  communication content";
			this.XmlRpcLog.UseVisualStyleBackColor = true;
			// 
			// butOpenLog
			// 
			this.butOpenLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butOpenLog.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.butOpenLog.ImageIndex = 3;
			this.butOpenLog.ImageList = this.imageList2;
			this.butOpenLog.Location = new System.Drawing.Point(434, 431);
			this.butOpenLog.Name = "butOpenLog";
			this.butOpenLog.Size = new System.Drawing.Size(121, 26);
			this.butOpenLog.TabIndex = 5;
			this.butOpenLog.Text = "Open Log File";
			this.toolTipMainForm.SetToolTip(this.butOpenLog, "Open the saved log file");
			this.butOpenLog.UseVisualStyleBackColor = true;
			this.butOpenLog.Click += new System.EventHandler(this.butOpenLog_Click);
			// 
			// imageList2
			// 
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "16-arrow-right.png");
			this.imageList2.Images.SetKeyName(1, "16-heart-red-l.png");
			this.imageList2.Images.SetKeyName(2, "16-star-cold.png");
			this.imageList2.Images.SetKeyName(3, "Network_Folder.png");
			this.imageList2.Images.SetKeyName(4, "Stuffed_Folder.png");
			this.imageList2.Images.SetKeyName(5, "foldergreen.png");
			this.imageList2.Images.SetKeyName(6, "businessmen.png");
			this.imageList2.Images.SetKeyName(7, "gears_run.png");
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(8, 183);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(94, 13);
			this.label14.TabIndex = 4;
			this.label14.Text = "Method Response";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(8, 12);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(86, 13);
			this.label13.TabIndex = 3;
			this.label13.Text = "Method Request";
			// 
			// InstCallback
			// 
			this.InstCallback.ImageIndex = 9;
			this.InstCallback.Location = new System.Drawing.Point(4, 39);
			this.InstCallback.Name = "InstCallback";
			this.InstCallback.Padding = new System.Windows.Forms.Padding(3);
			this.InstCallback.Size = new System.Drawing.Size(607, 569);
			this.InstCallback.TabIndex = 5;
			this.InstCallback.Text = "Instrument Notes";
			this.toolTipMainForm.SetToolTip(this.InstCallback, "Subscribed notification from the instrument");
			this.InstCallback.UseVisualStyleBackColor = true;
			// 
			// btChangeSettings
			// 
			this.btChangeSettings.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btChangeSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btChangeSettings.ImageIndex = 6;
			this.btChangeSettings.ImageList = this.imageList2;
			this.btChangeSettings.Location = new System.Drawing.Point(790, 16);
			this.btChangeSettings.Name = "btChangeSettings";
			this.btChangeSettings.Size = new System.Drawing.Size(74, 26);
			this.btChangeSettings.TabIndex = 5;
			this.btChangeSettings.Text = "   Settings";
			this.toolTipMainForm.SetToolTip(this.btChangeSettings, "Change application settings");
			this.btChangeSettings.UseVisualStyleBackColor = true;
			this.btChangeSettings.Click += new System.EventHandler(this.OnChangeSettings);
			// 
			// butConnect
			// 
			this.butConnect.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.butConnect.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.butConnect.ImageIndex = 0;
			this.butConnect.ImageList = this.imageList2;
			this.butConnect.Location = new System.Drawing.Point(639, 16);
			this.butConnect.Name = "butConnect";
			this.butConnect.Size = new System.Drawing.Size(26, 26);
			this.butConnect.TabIndex = 3;
			this.toolTipMainForm.SetToolTip(this.butConnect, "Connect to the instrument");
			this.butConnect.UseVisualStyleBackColor = true;
			this.butConnect.Click += new System.EventHandler(this.OnButtonConnect);
			// 
			// butExportInterface
			// 
			this.butExportInterface.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.butExportInterface.Enabled = false;
			this.butExportInterface.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.butExportInterface.ImageIndex = 2;
			this.butExportInterface.ImageList = this.imageList2;
			this.butExportInterface.Location = new System.Drawing.Point(870, 16);
			this.butExportInterface.Name = "butExportInterface";
			this.butExportInterface.Size = new System.Drawing.Size(74, 26);
			this.butExportInterface.TabIndex = 6;
			this.butExportInterface.Text = "Export";
			this.toolTipMainForm.SetToolTip(this.butExportInterface, "Export method and data structure to an interface used by client application");
			this.butExportInterface.UseVisualStyleBackColor = true;
			this.butExportInterface.Click += new System.EventHandler(this.butExportInterface_Click);
			// 
			// butLocateInstrument
			// 
			this.butLocateInstrument.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.butLocateInstrument.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.butLocateInstrument.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.butLocateInstrument.ImageIndex = 1;
			this.butLocateInstrument.ImageList = this.imageList2;
			this.butLocateInstrument.Location = new System.Drawing.Point(676, 16);
			this.butLocateInstrument.Name = "butLocateInstrument";
			this.butLocateInstrument.Size = new System.Drawing.Size(108, 26);
			this.butLocateInstrument.TabIndex = 4;
			this.butLocateInstrument.Text = "Find Instrument";
			this.butLocateInstrument.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.butLocateInstrument.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolTipMainForm.SetToolTip(this.butLocateInstrument, "Locate an instrument on the network");
			this.butLocateInstrument.UseVisualStyleBackColor = true;
			this.butLocateInstrument.Click += new System.EventHandler(this.butLocateInstrument_Click);
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(0, 0);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(100, 23);
			this.label20.TabIndex = 0;
			// 
			// splitContainer
			// 
			this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitContainer.Location = new System.Drawing.Point(12, 53);
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.treeMethodList);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.tabControl);
			this.splitContainer.Size = new System.Drawing.Size(936, 619);
			this.splitContainer.SplitterDistance = 308;
			this.splitContainer.TabIndex = 6;
			this.splitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);
			// 
			// treeMethodList
			// 
			this.treeMethodList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.treeMethodList.BackColor = System.Drawing.SystemColors.Window;
			this.treeMethodList.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.treeMethodList.ForeColor = System.Drawing.SystemColors.WindowText;
			this.treeMethodList.HideSelection = false;
			this.treeMethodList.Indent = 17;
			this.treeMethodList.Location = new System.Drawing.Point(-2, -1);
			this.treeMethodList.Name = "treeMethodList";
			treeNode6.Name = "Methods";
			treeNode6.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			treeNode6.Tag = "methodRoot";
			treeNode6.Text = "Instrument RPC Methods";
			treeNode6.ToolTipText = "The list of available method from the connected instrument ";
			treeNode7.Name = "InstInfo";
			treeNode7.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			treeNode7.Text = "Instrument Information";
			treeNode7.ToolTipText = "The information of connected instrument";
			treeNode8.Name = "XmlRpcLog";
			treeNode8.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			treeNode8.Text = "XML-PRC Log";
			treeNode8.ToolTipText = "Display captured XML-RPC  communication content";
			treeNode9.Name = "FileTransfer";
			treeNode9.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			treeNode9.Text = "File Transfer";
			treeNode9.ToolTipText = "Exchange files between instrument and local PC";
			treeNode10.Name = "InstCallback";
			treeNode10.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			treeNode10.Text = "Instrument Notes";
			treeNode10.ToolTipText = "Subscribed notification from the instrument";
			this.treeMethodList.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode6,
            treeNode7,
            treeNode8,
            treeNode9,
            treeNode10});
			this.treeMethodList.ShowLines = false;
			this.treeMethodList.ShowNodeToolTips = true;
			this.treeMethodList.ShowRootLines = false;
			this.treeMethodList.Size = new System.Drawing.Size(307, 617);
			this.treeMethodList.TabIndex = 7;
			this.treeMethodList.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeMethodList_BeforeExpand);
			this.treeMethodList.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.OnDrawTreeNode);
			this.treeMethodList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeMethodList_AfterSelect);
			this.treeMethodList.LocationChanged += new System.EventHandler(this.OnLocationSizeChanged);
			this.treeMethodList.Click += new System.EventHandler(this.OnTreeNodeClicked);
			this.treeMethodList.Resize += new System.EventHandler(this.OnLocationSizeChanged);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// ckMaster
			// 
			this.ckMaster.AutoSize = true;
			this.ckMaster.Location = new System.Drawing.Point(12, 20);
			this.ckMaster.Name = "ckMaster";
			this.ckMaster.Size = new System.Drawing.Size(143, 17);
			this.ckMaster.TabIndex = 1;
			this.ckMaster.Text = "Master to the Instrument:";
			this.ckMaster.UseVisualStyleBackColor = true;
			// 
			// taRpcDataLink1
			// 
			this.taRpcDataLink1.ClientInterface = "TAInstInterface";
			this.taRpcDataLink1.MainAssembly = "VellaLor";
			this.taRpcDataLink1.ParentForm = this;
			// 
			// VELLALORMainForm
			// 
			this.AcceptButton = this.butExecute;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(960, 684);
			this.Controls.Add(this.ckMaster);
			this.Controls.Add(this.btChangeSettings);
			this.Controls.Add(this.cmbURL);
			this.Controls.Add(this.butConnect);
			this.Controls.Add(this.butExportInterface);
			this.Controls.Add(this.butLocateInstrument);
			this.Controls.Add(this.splitContainer);
			this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::CalroVex.ThermalDMCComponents.Properties.Settings.Default, "FormPosition", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = global::CalroVex.ThermalDMCComponents.Properties.Settings.Default.FormPosition;
			this.Name = "VELLALORMainForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "http://localhost/TAAppServices/AppServiceMain.asmx";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnClose);
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.Shown += new System.EventHandler(this.OnFormShown);
			this.LocationChanged += new System.EventHandler(this.OnLocationSizeChanged);
			this.Resize += new System.EventHandler(this.OnLocationSizeChanged);
			this.tabControl.ResumeLayout(false);
			this.Methods.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.InstInfo.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.XmlRpcLog.ResumeLayout(false);
			this.XmlRpcLog.PerformLayout();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private delegate void SetUICallback(object sender, serverTimeArgs e);
		private delegate void SetUINoteCallback(object sender, serverNoteArgs e);

		#endregion
		#endregion

		public struct rpcCMethodInfo
		{
			public string name;
			public TreeNode node;
			public string signature;
			public string desc;
			public string[] args;
			public Type returnType;

			public void Clear()
			{
				name = "";
				signature = "";
				desc = "";
				node = null;
				args = new string[0];
				returnType = typeof(void);
			}
		};
	}
}
