/*
 * Keeps a list of rows, each pairing an output file path with a namespace-qualified interface
 * name, and stores that list in application settings. It also generates C# source from the main
 * form's method tree: an interface, and a proxy class made by rewriting that interface text. Rows
 * are edited in modeless ParamEditForm windows, and the static EditorClosed event calls
 * OnEditorClosed, which fills in the interface name from the chosen file and saves the list. The
 * row index in currentIndex, set by mouse clicks and by editor closing, decides which row
 * GetNames, CreateInterface and CreateProxyClass use. Export returns the paths through
 * OutputFileNames with DialogResult.OK.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using CalroVex.ThermalDMCComponents.Properties;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc;

namespace CalroVex.ThermalDMCComponents
{
    public partial class ExportForm : Form
    {
        /// <summary>
        /// Remote method names left out of the generated interface; InExcludeList compares against
        /// them exactly.
        /// </summary>
        private string[] methodExcludeList = 
        { 
            "system.methodList",
            "system.methodDefs",
            "system.methodInfo",
            "system.login",
            "system.logout",
            "system.getDataTypeSource",
            "system.setTimeout",
            "system.keepAlive",
            "system.getTimeout"
        };

        /// <summary>
        /// Empty until Export is clicked; it then holds the first-column path of every row, in list
        /// order.
        /// </summary>
        private string[] outputFileNames = new string[0];
        public string[] OutputFileNames
        {
            get { return this.outputFileNames; }
        }

        /// <summary>
        /// Row that later edits, name lookups and generation work on; -1 means no row has been
        /// loaded or clicked.
        /// </summary>
        private int currentIndex = -1;
        Form paramDlg = null;
        VELLALORMainForm mainForm = null;
        /// <summary>
        /// Rebuilds the rows from the setting that OnEditorClosed writes, then hooks the static
        /// editor-closed event.
        /// </summary>
        public ExportForm(VELLALORMainForm main)
        {
            this.InitializeComponent();
            this.mainForm = main;
            string locations = AppSettings.Get<string>(this.Name + ".ExportLocations", "");

            if (locations.Length > 0)
            {
                // The stored value looks like "C:\out\A.cs|Ns.IA;C:\out\B.cs|Ns.IB;", so splitting
                // on ';' gives pairs and splitting on '|' gives path and interface name; the
                // trailing ';' leaves an empty piece that the Length == 2 check skips.
                string[] pairs = locations.Split(';');
                if (pairs.Length > 0)
                {
                    foreach (string p in pairs)
                    {
                        string[] endPoint = p.Split('|');
                        if (endPoint.Length == 2)
                        {
                            string[] items = { endPoint[0], endPoint[1] };
                            this.lstLocations.Items.Add(
                                new ListViewItem(items, -1));
                            (lstLocations.Items[lstLocations.Items.Count - 1]).SubItems[0].Tag = new NodeObj("parameter-" +
                                typeof(string).ToString(), endPoint[0]);
                            (lstLocations.Items[lstLocations.Items.Count - 1]).SubItems[1].Tag = new NodeObj("parameter-" +
                                typeof(string).ToString(), endPoint[1]);
                        }
                    }
                }
                // Selects the first row so that preview works without a click after reopening the
                // form.
                this.currentIndex = 0;
            }
            // EditorClosed is static and shared by every ParamEditForm of this type, so the
            // handler is removed when the form closes to stop a closed form from still receiving
            // editor events.
            ParamEditForm<ListViewItem.ListViewSubItem>.EditorClosed += new EventHandler<EventArgs>(OnEditorClosed);
            this.FormClosed += delegate { ParamEditForm<ListViewItem.ListViewSubItem>.EditorClosed -= new EventHandler<EventArgs>(OnEditorClosed); };
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // Sets the result before Close so that a caller of ShowDialog sees Cancel.
            this.DialogResult = DialogResult.Cancel;
            ParamEditForm<ListViewItem.ListViewSubItem>.EditorClosed -= new EventHandler<EventArgs>(OnEditorClosed);
            this.Close();
        }

        private void btExport_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            // Copies only the first column (the file path) of each row; the interface-name column
            // is not returned.
            this.outputFileNames = new string[this.lstLocations.Items.Count];
            for (int i = 0; i < this.lstLocations.Items.Count; i++)
                this.outputFileNames[i] = this.lstLocations.Items[i].Text;

            ParamEditForm<ListViewItem.ListViewSubItem>.EditorClosed -= new EventHandler<EventArgs>(OnEditorClosed);
            this.Close();
        }

        /// <summary>
        /// Runs when a row editor closes; on OK with a non-empty path it reads that file to fill in
        /// the interface-name column, and on any outcome it saves the whole list again.
        /// </summary>
        void OnEditorClosed(object sender, EventArgs e)
        {
            ParamEditForm<ListViewItem.ListViewSubItem> form = (ParamEditForm<ListViewItem.ListViewSubItem>)sender;

            if (this.lstLocations.Items.Count == 0)
                return;

            // Uses currentIndex and not the sender, so the row is whichever one was last clicked
            // or added.
            ListViewItem selected = this.lstLocations.Items[currentIndex];
            if (form.DialogResult == DialogResult.OK &&
                lstLocations.Items[selected.Index].Text.Length > 0)
            {
                // The file is opened with FileMode.Open, so the path must name an existing file.
                FileStream fStream = new FileStream(this.lstLocations.Items[selected.Index].Text, FileMode.Open);
                StreamReader reader = new StreamReader(fStream);
                string contents = reader.ReadToEnd(); reader.Close(); fStream.Close();

                string interfaceName = "";
                // "public interface " is 17 characters; for "public interface IFoo\r\n" found at
                // i, the name runs from i + 17 to the next CRLF, giving "IFoo".
                int i = contents.IndexOf("public interface ");
                int j = (i < 0) ? -1 : contents.IndexOf("\r\n", i);
                if (j > i + 17)
                {
                    interfaceName = contents.Substring(i + 17, j - i - 17);
                }

                // The namespace is searched from the start of the file and only when an interface
                // was found; "namespace " is 10 characters, so "namespace Acme.Api\r\n" yields
                // "Acme.Api" and the column becomes "Acme.Api.IFoo".
                i = (i < 0) ? -1 : contents.IndexOf("namespace ");
                if (i > 0)
                {
                    j = contents.IndexOf("\r\n", i);
                    if (j > i + 10)
                    {
                        string ns = contents.Substring(i+10, j-i-10);
                        // A second column that already has text is kept as it is; only a missing
                        // or empty one is filled.
                        if (selected.SubItems.Count == 1)
                            selected.SubItems.Add(new ListViewItem.ListViewSubItem(selected, ns + "." + interfaceName));
                        else if (selected.SubItems.Count == 2)
                        {
                            if (selected.SubItems[1].Text.Length == 0)
                                selected.SubItems[1].Text = ns + "." + interfaceName;
                        }
                        else
                            throw new NotSupportedException();
                        ((NodeObj)selected.SubItems[1].Tag).nodeData = selected.SubItems[1].Text;
                    }
                }
            }
            else if (this.lstLocations.Items[currentIndex].Text.Length == 0)
            {
                // An edit that leaves the path empty drops the row and moves the selection to the
                // last row, or -1 when none are left.
                this.lstLocations.Items.RemoveAt(currentIndex);
                this.currentIndex = this.lstLocations.Items.Count - 1;
            }

            // Writes the same "path|name;" format that the constructor parses, so rows persist
            // across sessions.
            string saveContent = "";
            foreach (ListViewItem each in lstLocations.Items)
            {
                saveContent += each.Text + "|" + each.SubItems[1].Text + ";";
            }
            AppSettings.Set<string>(this.Name + ".ExportLocations", saveContent);
        }

        /// <summary>
        /// Opens a modeless editor for the clicked cell, first adding a blank row when the list is
        /// empty or the click hits no row.
        /// </summary>
        private void lstLocations_MouseUp(object sender, MouseEventArgs e)
        {
            ListViewItem selected;
            if (lstLocations.Items.Count == 0)
            {
                // With an empty list the click position is ignored, and the new row's path cell is
                // edited directly.
                selected = this.lstLocations.Items.Add("");
                lstLocations.Items[selected.Index].SubItems.Add(
                    new ListViewItem.ListViewSubItem(selected, ""));
                this.currentIndex = selected.Index;
                selected.SubItems[0].Tag = new NodeObj("parameter-" +
                    typeof(string).ToString(), selected.SubItems[0].Text);
                selected.SubItems[1].Tag = new NodeObj("parameter-" + 
                    typeof(string).ToString(), selected.SubItems[1].Tag);

                // Shown with this form as owner and not modally; the result arrives later through
                // OnEditorClosed.
                this.paramDlg = new ParamEditForm<ListViewItem.ListViewSubItem>(
                    this.lstLocations, selected.SubItems[0], controlType.browseButton);
                this.paramDlg.Show(this);
            }
            else
            {
                // Clicks to the right of the row bounds, past the last column, do nothing.
                if (e.X > this.lstLocations.Items[0].Bounds.Right) return;

                ListViewHitTestInfo info = this.lstLocations.HitTest(e.Location);
                selected = info.Item;
                // A click below the existing rows appends a blank row, and the hit test is
                // repeated so that info can refer to the new row's cell.
                if (selected == null)
                {
                    selected = lstLocations.Items.Add("");
                    selected.SubItems[0].Tag = new NodeObj("parameter-" +
                        typeof(string).ToString(), "");
                    ListViewItem.ListViewSubItem item = lstLocations.Items[selected.Index].SubItems.Add(
                        new ListViewItem.ListViewSubItem(selected, ""));
                    this.currentIndex = selected.Index;

                    item.Tag = new NodeObj("parameter-" +
                        typeof(string).ToString(), "");
                    
                    info = this.lstLocations.HitTest(e.Location);
                }
                this.currentIndex = selected.Index;
                // A cell starting at X == 0 is the first column and gets the browse-button editor.
                // The other column is edited in a text box.
                controlType type = (info.SubItem.Bounds.X == 0)? 
                    controlType.browseButton : controlType.textBox;
                this.paramDlg = new ParamEditForm<ListViewItem.ListViewSubItem>(
                    this.lstLocations, info.SubItem, type);
                this.paramDlg.Show(this);
            }
        }

        private void OnCheckExportInterfaceDll(object sender, EventArgs e)
        {
            this.btBrowseFile.Enabled = this.ckCreateInterfaceDll.Checked;
        }

        /// <summary>
        /// Writes the interface text to InterfacePreview.txt in the current directory, replacing
        /// any earlier preview, and opens it with the shell's handler for .txt files.
        /// </summary>
        private void OnPreviewInterfaceFile(object sender, EventArgs e)
        {
            string txt = this.CreateInterface();
            FileStream aFile = new FileStream("InterfacePreview.txt", FileMode.Create);
            StreamWriter writer = new StreamWriter(aFile);
            writer.Write(txt);
            writer.Close();
            aFile.Close();
            Process.Start("InterfacePreview.txt");
        }

        private void OnPreviewProxyClassFile(object sender, EventArgs e)
        {
            string iface = this.CreateInterface();
            // An empty interface means no row is selected, and CreateInterface has already shown a
            // message.
            if (iface.Length == 0)
                return;

            string txt = CreateProxyClass(iface);
            FileStream aFile = new FileStream("ProxyClassPreview.txt", FileMode.Create);
            StreamWriter writer = new StreamWriter(aFile);
            writer.Write(txt);
            writer.Close();
            aFile.Close();
            Process.Start("ProxyClassPreview.txt");
        }

        /// <summary>
        /// Rewrites the text from CreateInterface into a class: the interface header becomes
        /// "public partial class &lt;FileName&gt;Proxy", and each method signature gets a body that
        /// calls CallRemoteMethod with the current MethodInfo and the argument names.
        /// </summary>
        private string CreateProxyClass(string preview)
        {
            string result;
            string interfaceName, ns, className;
            this.GetNames(out interfaceName, out ns, out className);
            string pattern = String.Format("public interface {0}", interfaceName);
            string replacement = String.Format("public partial class {0}Proxy", className);

            preview = preview.Replace(pattern, replacement);

            string method = "";
            string returnType = "";
            string parameters = "";
            // "[OperationContract]" is 19 characters and +2 skips its CRLF, so j points at the
            // indented signature; anything up to there, including the header and first attribute,
            // is copied unchanged.
            int j = preview.IndexOf("[OperationContract]") + 
                "[OperationContract]".Length + 2;
            result = preview.Substring(0, j);
            // When IndexOf fails it returns -1, so j becomes -1 + 19 + 2 = 20; that is why j > 20
            // marks that another method was found.
            while (j>20)
            {
                int k = preview.IndexOf(';', j);
                if (k > 0)
                {
                    // Takes the signature including its ';', which GetArguments relies on and
                    // which the format below removes again.
                    method = preview.Substring(j, k - j + 1);
                    method = method.Trim();
                }
                string methodName = this.GetArguments(method, 
                    out returnType, out parameters);
                
                // For "int Add(int x, int y);" this emits "public int Add(int x, int y)" with a
                // body ending in "return (int)CallRemoteMethod(mi, new object[] {x, y});".
                result += String.Format("\t\tpublic {0}\r\n" + 
                    "\t\t{{\r\n\t\t\t{1}\r\n" + 
                    "\t\t\treturn ({2}){3}(mi, {4});\r\n" + 
                    "\t\t}}\r\n", method.Substring(0, method.Length-1), 
                    "MethodInfo mi = (MethodInfo)MethodBase.GetCurrentMethod();",
                    returnType, "CallRemoteMethod", parameters);
                
                j = preview.IndexOf("[OperationContract]", j + 1) + 
                    "[OperationContract]".Length + 2;
                if (j>0 && j>20)
                {
                    // k + 3 skips ";\r\n", so the blank line and the next method's attributes up
                    // to its signature are carried over.
                    string endCode = preview.Substring(k+3, j-k-3);
                    result += endCode;
                }
            }
            // Closes the class and namespace; text after the last signature is not copied.
            result += "\t}\r\n}";
            return result;
        }

        //////////////////////////////////////////////
        ///parse the method signature into 
        ///return type, methodName and parameters
        ///for protocol object's CallRemoteMethod function
        //////////////////////////////////////////////
        private string GetArguments(string signature, 
            out string returnType, out string parameters)
        {   
            parameters = "";            
            // Example: "int Add(int x, int y);" gives returnType "int" and method name "Add"; each
            // later space starts a parameter name that ends at the next ',' or ')', giving "x" and
            // then "y".
            int i = signature.IndexOf(' ');
            if (i < 0) returnType = "void";
            else returnType = signature.Substring(0, i);

            int k = signature.IndexOf('(');
            string methodName = signature.Substring(i + 1, k - i - 1);
            i = signature.IndexOf(' ', i+1);
            while (i > 0)
            {
                k = signature.IndexOfAny(new char[] { ',', ')' }, i+1);
                if (k > 0)
                {
                    if (parameters.Length == 0)
                        parameters = "new object[] {" +signature.Substring(i + 1, k - i - 1) + ", ";
                    else
                        parameters += signature.Substring(i + 1, k - i - 1) + ", ";
                }
                // k + 2 steps past ", " (or past ");"), so the next space found is the one before
                // the next parameter name; at the end it starts at the string length and returns
                // -1.
                i = signature.IndexOf(' ', k+2);
            }

            // The trailing ", " is replaced with "}"; a signature with no parameter names yields
            // "new object[0]".
            if (parameters.Length > 0 && 
                parameters.Substring(parameters.Length-2) == ", ")
            {
                parameters = parameters.Substring(0, parameters.Length - 2) + "}";
            }
            else if (parameters.Length == 0)
                parameters = "new object[0]";

            return methodName;
        }

        private string CreateInterface()
        {
            // Generation needs a selected row, since the namespace and interface name come from
            // it.
            if (this.currentIndex < 0)
            {
                MessageBox.Show("You must select an item in the location list");
                return "";
            }

            string interfaceName, ns, className;
            string fileName = this.GetNames(out interfaceName, out ns, out className);

            //create file content
            StringBuilder content = new StringBuilder();
            content.Append("#region Copyright Notice\r\n");
            content.Append("// ----------------------------------------------------------------------------\r\n");
            content.Append("// Copyright (C) 2009 Northwind Labs, Fabrikam LLC, All rights reserved.\r\n");
            content.Append("// ----------------------------------------------------------------------------\r\n");
            content.Append("// Author: Sam Sample (ssample@northwind.example)\r\n");
            content.AppendFormat("// File last updated time: {0}\r\n", DateTime.Now.ToString());
            content.Append("#endregion\r\n\r\n");
            content.AppendFormat("//\r\n// Causion:\r\n{0}\r\n{1}\r\n//\r\n\r\n", 
                "// This file will be regenerated by the VellaLor tool", 
                "// Please do not modify.");
            content.Append("using System;\r\nusing System.ServiceModel;\r\nusing CalroVex.XmlRpc;\r\n");
            content.Append("using System.Reflection;\r\n");
            content.Append("using TADataTypes;\r\n\r\n");
            content.AppendFormat("namespace {0}\r\n{{\r\n", ns);
            content.Append("\t/// <summary>\r\n" +
                "\t/// The interface defined here is shared by both client server.\r\n" +
                "\t/// Notice:\r\n" +                
                "\t///     (1) The remoteName uses name space seperated by a dot '.'. Since this name is not acceptable\r\n" + 
                "\t///         used as method name, ALL DOT HAVE TO BE REPLACE BY '_' for method names\r\n" +
                "\t///     (2) Do not use under score '_' as part of defined remote name. This will cause problem when \r\n" +
                "\t///         search method info by a name which is simply replaced the dot '.' in remoteName with '_'.\r\n" +
                "\t/// </summary>\r\n");
            content.AppendFormat("\tpublic interface {0}\r\n\t{{\r\n", interfaceName);

            //create method content
            TreeNodeCollection groupNodes =
                this.mainForm.TreeMethodList.Nodes[0].Nodes;

            // Each child of the tree's first root is a group, and its method nodes are walked as
            // siblings through GetMethodNode.
            foreach (TreeNode group in groupNodes)
            {
                TreeNode child = this.GetMethodNode(group.Nodes, null);

                while (child != null)
                {
                    VELLALORMainForm.rpcCMethodInfo rpcMethod =
                    this.mainForm.GetRPCMethodInfo(child);
                    // Must exclude all the system object method for interface
                    if (this.InExcludeList(rpcMethod.name) || rpcMethod.name.Length == 0)
                    {
                        child = this.GetMethodNode(group.Nodes, child);
                        continue;
                    }
                    
                    // Methods whose info has no tree node are skipped without output, but the walk
                    // still moves on to the next sibling.
                    if (rpcMethod.node != null)
                    {
                        content.Append("\t\t///\r\n");
                        content.AppendFormat(
                            "\t\t[TAMethod(RemoteName = \"{0}\",\r\n",
                            rpcMethod.name);
                        content.AppendFormat(
                            "\t\t\tDescription = \"{0}\",\r\n",
                            rpcMethod.desc);
                        content.Append(
                            "\t\t\tAllowIntrospection = true)]\r\n");
                        content.Append("\t\t[OperationContract]\r\n");
                        // Dots in the signature become '_' so that remote names are valid
                        // identifiers; the "\t\t" indent and ";\r\n\r\n" layout here are what
                        // CreateProxyClass's fixed offsets expect.
                        content.AppendFormat("\t\t{0};\r\n\r\n", 
                            rpcMethod.signature.Replace('.','_'));
                    }

                    child = this.GetMethodNode(group.Nodes, child);
                }
            }

            content.Append("\t}\r\n");
            content.Append("}\r\n");

            return content.ToString();
        }

        /////////////////////////////////////////////
        /// test if the method belongs to the don't
        /// want to have method type
        /////////////////////////////////////////////
        private bool InExcludeList(string methodName)
        {
            // The match is exact and case-sensitive.
            for (int i = 0; i < this.methodExcludeList.Length; i++)
                if (methodName == this.methodExcludeList[i])
                    return true;

            return false;
        }

        /////////////////////////////////////////////
        /// return the file path of the endpoint;
        /// need the name space and interface name
        /////////////////////////////////////////////
        private string GetNames(out string interfaceName, 
            out string ns, out string className)
        {
            // Returns the selected row's path and splits its two columns; with no rows, all
            // outputs stay empty.
            string fileName = "";
            interfaceName = "";
            ns = "";
            className = "";

            if (this.lstLocations.Items.Count == 0)
                return fileName;

            ListViewItem selected = 
                lstLocations.Items[this.currentIndex];
            ns = selected.SubItems[1].Text;
            // "Acme.Api.IFoo" gives namespace "Acme.Api" and interface "IFoo"; a name without a
            // dot stays whole as the namespace, and the interface name stays empty.
            int k = ns.LastIndexOf('.');
            if (k > 0)
            {
                interfaceName = ns.Substring(k + 1);
                ns = ns.Substring(0, k);
            }

            fileName = selected.SubItems[0].Text;
            // "C:\out\FooClient.cs" gives className "FooClient"; a path without a backslash gives
            // an empty class name.
            k = fileName.LastIndexOf('\\');
            if (k > 0)
            {
                className = fileName.Substring(k + 1);
                k = className.LastIndexOf('.');
                if (k > 0)
                    className = className.Substring(0, k);
            }
            else className = "";
            return fileName;
        }

        /// <summary>
        /// With null, returns the first method node reached by following first children down;
        /// otherwise returns the sibling after methodNode, or null at the end of the siblings.
        /// </summary>
        private TreeNode GetMethodNode(TreeNodeCollection nodes, TreeNode methodNode)
        {
            if (nodes == null) return null;
            foreach (TreeNode node in nodes)
            {
                // The loop body returns on its first pass, so it only checks that the collection
                // is not empty.
                if (methodNode != null)
                {
                    return methodNode.NextNode;
                }
                else//no method node selected yet
                {
                    // Only nodes tagged "methodName" count as methods; any other node makes the
                    // search go down to its first child.
                    if (((NodeObj)nodes[0].Tag).nodeType !=
                        "methodName") //gather only methodName nodes
                        return GetMethodNode(nodes[0].Nodes, methodNode);
                    else
                        return nodes[0];
                }
            }

            return null;
        }

        private void OnPreviewDataTypes(object sender, EventArgs e)
        {
            string txt =
                VELLALORMainForm.GetDataTypeDefinitionFromInstrument(
                VELLALORMainForm.LastURL);
            // Like the other previews, this overwrites a fixed file in the current directory and
            // opens it with the shell.
            FileStream aFile = new FileStream("DataTypePreview.txt", FileMode.Create);
            StreamWriter writer = new StreamWriter(aFile);
            writer.Write(txt);
            writer.Close();
            aFile.Close();
            Process.Start("DataTypePreview.txt");
        }
    }
}
