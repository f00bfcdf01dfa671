/*
 * Holds one group's name, Id and setting rows for the group editor, raising change notifications
 * through Notifyable so bound views refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalroVex.Common.Guardian;

namespace CalroVex.Common.GuardianUI.WPF.GroupManager
{
    public class UIGroup : Notifyable, INotifyPropertyChanged
    {
        private string _name;
        private Guid _id;
        private ObservableCollection<UISetting> _settings;

        public string Name
        {
            get => this._name;
            set
            {
                // Raises Name on every set, even when the value is unchanged.
                this._name = value;

                this.RaisePropertyChanged("Name");
            }
        }

        public Guid Id
        {
            get => this._id;
            set
            {
                // Unlike Name and Settings, Id raises a notification only when its value actually
                // changes.
                if (this._id == value)
                {
                    return;
                }

                this._id = value;

                this.RaisePropertyChanged("Id");
            }
        }

        public ObservableCollection<UISetting> Settings
        {
            get => this._settings;

            set
            {
                // Replacing the collection raises Settings; changes inside the collection are
                // reported by the collection itself.
                this._settings = value;

                this.RaisePropertyChanged("Settings");
            }
        }

        public override string ToString()
        {
            // Formats as the name, a colon and the Id.
            return this.Name + ": " + this.Id.ToString();
        }
    }
}
