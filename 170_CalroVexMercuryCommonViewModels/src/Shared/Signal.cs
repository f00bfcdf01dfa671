using CalroVex.Common.PrismUtility;
using System.ComponentModel;

namespace CalroVex.MercuryCommonViewModels.Shared
{
    /// <summary>
    /// Every setter assigns and calls RaisePropertyChanged, even when the value is unchanged. The
    /// parameterless constructor leaves strings null, EnumId at 0 and both flags false.
    /// </summary>
    public class Signal : NotificationObject, ISignal, INotifyPropertyChanged
    {
        /// <summary>
        /// Reprsents the id associated with the signal.
        /// </summary>
        private int _enumId;

        /// <summary>
        /// Represents the name of the signal.
        /// </summary>
        private string _name;

        /// <summary>
        /// Represents the units used for the signal.
        /// </summary>
        private string _units;

        /// <summary>
        /// Signal value.
        /// </summary>
        private string _value;
        private bool _selectedCheckBox;
        
        /// <summary>
        /// Determine if the signal be visible or not.
        /// </summary>
        private bool _visible;

        /// <summary>
        /// Represents the corresponding ENUM to the signal.
        /// </summary>
        private string _enumString;

        /// <summary>
        /// Initializes a signal with the given values.
        /// </summary>
        public Signal(
            string name, string value, string units, 
            bool visible, int enumId, string enumString, 
            bool selectedCheckBox)
        {
            // Goes through the setters, so each field set here also calls RaisePropertyChanged.
            Name = name;
            Value = value;
            Units = units;
            Visible = visible;
            EnumId = enumId; 
            EnumString = enumString;
            SelectedCheckBox = selectedCheckBox;
        }

        /// <summary>
        /// Default contructor.
        /// </summary>
        public Signal()
        {
        }

        public string Name
        {
            get { return _name; }
            // The name strings must match the property names exactly. Renaming a property without
            // updating its string leaves bindings stale.
            set { _name = value; this.RaisePropertyChanged("Name"); }
        }
        public string Value
        {
            get { return _value; }
            set { _value = value; this.RaisePropertyChanged("Value"); }
        }
        public string Units
        {
            get { return _units; }
            set { _units = value; this.RaisePropertyChanged("Units"); }
        }
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; this.RaisePropertyChanged("Visible"); }
        }
        public int EnumId
        {
            get { return _enumId; }
            set { _enumId = value; this.RaisePropertyChanged("EnumId"); }
        }
        public string EnumString
        {
            get { return _enumString; }
            set { _enumString = value; this.RaisePropertyChanged("EnumString"); }
        }
        public bool SelectedCheckBox
        {
            get { return _selectedCheckBox; }
            set { _selectedCheckBox = value; this.RaisePropertyChanged("SelectedCheckBox"); }
        }
    }
}
