/*
 * Links Windows Forms input controls to XML-RPC methods through the designer extender properties
 * RpcMethodName, ValidateClientData and ValidateServerData, and moves values between the controls
 * and the server. Assigning a method name records it per control and stores a TAControlInfo
 * holding the method's MethodInfo and validation flags. GetDataFromServer and SetDataToServer pass
 * each linked control to CallRpcMethod, which calls the proxy and wraps the returned set in a
 * GenericTADataSet. It then copies the returned value into the control's stored result object and
 * writes text, tooltip and error prompt back onto the control. The rpcProxy field is shared state:
 * it comes from the static FireProxyUpdated event or, for reads only, is looked up lazily from the
 * connection table by URL. The GetServerData and GetServerDataCompleted events bracket each read
 * so that listeners can enter and leave a wait state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using System.Linq;
using System.Globalization;

using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalDMCComponents
{
    [ProvideProperty("RpcMethodName", typeof(Control))]
    [ProvideProperty("ValidateClientData", typeof(Control))]
    [ProvideProperty("ValidateServerData", typeof(Control))]
    [ProvideProperty("RpcFieldName", typeof(Control)), EditorBrowsable(EditorBrowsableState.Advanced)]
    public partial class TARpcDataLink : Component, IExtenderProvider, IDisposable
    {
        /// <summary>
        /// Proxy used for every remote call; assigned by OnProxyUpdated or lazily by
        /// GetDataFromServer, and required to be set already by SetDataToServer.
        /// </summary>
        private TAXmlRpcProxyBase rpcProxy;
        /// <summary>
        /// Either a ToolTip already in the form's container or a balloon ToolTip created here; only
        /// the container constructor assigns it, so it stays null after the parameterless
        /// constructor.
        /// </summary>
        private ToolTip tooltipProvider;
        /// <summary>
        /// Error icon provider, found in the container or created here; like the tooltip provider
        /// it is only assigned by the container constructor.
        /// </summary>
        private ErrorProvider errProvider;
        /// <summary>
        /// Maps each control to its method name string; unlinked controls keep their key with the
        /// value "(none)", so readers must also check controlInfoDic.
        /// </summary>
        private Hashtable methodLookup;
        private Hashtable fieldLookup;
        /// <summary>
        /// Static, so the value set through ClientInterface on any instance is seen by every
        /// instance.
        /// </summary>
        internal static string clientInterface;
        /// <summary>
        /// Holds an entry only for controls currently linked to a method; SetRpcMethodName adds it
        /// on link and removes it on unlink.
        /// </summary>
        private Dictionary<Control, TAControlInfo> controlInfoDic;
        /// <summary>
        /// Container passed to the constructor; GetComponentProvider searches it, so it must be
        /// assigned before any provider lookup.
        /// </summary>
        private IContainer formContainer;
        /// <summary>
        /// Static and shared by all instances; the MainAssembly setter stores only the part before
        /// the first dot.
        /// </summary>
        internal static string mainAssembly;
        private Form parentForm;
        /// <summary>
        /// Static, so replacing or filling this dictionary affects every instance in the process.
        /// </summary>
        private static Dictionary<string, FieldInfo> dicFieldNameInfo = new Dictionary<string, FieldInfo>();

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private object tag = "";
        //The control of interest used to display error icon
        bool displayErrorIcon = true;

        bool autoGetData = false;
        bool autoApplyData = false;
        bool userLoginFirst = false;
        /// <summary>
        /// Builds only the lookup tables: no tooltip or error providers and no FireProxyUpdated
        /// subscription, so updateControl skips tooltips and error icons and rpcProxy is only set
        /// by GetDataFromServer.
        /// </summary>
        public TARpcDataLink()
        {
            InitializeComponent();
            methodLookup = new Hashtable();
            fieldLookup = new Hashtable();
            ControlInfoDic = new Dictionary<Control, TAControlInfo>();
        }
        /// <summary>
        /// Registers this component in the form's container, which disposes it together with the
        /// other components through IComponent, and so reaches the explicit IDisposable.Dispose
        /// below.
        /// </summary>
        public TARpcDataLink(IContainer container) : base()        
        {
            //There's need for a parent container
            container.Add(this);
            // Must precede the provider lookups, because GetComponentProvider enumerates
            // formContainer.
            this.formContainer = container;

            // Reuses a ToolTip the designer already placed on the form so both share one set of
            // tips; the match is by exact type, so a ToolTip subclass is not found.
            tooltipProvider = (ToolTip)GetComponentProvider(typeof(ToolTip));
            if (tooltipProvider == null)
            {                 
                tooltipProvider = new ToolTip();
                tooltipProvider.IsBalloon = true;
            }

            // Designer-assigned property values are applied after the constructor, so this still
            // holds the field initializer value true and the error provider is always resolved
            // here.
            if(displayErrorIcon) 
            {
                errProvider = (ErrorProvider)GetComponentProvider(typeof(ErrorProvider));
                if (errProvider == null)
                {
                    errProvider = new ErrorProvider();
                    
                }
            }
            InitializeComponent();

            methodLookup = new Hashtable();
            fieldLookup = new Hashtable();
            ControlInfoDic = new Dictionary<Control, TAControlInfo>();

            // Static event: every proxy update reassigns rpcProxy on all live instances, and the
            // subscription keeps this instance referenced until IDisposable.Dispose removes it.
            TAXmlRpcProxyBase.FireProxyUpdated += new EventHandler<EventArgs>(OnProxyUpdated);
        }
        /// <summary>Interface used to fill up methodLookup at design time.</summary>
        [Category("TA Control Properties"),
        Description("Interface used to fill up methodLookup at design time."), Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public string ClientInterface
        {
            get
            {
                return clientInterface;
            }

            set
            {
                clientInterface = value;
            }
        }
        /// <summary>Dictionary to lookup control and its info data</summary>
        public static Dictionary<string, FieldInfo> DicFieldNameInfo
        {
            // The setter swaps the static dictionary for all instances at once.
            get { return dicFieldNameInfo; }
            set { dicFieldNameInfo = value; }
        }
        /// <summary>Tag property</summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        /// <summary>
        /// Display error icon to indicating invalidate has been detected in the control.
        /// </summary>
        [Category("TA Control Properties"),
        Description("Display error icon to indicating invalidate has been detected in the control."), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(true)]
        public bool DisplayErrorIcon
        {
            get
            {
                return displayErrorIcon;
            }

            set
            {
                displayErrorIcon = value;
            }
        }

        /// <summary>
        /// Automatically
        /// </summary>
        [Category("TA Control Properties"),
        Description("Automatically get server data for the form."), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(false)]
        public bool AutoGetData
        {
            get
            {
                return autoGetData;
            }

            set
            {
                autoGetData = value;
            }
        }

        [Category("TA Control Properties"),
        Description("Automatically verify and send verified data to the server."), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(false)]
        public bool AutoApplyData
        {
            get
            {
                return autoApplyData;
            }

            set
            {
                autoApplyData = value;
            }
        }

        [Category("TA Control Properties"),
        Description("Show user login dialog when set to true."), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(false)]
        public bool UserLoginFirst
        {
            get
            {
                return userLoginFirst;
            }

            set
            {
                userLoginFirst = value;
            }
        }

        internal Dictionary<Control, TAControlInfo> ControlInfoDic
        {
            get 
            { 
                return controlInfoDic; 
            }
            
            set
            {
                controlInfoDic = value;
            }
        }

        [Category("TA Control Properties"),
        Description("Number of controls that have linked to XML-RPC methodLookup."), Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public int LinkedControlCount
        {
            // Counts only currently linked controls, because unlinking removes the control's entry
            // from controlInfoDic.
            get 
            { 
                return controlInfoDic.Count; 
            }
        }


        [Category("TA Control Properties"),
        Description("Validate the control associated data before send to the server"), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(true)]
        public bool GetValidateClientData(Control control)
        {
            // Unlinked controls report true, matching DefaultValue(true), so the designer shows
            // the default for them.
            if ((controlInfoDic != null) && controlInfoDic.ContainsKey(control))
                return controlInfoDic[control].ValidateClientData;
            else
                return true;
        }

        [Category("TA Control Properties"),
        Description("Validate the control associated data before send to the server"), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(true)]
        public void SetValidateClientData(Control control, bool value)
        {
            // A value set before the control is linked to a method is dropped, because
            // TAControlInfo only exists for linked controls.
            if (!controlInfoDic.ContainsKey(control))
                return;

            controlInfoDic[control].ValidateClientData = value;
        }

        [Category("TA Control Properties"),
        Description("Validate the control associate data returned by the server"), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(false)]
        public bool GetValidateServerData(Control control)
        {
            // Unlinked controls report false, matching DefaultValue(false).
            if ((controlInfoDic != null) && controlInfoDic.ContainsKey(control))
                return controlInfoDic[control].ValidateServerData;
            else
                return false;

        }

        [Category("TA Control Properties"),
        Description("Validate the control associate data returned by the server"), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(false)]
        public void SetValidateServerData(Control control, bool value)
        {
            if (!controlInfoDic.ContainsKey(control))
                return;

            controlInfoDic[control].ValidateServerData = value;
        }



        [TypeConverter(typeof(MethodNameConverter)), 
        Category("TA Control Properties"),
        Description("Assign the selected control to a RPC method"), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue("(none)")]
        public string GetRpcMethodName(Control control)
        {
            // Returns "(none)" both for controls never assigned and for controls explicitly
            // unlinked.
            if (methodLookup.ContainsKey(control))
                return (string)methodLookup[control];
            else
                return "(none)";
        }

        /// <summary>
        /// Assign the selected control to a RPC method
        /// </summary>
        [TypeConverter(typeof(MethodNameConverter)), 
        Category("TA Control Properties"),
        Description("Assign the selected control to a RPC method"), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue("(none)")]
        public void SetRpcMethodName(Control control, string value)
        {
            if (control == null)
                throw new ArgumentNullException("control", "The SetRpcMethodName function has the null control object");

            // Null is treated the same as "(none)", so it unlinks the control.
            if (value == null)
                value = "(none)";


            // Unlinking keeps the control as a key in methodLookup but discards its TAControlInfo,
            // so relinking later starts from fresh validation flags.
            if ((value.Length == 0) || value.Equals("(none)"))
            {
                methodLookup[control] = "(none)";
                controlInfoDic.Remove(control);
            }
            else if (!value.Equals("(none)"))
            {
                // Relinking an already linked control keeps its existing TAControlInfo and flags
                // and replaces only the MethodInfo.
                methodLookup[control] = value;
                if (!controlInfoDic.ContainsKey(control))
                    controlInfoDic.Add(control, new TAControlInfo());
                // Method names use dots while the proxy's dictionary keys use underscores, so a
                // value "A.B" is looked up as "A_B"; the cast assumes the stored entry is a
                // MethodInfo.
                controlInfoDic[control].LinkedMethodInfo = (MethodInfo)TAXmlRpcProxyBase.InterfaceMethodInfoDic[value.Replace('.', '_')];
            }

        }

        [TypeConverter(typeof(FieldNameConverter)), 
        Category("TA Control Properties"),
        Description("Assign the selected control to an instrument variable"), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue("(none)")]
        public string GetRpcFieldName(Control control)
        {
            // Nothing shown here fills fieldLookup, so this yields "(none)" for every control.
            if (fieldLookup.ContainsKey(control))
                return (string)fieldLookup[control];
            else
                return "(none)";
        }
        [TypeConverter(typeof(FieldNameConverter)), 
        Category("TA Control Properties"),
        Description("Assign the selected control to an instrument variable"), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue("(none)")]
        public void SetRpcFieldName(Control control, string value)
        { }


        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always),
        Category("TA Control Properties"),
        Description("The main application's assembly name")]
        public string MainAssembly
        {
            get 
            {
                return mainAssembly;
            }

            set
            {
                // Keeps only the text before the first dot, so "App.exe" becomes "App"; with no
                // dot, or a dot at position 0, the whole value is kept, and a null value throws
                // NullReferenceException.
                int pos = value.IndexOf(".");
                if(pos > 0)
                    mainAssembly = value.Substring(0, pos);
                else
                    mainAssembly = value;
            }
        }

        /// <summary>
        /// Containing all components defined in the Windows form
        /// </summary>
        [Category("TA Control Properties"),
        Description("Containing all components defined in the Windows form")]
        public Form ParentForm
        {
            get
            {
                // Falls back to the container's first component when it is a Form, and caches it
                // so later reads skip the search.
                if (parentForm == null && (Container.Components.Count > 0) && (Container.Components[0] is Form))
                    parentForm = (Form)Container.Components[0];

                return parentForm;
            }
            set
            {
                // Each non-null assignment adds another Load handler, and another Validating
                // handler for each qualifying control, so it should be set once.
                parentForm = value;
                if (value != null)
                {
                    parentForm.Load += new EventHandler(OnParentFormLoaded);

                    //To verifying and send data to the server when the control's lost focus
                    foreach (Control ctrl in controlInfoDic.Keys)
                    {
                       // Only controls already linked at this moment with ValidateClientData true
                       // get the Validating handler; controls linked later are not wired.
                       if(controlInfoDic[ctrl].ValidateClientData) 
                            ctrl.Validating += new CancelEventHandler(OnValidateAndSave);
                    }
                }
            }
        }

        public bool CanExtend(object extendee)
        {
            // Uses "is", so subclasses of these control types are also extended.
            if (extendee is TextBox || extendee is CheckBox || extendee is RadioButton
                || extendee is ComboBox || extendee is ListBox || extendee is ListView || extendee is TreeView)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Occurs whenever this component has been loaded to the container
        /// </summary>
        [Category("Data Access"), Browsable(true), EditorBrowsable(EditorBrowsableState.Always),
        Description("Occurs whenever this component has been loaded to the container")]
        public event EventHandler<EventArgs> Load;

        /// <summary>
        /// Occurs whenever this component starts to get data from the server
        /// </summary>
        [Category("Data Access"), Browsable(true), EditorBrowsable(EditorBrowsableState.Always),
        Description("Occurs whenever this component starts to get data from the server")]
        public event EventHandler<EventArgs> GetServerData;

        /// <summary>
        /// Occurs whenever requested data has been returned from the server
        /// </summary>
        [Category("Data Access"), Browsable(true), EditorBrowsable(EditorBrowsableState.Always),
        Description("Occurs whenever requested data has been returned from the server")]
        public event EventHandler<EventArgs> GetServerDataCompleted;

        /// <summary>
        /// Occurs whenever the set data operation has been completed by the server
        /// </summary>
        [Category("Data Access"), Browsable(true), EditorBrowsable(EditorBrowsableState.Always),
        Description("Occurs whenever the set data operation has been completed by the server")]
        public event EventHandler<EventArgs> SetServerDataCompleted;

        #region Event handler delegates
        /// <summary>
        /// Runs on the form's Load event; reading ParentForm here can still resolve the form from
        /// the container before the null check.
        /// </summary>
        private void OnParentFormLoaded(object sender, EventArgs e)
        {
            if (ParentForm == null)
                throw new ArgumentNullException("sender", "You must assign the parent form to the ParentForm property of the TADataLink component in Visual Studio Form Designer.");

            if (Load != null)
                Load(this, EventArgs.Empty);
        }

        private void OnValidateAndSave(object sender, CancelEventArgs e)
        {
        }
        #endregion //Event handler delegates end

        private bool isObjectsEqual(object obj1, object obj2)
        {
            Type objType = obj1.GetType();
            if (obj2.GetType() != objType)
                return false;

            if (objType == typeof(int[]))
            {
                if ((obj1 as int[]).Length != (obj2 as int[]).Length)
                    return false;

                int[] obj1Array = obj1 as int[];
                int[] obj2Array = obj2 as int[];
                for (int i = 0; i < obj1Array.Length; i++)
                    if (obj1Array[i] != obj2Array[i])
                        return false;

                return true;
            }
            else if (objType == typeof(int))
                return (int)obj1 == (int)obj2;
            else if (objType == typeof(double))
                return (double)obj1 == (double)obj2;
            else if (objType == typeof(bool))
                return (bool)obj1 == (bool)obj2;
            else if (objType == typeof(string))
                return (string)obj1 == (string)obj2;
            else 
                throw new NotImplementedException(objType.FullName + " type has not been implement in isObjectsEqual method");
        }

        private object getValueFromTheControl(Type convertToType, Control ctrl)
        {
            if (convertToType == typeof(string))
                return ctrl.Text;
            else if (convertToType == typeof(double))
                return Convert.ToDouble(ctrl.Text);
            else if (convertToType == typeof(int))
            {
                if (ctrl is ComboBox)
                    return (ctrl as ComboBox).SelectedIndex;
                else
                    return Convert.ToInt32(ctrl.Text);
            }
            else if (convertToType == typeof(bool))
                return Convert.ToBoolean((ctrl as CheckBox).Checked);
            else if (convertToType == typeof(int[]))
            {
                if (ctrl is ComboBox)
                    return new int[]{(ctrl as ComboBox).SelectedIndex};
                else
                    throw new NotSupportedException("The type " + convertToType.Name + " is not support.");
            }
            else
                throw new NotSupportedException("The type " + convertToType.Name + " is not support.");
        }

        /// <summary>To send data to server via the assigned method.</summary>
        /// <param name="ctrl">The control which value will be sent to the instrument (server).</param>
        /// <param name="noSetEvents">If noSetEvents is true, then it will not fire GetServerData and SetServerDataCompleted events</param>
        /// <exception cref="NullReferenceException">Occurred when user is not accessed by the server (RpcProxy is null) or no method is linked to the ctrl.</exception>
        /// <exception cref="ArgumentException">Occurred when the ctrl is not found in the control info dictionary.</exception>
        /// <example><code>
        ///        private void OnSetData(object sender, CancelEventArgs e)
        ///        {
        ///            if (e.Cancel)
        ///                return;
        ///
        ///            try
        ///            {
        ///                tADataLink.SetDataToServer((Control)sender, true);
        ///            }
        ///            catch (Exception exc)
        ///            {
        ///                string msg = "This operation has failed.\r" + exc.Message;
        ///                e.Cancel = TALogger.ShowError(msg, exc);
        ///            }
        /// </code></example>
        public void SetDataToServer(Control ctrl, bool noSetEvents)
        {
            // Unlike the read methods, this one does not look the proxy up by URL, so a read or a
            // proxy update must have set rpcProxy first.
            if (rpcProxy == null)
                throw new NullReferenceException("SetDataToServer(Control ctrl) has failed. The client has not been connected to the server.");

            if (ctrl != null && !controlInfoDic.ContainsKey(ctrl))
                throw new ArgumentException("SetDataToServer(Control ctrl) has failed. The specified control cannot be found in the control info dictionary", "ctrl");

            // With noSetEvents true neither GetServerData nor SetServerDataCompleted is raised,
            // which suits calls made from a control's Validating handler, as in the example above.
            if (!noSetEvents)
            {
                if (GetServerData != null)
                    GetServerData(this, EventArgs.Empty);
            }

            MethodInfo methodInfo = controlInfoDic[ctrl].LinkedMethodInfo;
            if (methodInfo == null)
                throw new NullReferenceException("SetDataToServer(Control ctrl) has failed. There is no RPC method linked to the control.");
            // The set command also returns the server's current value, which CallRpcMethod writes
            // back into the control.
            CallRpcMethod(methodInfo, TACommandType.TASET_VALUE, ctrl);

            // Raised only when CallRpcMethod returns normally; an exception from the call skips
            // it.
            if (!noSetEvents)
            {
                if (SetServerDataCompleted != null)
                    SetServerDataCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>To get data from server via the assigned method.</summary>
        /// <param name="url">RPC URL</param>
        /// <param name="ctrl">The control which data will be received from the instrument (server).</param>
        public void GetDataFromServer(Uri url, Control ctrl)
        {
            // The URL is used only while no proxy is held; once rpcProxy is set, later calls
            // ignore their URL until a proxy update replaces it.
            if (rpcProxy == null)
            {
                rpcProxy = TAXmlRpcProxyBase.ConnInfo[url].Proxy;
                if (rpcProxy == null)
                    throw new NullReferenceException("GetDataToServer() has failed. The client has not been connected to the server.");
            }

            if (ctrl != null && !controlInfoDic.ContainsKey(ctrl))
                throw new ArgumentException("The specified control cannot be found in the control info dictionary", "ctrl");


            // The all-controls overload raises GetServerData and GetServerDataCompleted itself, so
            // they fire only once per call.
            if (ctrl == null)
            {
                GetDataFromServer(url);
            }
            else
            {
                if (GetServerData != null)
                    GetServerData(this, EventArgs.Empty);

                MethodInfo mi = controlInfoDic[ctrl].LinkedMethodInfo;
                // When no method is linked, nothing is fetched, but GetServerDataCompleted still
                // fires so listeners leave their wait state.
                if (mi != null)
                {
                    CallRpcMethod(mi, TACommandType.TAGET_VALUE, ctrl);
                }
                if (GetServerDataCompleted != null)
                    GetServerDataCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>To get data from all linked instrument variables</summary>
        /// <param name="url">RPC URL</param>
        public void GetDataFromServer(Uri url)
        {
            // Same lazy proxy resolution as the single-control overload, keyed by the given URL.
            if (rpcProxy == null)
            {
                rpcProxy = TAXmlRpcProxyBase.ConnInfo[url].Proxy;
                if (rpcProxy == null)
                    throw new NullReferenceException("GetDataToServer() has failed. The client has not been connected to the server.");
            }

            //fire GetServerData event to enter the wait state
            if (GetServerData != null)
                GetServerData(this, EventArgs.Empty);

            MethodInfo methodInfo;
            // Iterates methodLookup, which still holds unlinked controls with "(none)", so entries
            // without TAControlInfo or without a MethodInfo are skipped.
            foreach (Control ctrlKey in methodLookup.Keys)
            {
                if (!controlInfoDic.ContainsKey(ctrlKey))
                    continue;

                methodInfo = controlInfoDic[ctrlKey].LinkedMethodInfo;
                if (methodInfo == null)
                    continue;

                // An exception from any call ends the loop, so later controls are not read and
                // GetServerDataCompleted is not raised.
                CallRpcMethod(methodInfo, TACommandType.TAGET_VALUE, ctrlKey);
            }
            
            if (GetServerDataCompleted != null)
                GetServerDataCompleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Expects the method's second parameter to be the result type, with a constructor taking a
        /// double and a string; the command type picks between get and set on the server side.
        /// </summary>
        private void CallRpcMethod(MethodInfo mi, TACommandType command, Control ctrlKey)
        {
            ParameterInfo[] piArray = mi.GetParameters();

            // A stored result object lets each call send the control's last known value back to
            // the server.
            object methodResult = controlInfoDic[ctrlKey].RpcMethodResult;
            // Without a stored result, a fresh instance is built from (0d, "") for this call only;
            // it is not saved, so the copy-back below is skipped.
            if (methodResult == null)
                methodResult = Activator.CreateInstance(piArray[1].ParameterType, 0d, "");

            object temp = rpcProxy.CallRemoteMethod(mi, command, methodResult);

            object dataSet = null;

            // Dispatches on the short type name, so the namespace of the returned type does not
            // matter; any other name throws before the control is touched.
            switch (temp.GetType().Name)
            {
                case "TADoubleSet":
                    // The ValidateServerData flag and the tooltip provider are handed to the
                    // wrapper, so server-side validation is decided per control.
                    dataSet = new GenericTADataSet<double>(ctrlKey, temp, controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider);
                    break;
                case "TABoolSet":
                    dataSet = new GenericTADataSet<bool>(ctrlKey, temp, controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider);
                    break;
                case "TAIntSet":
                    dataSet = new GenericTADataSet<int>(ctrlKey, temp, controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider);
                    break;
                case "TAStringSet":
                    dataSet = new GenericTADataSet<string>(ctrlKey, temp, controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider);
                    break;
                default:
                    throw new NotSupportedException("The type of returned object from a method call is not recognized");
            }

            // Copies the public field "value" from the wrapper into the stored result so the next
            // call carries the latest server value; both types must expose a public field named
            // "value".
            Object dicResult = controlInfoDic[ctrlKey].RpcMethodResult;
            if (dicResult != null)
            {
                FieldInfo dicFi = dicResult.GetType().GetField("value");
                FieldInfo fi = dataSet.GetType().GetField("value");
                dicFi.SetValue(dicResult, fi.GetValue(dataSet));
            }

            // Writing to the control happens last, after the stored result has been updated.
            if (dataSet != null)
                updateControl(dataSet, ctrlKey);
        }
        /// <summary>
        /// Update control according by the value of dataSet and its associated control.
        /// </summary>
        /// <param name="dataSet">The data set that is holding variable value</param>
        /// <param name="theControl">The control that need to be updated</param>
        private void updateControl(Object dataSet, Control theControl)
        {
            // ValueText property
            PropertyInfo pi = dataSet.GetType().GetProperty("ValueText"); 
            // Each display property is looked up by name and skipped when the data set type lacks
            // it.
            if (pi != null)
                theControl.Text = (string)pi.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture);

            // ToolTip
            if (tooltipProvider != null && dataSet != null)
            {
                // The tooltip text comes from the data set, so each read replaces the previous tip
                // for the control.
                pi = dataSet.GetType().GetProperty("TooltipText");
                if (pi != null)
                    tooltipProvider.SetToolTip(theControl, (string)pi.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture));
            }

            // ErrorPrompt
            if (theControl.CausesValidation && errProvider != null && displayErrorIcon)
            {
                pi = dataSet.GetType().GetProperty("ErrorPrompt");
                if (pi != null)
                    errProvider.SetError(theControl, (string)pi.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// Returns the first component whose type equals the given type exactly, or null when none
        /// matches.
        /// </summary>
        private IComponent GetComponentProvider(System.Type type)
        {
            foreach (IComponent comp in formContainer.Components)
            {
                if (comp.GetType() == type)
                    return comp;
            }
            return null;
        }

        #region Event handlers
        /// <summary>
        /// The sender must be a TAXmlRpcProxyBase, or the cast throws InvalidCastException; because
        /// the event is static, every subscribed instance switches to this proxy.
        /// </summary>
        private void OnProxyUpdated(Object sender, EventArgs e)
        {
            rpcProxy = (TAXmlRpcProxyBase)sender;
        }

        private void updateDataSet(Control ctrlKey, object dataSet)
        {
            string strName = ctrlKey.Name;
            string strType = dataSet.GetType().Name;
            string moreStrType = dataSet.GetType().FullName;

            if(strType == "TADoubleSet")                
                (dataSet as TADoubleSet).UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
            else if (strType == "TABoolSet")
                (dataSet as TABoolSet).UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
            else if (strType == "TAIntSet")
                (dataSet as TAIntSet).UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
            else if (strType == "TAStringSet")
                (dataSet as TAStringSet).UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
            else if (strType.IndexOf("TAList`1") >= 0)
                (dataSet as TAListBase<object>).UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
            else if (moreStrType.IndexOf("TAListSet`1[[System.String") >= 0)
                (dataSet as TAListBase<string>).UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
            else
                throw new NotSupportedException("The type of returned object from a method call is not recognized");
        }

        private void displayControlData(Control ctrl, object dataObject, InstStartupInfo startup )
        {
            //The control could also be RadioButton, PictureBox
            if (ctrl is TextBox)
                FillTextBox(ctrl as TextBox, dataObject, startup);
            else if (ctrl is ComboBox)
                FillComboBox(ctrl as ComboBox, dataObject, startup, false);
            else if (ctrl is CheckBox)
                ((CheckBox)ctrl).Checked = (dataObject as TABoolSet).value;
            else throw new NotImplementedException("The control " + ctrl.Name + " has not been implemented.");
        }
        #endregion //Event handlers end

 
        /// <summary>
        /// Fill up a text box using date pass from
        /// </summary>
        /// <param name="theControl"></param>
        /// <param name="dataSet"></param>
        /// <param name="startup"></param>
        public void FillTextBox(TextBox theControl, object dataSet, InstStartupInfo startup)
        {
            //the control's text = dataSet.ValueText value
            PropertyInfo pi = dataSet.GetType().GetProperty("ValueText");
            // Same ValueText, tooltip and error handling as updateControl, plus unit labels and
            // clearing the Modified flag.
            if (pi != null)
                theControl.Text = (string)pi.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture);

            // set a unit label if exist
            pi = dataSet.GetType().GetProperty("units");
            if (pi != null)
            {
                string unit = (string)pi.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture);
                // An empty or missing unit leaves any existing label text unchanged.
                if (!string.IsNullOrEmpty(unit))
                {
                    // The unit label is found by naming convention among the text box's direct
                    // siblings only: a text box named "txtRate" updates a label named
                    // "lbltxtRate", and the first match wins.
                    Control[] lbl = theControl.Parent.Controls.Find("lbl" + theControl.Name, false);
                    if (lbl.Length > 0)
                    {
                        lbl[0].Text = unit;
                    }
                }
            }

            // Clean the modified flag in the returned data object
            pi = dataSet.GetType().GetProperty("Modified");
            // Resets the data set's Modified flag once its value is shown, so the displayed value
            // counts as unchanged.
            if (pi != null)
                pi.SetValue(dataSet, false, null);

            // set tool tip text if tool tip provider exist
            //Uses provider.SetToolTip(control, "") to remove a control from the provider if it exist
            if (tooltipProvider != null && dataSet != null)
            {
                pi = dataSet.GetType().GetProperty("TooltipText");
                if (pi != null)
                    tooltipProvider.SetToolTip(theControl, (string)pi.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture));
            }

            // set error text if error provider exist
            if (theControl.CausesValidation && errProvider != null && displayErrorIcon)
            {
                pi = dataSet.GetType().GetProperty("ErrorPrompt");
                if (pi != null)
                    errProvider.SetError(theControl, (string)pi.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// Fill up a combo box using date pass from
        /// </summary>
        /// <param name="theControl"></param>
        /// <param name="dataSet"></param>
        public void FillComboBox(ComboBox theControl, object dataSet, InstStartupInfo startup, bool clearExisting )
        {
            // The control name selects the pan numbering scheme used for TAIntSet data below.
            string theName = theControl.Name;                   
            if (dataSet is TAList<string>)
            {
                TAList<string> ControlInfo = dataSet as TAList<string>;
                // Items are rebuilt only when asked to or when the list is empty, so later reads
                // keep the existing items and update only the selection.
                if (clearExisting || theControl.Items.Count == 0)
                {
                    theControl.Items.Clear();
                    for (int i = 0; i < ControlInfo.items.Length; i++)
                        theControl.Items.Add(TAXmlRpcProxyBase.GetInstString(ControlInfo.items[i], startup));
                }
                // The selection is applied only when exactly one index is selected; with zero or
                // several selections the current selection is kept.
                if(ControlInfo.selections.Length == 1)
                    theControl.SelectedIndex = ControlInfo.selections[0];
            }
            else if (dataSet is TAList<int>)
            {
                TAList<int> ControlInfo = dataSet as TAList<int>;
                if (clearExisting || theControl.Items.Count == 0)
                {
                    theControl.Items.Clear();
                    for (int i = 0; i < ControlInfo.items.Length; i++)
                        theControl.Items.Add(ControlInfo.items[i]);
                }
                if (ControlInfo.selections.Length == 1)
                    theControl.SelectedIndex = ControlInfo.selections[0];
            }
            else if (dataSet is TAListSet<string>)
            {
                TAListSet<string> ControlInfo = dataSet as TAListSet<string>;
                if (clearExisting || theControl.Items.Count == 0)
                {
                    theControl.Items.Clear();
                    for (int i = 0; i < ControlInfo.items.Length; i++)
                        theControl.Items.Add(TAXmlRpcProxyBase.GetInstString(ControlInfo.items[i], startup));
                }
                if (ControlInfo.selections.Length == 1)
                    theControl.SelectedIndex = ControlInfo.selections[0];
            }
            else if (dataSet is TAIntSet)
            {
                TAIntSet ControlInfo = dataSet as TAIntSet;
                if (clearExisting || theControl.Items.Count == 0)
                {
                    theControl.Items.Clear();
                    string s;

                    //To have a NO ID value in the list for RefPanNo
                    int i = 0;
                    // Builds entries 0 to max-1, and pan-number lists get one extra entry at index
                    // max; for example max 3 on a control named with "RefPanNo" gives "", "R1",
                    // "R2", "R3", "SamplePanNo" gives "", "1", "2", "3", and any other name gives
                    // "0", "1", "2".
                    for (i = 0; i < ControlInfo.max; i++)
                    {
                        s = i.ToString();
                        if (theName.IndexOf("RefPanNo") >= 0)
                            s = i == 0 ? "" : string.Format("R{0}", i);
                        else if (theName.IndexOf("SamplePanNo") >= 0)
                            s = i == 0 ? "" : string.Format("{0}", i);
                        theControl.Items.Add(s);
                    }
                    
                    // The loop leaves i equal to max, so this adds the last pan number, which the
                    // loop itself never reaches.
                    if(theName.IndexOf("RefPanNo") >= 0)
                            theControl.Items.Add(string.Format("R{0}", i));
                    else if (theName.IndexOf("SamplePanNo") >= 0)
                        theControl.Items.Add(string.Format("{0}", i));

                }
                // The integer value is used as the item index, so it must fall inside the item
                // range or the ComboBox throws ArgumentOutOfRangeException.
                theControl.SelectedIndex = ControlInfo.value;
            }
            else
                throw new NotImplementedException("The data type " + dataSet.GetType().Name + " has not been implemented.");

            // Same Modified reset as in FillTextBox, applied for every supported list type.
            PropertyInfo pi = dataSet.GetType().GetProperty("Modified");
            if (pi != null)
                pi.SetValue(dataSet, false, null);
        }

        /// <summary>
        /// Event subscribers, the static FireProxyUpdated subscription and the providers created
        /// by this component are released here.
        /// </summary>
        void IDisposable.Dispose()
        {
            // Unregister Events
            TAXmlRpcProxyBase.FireProxyUpdated -= new EventHandler<EventArgs>(OnProxyUpdated);
            // Runs only for calls made through IDisposable or IComponent, such as the container's
            // disposal; calling Dispose on a TARpcDataLink reference binds to Component.Dispose
            // and skips these steps. Clearing the events drops every subscriber reference held by
            // this component.
            GetServerData = null;
            GetServerDataCompleted = null;
            SetServerDataCompleted = null;
            Load = null;
            // Providers that belong to a container are left for that container to dispose; only
            // those created in the constructor without a container are disposed here.
            if (tooltipProvider != null && tooltipProvider.Container == null)
                tooltipProvider.Dispose();
            if (errProvider != null && errProvider.Container == null)
                errProvider.Dispose();
            // Component.Dispose calls the Dispose(bool) override, which disposes the designer's
            // components container.
            base.Dispose();
        }
    }
}
