/*
 * Gives the main application object its document, user-check, image-export and notification
 * services, mostly by forwarding calls to helper objects: the documents manager, the window
 * manager, the results manager, the XAML control registry and the notification handler. The active
 * document, view and window are all read from the window selected in the form's dock manager. User
 * checks compare names held in access groups with the lowercased Windows account name and with the
 * user's translated Windows group names, which are gathered once into the windowsGroups collection
 * and reused. Image export asks for a file through a save dialog whose folder and filter choice
 * are kept in user settings, then hands the file to the active view's own exporter. Many members
 * first test ResultsManager or Settings for null and then return null or false, or do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.Guardian;
using CalroVex.Common.LightListView;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TriosScripting;
using CalroVex.CommonComponents.Variables;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using Trios.DocumentManagers;
using AppDefaults = CalroVex.Common.Guardian.AppDefaults;

namespace Trios
{
    /// <summary>
    /// Wrapper class for TRIOS application.
    /// </summary>
    public partial class EuphylliaAppWrap : IScriptApp, IMainApp, INotifyable2, IToolWindowHost, IXAMLSupportApp, ICommandRouter, IGeometryApp, IHasInstrument, IStatusBarHost, IRibbonHost, IVariablesApp, IDocViewApp, ICmdConsumerExtended, IOptionsHost, IKeyedOptionsApp, IKeyedOptionsFromMfgProvider, IToolWindowProvider, IAppInstruments, IAppAutomation, IHasPyThunkInterfaceFactory, IGuardianLicensing, IGuardianUserResolver, INotifyPropertyChanged, IPerformBatchOnDoc, IGuardianImportSupport, ISupportUnitPrefOverrides, IPdfPrinter, IDscRestApiVerificationHost, ITmaRestApiVerificationHost, ITgaRestApiVerificationHost, ISdtRestApiVerificationHost, IHrRestApiVerificationHost, IDmaRestApiVerificationHost, IRestApiTriJsonExportHost, IRestApiLicenseContext
    {
        public IGeometryManager GeometryManager
        {
            get
            {
                // Null when there is no instrument or it does not implement IInstrumentGeometry,
                // so callers must allow for a missing geometry manager.
                var igeo = Instrument as IInstrumentGeometry;

                return igeo?.GeometryManager;
            }
        }

        /// <summary>
        /// The context argument is ignored, so every caller gets the same dock manager.
        /// </summary>
        public DockManager GetDockManager(string context) { return DockManager; }

        public void Add(IAppDoc appDocument)
        {
            _documentsManager.Add(appDocument);
        }

        public void Remove(IAppDoc appDocument)
        {
            _documentsManager.Remove(appDocument);
        }

        public IAppView ActiveView
        {
            get
            {
                // The explicit cast below assumes every document shown in a document window
                // implements IViewableDoc; any other document type throws InvalidCastException.
                var win = ActiveDocWindow;

                if (win != null)
                    return ((IViewableDoc)win.Doc).ActivePhysicalView;
                else
                    return null;
            }
        }

        public IAppDoc ActiveDoc
        {
            get
            {
                var win = ActiveDocWindow;

                return win?.Doc;
            }

            // Activates the window already showing the document, or displays a new window when
            // none holds it, then tells the results manager which document is active. Any
            // exception is swallowed, so the caller gets no error when the switch fails.
            set
            {
                try
                {
                    bool bFound = false;
                    // The loop has no break, so every window showing the same document is
                    // activated in turn.
                    foreach (object item in _theForm.DockManager.DocumentWindows)
                    {
                        var window = item as AppDocWindow;
                        if (window != null && window.Doc == value)
                        {
                            bFound = true;
                            ((TabbedMdiWindow)window).Activate();
                            ((TabbedMdiWindow)window).Activate();
                        }
                    }
                    // Reached only when no open document window holds the document, so the window
                    // manager is asked to display one.
                    if (!bFound)
                    {
                        WindowManager.DisplayDocumentWindow(value);
                        WindowManager.DisplayDocumentWindow(value);
                    }
                    if (ResultsManager != null)
                        ResultsManager.UpdateActiveDocView(value);
                }
                catch { }
            }
        }

        public event EventHandler<DocumentEventArgs> ActiveDocumentChanged;
        /// <summary>
        /// Handlers receive the current ActiveDoc, which is null when no document window is
        /// selected. The results manager view and the ribbon button states are then brought in line
        /// with that document. Copying the delegate first keeps a handler that unsubscribes between
        /// the check and the call from causing a null call.
        /// </summary>
        private void OnActiveDocumentChanged()
        {
            EventHandler<DocumentEventArgs> eh = ActiveDocumentChanged;
            if (eh != null)
            {
                eh(this, new DocumentEventArgs(ActiveDoc));
            }

            if (ResultsManager != null)
                ResultsManager.UpdateActiveDocView(ActiveDoc);

            if (_theForm != null)
            {
                _theForm.TriggerUpdateRibbonStates();
            }
        }

        public event EventHandler<ClosedViewEventArgs> DocumentViewClosed;
        private void OnDocumentViewClosed(AppDocWindow dw)
        {
            DocumentViewClosed?.Invoke(this, new ClosedViewEventArgs(dw));
        }

        public event EventHandler<ClosedViewEventArgs> DocumentViewClosing;
        private void OnDocumentViewClosing(AppDocWindow dw)
        {
            DocumentViewClosing?.Invoke(this, new ClosedViewEventArgs(dw));
        }

        public event EventHandler<DocumentEventArgs> DocumentAdded;
        /// <summary>
        /// Handlers receive the added document; nothing happens when no one is subscribed.
        /// </summary>
        internal void OnDocumentAdded(IAppDoc document)
        {
            EventHandler<DocumentEventArgs> eh = DocumentAdded;
            if (eh != null)
            {
                eh(this, new DocumentEventArgs(document));
            }
        }

        public event EventHandler<DocumentEventArgs> DocumentAboutToBeRemoved;
        internal void OnDocumentAboutToBeRemoved(IAppDoc document)
        {
            EventHandler<DocumentEventArgs> eh = DocumentAboutToBeRemoved;
            if (eh != null)
            {
                eh(this, new DocumentEventArgs(document));
            }
        }

        public IAppDocWindow ActiveDocWindow
        {
            get
            {
                // Null when nothing is selected or when the selected dock window is not an
                // IAppDocWindow.
                return _theForm.DockManager.SelectedDocument as IAppDocWindow;
            }
        }

        /// <summary>
        /// True only when the window manager finds a window for the document and it is a
        /// TabbedMdiWindow; a found window of another type counts as not displayed.
        /// </summary>
        public bool IsDocumentDisplayed(IAppDoc document)
        {
            bool bFound = false;
            TabbedMdiWindow w = WindowManager.FindDocumentWindow(document) as TabbedMdiWindow;

            if (w != null)
            {
                bFound = true;
            }

            return bFound;
        }

        public bool IgnoreDocChange
        {
            get
            {
                // Reads through the static Instance rather than this object, and reports false
                // until a results manager exists.
                if (Instance != null && Instance.ResultsManager != null)
                    return Instance.ResultsManager.IgnoreDocChange;
                else
                    return false;
            }
        }

        public object AppNavigationBar
        {
            get
            {
                // Null until both the static Instance and its results manager exist.
                if (Instance != null && Instance.ResultsManager != null)
                    return Instance.ResultsManager.AppNavigationBar;
                else
                    return null;
            }
        }

        public IAppDocWindow CloseDocumentWindow(IAppDoc document)
        {
            return WindowManager.CloseDocumentWindow(document);
        }

        public IApplicationPropertiesEdit Settings
        {
            get
            {
                // Null unless the results manager exists and its settings object also implements
                // IApplicationPropertiesEdit.
                if (ResultsManager != null && ResultsManager.Settings != null && ResultsManager.Settings is IApplicationPropertiesEdit)
                    return ResultsManager.Settings as IApplicationPropertiesEdit;
                else
                    return null;
            }
        }

        /// <summary>
        /// The results manager serves as the document manager, so this is null whenever
        /// ResultsManager is.
        /// </summary>
        public IDocumentManager DocumentManager
        {
            get { return ResultsManager; }
        }

        public void AddGraphView(IAppDoc document, List<Guid> zoneIds, IGraphAxisDefaultsCollection axisSettings)
        {
            if (ResultsManager != null)
            {
                // Off the UI thread the work is queued with BeginInvokeForUI and this method
                // returns before the view exists; on the UI thread the view is added at once.
                if (InvokeRequiredForUI)
                    BeginInvokeForUI(new AddGraphViewCallback(AddGraphViewMethod), new object[] { document, zoneIds, axisSettings });
                else
                    AddGraphViewMethod(document, zoneIds, axisSettings);
            }
        }

        private void AddGraphViewMethod(IAppDoc document, List<Guid> zoneIds, IGraphAxisDefaultsCollection axisSettings)
        {
            // Checked again because a queued call runs later than the first check, by which time
            // the results manager may be gone.
            if (ResultsManager != null)
            {
                ResultsManager.AddGraphView(document, zoneIds, axisSettings);
            }
        }

        public bool IsDocumentLoaded(DocumentType type, string fileName, out IAppDoc loadedDocument)
        {
            return DocumentsManager.IsDocumentLoaded(type, fileName, out loadedDocument);
        }

        /// <summary>
        /// Returns null unless resultsFile implements IResultsFile and instrument implements
        /// IInstrument. The new document comes back typed as object, so callers must cast it.
        /// </summary>
        public object Create(object resultsFile, object instrument)
        {
            IResultsFile resultsFileLegacy = resultsFile as IResultsFile;

            //If we are not dealing with a IResults file and an instrument object, we should not go on.
            if (resultsFileLegacy == null || !((instrument as IInstrument) != null))
                return null;

            ResultsDoc newDoc = new ResultsDoc(resultsFileLegacy, instrument as IInstrument);
            return newDoc;
        }

        public bool Loading
        {
            get { return DocumentsManager.Loading; }
        }

        public event EventHandler<EventArgs> FinishedLoading;
        internal void OnFinishedLoading()
        {
            EventHandler<EventArgs> eh = FinishedLoading;
            if (eh != null)
            {
                eh(this, new EventArgs());
            }
        }

        /// <summary>
        /// Case-insensitive test of whether directory equals the savePath preference or lies
        /// beneath it; false when there are no settings.
        /// </summary>
        public bool IsUnderDefaultFolder(string directory)
        {
            if (Settings != null)
            {
                var defaultPath = (Settings.GetPreferenceValue("savePath")).ToString();

                // Appending a backslash before StartsWith keeps sibling folders from matching.
                // With savePath C:\Data, both c:\data\run1 and C:\DATA give true, while C:\Data2
                // gives false.
                return directory.ToLower() == defaultPath.ToLower() || directory.ToLower().StartsWith(defaultPath.ToLower() + @"\");
            }
            else return false;
        }

        public bool ShowAndAllowNewSpreadsheetIfNotIdle { get; set; }

        /// <summary>
        /// Returns the associated XAML control 
        /// </summary>
        public object GetXAMLControl(Control docTab)
        {
            return _xamlControls.GetXAMLControl(docTab);
        }

        /// <summary>
        /// Associates a xaml control with the given window
        /// </summary>
        public void SetXAMLControl(Control docTab, object xamlControl)
        {
            _xamlControls.SetXAMLControl(docTab, xamlControl);
        }

        /// <summary>
        /// Disables the controls to prevent any more updates/processing
        /// </summary>
        public void FreezeAllXAMLControls()
        {
            _xamlControls.FreezeAllXAMLControls();
        }

        /// <summary>
        /// Resumes any previously disabled controls to continue processing 
        /// XAML messages.
        /// </summary>
        public void ThawAllXAMLControls()
        {
            _xamlControls.ThawAllXAMLControls();
        }

        /// <summary>
        /// Tests to see if the command binding context is set up for the
        /// given docTab.
        /// </summary>
        public object XAMLControlIfContains(Control docTab)
        {
            return _xamlControls.XAMLControlIfContains(docTab);
        }

        /// <summary>
        /// Tells the command binding that it is free do start listening
        /// to XAML messages again.
        /// </summary>
        public void XAMLControlAvailable(Control docTab)
        {
            _xamlControls.XAMLControlAvailable(docTab);
        }

        public object XAMLFreeControl(Control docTab)
        {
            return _xamlControls.XAMLFreeControl(docTab);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name, so a property setter
        /// can call this with no argument.
        /// </summary>
        public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string CurrentUserName
        {
            get
            {
                if (_currentUserName != null && _currentUserName != "")
                {
                    return _currentUserName;
                }
                else
                { 
                    string userName = "unknown";
                    var currentUserIdentity = WindowsIdentity.GetCurrent();
                    if (currentUserIdentity != null)
                    {
                        userName = currentUserIdentity.Name.ToLower();
                    }
                    return userName;
                }
            }
        }

        /// <summary>
        /// Matches first on the exact lowercased account name, then on any Windows group the user
        /// belongs to. Group entries are compared as stored, case-sensitively, so only entries held
        /// in lowercase can match either way. An empty group returns false without querying
        /// Windows.
        /// </summary>
        public bool IsCurrentUserInGroup(IGuardianGroup group)
        {
            if (group.Users.Count == 0) return false;
            // The using declaration disposes the identity when the method returns.
            using var currentUserIdentity = WindowsIdentity.GetCurrent();

            if (group.Users.Any(x => x.Name == currentUserIdentity.Name.ToLower()))
                return true;

            // Group SIDs are translated to account names only while the collection is empty; later
            // calls reuse the names found the first time.
            if (windowsGroups.Count == 0)
            {
                IdentityReferenceCollection irc = currentUserIdentity.Groups;
                foreach (IdentityReference ir in irc)
                {
                    try
                    {
                        // A SID that cannot be translated to an account name throws and is
                        // skipped, so that group can never match.
                        IdentityReference translation = ir.Translate(typeof(NTAccount));
                        if (!windowsGroups.Contains(translation.Value.ToLower()))
                        {
                            windowsGroups.Add(translation.Value.ToLower());
                        }
                    }
                    catch (Exception)
                    { }
                }
            }

            foreach (var user in group.Users)
            { 
                // Any entry in the group naming one of the user's Windows groups is enough for
                // true.
                if (windowsGroups.Contains(user.Name))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike IsCurrentUserInGroup, a direct match on the account name is not counted. Only
        /// group entries naming one of the user's Windows groups are returned, and the list is
        /// empty when there are none.
        /// </summary>
        public List<IGuardianUser> UsersLinkedToCurrentUser(IGuardianGroup group)
        {
            List<IGuardianUser> users = new List<IGuardianUser>();
            if (group.Users.Count == 0) return users;
            var currentUserIdentity = WindowsIdentity.GetCurrent();

            if (windowsGroups.Count == 0)
            {
                IdentityReferenceCollection irc = currentUserIdentity.Groups;
                foreach (IdentityReference ir in irc)
                {
                    try
                    {
                        IdentityReference translation = ir.Translate(typeof(NTAccount));
                        if (!windowsGroups.Contains(translation.Value.ToLower()))
                        {
                            windowsGroups.Add(translation.Value.ToLower());
                        }
                    }
                    catch (Exception)
                    { }
                }
            }

            foreach (var user in group.Users)
            {
                if (windowsGroups.Contains(user.Name))
                    users.Add(user);
            }
            return users;
        }

        public bool IsValidCredentials(string name, string password)
        {
            int index = name.IndexOf('\\');
            string domain = string.Empty;
            string userName = name;
            if (index != -1)
            {
                domain = name.Substring(0, index);
                userName = name.Substring(index + 1);
            }

            // Lowercased name of the account running the application, used in the lockout message
            // instead of the name that was typed.
            string prefix = WindowsIdentity.GetCurrent().Name.ToLower();

            IntPtr userToken = IntPtr.Zero;
            // Only the success flag is used; any token returned is closed straight away.
            var loggedIn = LogonUser(userName, domain, password, 2, 0, ref userToken);
            if (userToken != IntPtr.Zero)
                CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager.NativeMethods.CloseHandle(userToken);
            // After a failed logon, the lockout check looks at the account running the application
            // through UserPrincipal.Current, not at the account that was typed.
            if (!loggedIn)
            {
                //check to see if the account is locked
                UserPrincipal user = null;
                try
                {
                    user = UserPrincipal.Current;
                }
                catch (Exception e)//this may throw exceptions for no reason in some environments where the users machine does not contact the domain controller
                {
                    _notifyHandler.NotifyNoDialogDebug($"Call to UserPrincipal.Current Failed in checking if user account is locked: {e}");
                }

                if (user != null)
                {
                    // On lockout, two error notifications with code 10609 are logged and a message
                    // box is shown before ExitWindowsEx is called. The false result is returned
                    // only if that call comes back.
                    if (user.IsAccountLockedOut())
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10609, string.Format(CalroVex.Common.GuardianUI.Properties.Resources.GuardianUnseccessfulLoginAttempt, prefix));
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10609, Properties.Resources.InvalidPasswordUserAccountIsNowLocked);
                        TAMessageBox.Show(Properties.Resources.LockedAccount, Properties.Resources.Error_Title, MessageBoxIcon.Error, "");
                        ExitWindowsEx(0, 0);
                    }
                }
            }

            return loggedIn;
        }

        /// <summary>
        /// Runs two checks, and each shows an error box and returns false when it fails. First, the
        /// Administrator group in the imported settings must name at least one user or group that
        /// exists on its machine or domain. Second, the current user must appear in one of the
        /// imported groups, either by name or through a Windows group.
        /// </summary>
        public bool CanCurrentUserImportSettings(IGuardian guardianToImport)
        {
            string userName, machineOrDomainName;
            bool canUseInstance = false;
            IGuardianGroup administratorGroup = guardianToImport.GroupManager.Groups.FirstOrDefault(x => x.Id == AppDefaults.DefaultGroupId.Administrator);
            foreach (var user in administratorGroup.Users)
            {
                //its either DOMAIN\User or ComputerName\User or user (if just the user is in the setting).
                InplaceNetworkUserNameEdit.UserDomainFromString(user.Name, out userName, out machineOrDomainName);

                string AdPath = string.Format($"WinNT://{machineOrDomainName}/{userName},user");
                try
                {
                    if (DirectoryEntry.Exists(AdPath))//If this doesn't throw an exception then it is an active directory user
                    {
                        canUseInstance = true;
                        break;
                    }
                }
                catch //if it isn't a user try a group
                {
                    // Reached only when the user lookup throws. When Exists simply returns false,
                    // the loop moves to the next entry without trying a group.
                    string groupPath = string.Format($"WinNT://{machineOrDomainName}/{userName},group");

                    try
                    {
                        if (DirectoryEntry.Exists(groupPath))
                        {
                            canUseInstance = true;
                            break;
                        }
                    }
                    catch { }
                }
            }
            if (!canUseInstance)
            {
                TAMessageBox.Show(MainForm, Properties.Resources.Error_Title, Properties.Resources.CannotImportGuardianNoAdmin, MessageBoxIcon.Error);
                return false;
            }

            var currentUserIdentity = WindowsIdentity.GetCurrent();

            //check for direct user match first before we check the groups
            foreach (var group in guardianToImport.GroupManager.Groups)
            {
                if (group.Users.Any(x => x.Name == currentUserIdentity.Name.ToLower()))
                    return true;
            }

            IdentityReferenceCollection irc = currentUserIdentity.Groups;
            // A local list, separate from the shared windowsGroups collection, so this check
            // always translates the groups afresh and leaves that collection untouched.
            List<string> windowsGroups = new List<string>();
            foreach (IdentityReference ir in irc)
            {
                try
                {
                    IdentityReference translation = ir.Translate(typeof(NTAccount));
                    if (!windowsGroups.Contains(translation.Value.ToLower()))
                    {
                        windowsGroups.Add(translation.Value.ToLower());
                    }
                }
                catch (Exception)
                { }
            }

            foreach (var group in guardianToImport.GroupManager.Groups)
            {
                foreach (var user in group.Users)
                {
                    // Any imported group with an entry naming one of the user's Windows groups
                    // allows the import.
                    if (windowsGroups.Contains(user.Name))
                        return true;
                }
            }
            TAMessageBox.Show(MainForm, Properties.Resources.Error_Title, Properties.Resources.CannotImportGuardianNoUser, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// Catches everything, so any failure ends in a warning dialog that names the file when one
        /// was chosen.
        /// </summary>
        private void SendToImageFile()
        {
            // Png only seeds the variable; GetSaveImageFileName always sets both values.
            ImageFormat imageFormat = ImageFormat.Png;
            string imageFile = string.Empty;

            try
            {
                //Get the image format and file name - if not valid return.
                if (GetSaveImageFileName(out imageFormat, out imageFile))
                {
                    //check the currently active view - graph, xbar, status...
                    if (ActiveView is IImageExportSupport view)
                    {
                        // Both stay -1 unless WYSIWYG is disabled, in which case the sizes stored
                        // in settings are passed to the view instead.
                        int height = -1, width = -1;
                        // Nothing is saved and no message appears when the settings are not
                        // ResultsManagerSettings or the active view does not implement
                        // IImageExportSupport.
                        if (Instance.ResultsManager.Settings is ResultsManagerSettings settings)
                        {
                            //If wysiwyg is disabled we have 0 chance of knowing if it will layout with the printer for the height and width - so if we know these valeus (printer not avail)
                            //then calculate the necessary size here to layout the print so the export is respecting the WYSIWYG size - within reason!
                            if (settings.IsWYSIWIGDisabled)
                            {
                                height = settings.ExportImageHeight;
                                width = settings.ExportImageWidth;
                            }

                            //Save the view to the image file.
                            if (view.SaveToImageFile(imageFile, imageFormat, width, height))
                                Instance.NotifyNoDialog(NotificationLevel.Information, 10109, string.Format(Properties.Resources.NotifySaveImageSucceeded, imageFile, imageFormat));
                            else
                                Instance.NotifyDialog(NotificationLevel.Warning, 10110, string.Format(Properties.Resources.NotifySaveImageFailed, imageFile, imageFormat));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (string.IsNullOrEmpty(imageFile))
                    Instance.NotifyDialog(NotificationLevel.Warning, 10110, Properties.Resources.NotifySaveImageFailedNoName, e, true);
                else
                    Instance.NotifyDialog(NotificationLevel.Warning, 10110, string.Format(Properties.Resources.NotifySaveImageFailed, imageFile, imageFormat), e, true);
            }
        }

        /// <summary>
        /// Shows a save dialog that opens in the last folder and filter used and stores the new
        /// choices for next time. Returns true and the chosen format and path only when the user
        /// confirms.
        /// </summary>
        private bool GetSaveImageFileName(out ImageFormat format, out string fileName)
        {
            using (var dialog = DialogWrapper.CreateFromCommonDialog(new SaveFileDialog()))
            {
                string saveAsTextDirectory = (string)_prefs.GetUserSetting(ImageSaveDirectoryValueName, string.Empty);
                // Defaults to filter index 2, which the switch below maps to Png.
                int lastFilterIndex = (int)_prefs.GetUserSetting(ImageSaveFilterIndexValueName, 2);

                var (dlResult, (selectedFileName, selectedFilterIndex)) = dialog.ShowDialog(
                    (dlg) =>
                    {
                        dlg.InitialDirectory = saveAsTextDirectory;
                        dlg.Filter = Properties.Resources.ImageFileSaveAsFilters;
                        dlg.FilterIndex = lastFilterIndex;
                        dlg.RestoreDirectory = true;
                    },
                    (dlgResult, dlg) => (dlg.FileName, dlg.FilterIndex),
                    () =>
                        ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                            .Get<ITriosModalDialogDefaultResultProvider>()
                            .EuphylliaAppWrap_PromptSaveImageFileName(saveAsTextDirectory, lastFilterIndex)
                );

                // On any other result the method returns false with Png and an empty name, and the
                // stored folder and filter stay unchanged.
                if (dlResult == DialogResult.OK)
                {
                    // Only the folder is kept, so the next dialog opens there with no file name
                    // filled in.
                    _prefs.SetUserSetting(ImageSaveDirectoryValueName, Path.GetDirectoryName(selectedFileName));
                    _prefs.SetUserSetting(ImageSaveFilterIndexValueName, selectedFilterIndex);

                    // Filter indexes start at 1. Index 1, or any index not listed, gives Jpeg, and
                    // 2 to 6 give Png, Gif, Bmp, Tiff and Wmf. For example, picking the fourth
                    // filter saves as Bmp.
                    format = ImageFormat.Jpeg;
                    switch (selectedFilterIndex)
                    {
                        case 2: format = ImageFormat.Png; break;
                        case 3: format = ImageFormat.Gif; break;
                        case 4: format = ImageFormat.Bmp; break;
                        case 5: format = ImageFormat.Tiff; break;
                        case 6: format = ImageFormat.Wmf; break;
                    }
                    fileName = selectedFileName;

                    return true;
                }
                format = ImageFormat.Png;
                fileName = String.Empty;

                return false;
            }
        }

        /// <summary>
        /// The notification members all hand their arguments to _notifyHandler unchanged, so
        /// levels, codes and clearing codes mean whatever that handler does with them.
        /// </summary>
        public void NotifyDialog(NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool addPleaseContactTa = false, bool waitForUserResponseIfNonUiThread = false, List<ushort> clearingCodes = null)
        {
            _notifyHandler.NotifyDialog(level, notificationCode, message, e, addPleaseContactTa, waitForUserResponseIfNonUiThread, clearingCodes);
        }


        public void NotifyDialogWithRequest(NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool addPleaseContactTa = false, bool waitForUserResponseIfNonUiThread = false, List<ushort> clearingCodes = null)
        {
           _notifyHandler.NotifyDialogWithRequest(level, notificationCode, message, e, addPleaseContactTa, waitForUserResponseIfNonUiThread, clearingCodes);
        }

        public void NotifyNoDialog(NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool ensureControlVisible = false)
        {
             _notifyHandler.NotifyNoDialog(level, notificationCode, message, e, ensureControlVisible);
        }

        public bool NotificationDialogDisplayed
        {
            get
            {
                return _notifyHandler.NotificationDialogDisplayed;
            }
        }

        public void NotifyNoDialogDebug(string message, Exception e = null, bool ensureControlVisible = false)
        {
            // Debug messages are sent at Debug level with the fixed code 10000 and no dialog.
            _notifyHandler.NotifyNoDialog(NotificationLevel.Debug, 10000, message, e, ensureControlVisible);
        }

        public void CloseDialog()
        {
            _notifyHandler.CloseDialog();
        }

        public void ShowNext()
        {
            _notifyHandler.ShowNext();
        }

        public void ShowPrevious()
        {
            _notifyHandler.ShowPrevious();
        }

        public void DisableLogStorage()
        {
           _notifyHandler.DisableLogStorage();
        }

        public void EnableLogStorage()
        {
            _notifyHandler.EnableLogStorage();
        }

        internal ApplicationPreferences ApplicationPreferences
        {
            get
            {
                // Created on first read; the same instance is returned on every later read.
                if (_applicationPreferences == null)
                {
                    _applicationPreferences = new ApplicationPreferences();
                }
                return _applicationPreferences;
            }
        }

        internal Trios.Reports.Interfaces.IReportDocumentsService ReportDocumentsService
        {
            get; private set;
        }
       
        public void EmptyWorkingSetMemory()
        {
            // Asks Windows to trim this process's working set. Pages are read back in as they are
            // used again, and managed objects are not freed.
            Trios.NativeMethods.EmptyWorkingSet(Process.GetCurrentProcess().Handle);
        }

        /// <summary>
        /// Removes user-defined variables that are not global, are marked as results-file variables
        /// and are used by no open document other than documentToIgnore. Global variables and all
        /// other variables are left in place.
        /// </summary>
        public void FixUnusedVariables(ResultsDoc documentToIgnore)
        {
            //We need to remove any unused variables that were temporarily added
            //for tas operations - for example data tools table to data count.

            VariableCollection vars = VariablesManager.Instance.GetVariables(VariableType.UserDefined);
            foreach (Variable v in vars)
            {
                if (v is UserDefinedVariable uv)
                {
                    if (uv.IsGlobal == false)
                    {
                        if (uv.ResultsFileVariable)
                        {
                            // Passing documentToIgnore lets a document that is going away drop its
                            // variables even though it still refers to them.
                            if (ResultsManager.AnyDocumentUsingVariable(v.Id, documentToIgnore) == false)
                            {
                                VariablesManager.Instance.RemoveVariable(v);
                            }
                        }
                    }
                }
            }
        }
    }
}
