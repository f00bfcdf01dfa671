using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;


namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// Collection of microscope objective settings
    /// </summary>
    public class MicroscopeObjectives : IMicroscopeObjectives, IEnumerable<MicroscopeObjective>
    {
        #region Private Data
        /// <summary>
        /// Starts at 0, so the first objective counts as selected as soon as one is added, even if
        /// the index was never set.
        /// </summary>
        private int _selectedIndex;
        private List<MicroscopeObjective> _objectives = new List<MicroscopeObjective>();
        #endregion


        #region Public Data
        /// <summary>
        /// The objectives in an array, to make serialization easier.
        /// For normal access, please use the collection methods below
        /// </summary>
        [XmlArray("Objectives")]
        [XmlArrayItem("Objective")]
        public MicroscopeObjective[] Objectives
        {
            // Serialization reads a fresh array, so changing that array does not change this
            // collection.
            get { return _objectives.ToArray(); }
            // Assigning replaces the whole list without raising ListChanged and without checking
            // the selected index, which may now point past the end.
            set { _objectives = new List<MicroscopeObjective>(value); }
        }
        #endregion


        #region Public Properties
        /// <summary>
        /// Indexer into the list of objectives
        /// </summary>
        /// <param name="index">The index of the objective</param>
        /// <returns>The indexed objective</returns>
        [XmlIgnore]
        public MicroscopeObjective this[int index]
        {
            get { return _objectives[index]; }
            // Replacing an entry skips the duplicate-name check that Add does and raises no event.
            set { _objectives[index] = value; }
        }

        /// <summary>
        /// The number of objectives
        /// </summary>
        [XmlIgnore]
        public int Count
        {
            get { return _objectives.Count; }
        }

        /// <summary>
        /// The currently-selected index of the objectives list.
        /// Calling set with the same index will do nothing and the
        /// selected item changed event will not be raised
        /// </summary>
        [XmlIgnore]
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Out-of-range values are ignored without error, and setting the current index
                // again raises no event.
                if (value < 0 || value >= Count || _selectedIndex == value)
                    return;

                _selectedIndex = value;
                OnSelectedItemChanged();
            }
        }

        /// <summary>
        /// The currently-selected objective, or null if nothing
        /// is selected.
        /// </summary>
        public MicroscopeObjective SelectedObjective
        {
            get
            {
                // The range check matters because removals and Set can leave the index past the
                // end of the list.
                return (SelectedIndex >= 0 && SelectedIndex < Count) ? _objectives[SelectedIndex] : null;
            }
        }

        /// <summary>
        /// The selected calibration value, or zero if
        /// no objective is currently selected.
        /// </summary>
        public double SelectedCalibrationValue
        {
            get
            {
                if (SelectedIndex >= 0 && SelectedIndex < Count)
                {
                    return _objectives[SelectedIndex].CalibrationValue;
                }

                // Callers get 0 rather than an exception when nothing valid is selected, so 0 also
                // has to be read as "no calibration".
                return 0;
            }
        }

        /// <summary>
        /// The selected objective name, or an empty string if
        /// no objective is currently selected.
        /// </summary>
        public string SelectedObjectiveName
        {
            get
            {
                if (SelectedIndex >= 0 && SelectedIndex < Count)
                {
                    return _objectives[SelectedIndex].Name;
                }
                return String.Empty;
            }
        }
        #endregion


        #region Events
        /// <summary>
        /// Raised when the collection is changed
        /// </summary>
        public event EventHandler ListChanged;

        /// <summary>
        /// Raised when teh selected item changes
        /// </summary>
        public event EventHandler SelectedItemChanged;
        #endregion


        #region Public API
        /// <summary>
        /// Adds an objective to this collection
        /// </summary>
        /// <param name="objective">The objective to add</param>
        public void Add(MicroscopeObjective objective)
        {
            // Names are unique; adding a name that already exists only updates its calibration
            // value.
            var existing = Find(objective.Name, null);
            if (existing == null)
            {
                _objectives.Add(objective);
                OnListChanged();
            }
            else
            {
                // Updating an existing entry raises no ListChanged event, and the passed instance
                // is not stored.
                existing.CalibrationValue = objective.CalibrationValue;
            }
        }

        /// <summary>
        /// Set all objectives at once
        /// </summary>
        /// <param name="objectives">The objectives to set</param>
        public void Set(IEnumerable<MicroscopeObjective> objectives)
        {
            // The selected index is not adjusted, so it may fall out of range; the Selected
            // accessors guard against that.
            _objectives = new List<MicroscopeObjective>(objectives);
            OnListChanged();
        }

        /// <summary>
        /// Finds an objective in this collection
        /// </summary>
        /// <param name="objectiveName">The name of the objective to look for</param>
        /// <param name="ignoreObjective">The objective data instance to ignore in the search
        /// when looking for an existing objective</param>
        /// <returns>The matching objective, or null if there is no objective</returns>
        public MicroscopeObjective Find(string objectiveName, MicroscopeObjective ignoreObjective)
        {
            MicroscopeObjective result = null;

            foreach (var kvp in _objectives)
            {
                // Leaving out the entry being edited lets a rename check for clashes without
                // matching itself.
                if (ignoreObjective != null && kvp == ignoreObjective)
                    continue;

                // The comparison is case-sensitive and uses the current culture; a null name only
                // matches an entry whose name is also null.
                if (String.Compare(objectiveName, kvp.Name, false, CultureInfo.CurrentCulture) == 0)
                {
                    result = kvp;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Remove an objective from this collection
        /// </summary>
        /// <param name="index">The index of the objective to remove</param>
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= Count)
                return;

            _objectives.RemoveAt(index);
            // Removing the selected entry or one before it moves the selection back by one so it
            // stays on the same or the previous item.
            if (_selectedIndex >= index)
            {
                // This goes through the setter, which ignores -1, so removing index 0 while it is
                // selected leaves the selection at 0.
                SelectedIndex--;
            }

            OnListChanged();
        }

        /// <summary>
        /// Create a shallow copy of this objective collection
        /// </summary>
        /// <returns>The new objective collection</returns>
        public MicroscopeObjectives Clone()
        {
            // The selected index is not copied, so the clone starts with index 0 selected.
            MicroscopeObjectives result = new MicroscopeObjectives();

            foreach (var obj in _objectives)
            {
                // Each objective is copied, so changing a calibration value in the clone leaves
                // this collection unchanged.
                result.Add(new MicroscopeObjective(obj));
            }

            return result;
        }
        #endregion


        #region IEnumerable<MicroscopeObjective> Members
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A System.Collections.Generic.IEnumerator<MicroscopeObjective> that can be used to iterate
        /// through the collection.
        /// </returns>
        public IEnumerator<MicroscopeObjective> GetEnumerator()
        {
            return _objectives.GetEnumerator();
        }

        #region IEnumerable Members
        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An System.Collections.IEnumerator object that can be used to iterate
        /// through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _objectives.GetEnumerator();
        }
        #endregion
        #endregion


        #region Private Helpers
        /// <summary>
        /// Notifies listeners when the list is changed
        /// </summary>
        private void OnListChanged()
        {
            ListChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies listeners when the index of the selected item is changed
        /// </summary>
        private void OnSelectedItemChanged()
        {
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
