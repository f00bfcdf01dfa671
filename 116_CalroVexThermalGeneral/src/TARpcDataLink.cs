namespace CalroVex.ThermalGeneral
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Generic;    //For Dictionary<Control, Methodinfo(method)>
    using System.Globalization;
    using System.Reflection;            //For methodInfo
    using CalroVex.XmlRpc;
    using CalroVex.Utils;
    using CalroVex.XmlRpc.BaseInterface;
    using CalroVex.ThermalResources.Properties;

    #region TARpcDataLink Class

	/// <summary>
	/// Provide "data binder" between visual components and XML-RPC methods remote object
	/// </summary>
	[ProvideProperty("RpcMethodName", typeof(Control))]//Change the Method name when type "method"
	[ProvideProperty("RpcFieldName", typeof(Control))]//Change the Method name when type "field"
    //For setting the check flags to indicate if the control attached with server and 
    // client data validation
	[ProvideProperty("ValidateServerData", typeof(Control))]
	[ProvideProperty("ValidateClientData", typeof(Control))]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class TARpcDataLink : Component, IExtenderProvider, IDisposable
    {
        #region Private Member Variables
        private TAXmlRpcProxyBase rpcProxy;              // Holds  class member variables
        private ToolTip tooltipProvider;                 // ToolTip for controls in this page
        private ErrorProvider errProvider = new ErrorProvider();
        private readonly Hashtable methodLookup;         // Maps controls to RPC method (only for extender support).
        private readonly Hashtable fieldLookup;          // Maps controls to RPC field  (only for extender support).
        private object rpcLinkedObject;                  // The interface Object associated with rpc call.
        private bool includeUnitInTextBox;               // indicate whether to display value with unit
        private string instType = "";   // Hold current instrument interface type
        private string instObjNamespace = "";   //Used for filter out unwanted fieldname and method names

        /// <summary>
        /// Index the interface field name to its field info
        /// </summary>
        public Dictionary<string, FieldInfo> DicFieldNameInfo = new Dictionary<string, FieldInfo>();
        internal string clientInterface;                  // Client (local) interface name
        private readonly Dictionary<Control, TAControlInfo> controlInfoDic;//Index all the GUI controls assocated with Rpc methods for speed
        private readonly IContainer formContainer;
        private bool displayErrorIcon = true;
        internal static string mainAssembly = null;
        private Form parentForm = null;
        private IContainer components;

        #endregion

        public iiAccessor accessor { get; set; } = null;

        #region Explicitly-Physical Properties

        /// <summary>
        /// Instrument type for filtering the rpc methods
        /// </summary>
        [Category("TA Control Properties")]
        [Browsable(true)]
        [EditorBrowsable]
        [Description("Specify the type of the instrument connecting to")]
        public string InstType
        {
            get => instType;
            set => instType = value;
        }

        /// <summary>
        /// Interface for filter out unwanted field and method names
        /// </summary>
        [Category("TA Control Properties")]
        [Browsable(true)]
        [EditorBrowsable]
        [Description("Filter out unwanted method and ")]
        public string InstObjNamespace
        {
            get => instObjNamespace;
            set => instObjNamespace = value;
        }
        /// <summary>
        /// Indicate the text value in textbox control must includes the measure unit
        /// </summary>
        [Category("TA Control Properties")]
        [Browsable(true)]
        [EditorBrowsable]
        [Description("Include the unit in the TextBox control")]
        public bool IncludeUnitInTextBox
        {
            get => includeUnitInTextBox;
            set => includeUnitInTextBox = value;
        }

        /// <summary>
        /// Provide error provider object for displaying and managing
        /// messages through TARpcDataLink object
        /// </summary>
        [Category("TA Control Properties")]
        [Browsable(true)]
        [EditorBrowsable]
        [Description("ErrorProvider object to display error message and icon")]
		public ErrorProvider ErrProvider
		{
            get => errProvider;
            set => errProvider = value;
        }

        /// <summary>
        /// Use as container for interface when I/O calls are not available for the controls
        /// </summary>
        [Category("TA Control Properties")]
        [Browsable(true)]
        [EditorBrowsable]
        [Description("")]
		public object Tag { get; set; }

		/// <summary>
		/// Use for debugging remote communications problems. Normally doesn't 
		/// need to set -- showQueryDialog property for setting 
		/// </summary>
		[Category("TA Control Properties")]
		[Browsable( true )]
        [EditorBrowsable]
		[Description("Interface used to fill up methodLookup at design time.")]
		public string ClientInterface
		{
            get => clientInterface;
            set => clientInterface = value;
        }

		/// <summary>
		/// Display error icon to indicate invalid data input
		/// </summary>
		[Category("TA Control Properties")]
		[Browsable( true )]
        [EditorBrowsable]
		[Description("Display error icon to indicating invalidate has been detected in the control.")]
		[DefaultValue( true )]
		public bool DisplayErrorIcon
		{
			get => displayErrorIcon;
            set => displayErrorIcon = value;
        }

		/// <summary>
		/// Automatically get server set data
		/// </summary>
		[Category("TA Control Properties")]
		[Browsable( true )]
        [EditorBrowsable]
		[Description("Automatically get server data for the form.")]
		[DefaultValue( false )]
		public bool AutoGetData { get; set; }

		/// <summary>
		/// Automatically send client set data
		/// </summary>
		[Category("TA Control Properties")]
		[Browsable( true )]
        [EditorBrowsable]
		[Description("Automatically verify and sned varified data to the server.")]
		[DefaultValue( false )]
		public bool AutoApplyData { get; set; }

        /// <summary>
        /// Indicate if showing login dialog first
        /// </summary>
        [Category("TA Control Properties")]
        [Browsable(true)]
        [EditorBrowsable]
        [Description("Show user login dialog when set to true.")]
        [DefaultValue( false )]
        public bool UserLoginFirst { get; set; }

        public Dictionary<Control, TAControlInfo> ControlInfoDic => controlInfoDic;

        /// <summary>
        /// Provide information about how many controls are linked to rpc methods
        /// </summary>
        [Category("TA Control Properties")]
        [Browsable( true)]
        [EditorBrowsable]
        [Description("Number of controls that have linked to XML-RPC methodLookup.")]
        public int LinkedControlCount => controlInfoDic.Count;

        #endregion Explicitly-Physical Properties 

        #region Control Extended Properties

        /// <summary>
        /// Get the ValidateClientData flag for a particular control
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        [Category("TA Control Properties")]
        [DefaultValue(true)]
        [Browsable( true )]
        [EditorBrowsable]
        [Description("Validate the control associated data before send to the server")]
        public bool GetValidateClientData(Control control)
        {
            if (controlInfoDic != null && controlInfoDic.ContainsKey(control))
                return controlInfoDic[control].ValidateClientData;
            else
                return true;//Validate by default
        }

        /// <summary>
        /// Check whether the control input data has to be validated
        /// </summary>
        /// <param name="control">The control to be retrived the ValidateClientData flag</param>
        /// <param name="value">Set the flag for validating the data </param>
        [Category("TA Control Properties")]
        [DefaultValue(true)]
        [Browsable( true )]
        [EditorBrowsable]
        [Description("Validate the control associated data before send to the server")]
        public void SetValidateClientData(Control control, bool value)
        {
            if (!controlInfoDic.ContainsKey(control)) return;

            controlInfoDic[control].ValidateClientData = value;
        }

        /// <summary>
        /// Check whether the control input data has to be validated
        /// </summary>
        /// <param name="control">The control to be retrieved the ValidateServerData flag</param>
        /// <returns>Whether the control data specified is validated for server input</returns>
        [Category("TA Control Properties")]
        [DefaultValue(false)]
        [Browsable( true )]
        [EditorBrowsable]
        [Description("Validate the control associate data returned by the server")]
        public bool GetValidateServerData(Control control)
        {
            if (controlInfoDic != null && controlInfoDic.ContainsKey(control))
                return controlInfoDic[control].ValidateServerData;
            else
                return false;//Validate by default
        }

        /// <summary>
        /// Check whether the control input data has to be validated
        /// </summary>
        /// <param name="control">The control to be retrieved the ValidateServerData flag</param>
        /// <param name="value">Set the ValidateServerData flag to the control</param>
        [Category("TA Control Properties")]
        [DefaultValue(false)]
        [Browsable( true )]
        [EditorBrowsable]
        [Description("Validate the control associate data returned by the server")]
        public void SetValidateServerData(Control control, bool value)
        {
            if (!controlInfoDic.ContainsKey(control)) return;

            controlInfoDic[control].ValidateServerData = value;
        }

        /// <summary>
        /// Get the name of method associated with a control
        /// </summary>
        [Category("TA Control Properties")]
        [DefaultValue("(none)")]
        [Browsable( true )]
        [EditorBrowsable]
		[Description("Assign the selected control to a RPC method")]
		[TypeConverter(typeof(MethodNameConverter))]
		public string GetRpcMethodName(Control control)
		{
			if (methodLookup.ContainsKey(control))
				return((string)methodLookup[control]);
			else
				return("(none)");
		}

		/// <summary>
		/// Set, or removes if value is null/empty, the TARpcDataLink method 
		/// used for data retrieval in the specified control. 
		/// </summary>
		[Category("TA Control Properties")]
		[DefaultValue("(none)")]
		[Browsable( true )]
        [EditorBrowsable]
		[Description("Assign the selected control to a RPC method")]
		[TypeConverter(typeof(MethodNameConverter))]

		public void SetRpcMethodName(Control control, string value)
        {
            CheckArgument.EnsureNotNull(control);
            if (value == null)
            {
                value = "(none)";
            }
            if ((value.Length == 0) || value.Equals("(none)"))
            {
                // Clearing the link also removes the control's TAControlInfo. Any validation flags
                // set on it are lost, and the field link it may share is dropped as well.
                methodLookup[control] = "(none)";
                controlInfoDic.Remove(control);
            }
            else if (!value.Equals("(none)"))
            {
                methodLookup[control] = value;    //Save the control pair to the hashtable

                if (!controlInfoDic.ContainsKey(control))
                    controlInfoDic.Add(control, new TAControlInfo());

                controlInfoDic[control].LinkedMethodInfo = (MethodInfo)TAXmlRpcProxyBase.InterfaceMethodInfoDic[value.Replace('.', '_')];


            }
        }

        /// <summary>
        /// Get the name of the field associated with a control
        /// </summary>
        [Category("TA Control Properties")]
        [DefaultValue("(none)")]
        [Browsable( true )]
        [EditorBrowsable]
		[Description("Assign the selected control to an instrument variable")]
		[TypeConverter(typeof(FieldNameConverter))]
		public string GetRpcFieldName(Control control)
		{
			if (fieldLookup.ContainsKey(control))
				return((string)fieldLookup[control]);
			else
				return("(none)");
		}

		/// <summary>
		/// Set, or removes if value is null/empty, the TARpcDataLink field or 
		/// property used for data retrieval in the specified control.  
        /// Note that: RPC field name separated by a space dash underscore, the 
        /// [type name] added after the field name shall be removed before filling
        /// in the lookup table
		/// </summary>
		[Category("TA Control Properties")]
		[DefaultValue("(none)")]
		[Browsable( true )]
        [EditorBrowsable]
		[Description("Assign the selected control to an instrument variable")]
		[TypeConverter(typeof(FieldNameConverter))]
		public void SetRpcFieldName(Control control, string value)
        {
            CheckArgument.EnsureNotNull(control);
            if (value == null)
            {
                value = "(none)";
            }
            if ((value.Length == 0) || value.Equals("(none)"))
            {
                // This removes the same controlInfoDic entry as clearing the method link, so
                // clearing either name unlinks the control completely.
                fieldLookup[control] = "(none)";
                controlInfoDic.Remove(control);
            }
            else if (!value.Equals("(none)"))
            {
                fieldLookup[control] = value;

                if (!controlInfoDic.ContainsKey(control))
                    controlInfoDic.Add(control, new TAControlInfo());

                //Retrive the interface field name and field info from its storage (original or filtered)
                string memberName = value.Substring(0, value.IndexOf('[', 0)).TrimEnd(new char[] { });
                // The running instrument's accessor is preferred and the design accessor is the
                // fallback. With neither, the "NGDSC" field table is used so that design time
                // still resolves the field.
                iiAccessor acc = iiAccessor.GetInstAccessor() ?? iiAccessor.GetDesignAccessor();
                var dictionary = TAXmlRpcProxyBase.GetInterfaceFieldInfoDic(acc == null ? "NGDSC" : acc.Startup.InstType, acc != null && acc.IsDataFileAccessor());

                // If the member is not in the table, the control stays linked with a null
                // LinkedFieldInfo. The accessor loaders later skip such a control, and
                // GetDataFromAccessor throws for it.
                if ((dictionary != null) && (dictionary.ContainsKey(memberName)))
                {
                    if ((controlInfoDic != null) && (controlInfoDic.ContainsKey(control)))
                        controlInfoDic[control].LinkedFieldInfo = dictionary[memberName];
                }
            }
        }

        #endregion Control Extended Properties 

        #region Static Properties

        /// <summary>
        /// Set main appliation assembly name for Rpc proxy
        /// </summary>
        [Category("TA Control Properties")]
        [Browsable( true )]
        [EditorBrowsable]
		[Description("The main application's assembly name")]
		public string MainAssembly
		{
			get { return(mainAssembly); }
			set { 
                // Only the text before the first dot is kept, so "Main.Thermal.exe" is stored as
                // "Main". A name that starts with a dot or has no dot is kept whole. A null value
                // throws. The field is static, so every instance shares it.
                int index = value.IndexOf(".", StringComparison.Ordinal);
                mainAssembly = (index > 0) ? value.Substring(0, index) : value;
            }
		}
		#endregion

		/// <summary>
		/// This component needs to know the ParentForm so that it can provide 
		/// default value for RPC Url and ensure that Load and Validating events
		/// are hooked up to components on the form.
		/// </summary>
		[Category("TA Control Properties")]
        [Description("Containing all components defined in the Windows form")]
		public Form ParentForm
		{
			get
			{
				// The form is found lazily, as the first component of the container. It is cached
				// only when that component is a Form.
				if (parentForm == null)
					if( base.Container != null && base.Container.Components.Count > 0 && base.Container.Components[0] is Form )
						parentForm = (Form)base.Container.Components[0];
				 
				return(parentForm);
			}
			set
			{
				// Event wiring is swapped only when the form really changes. This keeps the Load
				// and Validating handlers from being attached twice.
				if (parentForm != value)
				{
					if(parentForm != null)
					{
						// The handlers are detached from the old form first, so it no longer
						// triggers loads or validation on this component.
						parentForm.Load -= OnParentFormLoaded;
						DisconnectEvents();
					}

					parentForm = value;
					
					if (value != null)
					{
						parentForm.Load += OnParentFormLoaded;
						InitializeEvents();
					}
				}
			}
        }

        /// <summary>
        /// Attach client-side validation data event
        /// </summary>
        void InitializeEvents()
        {
            foreach (Control theControl in controlInfoDic.Keys)
            {
                // Only controls that validate client data get the handler. DisconnectEvents uses
                // the same test, so changing the flag between the two calls leaves a handler
                // attached or removes one that was never added.
                if(controlInfoDic[theControl].ValidateClientData)
                    theControl.Validating += OnValidateAndSave;
            }

        }

        /// <summary>
        /// Detach client-side validation data event
        /// </summary>
        void DisconnectEvents()
        {
            foreach (Control theControl in controlInfoDic.Keys)
            {
                if(controlInfoDic[theControl].ValidateClientData)
                    theControl.Validating -= OnValidateAndSave;
            }
        }

		#region Implementation of extenderProvider interface
		/// <summary>
		/// Determines which objects can be extended by this object
		/// </summary>
		public bool CanExtend(object extendee)
		{
			// These are the control types that show the extender properties in the designer.
			// displayControlData handles only TextBox, ComboBox, CheckBox and RadioButton, and
			// throws for the rest.
			if (extendee is TextBox || extendee is CheckBox || extendee is RadioButton || extendee is ComboBox || extendee is ListBox || extendee is ListView || extendee is TreeView )
				return (true);
			else
				return(false);
		}
		#endregion

		#region Events
        /// <summary>
		/// Event fires when this component needs to load data from the 
		/// securityserver. This event will fire sometime after the ParentForm's 
		/// load event.
		/// </summary>
		[Category("Data Access")]
        [Browsable( true )]
        [EditorBrowsable]
        [Description("Occurs whenever this component has been loaded to the container")]
        public event EventHandler<EventArgs> Load;

		/// <summary>
		/// Event fires when this component needs to get data from the server
		/// </summary>
		[Category("Data Access")]
        [Browsable( true )]
        [EditorBrowsable]
        [Description("Occurs whenever this component starts to get data from the server")]
        public event EventHandler<EventArgs> GetServerData;

		/// <summary>
		/// Event fires when this component has received response from a get 
		/// request
		/// </summary>
		[Category("Data Access")]
        [Browsable( true )]
        [EditorBrowsable]
        [Description("Occurs whenever requested data has been returned from the server")]
        public event EventHandler<EventArgs> GetServerDataCompleted;

		/// <summary>
		/// Event fires when this component needs to get data from the server
		/// </summary>
		[Category("Data Access")]
        [Browsable( true )]
        [EditorBrowsable]
        [Description("Occurs whenever this component starts to set data to the server")]
        public event EventHandler<EventArgs> SetServerData;

		/// <summary>
		/// Event fires when this component has received response from the 
		/// set data request to the server
		/// </summary>
		[Category("Data Access")]
        [Browsable( true )]
        [EditorBrowsable]
        [Description("Occurs whenever the set data operation has been completed by the server")]
        public event EventHandler<EventArgs> SetServerDataCompleted;
		#endregion

		#region Form Events

        /// <summary>
        /// Load data as the form load event raised
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnParentFormLoaded(object sender, EventArgs e)
		{
            // The ParentForm getter may find the form through the container even when no setter
            // was called.
            if (ParentForm == null)
				throw new ArgumentNullException( "sender", CalroVex.ThermalResources.Properties.Resources.MustAssignParentFormInDesigner);

			// Handlers are attached again on load. Any handler wired by the ParentForm setter is
			// removed first, so each control's Validating handler runs only once.
			DisconnectEvents();
			InitializeEvents();

            Load?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Validate input data and send it to server
        /// </summary>
        /// <param name="sender">The control which has its valating event raised</param>
        /// <param name="e"> Event arguments for validating event</param>
        private void OnValidateAndSave(object sender, CancelEventArgs e)
        {
            // With AutoApplyData the value is validated and sent; otherwise it is only validated
            // and marked. The result is not used to set e.Cancel, so focus is never held back.
            if (AutoApplyData)
                ValidateAndSave((Control)sender, false);
            else
                ValidateData((Control)sender, false);
        }

		#endregion

		#region Client Data Handling
        /// <summary>
        /// Compare two objects by value, including the elements of integer arrays
        /// </summary>
        /// <param name="obj1">The first object</param>
        /// <param name="obj2">The second object</param>
        /// <returns>Whether the objects are equal</returns>
        bool isObjectsEqual(object obj1, object obj2)
        {
            // A null on either side counts as unequal, even when both are null.
            if ((obj1 == null) || (obj2 == null))
                return false;
            else
            {
                Type type1 = obj1.GetType();
                if (obj2.GetType() != type1)
                    return false;
                else if (type1 == typeof(int[]))
                {
                    //Compare each elements of array
                    int[] arr1 = obj1 as int[];
                    int[] arr2 = obj2 as int[];
                    // When the types match, both casts succeed, so this test is always true here.
                    // Arrays of equal length with equal elements compare equal, for example {1,2}
                    // and {1,2}.
                    if (arr1 != null && arr2 != null)
                    {
                        if (arr1.Length != arr2.Length)
                            return false;
                        for (int i = 0; i < arr1.Length; i++)
                        {
                            if (arr1[i] != arr2[i])
                                return false;
                        }
                    }
                    return true;
                }
                else
                    return obj1.Equals(obj2);
            }
        }

        #region Rpc Calls

        /// <summary>
        /// Validate user input data and send to the data object if it's valid
        /// </summary>
        /// <param name="ctrl">User control of linking to the interface</param>
        /// <param name="noFireEvents">Fire event or not for socket </param>
        /// <returns>Whether the data object have been sent to instrument </returns>
        public bool ValidateAndSave(Control ctrl, bool noFireEvents)
        {
            //Sync with instrument setting
            object controlDataObj = controlInfoDic[ctrl].RpcMethodResult;
            // A control with no loaded result has nothing to send, and this counts as success.
            // ValidateData instead returns false in the same case.
            if (controlDataObj == null) return true;

            try
            {
                object newDataSet;

                //If there are error raised from ValidateData function, return immediately, no message shows here
                if (!ValidateData(ctrl, noFireEvents, ref controlDataObj, out newDataSet))
                    return false;

                //If the data have been applied then don't need to sent to the instrument again.
                if ((newDataSet is TADoubleArraySet) || (bool)iiAccessor.GetObjectProperty("Modified", controlDataObj) 
                    || IsDSCReferencePanInfo(ctrl.Name))
                {
                    string proptyName = GetPropertyName(controlDataObj);

                    SetDataToInstrument(ctrl, ref controlDataObj, proptyName, newDataSet, noFireEvents);

                    // The flag is cleared after the send so the same value is not sent again when
                    // the control is validated next time.
                    if (!(controlDataObj is TADoubleArraySet))
                        iiAccessor.SetObjectProperty("Modified", controlDataObj, new object[] { false }); //..and client data is sent to instrument
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors are reported without a dialog and the method returns false, so
                // ValidateAndSaveAllControls stops at this control.
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 1073, 
                    Resources.TARpcDataLink_ValidateAndSave_ + ex.Message, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Checking if the control is one of set points required set
        /// </summary>
        /// <param name="ctrlName">Controls' name</param>
        /// <returns>The falg to indicate if the control is a member of the set</returns>
        bool IsDSCReferencePanInfo([Localizable(false)] string ctrlName)
        {
            // accessor must already be set, which GetDataFromAccessor and GetAllDataFromAccessor
            // do; otherwise this throws.
            if (accessor.Startup.InstType != "NGDSC")
                return false;

            // These exact control names belong to the reference pan group and are matched by name.
            if ((ctrlName.Equals("cmbRefPanNo")) || (ctrlName.Equals("txRefPanWeight")) || (ctrlName.Equals("cbPanType"))
                || (ctrlName.Equals("txRefSize")))
                return true;
            return false;

        }

        /// <summary>
        /// Perform data validation, display/reset error icon, and display warning message box.
        /// </summary>
        public bool ValidateData(Control ctrl, bool noFireEvents)
        {

            var methodResult = controlInfoDic[ctrl].RpcMethodResult;
            if (methodResult == null)
                return false;

            object newDataSet;
            return ValidateData(ctrl, noFireEvents, ref methodResult, out newDataSet);
        }

        /// <summary>
        /// Perform data validation, display/reset error icon, and display warning message box.
        /// </summary>
        public bool ValidateData(Control ctrl, bool noFireEvents, ref object dataSet, out object newDataSet)
        {
            newDataSet = null;

            if (!controlInfoDic.ContainsKey(ctrl)) return false;

            if (dataSet == null) return false;

            // The copy is built with a constructor that takes the data set itself. Validation then
            // changes the copy, and the stored result stays as it was unless it is sent.
            newDataSet = Activator.CreateInstance(dataSet.GetType(), dataSet);

            //Check to see if the errProvider has been set in SetDataToInstrument

            string errorPrompt = "";
            // Any old error icon is cleared first, so a later early return never shows a stale
            // message.
            errProvider.SetError(ctrl, errorPrompt);

            //Check to see the dataSet type
            string dataSetType = dataSet.GetType().FullName;
            string propertyName = GetPropertyName(dataSet);

            // Double arrays are not edited through one control value, so they always pass.
            if(dataSet is TADoubleArraySet)
                return true;

            object oldObject = iiAccessor.GetObjectProperty(propertyName, dataSet);
            // The stored value's runtime type chooses how the control text is read. Unsupported
            // types throw NotSupportedException here, outside the try block below.
            object valueFromCtrl = getValueFromTheControl(oldObject.GetType(), ctrl);
            if (valueFromCtrl == null)
            {
                if (errProvider != null)
                    errProvider.SetError(ctrl, Resources.TARpcDataLink_ValidateData_The_data_format_entered_is_incorrect_and_therefore_the_change_cannot_been_sent_to_the_instrument_);
                return false;
            }
            string compareMessage = null;
            // If the value is unchanged, Modified is cleared and nothing is validated. This keeps
            // ValidateAndSave from sending it.
            if (Helpers.IfObjectValueEqual(oldObject, valueFromCtrl, out compareMessage))
            {
                iiAccessor.SetObjectProperty("Modified", dataSet, new object[] { false });
                return true;
            }
            //Set the dataset value and validate it
            iiAccessor.SetObjectProperty("Modified", dataSet, new object[] { true });

            try
            {
                // String list sets and template list sets hold their choice in "selections"; every
                // other set holds it in "value". GetPropertyName applies the same rule.
                if (dataSetType != null && (dataSetType.IndexOf("TAListSet`1[[System.String", StringComparison.Ordinal) >= 0 ||
                    newDataSet is TATemplateListSet))
                    iiAccessor.SetObjectProperty("selections", newDataSet, new object[] { valueFromCtrl });
                else
                    iiAccessor.SetObjectProperty("value", newDataSet, new object[] { valueFromCtrl });

                // This validates the copy with the control's client flag. The error text is then
                // read back from the copy's ErrorPrompt property.
                validateDataSet(ctrl, newDataSet);

                var propInfo = newDataSet.GetType().GetProperty("ErrorPrompt");
                errorPrompt = propInfo != null ? (string)propInfo.GetValue(newDataSet, null) : "";
            }
            catch (Exception ex)
            {
                errorPrompt = Resources.TARpcDataLink_ValidateData_ + ex.Message;
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 1074, Resources.TARpcDataLink_ValidateData_ + ex.Message, ex, false);
            }
            finally 
            {
                // Focus goes back to the control whenever validation produced an error, even if an
                // exception occurred along the way.
                if (!string.IsNullOrEmpty(errorPrompt))
                    ctrl.Focus();
            }
            //Check and display validating error icons
            if (errProvider != null)
                errProvider.SetError(ctrl, !string.IsNullOrEmpty(errorPrompt) ? errorPrompt
                                                  + Resources.TARpcDataLink_ValidateData_The_data_cannot_been_sent_to_the_instrument_ : "");

            // An empty prompt means valid. An exception sets the prompt, so the method then
            // returns false.
            return string.IsNullOrEmpty(errorPrompt);
        }

        /// <summary>
        /// Get property name for specific dataSet type
        /// </summary>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        [Localizable(false)]
        static string GetPropertyName(object dataSet)
        {
            string dataSetType = dataSet.GetType().FullName;
            // The default is "value". Double array sets get an empty name, which tells
            // SetDataToInstrument to skip copying values back. Other TAList`1 types throw.
            string propertyName = "value";
            if (dataSetType != null && dataSetType.IndexOf("TAListSet`1[[System.String", StringComparison.Ordinal) >= 0)
                propertyName = "selections";
            else if (dataSet is TATemplateListSet)
                propertyName = "selections";
            else if (dataSet is TADoubleArraySet)
                propertyName = "";
            else if (dataSetType != null && dataSetType.IndexOf("TAList`1", StringComparison.Ordinal) >= 0)
                throw new NotImplementedException(dataSetType + " type has not been implement in ValidateAdnSave method");
            return propertyName;
        }

        /// <summary>
        /// Set all the data object associate with a control to server
        /// </summary>
        /// <param name="ctrl">The control which associate with the data object</param>
        public void SetDataToInstrument(Control ctrl, ref object dataSet, [Localizable(false)] string proptyName,
            object newDataSet, bool noFireEvents)
        {
            // The field name stored through SetRpcFieldName has the form "Name [Type]", and the
            // part before the first space is the path.
            string methodName = ((string)fieldLookup[ctrl]).Split(new char[] { ' ' })[0];

            // A procedure path can't be resolved until a procedure is selected, so nothing is sent
            // before that.
            if (methodName.IndexOf("Procedures", StringComparison.Ordinal) > 0 && accessor.SelectedProcedureGuid == "")
                return;

            //Temporary conversion for compatibility problems
            methodName = methodName.Replace(".CustomDataObjs.", ".");
            // Underscores become dots after ".CustomDataObjs." has been removed. The current
            // sequence and procedure GUIDs are then placed after their segment, so "X_Sequences_Y"
            // becomes "X.Sequences.<guid>.Y".
            methodName = methodName.Replace('_', '.');
            methodName = methodName.Replace(".Sequences.", ".Sequences." + accessor.SelectedSequenceGuid + ".");
            methodName = methodName.Replace(".Procedures.", ".Procedures." + accessor.SelectedProcedureGuid + ".");

            object retObj;
            // Offline instruments, data files and template lists marked as not accessing the
            // instrument take the validated copy as the result without a remote call.
            if (accessor.Startup.InstOffline || accessor.IsDataFileAccessor() ||
                (dataSet is TATemplateListSet && (dataSet as TATemplateListSet).NoAccessInstrument))
                retObj = newDataSet;
            else
                retObj = TAXmlRpcProxyBase.CallRemoteMethod(methodName, dataSet.GetType(), accessor.Startup, new object[] { TACommandType.Set, newDataSet });

            // A null reply means nothing was applied. No events are fired and the control is left
            // as it is.
            if (retObj == null)
                return;

            //If all the checks was goood then fire events for windowing device acquisiion startup
            if (!noFireEvents)
                SetServerData?.Invoke(this, EventArgs.Empty);

            // Used if validating listset so the Selected value is set to whatever the validation returned
            if (!string.IsNullOrEmpty(proptyName))
            {
                // The value the instrument accepted is copied back into the stored set, since the
                // instrument may adjust it during validation.
                var aftertVal = iiAccessor.GetObjectProperty(proptyName, retObj);
                iiAccessor.SetObjectProperty(proptyName, dataSet, new object[] { aftertVal });
            }

            //Set the time format value
            if (dataSet is TADoubleSet)
                ctrl.Text = iiAccessor.GetObjectProperty("ValueF", dataSet) as string;

            // Unlike the start event, which uses this as the sender, this event passes the control
            // as its sender.
            if (!noFireEvents)
                SetServerDataCompleted?.Invoke(ctrl, EventArgs.Empty);
        }

        /// <summary>
        /// Get the data from the specified control
        /// </summary>
        /// <param name="ctrl">Control in the current form </param>
        /// <returns>Data from instrument</returns>
        object getValueFromTheControl(Type convertToType, Control ctrl)
        {
            if (convertToType == typeof(string))
                return ctrl.Text;
            if (convertToType == typeof(double))
            {
                // Empty text gives null, which the caller reports as a format error.
                if (string.IsNullOrEmpty(ctrl.Text))
                    return null;
                try
                {
                    // The text is parsed with the current culture, so the decimal separator
                    // follows the user's locale. TryParse does not throw, so the catch below is
                    // not reached by parsing.
                    if (double.TryParse(ctrl.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var dou))
                        return dou;
                    TAMessageBox.Show(Resources.IncorrectDataFormat, Resources.ErrorTitle, MessageBoxIcon.Error);
                    return null;
                }
                catch (FormatException fex)
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.ErrorTitle, fex.ToString(), MessageBoxIcon.Error);
                    return null;
                }
            }

            if (convertToType == typeof(int))
            {
                // For a ComboBox the int is its selected index, and -1 means nothing is selected.
                // A CheckBox maps to 1 or 0.
                if (ctrl is ComboBox comboBox)
                    return comboBox.SelectedIndex;
                if (ctrl is CheckBox box)
                    return box.Checked ? 1 : 0;

                try
                {
                    if (int.TryParse(ctrl.Text, out var it))
                        return it;

                    // Text that is not an integer gives null without a message box, unlike the
                    // double path.
                    return null;
                }
                catch (FormatException ex)
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.ErrorTitle, ex.ToString(), MessageBoxIcon.Error);
                    return null;
                }
            }

            if (convertToType == typeof(bool))
            {
                if (ctrl is CheckBox theControl)
                    return Convert.ToBoolean(theControl.Checked);
                if (ctrl is RadioButton theControl2)
                    return Convert.ToBoolean(theControl2.Checked);
                throw new NotSupportedException(string.Format(Resources.TARpcDataLink_getValueFromTheControl_The_type__0__is_not_support_, convertToType.Name));
            }
            if (convertToType == typeof(int[]))
            {
                // An int array is read as one element holding the selected index.
                if (ctrl is ComboBox)
                    return new[] { (ctrl as ComboBox).SelectedIndex };
                throw new NotSupportedException(string.Format(Resources.TARpcDataLink_getValueFromTheControl_The_type__0__is_not_support_, convertToType.Name));
            }

            throw new NotSupportedException(string.Format(Resources.TARpcDataLink_getValueFromTheControl_The_type__0__is_not_support_, convertToType.Name));
        }

        /// <summary>
        /// Set specific control data object to server
        /// </summary>
        /// <param name="ctrl">Control with the data object associated with the control's content</param>
        public void SetDataToServer(Control ctrl, bool noSetEvents)
        {
            if (rpcProxy == null)
                throw new NullReferenceException(Resources.TARpcDataLink_SetDataToServer_SetDataToServer_Control_ctrl__has_failed__The_client_has_not_been_connected_to_the_server_);

            // A null control is allowed: the events still fire but no method is called.
            if ((ctrl != null) && !controlInfoDic.ContainsKey(ctrl))
                throw new ArgumentException(Resources.SetDataToServerFailedMsg, nameof(ctrl));


            if (!noSetEvents) SetServerData?.Invoke(this, EventArgs.Empty);
            if (ctrl != null)
            {
                var methodInfo = controlInfoDic[ctrl].LinkedMethodInfo;
                if (methodInfo == null)
                    throw new NullReferenceException(Resources.TARpcDataLink_SetDataToServer_SetDataToServer_Control_ctrl__has_failed__There_is_no_RPC_method_linked_to_the_control_);

                CallRpcMethod(methodInfo, TACommandType.Set, ctrl);
            }
            if (!noSetEvents) SetServerDataCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Validate the data stored in every controls before sending it to instrument
        /// </summary>
        /// <returns>The status that indicate whether the operation succeeded</returns>
        public bool ValidateAndSaveAllControls()
        {
            bool success = true;
            //All elements required method result must success
            try
            {
                foreach (Control theControl in controlInfoDic.Keys)
                {
                    if (!ValidateAndSave(theControl, false))
                    {
                        success = false;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
            
        }

        /// <summary>
        /// Send data of all controls linked to methods and the change
        /// to server at once
        /// </summary>
        public void SetAllDataToServer()
        {
            if (rpcProxy == null)
                throw new NullReferenceException(Resources.TARpcDataLink_SetDataToServer_SetDataToServer_Control_ctrl__has_failed__The_client_has_not_been_connected_to_the_server_);

            SetServerData?.Invoke(this, EventArgs.Empty);
            //Set all the data that needs to send to the server

            foreach (Control theControl in methodLookup.Keys)
            {
                ValidateAndSave(theControl, true);
            }

            SetServerDataCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Get the result object associate with control the name
        /// </summary>
        /// <param name="ctrl">The control for accessing the control pointed to the result data</param>
        /// <returns>The result data that related to the control</returns>
        public object GetControlDataObject(Control ctrl)
        {
            // Unlinked controls give null instead of throwing.
            if(controlInfoDic.TryGetValue(ctrl, out var info))
            {
                return info.RpcMethodResult;
            }

            return null;
        }

        /// <summary>
        /// Get all data from server and fill all the controls with specific parameters 
        /// </summary>
        /// <param name="url"></param>
        /// <param name="ctrl"></param>
        public void GetDataFromServer(Uri url, Control ctrl)
        {
            if (rpcProxy == null)
            {
                // The proxy is set once from the connection table and reused later. An unknown url
                // throws from the indexer.
                rpcProxy = TAXmlRpcProxyBase.ConnInfo[url].Proxy;
                if (rpcProxy == null)
                    throw new NullReferenceException(Resources.TARpcDataLink_GetDataFromServer_GetDataToServer___has_failed__The_client_has_not_been_connected_to_the_server_);
            }
            if ((ctrl != null) && !controlInfoDic.ContainsKey(ctrl))
                throw new ArgumentException(Resources.ControlNotInDictionary, nameof(ctrl));

            //Must block all events in windowing device acquisition
            if (ctrl == null)   //Getting all methodLookup of all the controls
            {
                GetAllDataFromServer(url);
            }
            else
            {
                // With no linked method nothing is fetched, but the completed event still fires
                // so listeners leave their wait state.
                GetServerData?.Invoke(this, EventArgs.Empty);//Make sure no event is triggered at Startup

                var methodInfo = controlInfoDic[ctrl].LinkedMethodInfo;

                if (methodInfo != null)
                {
                    CallRpcMethod(methodInfo, TACommandType.Get, ctrl);
                }
                GetServerDataCompleted?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Get all data from server that linked to a TARpcDataLink object and update controls with
        /// instrument interface object data
        /// </summary>
        /// <param name="url"></param>
        public void GetAllDataFromServer(Uri url)
		{
			if (rpcProxy == null)
            {
				rpcProxy = TAXmlRpcProxyBase.ConnInfo[url].Proxy;
                if (rpcProxy == null)
                    throw new NullReferenceException(Resources.TARpcDataLink_GetDataFromServer_GetDataToServer___has_failed__The_client_has_not_been_connected_to_the_server_);
			}

			GetServerData?.Invoke(this, EventArgs.Empty);//Make sure no event is triggered at Startup

			foreach (Control theControl in methodLookup.Keys)
            {
                // Every key in methodLookup must also be in controlInfoDic. A key that was cleared
                // to "(none)" stays in methodLookup but has been removed from controlInfoDic, so
                // the indexer throws here.
                var methodInfo = controlInfoDic[theControl].LinkedMethodInfo;

                if (methodInfo == null)
                    continue;

				CallRpcMethod(methodInfo, TACommandType.Get, theControl);
            }

            GetServerDataCompleted?.Invoke(this, EventArgs.Empty);
		}

        /// <summary>
        /// Use remote method transfer to get data from interface object and
        /// convert into visual data format and attached it to controls
        /// </summary>
        /// <param name="mi">The metohdinfo of invoking method</param>
        /// <param name="command">Data transfer command can be either i.e. Set or Get</param>
        /// <param name="ctrlKey">Control name that associate with the rpc method</param>
        private void CallRpcMethod(MethodInfo mi, TACommandType command, Control ctrlKey)
        {
            var paramInfo = mi.GetParameters();
            // With no stored result, a new argument is built from the method's second parameter
            // type using the arguments (0.0, "").
            object methodArg = controlInfoDic[ctrlKey].RpcMethodResult ??
                                        Activator.CreateInstance(paramInfo[1].ParameterType, 0d, "");
            var result = rpcProxy.CallRemoteMethod(mi, new[] { command, methodArg });
            object dataSet;

            //Update the methodResult structure and attached it to the support library
            switch (result.GetType().Name)
            {
                case "TADoubleSet":
                    dataSet = new GenericTADataSet<double>(ctrlKey, result, controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider);
                    break;
                case "TABoolSet":
                    dataSet = new GenericTADataSet<bool>(ctrlKey, result, controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider);
                    break;
                case "TAIntSet":
                    dataSet = new GenericTADataSet<int>(ctrlKey, result, controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider);
                    break;
                case "TAStringSet":
                    dataSet = new GenericTADataSet<string>(ctrlKey, result, controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider);
                    break;
                default:
                    throw new NotSupportedException(Resources.TARpcDataLink_CallRpcMethod_The_type_of_returned_object_from_a_method_call_is_not_recognized);
            }
            //Update data member for the original methodResult due the issue of passing object as 
            //a reference to the function call (XML-RPC)
            object methodResult = controlInfoDic[ctrlKey].RpcMethodResult;
            if (methodResult != null)
            {
                FieldInfo objfldInfo = methodResult.GetType().GetField("value");
                FieldInfo dataSetInfo = dataSet.GetType().GetField("value");

                objfldInfo.SetValue(methodResult, dataSetInfo.GetValue(dataSet));
            }

            updateControl(dataSet, ctrlKey);
        }

        /// <summary>
        /// Updates the specified control with the DataString property value in the given data set
        /// </summary>
        /// <param name="dataSet">DataSet from which we'll extract the text to put</param>
        /// <param name="theControl">Control which will hold the text</param>
        private void updateControl(object dataSet, Control theControl)
        {
            CheckArgument.EnsureNotNull(dataSet, theControl);
            var valueTextPropInfo = dataSet.GetType().GetProperty("ValueText");
            if (valueTextPropInfo != null)
                theControl.Text = (string)valueTextPropInfo.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture);

            if (tooltipProvider != null)
            {
                valueTextPropInfo = dataSet.GetType().GetProperty("TooltipText");
                if (valueTextPropInfo != null)
                    tooltipProvider.SetToolTip(theControl, (string)valueTextPropInfo.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture));
            }

            // Error icons are shown only on controls that take part in validation.
            if (theControl.CausesValidation && errProvider != null && displayErrorIcon)
            {
                valueTextPropInfo = dataSet.GetType().GetProperty("ErrorPrompt");
                if (valueTextPropInfo != null)
                    errProvider.SetError(theControl, (string)valueTextPropInfo.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture));
            }
        }

        #endregion Rpc Calls 

        /// <summary>
        /// Populate the form with the specified type retrieved from the formContainer
        /// </summary>
        /// <param name="type">The type will retrieve from the container</param>
        /// <returns>The corresponding component</returns>
        IComponent GetComponentProvider(Type type)
        {
            // This returns the first component whose exact type matches; subclasses do not match.
            foreach (IComponent provider in formContainer.Components)
                if (provider.GetType() == type)
                    return provider;
            return null;
        }

        /// <summary>
        /// Update proxy tp null when the proxy has been changed in few situations
        /// </summary>
        private void OnProxyUpdated(object sender, EventArgs e) => rpcProxy = (TAXmlRpcProxyBase)sender;

        #endregion Server Data Handling 

        /// <summary>
        /// Constructor method to get around the lack of parameterless constructors when creating extender providers (IExtenderProvider)
        /// </summary>
        /// <remarks>Doesn't do anything for postprocessing because there's no hosting form, only RPC services available</remarks>
        public TARpcDataLink()
        {
            UserLoginFirst = false;
            AutoGetData = false;

            InitializeComponent();

            methodLookup = new Hashtable();
            fieldLookup = new Hashtable();
            controlInfoDic = new Dictionary<Control, TAControlInfo>();
        }
        /// <summary>
        /// Container constructor for the windows forms designer to work, as well as standalone use case for non-forms
        /// </summary>
        /// <param name="container">Container added to the designer</param>
        public TARpcDataLink(IContainer container)
        {
            UserLoginFirst = false;
            AutoGetData = false;

            //Required for the windows.forms designer support
            container.Add(this);
            // The tooltip and error provider already on the form are reused so all controls share
            // them. A new one is created only when the form has none.
            formContainer = container;
            tooltipProvider = (ToolTip)GetComponentProvider(typeof(ToolTip));
            if (tooltipProvider == null)
            {
                tooltipProvider = new ToolTip
                {
                    IsBalloon = false
                };
            }
            // displayErrorIcon still has its initial value of true here, so this lookup always
            // runs in this constructor.
            if (displayErrorIcon)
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
            controlInfoDic = new Dictionary<Control, TAControlInfo>();

            // This subscribes to a static event, which keeps the component alive until
            // IDisposable.Dispose removes the handler.
            TAXmlRpcProxyBase.FireProxyUpdated += OnProxyUpdated;
        }

        #region Accessor based accessing modules

        /// <summary>
        /// Check the invalidate input of control and retrieve set data from accessor interface
        /// </summary>
        /// <param name="accessorIn">The accessor which provides access to interface</param>
        /// <param name="objectInstance">The object which been retrieved data from</param>
        /// <param name="ctrl">Name of control which linkes to the interface</param>
        /// <param name="displayData">Set the boolean flag to display data while getting from interface</param>
        /// <param name="fireNoEvents">Set the boolean flag to display data while getting from interface</param>
        public void GetDataFromAccessor(iiAccessor accessorIn, object objectInstance, Control ctrl, bool displayData, bool fireNoEvents)
        {
            // accessor and objectInstance must not be null, since Equals is called on them.
            if (!accessorIn.Equals(accessor))
                accessor = accessorIn;
            if (!objectInstance.Equals(rpcLinkedObject))
                rpcLinkedObject = objectInstance;

            if ((ctrl != null) && !controlInfoDic.ContainsKey(ctrl))
                throw new ArgumentException(Resources.ControlNotInDictionary, nameof(ctrl));

            //Must block all events in windowing device acquisition
            if (ctrl != null)   //Getting all methodLookup of all the controls
            {
                var fieldInfo = controlInfoDic[ctrl].LinkedFieldInfo;

                if (fieldInfo == null)
                    throw new Exception(Resources.TARpcDataLink_GetDataFromAccessor_The_specified_field_information_cannot_be_found_in_the_dictionary);

                string memberName = fieldInfo.Name;

                if (!fireNoEvents)
                    GetServerData?.Invoke(this, EventArgs.Empty);//Make sure no event is triggered at Startup

                // The field is read again on every call, so the stored result follows the object
                // instance passed in.
                controlInfoDic[ctrl].RpcMethodResult = iiAccessor.GetObjectField(memberName, objectInstance);

                if (controlInfoDic[ctrl].RpcMethodResult != null)
                {
                    updateDataSet(ctrl, controlInfoDic[ctrl].RpcMethodResult);

                    if (displayData) displayControlData(ctrl, controlInfoDic[ctrl].RpcMethodResult);

                    if (!fireNoEvents)
                        GetServerDataCompleted?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public void ClearAllData()
        {
            // Only fields with a loaded result are cleared. They are shown as a new default
            // instance, and the stored result is kept.
            foreach (Control ctrl in controlInfoDic.Keys)
            {
                var fieldInfo = controlInfoDic[ctrl].LinkedFieldInfo;
                if (fieldInfo == null)
                    continue;
                if (controlInfoDic[ctrl].RpcMethodResult != null)
                {
                    var newInstance = Activator.CreateInstance(controlInfoDic[ctrl].LinkedFieldInfo.FieldType);

                    displayControlData(ctrl, newInstance);
                }
            }
        }
        /// <summary>
        /// Retrieve a batch of interface data from accessor like file system
        /// </summary>
        /// <param name="accessorIn">The accessor which providing the interface</param>
        /// <param name="objectInstance">The object which interface data belongs to</param>
        /// <param name="displayData">Display or not the data</param>
        public void GetAllDataFromAccessor(iiAccessor accessorIn, object objectInstance, bool displayData)
        {
            if (!accessorIn.Equals(accessor))
                accessor = accessorIn;

            // A null object returns before any event fires or the cursor changes.
            if (objectInstance == null)
                return;
            if (!objectInstance.Equals(rpcLinkedObject))
                rpcLinkedObject = objectInstance;

            if (ParentForm != null)
                ParentForm.Cursor = Cursors.WaitCursor;

            GetServerData?.Invoke(this, EventArgs.Empty);//Make sure no event is triggered at Startup

            foreach (Control ctrl in controlInfoDic.Keys)
            {
                var fieldInfo = controlInfoDic[ctrl].LinkedFieldInfo;

                if (fieldInfo == null)
                    continue;

                string memberName = fieldInfo.Name;

                controlInfoDic[ctrl].RpcMethodResult = iiAccessor.GetObjectField(memberName, objectInstance);

                // Live NGDSC instruments with the autosampler enabled do not redisplay reference
                // size, or reference mass while it is connected. The result is still stored, but
                // the control keeps what is shown.
                if (!accessorIn.IsDataFileAccessor() && accessorIn.Startup.InstType == "NGDSC" && accessorIn.IsASEnabled &&
                    (fieldInfo.Name == "ReferenceSize" || (fieldInfo.Name == "ReferencePanMass" && accessorIn.IsAutoSamplerConnected)))
                {
                    continue;
                }
                if (controlInfoDic[ctrl].RpcMethodResult != null)
                {

                    //Fill controls with property values

                    updateDataSet(ctrl, controlInfoDic[ctrl].RpcMethodResult);
                    if (displayData)
                        displayControlData(ctrl, controlInfoDic[ctrl].RpcMethodResult);
                    ctrl.Tag = controlInfoDic[ctrl].RpcMethodResult;

                    // When the reference pan number changes, the mass, size and pan type are set
                    // from that pan's table entry. Nothing is set when no pan is selected.
                    if (ctrl.Name == "cmbRefPanNo" && !accessorIn.IsDataFileAccessor())
                    {
                        if (ctrl is ComboBox comboBox && comboBox.SelectedIndex >= 0)
                        {
                            int key = comboBox.SelectedIndex;
                            var info = iiAccessor.GetReferncePanInfoArray(accessorIn)[key];

                            // ReferencePanMass
                            if (accessorIn.IsASEnabled)
                            {
                                if (iiAccessor.GetObjectField("ReferencePanMass", objectInstance) is TADoubleSet ReferencePanMass)
                                    ReferencePanMass.value = info.ReferencePanMass;
                            }

                            // ReferenceSize
                            if (iiAccessor.GetObjectField("ReferenceSize", objectInstance) is TADoubleSet ReferenceSize)
                                ReferenceSize.value = info.ReferenceSize;

                            // ReferenceType
                            if (iiAccessor.GetObjectField("PanType", objectInstance) is TAListSet<string> ReferenceType)
                            {
                                int index = iiAccessor.GetIndexFromStringArray(ReferenceType.items, info.PanType);
                                // The pan type is stored as a selection index, and a one-element
                                // array marks a single choice.
                                ReferenceType.selections = new[] { index };
                            }
                        }
                    }
                }
                else
                {
                    // The cursor is reset early because the loop is reporting a missing value. It
                    // is set back to the wait cursor only by the next call.
                    if (ParentForm != null)
                    {
                        ParentForm.Cursor = Cursors.Default;
                    }
                    if (accessor.IsInstAccessor())
                    {
                        MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 1153,
                                                     string.Format(Resources.TARpcDataLink_GetAllDataFromAccessor_RpcMethodResult_has_not_been_initialized_for__0__, memberName));
                    }

                }
            }

            GetServerDataCompleted?.Invoke(this, EventArgs.Empty);

            if (ParentForm != null)
                ParentForm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Update the data set object of the control with its server validation flag and tooltip
        /// </summary>
        /// <param name="ctrlKey">The control associated with the data set</param>
        /// <param name="dataSet">The data set to be updated</param>
        private void updateDataSet(Control ctrlKey, object dataSet)
        {
            // A tooltip provider is created on demand for the parameterless constructor, which
            // does not set one.
            if (tooltipProvider == null)
                tooltipProvider = new ToolTip();

            string dataSetType = dataSet.GetType().Name;
            string dataSetFullName = dataSet.GetType().FullName;
            switch (dataSetType)
            {
                case "TADoubleSet":
                    if (dataSet is TADoubleSet DataSet)
                        DataSet.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
                    break;
                case "TABoolSet":
                    if (dataSet is TABoolSet boolSet)
                        boolSet.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
                    break;
                case "TAIntSet":
                    if (dataSet is TAIntSet intSet)
                        intSet.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
                    break;
                case "TAStringSet":
                    if (dataSet is TAStringSet set)
                        set.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
                    break;
                default:
                    // dataSetType is the short name, which for generics is "TAList`1", so this
                    // check matches. The string list test below uses the full name because the
                    // type argument appears only there.
                    if (dataSetType.IndexOf("TAList`1", StringComparison.Ordinal) >= 0)
                    {
                        if (dataSet is TAListBase<object> objBase)
                            objBase.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
                    }
                    else if (dataSetFullName != null && dataSetFullName.IndexOf("TAListSet`1[[System.String", StringComparison.Ordinal) >= 0)
                    {
                        if (dataSet is TAListBase<string> listBase)
                            listBase.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
                    }
                    else if (dataSetType == "TATemplateListSet")
                    {
                        if (dataSet is TATemplateListSet templateListSet)
                            templateListSet.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
                    }
                    else if (dataSetType == "TADoubleArraySet")
                    {
                        if (dataSet is TADoubleArraySet ADataSet)
                            ADataSet.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateServerData, tooltipProvider.GetToolTip(ctrlKey));
                    }
                    else
                        throw new NotSupportedException(Resources.TARpcDataLink_CallRpcMethod_The_type_of_returned_object_from_a_method_call_is_not_recognized);
                    break;
            }
        }

        /// <summary>
        /// Runtime: Validate the client data structure associated with the control.
        /// </summary>
        /// <param name="ctrlKey">The control which associated data structure is validated</param>
        private void validateDataSet(Control ctrlKey, object dataSet)
        {
            // This mirrors updateDataSet but uses the client validation flag, so values entered by
            // the user are checked by client rules. tooltipProvider must not be null here.
            switch (dataSet.GetType().Name)
            {
                case "TADoubleSet":
                    if (dataSet is TADoubleSet ADataSet)
                        ADataSet.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateClientData, tooltipProvider.GetToolTip(ctrlKey));
                    break;
                case "TABoolSet":
                    if (dataSet is TABoolSet boolSet)
                        boolSet.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateClientData, tooltipProvider.GetToolTip(ctrlKey));
                    break;
                case "TAIntSet":
                    if (dataSet is TAIntSet intSet)
                        intSet.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateClientData, tooltipProvider.GetToolTip(ctrlKey));
                    break;
                case "TAStringSet":
                    if (dataSet is TAStringSet stringSet)
                        stringSet.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateClientData, tooltipProvider.GetToolTip(ctrlKey));
                    break;
                default:
                    if (dataSet.GetType().Name.IndexOf("TAList`1", StringComparison.Ordinal) >= 0)
                    {
                        if (dataSet is TAListBase<object> objBase)
                            objBase.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateClientData, tooltipProvider.GetToolTip(ctrlKey));
                    }
                    else if (dataSet is TAListSet<string> set)
                        set.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateClientData, tooltipProvider.GetToolTip(ctrlKey));
                    else if (dataSet.GetType().Name == "TATemplateListSet")
                    {
                        if (dataSet is TATemplateListSet templateListSet)
                            templateListSet.UpdateDataSetObject(controlInfoDic[ctrlKey].ValidateClientData, tooltipProvider.GetToolTip(ctrlKey));
                    }
                    else
                        throw new NotSupportedException(Resources.TARpcDataLink_CallRpcMethod_The_type_of_returned_object_from_a_method_call_is_not_recognized);
                    break;
            }
        }

        /// <summary>
        /// Display the data object in the control
        /// </summary>
        /// <param name="ctrl">The control to display the data in</param>
        /// <param name="dataObject">The data object to be displayed</param>
        private void displayControlData(Control ctrl, object dataObject)
        {
            if (dataObject == null) return;

            if (ctrl is TextBox)
                FillTextBox(ctrl as TextBox, dataObject);
            else if (ctrl is ComboBox)
            {
                // An empty string list clears the combo box rather than keeping old items.
                if (dataObject is TAListSet<string> set && set.items.Length == 0)
                    (ctrl as ComboBox).Items.Clear();
                else
                    FillComboBox(ctrl as ComboBox, dataObject, false);
            }
            else if (ctrl is CheckBox)
            {
                if (dataObject is TABoolSet)
                    (ctrl as CheckBox).Checked = (dataObject as TABoolSet).value;
                else if (dataObject is TAIntSet && (dataObject as TAIntSet).max == 1)
                    (ctrl as CheckBox).Checked = (dataObject as TAIntSet).value == 1;
            }
            else if (ctrl is RadioButton)
            {
                if (dataObject is TABoolSet set)
                {
                    (ctrl as RadioButton).Checked = set.value;
                }
            }
            else
                throw new NotImplementedException(string.Format(Resources.TARpcDataLink_displayControlData_The_control__0__has_not_been_implemented_, ctrl.Name));
        }

        /// <summary>
        /// Populate a text box/label control with the appropriate DataString property value if not null.  If the value is null,
        /// then the text box will not be changed.
        /// </summary>
        /// <param name="theControl"></param>
        /// <param name="dataSet"></param>
        public void FillTextBox(TextBox theControl, object dataSet)
        {
            CheckArgument.EnsureNotNull(theControl, dataSet);

            if (dataSet == null || dataSet is TADoubleArraySet)
                return;

            // The text shows the value with its unit when IncludeUnitInTextBox is set, and the
            // bare formatted value otherwise.
            PropertyInfo valueTextBoxPropInfo = dataSet.GetType().GetProperty(includeUnitInTextBox ? "ValueText" : "ValueF");
            if (valueTextBoxPropInfo != null)
            {
                if (includeUnitInTextBox)
                    theControl.Text = (string)valueTextBoxPropInfo.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture);
                else
                    theControl.Text = (string)valueTextBoxPropInfo.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture);
            }
            var unitPropInfo = dataSet.GetType().GetProperty("units");
            if (unitPropInfo != null)
            {
                string unit = (string)unitPropInfo.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture);
                if (!string.IsNullOrEmpty(unit))
                {
                    if (theControl.Parent != null)
                    {
                        // The unit goes into a sibling control named "lbl" plus the text box name.
                        // If there is none, the unit is not shown.
                        Control[] unitCtrl = theControl.Parent.Controls.Find("lbl" + theControl.Name, false);
                        if (unitCtrl.Length > 0)
                        {
                            unitCtrl[0].Text = unit;//Set the unit ctrl
                        }
                    }
                }
            }

            // Loading counts as unchanged, so the next validation does not treat it as a user
            // edit.
            var propInfo = dataSet.GetType().GetProperty("Modified");
            // ReSharper disable once RedundantCheckBeforeAssignment
            if (propInfo != null) propInfo.SetValue(dataSet, false, new object[] { });

            //Setup the tooltip for the control
            if (tooltipProvider != null)
            {
                valueTextBoxPropInfo = dataSet.GetType().GetProperty("TooltipText");
                if (valueTextBoxPropInfo != null)
                    tooltipProvider.SetToolTip(theControl, (string)valueTextBoxPropInfo.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture));
            }

            //Handling the error icons for the control
            if (theControl.CausesValidation && errProvider != null && displayErrorIcon)
            {
                valueTextBoxPropInfo = dataSet.GetType().GetProperty("ErrorPrompt");
                if (valueTextBoxPropInfo != null)
                    errProvider.SetError(theControl, (string)valueTextBoxPropInfo.GetValue(dataSet, BindingFlags.GetProperty, null, null, CultureInfo.CurrentCulture));
 
            }
        }

        /// <summary>
        /// Get the combobox filled and different types of the dataset were performed
        /// </summary>
        /// <param name="theControl">The control to be filled</param>
        /// <param name="dataSet">The dataset to provide the string array for the control</param>
        /// <param name="clearExisting">The flag to indicate whether removing the existing content</param>
        public void FillComboBox(ComboBox theControl, object dataSet, bool clearExisting)
        {
            if (dataSet == null) return;

            string sControlName = theControl.Name;
            switch (dataSet)
            {
                case TAList<string> set:
                    // Items are rebuilt only when asked to or when the list is empty; otherwise
                    // only the selection changes. Any selection count other than one clears the
                    // selection.
                    if (clearExisting || theControl.Items.Count == 0)
                    {
                        theControl.Items.Clear();
                        foreach (string item in set.items)
                            theControl.Items.Add(iiAccessor.GetInstString(item, accessor.Startup));
                    }
                    if (set.selections.Length == 1)
                        theControl.SelectedIndex = set.selections[0];
                    else
                        theControl.SelectedItem = null;
                    break;
                // Template lists always rebuild their items.
                case TATemplateListSet set:
                    theControl.Items.Clear();
                    foreach (var item in set.items)
                    {
                        theControl.Items.Add(iiAccessor.GetInstString(item, accessor.Startup));
                    }
                    if (set.selections.Length == 1)
                        theControl.SelectedIndex = set.selections[0];
                    else
                        theControl.SelectedItem = null;
                    break;
                case TAList<int> list:
                    {
                        if (clearExisting || theControl.Items.Count == 0)
                        {
                            theControl.Items.Clear();
                            foreach (int item in list.items)
                                theControl.Items.Add(item);
                        }
                        if (list.selections.Length == 1)
                            theControl.SelectedIndex = list.selections[0];
                        else
                            theControl.SelectedItem = null;
                        break;
                    }
                case TAListSet<string> set:
                    {
                        if (clearExisting || theControl.Items.Count == 0)
                        {
                            theControl.Items.Clear();
                            foreach (string item in set.items)
                                theControl.Items.Add(accessor.GetInstString(item));
                        }
                        if (set.selections.Length == 1)
                            theControl.SelectedIndex = set.selections[0];
                        else
                            theControl.SelectedItem = null;
                        break;
                    }
                case TAIntSet set:
                    // The items are rebuilt unless the count already equals max. RefPanNo controls
                    // also need max+1 items because of the extra entry. For example, max 3 gives
                    // "0","1","2", and a pan number control also gets "3".
                    if (!((!clearExisting) && (theControl.Items.Count == set.max)) ||
                        (sControlName.IndexOf("RefPanNo", StringComparison.Ordinal) >= 0 && (theControl.Items.Count != set.max + 1)))
                    {
                        theControl.Items.Clear();
                        int i = 0;
                        for (; i < set.max; i++)
                        {
                            var str = i.ToString(CultureInfo.InvariantCulture);
                            theControl.Items.Add(str);
                        }
                        //all other BL are not include the "External" choice so place it 
                        if (sControlName.IndexOf("RefPanNo", StringComparison.Ordinal) >= 0 || sControlName.IndexOf("SamplePanNo", StringComparison.Ordinal) >= 0)
                            theControl.Items.Add(string.Format("{0}", i));
                    }
                    // The value is used directly as the index, so it must be below the item count
                    // or the setter throws.
                    theControl.SelectedIndex = set.value;
                    break;
                default:
                    throw new NotImplementedException(string.Format(Resources.TARpcDataLink_FillComboBox_The_data_type__0__has_not_been_implemented_, dataSet.GetType().Name));
            }

            var propInfo = dataSet.GetType().GetProperty("Modified");
            propInfo?.SetValue(dataSet, false, new object[] { });
        }

        /// <summary>
        /// Display the stored data of every linked control
        /// </summary>
        public void SetControlValues()
        {
            foreach (Control ctrl in controlInfoDic.Keys)
            {
                displayControlData(ctrl, controlInfoDic[ctrl].RpcMethodResult);
            }
        }
        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Clean up any reference events, controllers, components, or resource allocations
        /// </summary>
        void IDisposable.Dispose()
        {
            // Handlers are dropped so subscribers do not keep the component alive or receive late
            // events.
            GetServerData = null;
            GetServerDataCompleted = null;
            SetServerData = null;
            SetServerDataCompleted = null;
            Load = null;
            TAXmlRpcProxyBase.FireProxyUpdated -= OnProxyUpdated;

            if (tooltipProvider != null)
            {
                tooltipProvider.Dispose();
            }
            if (errProvider != null && errProvider.Container == null)
            {
                errProvider.Dispose();
            }
            // Setting the form to null detaches its Load handler and the control Validating
            // handlers.
            ParentForm = null;
            accessor = null;
            base.Dispose();
        }

        /// <summary>
        /// Default system dispose method
        /// </summary>
        /// <param name="disposing">To call the midway interface method</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dipose of managed components (ie: internal private memner variables) so that the GC is not required to 
                // waste a GC2 create for the dependent managed components (creates a graph recursion in the member variable chain).
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
        #region DesignerComponent Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
    #endregion
}
