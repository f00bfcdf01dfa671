/*
 * Connects the application to a thermal instrument over XML-RPC, keeps the resulting accessors in
 * a shared dictionary keyed by URL, and offers reflection helpers plus an instrument error report.
 * ConnectToInstrument checks the address, opens the connection through TAXmlRpcProxyBase, and
 * fills in any missing serial, version and cabinet serial on the startup object. It then reuses or
 * creates an accessor; for an online connection it also registers a design accessor built from an
 * offline clone of the same startup. GetInstAccessor and GetDesignAccessor find these again by
 * cloning a startup, forcing its InstOffline flag and looking up the clone's UrlString. Any
 * exception during connection removes the URL's ConnInfo entry, then either returns false or ends
 * in a QUITINGAPP exception.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Transactions;
using System.Collections.Generic;
using CalroVex.Common.DataExportSchema;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources;
using Properties = CalroVex.ThermalResources.Properties;


namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// iiAccessor is the helper object to handle common tasks such as the following.
    /// 1) Connect to the Instrument
    /// 2) Keep the connection info and instrument capability.
    /// 3) Obtain the signals could be measured and their physical range.
    /// 4) Upload the data to the instrument to check for correctness
    /// 5) Start, Stop, Pause method
    /// </summary>
    public partial class iiAccessor: IDisposable
    {
        #region Public method

        /// <summary>
        /// Connect to the instrument using the startup information.
        /// If this is a new connection then we need to fire many remote method calls to setup
        /// 1) Get the connect to the machine and create the RemoteProxy  object
        /// 2) Get the version and serial numbers and register the accessors
        /// </summary>
        /// <param name="startup"></param>
        public static bool ConnectToInstrument(CalroVex.XmlRpc.BaseInterface.InstStartupInfo startup)
        {
            // mainInstUrl is the key into TAXmlRpcProxyBase.ConnInfo, both for the session-id
            // check below and for the cleanup in the catch block.
            Uri mainInstUrl = startup.GetUrl();
            iiAccessor accessor;
            CalroVex.XmlRpc.BaseInterface.TALoginReplyStruct connReply;
            // Filled as an out value by LogonInstrumentShare; when it comes back true, the
            // connection is abandoned with QUITINGAPP.
            bool isShareInstHardDisk = false;

            // Only an online startup must carry an address; an offline design startup may continue
            // with a null URL. This early return happens before anything is opened, so there is
            // nothing to clean up.
            if (!startup.InstOffline && (null == mainInstUrl))
            {
                MainAppNotify.NotifyNoDialog(
                    Common.PublicInterfaces.Utils.Enums.NotificationLevel.FatalError,
                    1002,
                    Properties.Resources.iiAccessor_ConnectToInstrument_The_instrument_s_address_has_not_been_specified);

                return false;
            }

            // Every step inside this try shares one failure path: the catch drops the ConnInfo
            // entry for the URL, then rethrows, reports and returns false, or converts the failure
            // into QUITINGAPP.
            try
            {
                // Must subscribe to callback events for smart mode
                if (!startup.InstOffline)
                    CalroVex.XmlRpc.XmlRpcCallbackEvents.subscribeCallbackEvent(XmlRpcCallbackEvents.Log);

                // Get client set up with connection info to instrument. Don't fire events if
                // being invoked by MainApp.App.InvokeRequiredForUI.
                connReply = TAXmlRpcProxyBase.ConnectToInstrument(startup, typeof(TAXmlRpcProxyBase), new string[0],
                                        XmlRpcCallbackEvents.subscribedEventNameList.ToArray(), !(MainApp.App.InvokeRequiredForUI), false, false);
                // A null reply closes the main form and returns false directly, without passing
                // through the catch block.
                if (null == connReply)
                {
                    CalroVex.Utils.MainApp.App.MainForm.Close();
                    return false;
                }
                // Check the session id
                if (!startup.InstOffline && string.IsNullOrEmpty(TAXmlRpcProxyBase.ConnInfo[mainInstUrl].SessionId))
                {
                    // The error is logged first. The exception thrown next is then handled by the
                    // catch like any other connection failure.
                    MainAppNotify.NotifyNoDialog(
                            Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            1110,
                            "The instrument does not assign a session number for the connection.");

                    throw new Exception(Properties.Resources.iiAccessor_ConnectToInstrument_Failed_to_connect_to_the_instrument_);
                }
                // Make sure the instrument serial number is set.
                if ((startup.InstSerial == null) || (startup.InstSerial == string.Empty))
                {
                    // A serial already given in the startup is kept; the reply's serialNo only
                    // fills a null or empty one.
                    startup.InstSerial = connReply.serialNo;
                }

                if (!startup.InstOffline)
                {
                    // This branch only reports whether the callback channel came up, using the
                    // callback IP and port from startup. A failed callback does not stop the
                    // connection.
                    if (connReply.callbackEnabled)
                    {
                        MainAppNotify.NotifyNoDialog(
                             Common.PublicInterfaces.Utils.Enums.NotificationLevel.General,
                             1081,
                             string.Format(Properties.Resources.CallbackConnected, startup.CallbackIP, startup.CallbackPort));
                    }
                    else
                    {
                        MainAppNotify.NotifyNoDialog(
                             Common.PublicInterfaces.Utils.Enums.NotificationLevel.General,
                             1082,
                             string.Format(Properties.Resources.CallbackConnectionFailed, startup.CallbackIP, startup.CallbackPort));
                    }
                }

                // Get the instrument version number
                if (!startup.InstOffline)
                {
                    // The version is queried only when startup has none.
                    // connectInfoFromMainApp.instVersion is copied even when the call returned
                    // null, in which case it receives the empty or null value startup still holds.
                    if (string.IsNullOrEmpty(startup.InstVersion))
                    {
                        CalroVex.XmlRpc.BaseInterface.TAStringSet connVersion;
                        connVersion = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.SoftwareVersionNumber",
                            typeof(CalroVex.XmlRpc.BaseInterface.TAStringSet),
                            startup, new object[] { CalroVex.XmlRpc.BaseInterface.TACommandType.GET }) as CalroVex.XmlRpc.BaseInterface.TAStringSet;
                        if (null != connVersion)
                        {
                            startup.InstVersion = connVersion.value;
                        }
                        connectInfoFromMainApp.instVersion = startup.InstVersion;
                    }

                    // Get the share path(logon) to the instrument hard disk
                    if  (! TAXmlRpcProxyBase.UseInstrumentShare
                        && !startup.InstOffline
                        && !string.IsNullOrEmpty(startup.InstSerial))
                    {
                        // Share logon is skipped once UseInstrumentShare is already true, and it
                        // needs a non-empty serial. Its boolean result becomes the new
                        // UseInstrumentShare.
                        TAXmlRpcProxyBase.UseInstrumentShare = BrivoTo.LogonInstrumentShare(InstSharePath, "share-user", "<share-password>", out isShareInstHardDisk);
                        // A true out value ends the connection with QUITINGAPP, which the catch
                        // rethrows after removing the ConnInfo entry.
                        if (isShareInstHardDisk) throw new Exception(TAXmlRpcProxyBase.QUITINGAPP);
                    }

                    // If this is a dual cabinet instrument, cache the cabinet serial number locallly for post-processing
                    if (IsDual && ((null == startup.CabinetSerialNumber) || (string.Empty == startup.CabinetSerialNumber.Trim())))
                    {
                        // For a dual-cabinet instrument whose cabinet serial is null, empty or
                        // whitespace, the instrument is first asked for the stored value with GET.
                        CalroVex.XmlRpc.BaseInterface.TAStringSet connCabinetSerial;
                        connCabinetSerial = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Configuration.CabinetSerialNumber",
                                 typeof(CalroVex.XmlRpc.BaseInterface.TAStringSet),
                                 startup, true, false, CalroVex.XmlRpc.BaseInterface.TACommandType.GET, null) as CalroVex.XmlRpc.BaseInterface.TAStringSet;
                        if (null != connCabinetSerial)
                        {
                            string out_cabinetSerial = connCabinetSerial.value;
                            // A non-empty value from the instrument is used as is. An empty one
                            // means the instrument holds no cabinet serial, so the user is asked
                            // to enter one.
                            if (!String.IsNullOrEmpty(out_cabinetSerial))
                                startup.CabinetSerialNumber = out_cabinetSerial;
                            else
                            {
                                // ShowDialog returns the DialogResult together with the text read
                                // through the selector lambda from the dialog's SerialNumber
                                // property.
                                using (var setSerialNumberDlg = Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm(new SetSerialNumber("CabinetSerial")))
                                {
                                    (DialogResult diagResult, String enteredText) = setSerialNumberDlg.ShowDialog(
                                                                                   (res, dlg) => dlg.SerialNumber,
                                                                                   Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>()
                                                                                       .ElsaFen_ThermalGeneral_iiAccessor_PromptSetSerialNumber
                                                                               );

                                    // Only an OK result writes the entered text to the instrument
                                    // with a SET call on the same remote path.
                                    if (DialogResult.OK == diagResult)
                                    {
                                        CalroVex.XmlRpc.BaseInterface.TAStringSet setResult;
                                        setResult = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Configuration.CabinetSerialNumber",
                                                   typeof(CalroVex.XmlRpc.BaseInterface.TAStringSet),
                                                    startup, true, false,
                                                    CalroVex.XmlRpc.BaseInterface.TACommandType.SET,
                                                    new CalroVex.XmlRpc.BaseInterface.TAStringSet(
                                                        enteredText)) as CalroVex.XmlRpc.BaseInterface.TAStringSet;
                                        // The SET reply must echo a non-blank serial. A null or
                                        // blank reply shows a warning and gives up the connection
                                        // by returning false.
                                        if ((null == setResult) || (string.IsNullOrEmpty(setResult.value.Trim())))
                                        {
                                            TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.ErrorTitle,
                                                ThermalResources.Properties.Resources.FailedToReplaceBalnkSerialNumber, MessageBoxIcon.Warning);

                                            return false;
                                        }
                                        else startup.CabinetSerialNumber = setResult.value;
                                    }
                                    else
                                    {
                                        // Cancelling the prompt also abandons the connection,
                                        // after an information box.
                                        TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.StringCanceled,
                                            ThermalResources.Properties.Resources.CancelSetCabinetSerialNumber, MessageBoxIcon.Information);
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }

                // This second attempt covers a dual instrument whose cabinet serial is still null
                // or empty, for example when the first GET returned null. It uses the shorter
                // CallRemoteMethod overload. A whitespace-only serial is not IsNullOrEmpty, so it
                // skips this block.
                if (!startup.InstOffline
                    && string.IsNullOrEmpty(startup.CabinetSerialNumber) && IsDual)
                {
                    CalroVex.XmlRpc.BaseInterface.TAStringSet connCabinetSerial;
                    connCabinetSerial = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Configuration.CabinetSerialNumber",
                                 typeof(CalroVex.XmlRpc.BaseInterface.TAStringSet), startup, 
                                 CalroVex.XmlRpc.BaseInterface.TACommandType.GET) as CalroVex.XmlRpc.BaseInterface.TAStringSet;
                    if (null != connCabinetSerial)
                    {
                        startup.CabinetSerialNumber = connCabinetSerial.value;
                    }
                    // connectInfoFromMainApp receives the cabinet serial only through this path,
                    // even when the retry also returned nothing.
                    connectInfoFromMainApp.CabinetSerialNumber = startup.CabinetSerialNumber;
                }

                // Offline startups, and share-mode online startups that still lack a serial, get a
                // placeholder identity. Host is localhost, port is 8080, and the serial is
                // "Offline-" followed by InstType, so an InstType X yields "Offline-X".
                if (startup.InstOffline || TAXmlRpcProxyBase.UseInstrumentShare)
                {
                    if (startup.InstOffline || (string.IsNullOrEmpty(startup.InstSerial)))
                    {
                        startup.InstDotIP = "localhost";
                        startup.InstPortNo = 8080;
                        startup.InstSerial = "Offline-" + startup.InstType;
                    }
                }

                // Try to get the existing accessor for the given startup info. If we can't find one create one.
                accessor = GetAccessorFromDictionary(startup) as iiAccessor;
                if (accessor == null)
                {
                    accessor = new iiAccessor(startup, (startup.InstOffline ?
                           AccessorTypes.DesignAccessor : AccessorTypes.InstAccessor), true);
               
                    // An online accessor needs a calibration database connection for its serial.
                    // Without one, the app quits through QUITINGAPP, even though the accessor has
                    // already been constructed.
                    if (!startup.InstOffline && ExperimentHistory.CalibrationAccessor.GetDBConnection(startup.InstSerial) == null)
                    {
                        throw new Exception(TAXmlRpcProxyBase.QUITINGAPP);
                    }

                    if (!startup.InstOffline)
                    {
                        // A clone of the online startup, marked offline and with Connected reset
                        // to a zero-tick DateTime, backs a design accessor. Registering it under
                        // the clone's key means GetDesignAccessor can later find it from the
                        // online startup. The caller's startup object is left unchanged.
                        InstStartupInfo offlineInstStartup = Helpers.CloneObject(startup) as InstStartupInfo;
                        if (null != offlineInstStartup)
                        {
                            offlineInstStartup.InstOffline = true;
                            offlineInstStartup.Connected = new DateTime(0);
                            iiAccessor offlineAccessor = new iiAccessor(offlineInstStartup, AccessorTypes.DesignAccessor, true);
                            SetAccessorDictionary(offlineInstStartup, offlineAccessor);
                        }
                    }
                }
                // Try to initialize the ExperimentHistory(the History View) instrument/type
                if (string.IsNullOrEmpty(ExperimentHistory.TAHistoryView.SelectedInstSerialNo))
                    ExperimentHistory.TAHistoryView.SelectedInstSerialNo = accessor.Startup.InstSerial;
                if (string.IsNullOrEmpty(ExperimentHistory.TAHistoryView.SelectedInstType))
                    ExperimentHistory.TAHistoryView.SelectedInstType = accessor.Startup.InstType;

                // Initialize the standard/modulated/calibration template names.
                if (TAXmlRpcProxyBase.stdTemplateNames == null || TAXmlRpcProxyBase.stdTemplateNames.Length == 0)
                    TAXmlRpcProxyBase.stdTemplateNames = GetTemplateNameArray("Common.InstrumentMode.Standard");
                // Each template list is fetched once and cached in a static array on
                // TAXmlRpcProxyBase, as the standard list above is; a null or empty array triggers
                // a new fetch.
                if (TAXmlRpcProxyBase.modTemplateNames == null || TAXmlRpcProxyBase.modTemplateNames.Length == 0)
                    TAXmlRpcProxyBase.modTemplateNames = GetTemplateNameArray("Common.InstrumentMode.Modulated");
                if (TAXmlRpcProxyBase.calTemplateNames == null || TAXmlRpcProxyBase.calTemplateNames.Length == 0)
                    TAXmlRpcProxyBase.calTemplateNames = GetTemplateNameArray("Common.InstrumentMode.Calibration");
            }
            catch (Exception ex)
            {
                // Clearing the proxy and session id, disposing the entry and removing it means the
                // next ConnectToInstrument for this URL starts without a stored session.
                if (TAXmlRpcProxyBase.ConnInfo.ContainsKey(mainInstUrl))
                {
                    TAXmlRpcProxyBase.ConnInfo[mainInstUrl].Proxy = null;
                    TAXmlRpcProxyBase.ConnInfo[mainInstUrl].SessionId = "";
                    TAXmlRpcProxyBase.ConnInfo[mainInstUrl].Dispose();
                    TAXmlRpcProxyBase.ConnInfo.Remove(mainInstUrl);
                }

                // Two messages are passed up unchanged: INCORRECTINSTSERIALNUMBER, and QUITINGAPP,
                // which includes the QUITINGAPP exceptions thrown inside this method.
                if ((ex.Message == TAXmlRpcProxyBase.INCORRECTINSTSERIALNUMBER) || (ex.Message == TAXmlRpcProxyBase.QUITINGAPP))
                    throw;

                // An inner exception carrying the GetEndpointIPsByUrl failure text means the
                // address does not reach an instrument. The user sees a stop box naming InstDotIP,
                // the failure is logged, and the method returns false, leaving the application
                // running.
                if ((ex.InnerException != null)
                    && (ex.InnerException.Message == Properties.Resources.iiAccessor_ConnectToInstrument_GetEndpointIPsByUrl_function_failed__))
                {
                    // Not a instrument IP address
                    string msg = string.Format(Properties.Resources.ConnFormInstNotFound, startup.InstDotIP);
                    TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.FailedConnectingToInstrument, msg, MessageBoxIcon.Stop);
                    CalroVex.Utils.MainAppNotify.NotifyNoDialog(
                        Common.PublicInterfaces.Utils.Enums.NotificationLevel.FatalError,
                        1003,
                        msg, ex);
                }
                else
                {
                    // Any other failure is shown as fatal with the assembly-version message, then
                    // turned into QUITINGAPP with the original exception kept as the inner
                    // exception.
                    CalroVex.Utils.MainAppNotify.NotifyDialog(
                        Common.PublicInterfaces.Utils.Enums.NotificationLevel.FatalError,
                        1080,
                        Properties.Resources.UnMatchedAssemblyVersions, ex);

                    throw new Exception(TAXmlRpcProxyBase.QUITINGAPP, ex);
                }

                // Reached only from the address-not-found branch, since every other path out of
                // the catch throws.
                return false;
            }
            // True means startup now holds serial, version and cabinet data, and an accessor
            // exists for it.
            return true;
        }


        /// <summary>
        /// Add/replace accessor in the dictionary
        /// </summary>
        /// <param name="startup">InstStartupInfo</param>
        /// <param name="accessor">iiAccessor object</param>
        public static void SetAccessorDictionary(InstStartupInfo startup, iiAccessor accessor)
        {
            // Assigning by key overwrites any accessor already stored under the same UrlString, so
            // the last one registered wins. Unlike the lookup below, no InstType check is made
            // here.
            AccessorDictionary[startup.UrlString] = accessor;
        }

        public static iiAccessor GetAccessorFromDictionary(InstStartupInfo startup)
        {
            iiAccessor accessor = null;
            AccessorDictionary.TryGetValue(startup.UrlString, out accessor);
            // An entry with the same URL but a different InstType counts as missing and gives
            // null, which makes ConnectToInstrument construct a new accessor.
            if ((accessor != null) && (accessor.startup.InstType == startup.InstType))
            {
                return accessor;
            }
            return null;
        }

        /// <summary>
        /// Get the instances accessor or design accessor if no instances accessor whose table view is visible
        /// If it's not found, neither instances accessor nor design accessor has visible table view, return null;
        /// </summary>
        /// <returns>accessor</returns>
        public static iiAccessor GetAccessorWithActiveTableView()
        {
            // The instrument accessor takes precedence. The design accessor is tried only when
            // there is no instrument accessor or its table view is hidden; with no startup given,
            // each is the first match found in the dictionary.
            iiAccessor accessor = iiAccessor.GetInstAccessor(null);
            if ((accessor != null) && accessor.linkedTableView.Visible)
                return accessor;

            accessor = iiAccessor.GetDesignAccessor(null);
            if ((accessor != null) && accessor.linkedTableView.Visible)
                return accessor;

            return null;
        }


        /// <summary>
        /// Get the Design Accessor from the project dictionary
        /// </summary>
        /// <returns></returns>
        public static iiAccessor GetDesignAccessor(CalroVex.XmlRpc.BaseInterface.InstStartupInfo startup = null)
        {
            iiAccessor retAccessor = null;

            // A null dictionary gives null whether or not a startup was passed.
            if (null == AccessorDictionary)
            {
                return null;
            }
            else if (null != startup)
            {
                // The lookup works on a clone, so the caller's startup keeps its own InstOffline
                // value. The clone is forced offline to form the design key; a clone that fails to
                // build gives null.
                CalroVex.XmlRpc.BaseInterface.InstStartupInfo designStartup = Helpers.CloneObject(startup) as CalroVex.XmlRpc.BaseInterface.InstStartupInfo;
                if (null != designStartup)
                {
                    designStartup.InstOffline = true;
                    AccessorDictionary.TryGetValue(designStartup.UrlString, out retAccessor);
                }
                return retAccessor;
            }
            else
            {
                // With no startup, the result is the first design accessor in the dictionary's
                // enumeration order, so with several design accessors it is not tied to any
                // particular instrument.
                foreach (iiAccessor accessor in accessorDictionary.Values)
                {
                    if (accessor.IsDesignAccessor())
                        return accessor;
                }

                return null;
            }
        }

        /// <summary>
        /// Get Instrument Accessor from the accessor dictionary
        /// </summary>
        /// <returns>Instrument Accessor</returns>
        public static iiAccessor GetInstAccessor(CalroVex.XmlRpc.BaseInterface.InstStartupInfo startup = null)
        {
            iiAccessor retAccessor = null;

            if (null != startup)
            {
                CalroVex.XmlRpc.BaseInterface.InstStartupInfo instStartup = Helpers.CloneObject(startup) as CalroVex.XmlRpc.BaseInterface.InstStartupInfo;
                if (null != instStartup)
                {
                    // Mirrors GetDesignAccessor with the flag forced to false, so passing a design
                    // startup finds its online counterpart under the instrument key.
                    instStartup.InstOffline = false;
                    AccessorDictionary.TryGetValue(instStartup.UrlString, out retAccessor);
                }
                return retAccessor;
            }
            else
            {
                // With no startup, the first instrument accessor met in enumeration order is
                // returned, or null if none exists.
                foreach (iiAccessor accessor in accessorDictionary.Values)
                {
                    if (accessor.IsInstAccessor())
                    {
                        retAccessor = accessor;
                        break;
                    }
                }
                return retAccessor;
            }
        }

        /// <summary>
        /// Show configuration settings dialog.
        /// </summary>
        public static void ShowOptionsDialog([System.ComponentModel.Localizable(false)] string panelToDisplay)
        {
            // If MainApp.App does not implement IOptionsHost, no dialog appears, but the cursor
            // still switches to wait and back.
            CalroVex.Utils.IOptionsHost optionsHost = MainApp.App as CalroVex.Utils.IOptionsHost;
            Cursor.Current = Cursors.WaitCursor;
            if (null != optionsHost)
                optionsHost.ShowOptionsDialog(panelToDisplay);
            // The cursor is set to Arrow rather than restored to whatever it was before the call.
            Cursor.Current = Cursors.Arrow;
        }


        /// <summary>
        /// The reflection helpers follow one pattern: they check that the member exists with the
        /// given flags, then call InvokeBase. A missing member is logged as a FatalError
        /// notification with its own code, 1112 here, and the helper returns null instead of
        /// throwing. This lookup includes non-public instance methods, and GetMethod throws
        /// AmbiguousMatchException when the name is overloaded.
        /// </summary>
        public static object CallObjectMethod([System.ComponentModel.Localizable(false)] string methodName, object obj, params object[] arguments)
        {
            CheckArgument.EnsureNotNull(methodName, obj);

            if ((null != obj) && (null == obj.GetType().GetMethod(methodName,
                BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)))
            {
                string msg = string.Format(Properties.Resources.iiAccessor_CallObjectMethod_Method_not_found_in_the_object___0___1__, obj.GetType(), methodName);
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.FatalError,
                    1112,
                    msg);
                return null;
            }

            return InvokeBase(obj, methodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, arguments);
        }

        /// <summary>
        /// Only public instance properties are found, so a non-public property is reported with
        /// code 1111 and gives null. The getter is invoked with an empty argument array.
        /// </summary>
        public static object GetObjectProperty([System.ComponentModel.Localizable(false)] string propertyName, object obj)
        {
            CheckArgument.EnsureNotNull(propertyName, obj);

            if ((null != obj) && (null == obj.GetType().GetProperty(propertyName,
                BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance)))
            {
                string msg = string.Format(Properties.Resources.iiAccessor_GetObjectProperty_Property_not_found___0___1__, obj.GetType(), propertyName);
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.FatalError,
                    1111,
                    msg);
                return null;
            }

            return InvokeBase(obj, propertyName, BindingFlags.GetProperty |
                BindingFlags.Public | BindingFlags.Instance, new object[] { });
        }

        /// <summary>
        /// The arguments are forwarded unchanged to InvokeBase as the values for the setter. A
        /// missing public instance property is logged with code 1113, and the method returns
        /// without setting anything.
        /// </summary>
        public static void SetObjectProperty([System.ComponentModel.Localizable(false)] string propertyName, object obj, params object[] arguments)
        {
            CheckArgument.EnsureNotNull(propertyName, obj);

            if ((null != obj) && (null == obj.GetType().GetProperty(propertyName,
                BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.Instance)))
            {
                string msg = string.Format(Properties.Resources.iiAccessor_SetObjectProperty_Property_not_found_and_value_is_not_set___0___1__, obj.GetType(), propertyName);
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.FatalError,
                    1113,
                    msg);
                return;
            }

            InvokeBase(obj, propertyName, BindingFlags.SetProperty |
                BindingFlags.Public | BindingFlags.Instance, arguments);
        }

        /// <summary>
        /// Both public and non-public instance fields are found. A miss is logged with code 1115
        /// and gives null.
        /// </summary>
        public static object GetObjectField([System.ComponentModel.Localizable(false)] string fieldName, object obj)
        {
            CheckArgument.EnsureNotNull(fieldName, obj);

            if ((null != obj) && (null == obj.GetType().GetField(fieldName,
                BindingFlags.GetField | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)))
            {
                string msg = string.Format(Properties.Resources.iiAccessor_GetObjectField_Field_not_found___0___1__, obj.GetType(), fieldName);
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.FatalError,
                    1115,
                    msg);
                return null;
            }

            return InvokeBase(obj, fieldName, BindingFlags.GetField | BindingFlags.NonPublic | BindingFlags.Public |
                BindingFlags.Instance, new object[] { });
        }

        /// <summary>
        /// Determine whether a method/property/field exists in given object
        /// </summary>
        /// <param name="name">Method/Property/Field name</param>
        /// <param name="obj">the object is searched for the existence of method/property/field</param>
        /// <param name="flags">specific the type of name and flags used by the search. Could be member of TypeCode in System.Reflection.BindingFlags</param>
        /// <returns>ture if the required member exists, otherwise, false</returns>
        public static bool IsObjectExist([System.ComponentModel.Localizable(false)] string name, object obj, BindingFlags flags)
        {
            // The flag tests run in a fixed order: method, property get, property set, field get,
            // field set. The first flag present decides which kind of member is searched. The full
            // flags value goes to the reflection lookup, so it must also include Instance or
            // Static and Public or NonPublic, or nothing matches and the result is false.
            if (null == obj)
                return false;

            if ((flags & BindingFlags.InvokeMethod) == BindingFlags.InvokeMethod)
                return obj.GetType().GetMethod(name, flags) != null;
            else if ((flags & BindingFlags.GetProperty) == BindingFlags.GetProperty)
                return obj.GetType().GetProperty(name, flags) != null;
            else if ((flags & BindingFlags.SetProperty) == BindingFlags.SetProperty)
                return obj.GetType().GetProperty(name, flags) != null;
            else if ((flags & BindingFlags.GetField) == BindingFlags.GetField)
                return obj.GetType().GetField(name, flags) != null;
            else if ((flags & BindingFlags.SetField) == BindingFlags.SetField)
                return obj.GetType().GetField(name, flags) != null;
            else
                return false;
        }

        /// <summary>
        /// Get a field value using the given binding flags
        /// </summary>
        public static object GetObjectField([System.ComponentModel.Localizable(false)] string fieldName, object obj, BindingFlags bindingFlags)
        {
            // The caller's flags drive both the existence check and InvokeBase. A miss is logged
            // with code 1116, separate from the other overload's 1115.
            CheckArgument.EnsureNotNull(fieldName, obj, bindingFlags);

            if ((null != obj) && (null == obj.GetType().GetField(fieldName, bindingFlags)))
            {
                string msg = string.Format(Properties.Resources.iiAccessor_GetObjectField_Field_not_found___0___1__, obj.GetType(), fieldName);
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.FatalError,
                    1116,
                    msg);
                return null;
            }

            return InvokeBase(obj, fieldName, bindingFlags, new object[] { });
        }

        /// <summary>
        /// A field that is not found is logged with code 1114, and the method returns without
        /// assigning.
        /// </summary>
        public static void SetObjectField([System.ComponentModel.Localizable(false)] string fieldName, object obj, params object[] arguments)
        {
            CheckArgument.EnsureNotNull(fieldName, obj);

            if ((null != obj) && (null == obj.GetType().GetField(fieldName,
                BindingFlags.SetField | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)))
            {
                string msg = string.Format(Properties.Resources.iiAccessor_SetObjectField_Field_not_found_and_value_not_set___0___1__, obj.GetType(), fieldName);
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.FatalError,
                    1114,
                    msg);
                return;
            }

            InvokeBase(obj, fieldName, BindingFlags.SetField, arguments);
        }

        public static void ShowInstrumentErrorAndWarning()
        {
            // Does nothing unless the main application exposes an instrument that is an
            // IThermalInstrument.
            IHasInstrument hasInstHost = MainApp.App as IHasInstrument;
            if (null != hasInstHost)
            {
                IThermalInstrument instrument = hasInstHost.Instrument as IThermalInstrument;

                if (null != instrument)
                {
                    // The remote call returns the instrument's current error and warning strings,
                    // using the startup of the instrument's own accessor.
                    string[] errorAndWarnings = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.GetErrorsAndWarnings",
                        typeof(string[]), instrument.Accessor.Startup) as string[];

                    // Numbering starts at 1, and each entry is translated through GetInstString.
                    // Two entries give lines "1 - first" and "2 - second" under a header naming
                    // the instrument type and serial.
                    int errOrderNum = 1;
                    if ((null != errorAndWarnings) && (errorAndWarnings.Length > 0))
                    {
                        StringBuilder strBuilder = new StringBuilder();
                        strBuilder.AppendLine(string.Format(ThermalResources.Properties.Resources.iiAccessor_ShowInstrumentErrorAndWarning_TA__0____1___Errors_and_Warnings,
                            instrument.Accessor.Startup.InstTypeName, instrument.Accessor.Startup.InstSerial));
                        strBuilder.AppendLine();

                        foreach (string error in errorAndWarnings)
                        {
                            strBuilder.AppendLine(string.Format("{0} - {1}", errOrderNum++, instrument.Accessor.GetInstString(error)));
                        }

                        string errors = strBuilder.ToString();
                        // The report goes to the temp folder as InstError_ followed by the serial
                        // and .Txt. A later report for the same serial overwrites the earlier one.
                        string errWrnPath = Path.GetTempPath() + string.Format("InstError_{0}.Txt", instrument.Accessor.Startup.InstSerial);
                        StreamWriter wrtr = new StreamWriter(errWrnPath);
                        wrtr.Write(errors);
                        wrtr.Close();

                        // Process.Start on the file path opens it with whatever program the shell
                        // associates with the .Txt extension.
                        Process.Start(errWrnPath);
                    }
                    else
                    {
                        // A null or empty reply shows a warning box instead of writing a file.
                        TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.InstErrorAndWarningTitle,
                            ThermalResources.Properties.Resources.NoInstErrorWarningMsg, MessageBoxIcon.Warning);
                    }
                }
            }
        }
        #endregion

    }
}
