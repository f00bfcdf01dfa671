/*
 * Decides whether a command string is permitted. It uses either an allow-all flag or a command
 * list treated as an allow list or a deny list, and raises Changed after each state change.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Graph {
    public class Capabilities {
        private bool _allAllowed = true;
        private ListedCommands _allowListedCommands = ListedCommands.Disallow;
        private List<string> _commands = new List<string>();

        public enum ListedCommands {
            Allow,
            Disallow
        }

        public event EventHandler<CapabilitiesEventArgs> Changed;

        public bool AllAllowed {
            get {
                return _allAllowed;
            }
            set {
                if (_allAllowed != value) {
                    _allAllowed = value;
                    OnChanged();
                }
            }
        }

        public ListedCommands AllowListedCommands {
            get {
                return _allowListedCommands;
            }
            set {
                if (_allowListedCommands != value) {
                    _allowListedCommands = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// When AllAllowed is true the list is ignored. Otherwise, Allow mode permits only listed
        /// commands and Disallow mode permits everything but them, so an empty list in Allow mode
        /// permits nothing.
        /// </summary>
        public bool GetCommandAllowed(string command) {
            if (_allAllowed) {
                return true;
            }
            else {
                if (_allowListedCommands == ListedCommands.Allow) {
                    return _commands.Contains(command);
                }
                else {
                    return !_commands.Contains(command);
                }
            }
        }

        public void AddCommand(string command) {
            if (!_commands.Contains(command)) {
                _commands.Add(command);
                // After an add the count is at least one, so adding a new command always turns
                // AllAllowed off.
                _allAllowed = _commands.Count == 0;
                OnChanged();
            }
        }

        public void RemoveCommand(string command) {
            if (_commands.Contains(command)) {
                _commands.Remove(command);
                // Removing the last command turns AllAllowed back on; any command left keeps it
                // off.
                _allAllowed = _commands.Count == 0;
                OnChanged();
            }
        }

        public void ClearCommands() {
            _commands.Clear();
            OnChanged();
        }

        public void Reset() {
            _allAllowed = true;
            _allowListedCommands = ListedCommands.Allow;
            _commands = new List<string>();
            OnChanged();
        }

        public void CopyFrom(Capabilities source) {
            _allAllowed = source._allAllowed;
            _allowListedCommands = source._allowListedCommands;
            // The list is copied, so later command changes on either instance stay separate.
            _commands = new List<string>(source._commands);
            OnChanged();
        }

        private void OnChanged() {
            // Copying the delegate to a local means a handler removed between the check and the
            // call cannot cause a null invocation.
            var handler = Changed;
            if (handler != null) {
                handler(this, new CapabilitiesEventArgs());
            }
        }
    }
}
