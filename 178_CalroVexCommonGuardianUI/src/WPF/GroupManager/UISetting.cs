/*
 * Holds one setting row for the group editor: its display text, on/off value, Id and whether its
 * control can be changed. Each property raises a change notification through Notifyable.
 */
using System;
using System.ComponentModel;
using CalroVex.Common.Guardian;

namespace CalroVex.Common.GuardianUI.WPF.GroupManager
{
    public class UISetting : Notifyable
    {
        private string _name;
        private bool _isEnabled;
        private Guid _id;

        public string DisplayName
        {
            get => this._name;
            set
            {
                if (this._name == value)
                {
                    return;
                }

                this._name = value;

                this.RaisePropertyChanged("DisplayName");
            }
        }

        public bool Enabled
        {
            get => this._isEnabled;
            set
            {
                // Because of this equality guard, forcing an already-on template setting on raises
                // no event.
                if (this._isEnabled == value)
                {
                    return;
                }

                this._isEnabled = value;

                this.RaisePropertyChanged("Enabled");
            }
        }

        public Guid Id
        {
            get => this._id;
            set
            {
                if (this._id == value)
                {
                    return;
                }

                this._id = value;

                this.RaisePropertyChanged("Id");
            }
        }

        public override string ToString()
        {
            // Formats as display name, Id and enabled value separated by colons.
            return this._name + ": " + this.Id.ToString() + ":       "+ this._isEnabled.ToString();
        }

        /// <summary>
        /// Defaults to true, so rows built without setting it stay editable. The setter raises on
        /// every set, and for a parent setting that also reruns the group editor's coupling
        /// handler.
        /// </summary>
        private bool _controlEnabled = true;
        public bool ControlEnabled
        {
            get => this._controlEnabled;
            set
            {
                this._controlEnabled = value;

                this.RaisePropertyChanged("ControlEnabled");
            }
        }
    }
}
