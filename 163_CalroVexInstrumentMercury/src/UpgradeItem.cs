/*
 * Bindable row for one node's firmware upgrade: display name and status text, the version on the
 * instrument, the offered version, the status value and an optional node. The setters of
 * LocalizedName, LocalizedStatus, InstrumentVersion, NewVersion and Status raise PropertyChanged
 * with their own name so bound views refresh. InstrumentItemName and Node are plain
 * auto-properties and raise nothing.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalroVex.Thermal.Common.ThermalResources;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercury
{
    public class UpgradeItem : IUpgradeItem, INotifyPropertyChanged
    {
        private string _localizedName;
        private string _localizedStatus;
        private IMercuryNodeVersion _instrumentVersion;
        private IMercuryNodeVersion _newVersion;
        private MercuryNodeUpgradeStatus _status;

        public string LocalizedName
        {
            get
            {
                return this._localizedName;
            }
            set
            {
                // The event is raised on every assignment, even when the value is unchanged.
                this._localizedName = value;
                this.RaisePropertyChanged("LocalizedName");
            }
        }
        public string LocalizedStatus
        {
            get
            {
                return this._localizedStatus;
            }
            set
            {
                this._localizedStatus = value;
                this.RaisePropertyChanged("LocalizedStatus");
            }
        }
        public IMercuryNodeVersion InstrumentVersion
        {
            get
            {
                return this._instrumentVersion;
            }
            set
            {
                this._instrumentVersion = value;
                this.RaisePropertyChanged("InstrumentVersion");
            }
        }
        public IMercuryNodeVersion NewVersion
        {
            get
            {
                return this._newVersion;
            }
            set
            {
                this._newVersion = value;
                this.RaisePropertyChanged("NewVersion");
            }
        }
        public string InstrumentItemName { get; set; }
        public MercuryNodeUpgradeStatus Status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
                this.RaisePropertyChanged("Status");
            }
        }
        public IMercuryNode Node { get; set; }

        /// <summary>
        /// Assigns through the setters, but no handler can be attached yet, so those events reach
        /// no one. Status always starts as UpgradePending whatever the other arguments are, and
        /// Node stays null when omitted.
        /// </summary>
        public UpgradeItem(string localizedName, string localizedStatus, IMercuryNodeVersion instrumentVersion, IMercuryNodeVersion newVersion, string instrumentItemName, IMercuryNode node = null)
        {
            this.LocalizedName = localizedName;
            this.LocalizedStatus = localizedStatus;
            this.InstrumentVersion = instrumentVersion;
            this.NewVersion = newVersion;
            this.InstrumentItemName = instrumentItemName;
            this.Node = node;
            this.Status = MercuryNodeUpgradeStatus.UpgradePending;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the handler into a local first means a handler removed on another thread between
        /// the null check and the call cannot cause a NullReferenceException. The setters pass
        /// names explicitly; when omitted, CallerMemberName fills in the caller's member name.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged == null)
                return;
            propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
