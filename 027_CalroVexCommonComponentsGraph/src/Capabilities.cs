/*
 * Decides which named commands a graph allows, using an all-allowed switch, a list of command
 * strings, and a mode that makes the list either an allow list or a deny list. Each mutator raises
 * Changed when it alters state; ClearCommands, Reset and CopyFrom raise it every time they are
 * called.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Graph
{
    public class Capabilities
    {
        /// <summary>
        /// GetCommandAllowed tests only for Allow; every other member, including the numbered ones,
        /// makes the list act as a deny list.
        /// </summary>
        public enum ListedCommands
        {
            Allow,
            Disallow,
            None,
            InvertAxis,
            // Members the main program's callers use.
            AllowAll = 1000,
            AllowAllListed = 1001,
            AllowOnlyCommands = 1002,
            ControlStandard = 1003,
            HideCommands = 1004,
        }

        bool _allAllowed = true;
        ListedCommands _allowListedCommands = ListedCommands.Disallow;
        List<string> _commands = new List<string>();

        #region Events

        public event EventHandler<CapabilitiesEventArgs> Changed;

        void OnChanged()
        {
            var handler = Changed;
            if (handler != null)
            {
                handler(this, new CapabilitiesEventArgs());
            }
        }
        #endregion

        #region Properties
        public bool AllAllowed
        {
            get { return _allAllowed; }
            set
            {
                if (_allAllowed != value)
                {
                    _allAllowed = value;
                    OnChanged();
                }
            }
        }

        public ListedCommands AllowListedCommands
        {
            get { return _allowListedCommands; }
            set
            {
                if (_allowListedCommands != value)
                {
                    _allowListedCommands = value;
                    OnChanged();
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Example: with AllAllowed off, mode Disallow and the list {"Zoom"}, "Zoom" gives false
        /// and "Pan" gives true; in Allow mode the results swap.
        /// </summary>
        public bool GetCommandAllowed(string command)
        {
            if (_allAllowed)
            {
                return true;
            }

            if (_allowListedCommands == ListedCommands.Allow)
            {
                return _commands.Contains(command);
            }

            return !_commands.Contains(command);
        }

        /// <summary>
        /// Any add turns AllAllowed off, since the count is then at least one; a duplicate changes
        /// nothing and raises no event.
        /// </summary>
        public void AddCommand(string command)
        {
            if (!_commands.Contains(command))
            {
                _commands.Add(command);
                _allAllowed = _commands.Count == 0;
                OnChanged();
            }
        }

        public void RemoveCommand(string command)
        {
            if (_commands.Contains(command))
            {
                _commands.Remove(command);
                _allAllowed = _commands.Count == 0;     // If we have just cleared all the restrictions, then all should be allowed.
                OnChanged();
            }
        }

        /// <summary>
        /// Leaves AllAllowed as it is. If AllAllowed was off, Allow mode then permits nothing and
        /// every other mode permits everything.
        /// </summary>
        public void ClearCommands()
        {
            _commands.Clear();
            OnChanged();
        }

        public void Reset()
        {
            _allAllowed = true;
            _allowListedCommands = ListedCommands.Disallow;
            // After Reset the list is empty, AllAllowed is on, and the mode is Disallow.
            _commands = new List<string>();
            OnChanged();
        }

        /// <summary>
        /// Copies the list, so later edits to either object don't affect the other.
        /// </summary>
        public void CopyFrom(Capabilities source)
        {
            _allAllowed = source._allAllowed;
            _allowListedCommands = source._allowListedCommands;
            _commands = new List<string>(source._commands);
            OnChanged();
        }
        #endregion
    }
}
