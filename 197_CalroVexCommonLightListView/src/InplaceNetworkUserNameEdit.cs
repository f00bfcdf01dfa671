using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.DirectoryServices;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace CalroVex.Common.LightListView
{
    /// <summary>
    /// Text editor for the user in a domain\user pair.
    /// </summary>
    public class InplaceNetworkUserNameEdit : ComboBox, IInplaceEditor
    {
        #region private static readonly
        /// <summary>
        /// Every entry is stored in lower case so that the Contains checks against lowered input
        /// match. A name is added again each time PopulateDomainList runs, so duplicates are
        /// possible.
        /// </summary>
        private static readonly StringCollection DomainList = new StringCollection();
        /// <summary>
        /// Maps a lower-case domain to its lower-case names. The bool is true for a group and false
        /// for a user. Any access to this dictionary or its lists should hold ThreadLocker.
        /// </summary>
        private static readonly Dictionary<string, List<KeyValuePair<string, bool>>> _userLists = new Dictionary<string, List<KeyValuePair<string, bool>>>();
        private static readonly object ThreadLocker = new Object();
        private static readonly object DomainThreadLocker = new Object();
        #endregion private static readonly

        #region public property
        /// <summary>
        /// Get a copy of the user lists from the domains so that things can be iterated.
        /// </summary>
        public static Dictionary<string, List<KeyValuePair<string, bool>>> UserLists
        {
            get
            {
                // Each list is copied under the lock, so callers can enumerate the result while
                // worker threads keep appending to the live lists.
                lock (ThreadLocker)
                {
                    Dictionary<string, List<KeyValuePair<string, bool>>> returnLists = 
                        new Dictionary<string, List<KeyValuePair<string, bool>>>();
                    foreach (KeyValuePair<string, List<KeyValuePair<string, bool>>> userListPair in _userLists)
                    {
                        returnLists.Add(userListPair.Key, new List<KeyValuePair<string, bool>>(userListPair.Value));
                    }
                    return returnLists;
                }
            }
        }
        #endregion public property

        #region private property
        /// <summary>
        /// Update timer to watch for access to domain list.
        /// </summary>
        private System.Windows.Forms.Timer UpdateTimer { get; set; }
        #endregion private property

        #region private fields
        private bool _disposed;
        private string _firstValue = string.Empty;
        private bool _completeEdit;
        private string _domainSelected = string.Empty;
        /// <summary>
        /// Domains that this instance has a worker running for. It stops a second worker for the
        /// same domain being started on each CheckUserListAvailable call.
        /// </summary>
        private readonly List<string> runningDomainThreads = new List<string>();
        private readonly object runningDomainThreadLock = new Object();
        #endregion private fields

        #region event handling
        public event KeyEventHandler EditComplete;
        public event EventHandler DomainUpdated;
        public event KeyEventHandler EditStart;
        #endregion event handling

        #region constructor
        /// <summary>
        /// Create a user text editor.  Domains can be dynamically dropped in or added to the UserLists dictionary.
        /// </summary>
        public InplaceNetworkUserNameEdit()
        {
            Initialized = false;
            // The style starts as Simple and becomes DropDown in UpdateDropList only once there
            // are items to show.
            DropDownStyle = ComboBoxStyle.Simple;
        }

        /// <summary>
        /// Create a user edit pre-populated with expected domains - not required, may update user lists faster.
        /// </summary>
        /// <param name="domains">Domain to preload.</param>
        public InplaceNetworkUserNameEdit(List<string> domains)
        {
            Initialized = false;
            DropDownStyle = ComboBoxStyle.Simple;
            foreach (string domain in domains)
            {
                // Each domain that is found in DomainList starts a background worker. On the first
                // call this also runs the synchronous LDAP domain query on the constructing
                // thread.
                CheckUserListAvailable(domain);
            }
        }

        /// <summary>
        /// Make sure to clean up the threads running in an in-place edit.
        /// </summary>
        /// <param name="disposing">Whether disposing during the finalizer or dispose steps.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag is set here and never cleared. Workers see it only on their next loop pass,
            // which can be up to 5 seconds later, and then leave.
            StopTimer();
            _disposed = true;
            base.Dispose(disposing);
        }
        #endregion constructor

        #region overridden methods on events
        /// <summary>
        /// When the focus is lost during in-place editing.
        /// </summary>
        /// <param name="e">Event arguments that have next to nothing.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            // The event is raised only when focus has left the control and all of its children.
            // Focus moving to the combo's own child edit does not end the edit.
            if (!ContainsFocus)
            {
                base.OnLostFocus(e);
                // _completeEdit makes EditComplete fire once per edit session. It is reset to
                // false when the control becomes visible again.
                if (EditComplete != null && !_completeEdit)
                {
                    _completeEdit = true;
                    EditComplete(this, null);
                }
            }
        }

        /// <summary>
        /// When a key goes down in the text box.
        /// </summary>
        /// <param name="e">Event arguments for key down.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            {
                // Avoids the annoying windows sound when you press enter.
                e.SuppressKeyPress = true;
                if (EditComplete != null && !_completeEdit)
                {
                    _completeEdit = true;
                    EditComplete(this, e);
                }
            }
            else
            {
                // Only keys other than Tab, Return and Escape reach this call, so KeyDown
                // handlers still run for ordinary keys.
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Override the control's on text changed to allow for color change.
        /// Color change used to say whether the user name is valid.
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Cursor = Cursors.WaitCursor;
            // Change color to let the user know if the name format is incorrect.
            BackColor = UserInDomainList(Text) ? Color.LightGreen : Color.LightYellow;
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Handled the combo box showing up in the grid.
        /// </summary>
        /// <param name="e">Event arguments for click event.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Make sure the edit box is selected.
            if (Visible)
            {
                // The text at the moment the edit opens is saved so that Escape in
                // OnPreviewKeyDown can put it back.
                _firstValue = Text;
                UpdateDropList();
                Select(Text.Length, Text.Length);
                Focus();
                _completeEdit = false;
            }
        }

        /// <summary>
        /// Handle roll-in/roll-out by the inplace edit.
        /// </summary>
        /// <param name="e">Event arguments for the ElementHosted window's preview key down - allows us
        /// to override the attempts to welcome back the took key.</param>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return)
            {
                // Restore initial value if hitting escape.
                if (e.KeyCode == Keys.Escape)
                {
                    Text = _firstValue;
                }
                // Marking the key as an input key keeps the default dialog handling from consuming
                // Escape or Return. Hiding the control then ends the edit through the focus
                // change.
                e.IsInputKey = true;
                Visible = false;
                Parent.Focus();
            }
        }

        /// <summary>
        /// Handle key up to watch the list of available names.
        /// </summary>
        /// <param name="e">Event arguments for key down.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            UpdateDropList();

            // Figure out what you want.
            if (e.KeyCode != Keys.Delete && e.KeyCode != Keys.Back)
            {
                // FindString does a case-insensitive prefix match. The result is -1 when no item
                // starts with Text.
                int stringPosition = FindString(Text);
                if (stringPosition >= 0)
                {
                    string itemToUseText = Items[stringPosition].ToString();

                    // Completion example: with Text "corp\ad" and an item "corp\admin", "min" is
                    // appended and left selected. The next typed character replaces the selected
                    // tail.
                    if (itemToUseText.Length > Text.Length)
                    {
                        string lastPart = itemToUseText.Substring(Text.Length);
                        int selectionPoint = Text.Length;
                        Text = Text + lastPart;
                        SelectionStart = selectionPoint;
                        SelectionLength = lastPart.Length;

                    }
                }
            }
        }
        #endregion overridden methods on events

        #region private methods
        /// <summary>
        /// Get a list of all of the domains in the network.
        /// </summary>
        private static void PopulateDomainList()
        {
            // The machine name is added first, so local accounts can be looked up through WinNT
            // even when there is no directory.
            lock (DomainThreadLocker)
            {
                // This is the local domain.
                DomainList.Add(Environment.MachineName.ToLower());
            }

            // Any LDAP failure, such as a machine that is not joined to a domain, leaves only the
            // local machine in the list.
            try
            {
                using (DirectoryEntry configurationRegistry = new DirectoryEntry("LDAP://rootDSE"))
                {
                    string configurationLDAP = (string)configurationRegistry.Properties["configurationNamingContext"].Value;
                    using (DirectoryEntry domains =
                        new DirectoryEntry("LDAP://" + configurationLDAP))
                    using (DirectorySearcher searcher = new DirectorySearcher(domains)
                    {
                        Filter = "(NETBIOSName=*)",
                        PropertiesToLoad = { "NETBIOSName" }
                    })
                    using (SearchResultCollection allDomains = searcher.FindAll())
                    {
                        lock (DomainThreadLocker)
                        {
                            foreach (SearchResult oneDomain in allDomains)
                            {
                                // NetBIOS names are lower-cased so they match the lower-cased text that
                                // the user types.
                                DomainList.Add(oneDomain.Properties["NETBIOSName"][0].ToString().ToLower());
                            }
                        }
                    }
                }
            }
            catch
            {
                // This is the fallthrough for sucking at LDAP/Active Directory.
            }
        }

        /// <summary>
        /// Perform work in a queued task to get the requsted domain users and groups into the appropriate lists.
        /// </summary>
        /// <param name="domain">Domain to retrieve users and groups.</param>
        private void LoadUserListFromDomainWorker(string domain)
        {
            // The check and the add happen under one lock, so only one worker per domain can get
            // past this point.
            lock (runningDomainThreadLock)
            {
                if (runningDomainThreads.Contains(domain))
                {
                    Trace.WriteLine("Not starting thread to get domain users since another thread for that domain is already running.  Domain: " + domain);
                    return;
                }
                runningDomainThreads.Add(domain);
            }


            // The worker polls the domain every 5 seconds until the control is disposed. Names are
            // only ever added, never removed, so deleted accounts stay in the cache.
            while (true)
            {
                bool gotSomething = false;

                if (_disposed)
                {
                    lock (runningDomainThreadLock)
                    {
                        runningDomainThreads.Remove(domain);
                    }
                    return;
                }

                if (!string.IsNullOrWhiteSpace(domain))
                {
                    List<string> userList = new List<string>();
                    List<string> groupList = new List<string>();
                    try
                    {
                        // The WinNT provider lists the users and groups of a domain or machine by
                        // NetBIOS name. A failure leaves both lists empty for this pass.
                        using (DirectoryEntry adConnection = new DirectoryEntry("WinNT://" + domain))
                        {
                            foreach (DirectoryEntry child in adConnection.Children)
                            {
                                using (child)
                                {
                                    if (child.SchemaClassName.Equals("User", StringComparison.OrdinalIgnoreCase))
                                    {
                                        userList.Add(child.Name.ToLower());
                                    }
                                    else if (child.SchemaClassName.Equals("group", StringComparison.OrdinalIgnoreCase))
                                    {
                                        groupList.Add(child.Name.ToLower());
                                    }
                                }
                            }
                        }

                        // Alphabetize the user and group lists before adding them.
                        userList.Sort();
                        groupList.Sort();
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.ToString());
                    }

                    // Copy so that we can iterate over them.
                    var domainUsers = UserLists;
                    
                    // Add only the users that are new - do not REPLACE the values, or we lose the checkers already count the 
                    // numbers of people (read users-counting-allowed-users) in a particular domain.
                    foreach (string user in userList)
                    {
                        // Check to see if the user is in the domain already.
                        if (!domainUsers[domain].Any(x => x.Key == user))
                        {
                            gotSomething = true;
                            lock (ThreadLocker)
                            {
                                _userLists[domain].Add(new KeyValuePair<string, bool>(user, false));
                            }
                        }
                    }

                    // Add groups that don't exist in the list, in a similar fashion.
                    foreach (string group in groupList)
                    {
                        if (!domainUsers[domain].Any(x => x.Key == group))
                        {
                            gotSomething = true;
                            lock (ThreadLocker)
                            {
                                _userLists[domain].Add(new KeyValuePair<string, bool>(group, true));
                            }
                        }
                    }
                }

                // DomainUpdated is raised on this worker thread, so handlers must marshal to the
                // UI thread before touching controls.
                if (gotSomething)
                {
                    DomainUpdated?.Invoke(this, null);
                }

                // Spin down for 5 seconds and go again. 
                Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// Parse a string to find the usernames and domains.
        /// </summary>
        /// <param name="nameAndDomain">User or group to parse the contents in the form of "Domain\Name".</param>
        public static void UserDomainFromString(string nameAndDomain, out string user, out string domain)
        {
            domain = "";
            user = "";

            if (!string.IsNullOrWhiteSpace(nameAndDomain))
            {
                // The text must contain exactly one backslash. "a\b\c" or "\name" leave both
                // outputs as empty strings.
                if (nameAndDomain.Contains('\\') && nameAndDomain.Split('\\').Length == 2)
                {
                    string[] splitNames = nameAndDomain.Split('\\');
                    if (!string.IsNullOrWhiteSpace(splitNames[0]) && !string.IsNullOrWhiteSpace(splitNames[1]))
                    {
                        domain = splitNames[0].Trim().ToLower();
                        user = splitNames[1].Trim().ToLower();
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure that the user list for a given domain is available.  If it is not it will dynamically add a new
        /// user list via an asynchronous query.
        /// </summary>
        /// <param name="domain">Domain to check for availability.</param>
        /// <returns>true if the domain is available.</returns>
        private bool CheckUserListAvailable(string domain)
        {
            bool availableDomain = false;
            if (!string.IsNullOrWhiteSpace(domain))
            {
                // This check reads the count without DomainThreadLocker, so two threads can both
                // find it empty and both fill the list.
                if (DomainList.Count < 1)
                {
                    PopulateDomainList();
                }

                lock (DomainThreadLocker)
                {
                    // The domain list contains only lower case characters at all times.
                    if (domain.Length <= 255 && DomainList.Contains(domain))
                    {
                        availableDomain = true;

                        lock (ThreadLocker)
                        {
                            if (!_userLists.ContainsKey(domain))
                            {
                                // Add a temporary user list that will be filled in by a worker thread.
                                _userLists.Add(domain, new List<KeyValuePair<string, bool>>());
                            }
                            // A task is queued on every call for a known domain. The
                            // running-domain check inside the worker makes any extra ones return
                            // at once.
                            Task.Factory.StartNew(() =>
                            {
                                if (Thread.CurrentThread.Name == null)
                                {
                                    Thread.CurrentThread.Name = domain + ": DomainUsersCollectionThread";
                                }
                                LoadUserListFromDomainWorker(domain);
                            });
                        }
                    }
                }
            }
            return availableDomain;
        }

        /// <summary>
        /// Check to see if a user or group is in a property in the domain's internal controller list.
        /// </summary>
        /// <param name="nameAndDomain">User or group to validate in form "Domain\Name".</param>
        /// <returns>True if the user is in the list.</returns>
        public static bool UserInDomainList(string nameAndDomain)
        {
            string user, domain;
            UserDomainFromString(nameAndDomain, out user, out domain);

            lock (ThreadLocker)
            {
                // When parsing fails, the domain is the empty string. That key is never added,
                // because CheckUserListAvailable rejects blank domains, so the result is false.
                if (_userLists.ContainsKey(domain) && _userLists[domain] != null && 
                    _userLists[domain].Any(x => x.Key == user))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Force a domain user check through synchronous interrogation of the domain controller when built-in methods fail.
        /// If the group or user is found it will merge it into the user list.
        /// </summary>
        /// <param name="nameAndDomain">User or group to validate in form "Domain\Name".</param>
        /// <returns>True if the user exists, false if it does not.</returns>
        public static bool ForcedUserInDomain(string nameAndDomain)
        {
            if (UserInDomainList(nameAndDomain))
            {
                return true;
            }

            // Probably can be optimized/improved, but we don't want to add this functionality to the UI side - and lightweight checking makes this not worth it.
            string user, domain;
            UserDomainFromString(nameAndDomain, out user, out domain);
            string userPath = string.Format("WinNT://{0}/{1},user", domain, user);
            try
            {
                // This will throw exceptions and fail if there isn't a group when querying LDAP.
                // Or, some other random thing will happen.
                if (DirectoryEntry.Exists(userPath))
                {
                    return true;
                }
            }
            catch
            {
                // Try groups.
                string groupPath = string.Format("WinNT://{0}/{1},group", domain, user);
                try
                {
                    if (DirectoryEntry.Exists(groupPath))
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                    Trace.Write("Exception when checking for group for user\\domain: " 
                        + user + "\\" + domain + " message: " + e.Message);
                }

            }

            return false;
        }

        /// <summary>
        /// Update the droplost for the available users.  Keeps the user's selection point intact.
        /// </summary>
        private void UpdateDropList()
        {
            // Save and replace cursor.
            int prevSelectStart = SelectionStart;

            // Search only once we know we will be ending on a '\'.
            if (Text.Contains('\\'))
            {
                // A snapshot is taken so that the item loop below does not enumerate a list that a
                // worker is appending to.
                var userLists = UserLists;

                string[] userDomainSplit = Text.Split('\\');
                if (!string.IsNullOrWhiteSpace(userDomainSplit[0]))
                {
                    string domain = userDomainSplit[0].ToLower();
                    // This reads the keys without ThreadLocker, and only this check guards the
                    // indexing of the snapshot below.
                    bool availableDomainWorker = _userLists.Keys.Contains(domain);

                    // Check for if the count of the user's changed (e.g. from initialization drop to availability of domain).
                    if (domain != _domainSelected || availableDomainWorker &&
                        userLists[domain] != null && Items.Count != userLists[domain].Count)
                    {
                        if (Items.Count > 0)
                        {
                            Items.Clear();
                        }

                        // We may not have gotten the list yet since this is evented.  Once we get the list we will 
                        // stop the timer activity and just present the correct list.
                        if (availableDomainWorker && userLists[domain] != null)
                        {
                            if (userLists[domain] != null && userLists[domain].Count > 0)
                            {
                                // If we got here there is no reason for the timer.
                                StopTimer();

                                foreach (KeyValuePair<string, bool> userOrGroup in userLists[userDomainSplit[0].ToLower()])
                                {
                                    Items.Add(domain + "\\" + userOrGroup.Key);
                                }
                            }
                        }
                        // Not available but a complete entry - start the timer and hope for the best.
                        else if (CheckUserListAvailable(domain))
                        {
                            // The domain exists but its names are not loaded yet. The timer
                            // rechecks every second and stops once a non-empty list has been
                            // shown.
                            StartTimer();
                        }
                        // Not a valid domain.
                        else
                        {
                            StopTimer();
                        }
                        _domainSelected = domain;
                    }
                }
            }
            // Make drop list available once we have one of these.
            else if (DomainList != null && DomainList.Count > 0)
            {
                // make sure that we have not already loaded the list
                if (!string.IsNullOrWhiteSpace(_domainSelected) || Items.Count != DomainList.Count)
                {
                    Items.Clear();

                    // Just look up the domains in the network to select.
                    if (DomainList.Count > 0)
                    {
                        lock (DomainThreadLocker)
                        {
                            foreach (string domain in DomainList)
                            {
                                Items.Add(domain);
                            }
                        }
                    }

                    _domainSelected = string.Empty;
                }
            }

            // Simple style hides the drop-down button while there is nothing to suggest.
            DropDownStyle = Items.Count < 1 ? ComboBoxStyle.Simple : ComboBoxStyle.DropDown;

            // Restore cursor
            SelectionStart = prevSelectStart;
        }

        /// <summary>
        /// Start the timer that will allow us to watch for updates.
        /// </summary>
        private void StartTimer()
        {
            // Only one timer runs at a time. Calling StartTimer again while it runs does nothing.
            if (UpdateTimer == null)
            {
                UpdateTimer = new System.Windows.Forms.Timer
                {
                    Interval = 1000
                };
                UpdateTimer.Tick += UpdateTimer_Tick;
                UpdateTimer.Start();
            }
        }

        /// <summary>
        /// Timer periodic check for if the user's domain is available.  Will check until the domain is available and 
        /// the user list is updated.
        /// </summary>
        /// <param name="sender">Who sent this event.</param>
        /// <param name="e">Event arguments.</param>
        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // The timer stops itself once the editor is hidden, so a closed editor does not keep
            // polling.
            if (Visible)
            {
                UpdateDropList();
            }
            else
            {
                StopTimer();
            }
        }

        /// <summary>
        /// Stop the timer.
        /// </summary>
        private void StopTimer()
        {
            // The field is cleared before the timer is disposed, so a repeat call, for example
            // from Dispose, finds null and does nothing.
            System.Windows.Forms.Timer currentTimer = UpdateTimer;
            if (currentTimer != null)
            {
                UpdateTimer = null;
                currentTimer.Stop();
                currentTimer.Dispose();
            }
        }
        #endregion private methods

        #region IInplaceEditor required methods
        public Control Control
        {
            get { return this; }
        }

        public bool UsesColumnTextFormat
        {
            get { return true; }
        }

        public object Value
        {
            get { return Text; }
            // A null value throws here.
            set { Text = value.ToString(); }
        }

        public bool Initialized { get; set; }

        Size IInplaceEditor.Size { get => Size; set => Size = value; }
        Point IInplaceEditor.Location { get => Location; set => Location = value; }
        bool IInplaceEditor.Visible { get => Visible; set => Visible = value; }

        public bool CanEdit
        {
            get { return true; }
        }

        public bool OpenDropOnVisible { get; set; }
        #endregion IInplaceEditor required methods
    }
}
