/*
 * Lets the user edit a list of temperature standards, each holding a user temperature and a list
 * of user pressures. Selecting a standard builds a validatable Curie temperature editor and a
 * collection of validatable pressure rows from it. Edits to those editors are written back into
 * the selected standard, with the pressures re-sorted each time. Commands add and remove user
 * Curie standards, add and remove pressure rows, and reset one or all standards to their defaults.
 * Event subscriptions move with each replaced editor and are dropped in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDeviceSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Mercury.RuboTGAUI.Options.CurieStandards
{
    public class CurieStandardsViewModel : ICurieStandardViewModel, INotifyPropertyChanged, IDisposable
    {

        #region Backing Fields

        IMercuryInstrument _instrument;

        /// <summary>
        /// Backing field for SelectedStandardCuriePoint; its setter moves the PropertyChanged
        /// subscription whenever the editor is replaced.
        /// </summary>
        IValidatableProperty validatablePropertyCurie;

        private ObservableCollection<MercuryRuboTemperatureStandard> _standards;

        /// <summary>
        /// Row index chosen in the pressure grid; -1 is treated as no selection when a row is
        /// removed.
        /// </summary>
        private int _selectedPressureIndex;


        /// <summary>
        /// manages which standard the user is viewing
        /// </summary>
        private MercuryRuboTemperatureStandard _selectedStandard;
        /// <summary>
        /// Editable mirror of the selected standard's UserPressures; collection and item events on
        /// it write every change back into that standard.
        /// </summary>
        private ObservableCollection<IValidatableProperty> _selectedStandardPressurePoints;

        #endregion
        #region Constructor

        /// <summary>
        /// The commands are created before SelectedStandard is set because that setter calls
        /// AssertCanExecute, which re-evaluates them; Standards.First() needs the passed list to
        /// hold at least one standard.
        /// </summary>
        public CurieStandardsViewModel(List<MercuryRuboTemperatureStandard> standardsReference, IMercuryInstrument instrument)
        {
            _instrument = instrument;

            Standards = new ObservableCollection<MercuryRuboTemperatureStandard>(standardsReference);

            AddStandard = new StrongDelegateCommand<object>(OnAddStandard);
            RemoveStandard = new StrongDelegateCommand<object>(OnRemoveStandard, CanRemoveStandard);

            ResetStandard = new StrongDelegateCommand<object>(OnResetStandard);
            ResetAllStandards = new StrongDelegateCommand<object>(OnResetAllStandards);

            AddPressurePoint = new StrongDelegateCommand<object>(OnAddPressurePoint, CanAddPressurePoint);
            RemovePressurePoint = new StrongDelegateCommand<object>(OnRemovePressurePoint, CanRemovePressurePoint);

          
            //setting the standard will trigger all the property changes.
            SelectedStandard = Standards.First();
            AssertCanExecute();
        }

        private bool CanRemovePressurePoint(object arg)
        {
            // Removal needs more than one row, so the selected standard always keeps at least one
            // pressure.
            return SelectedStandardPressurePoints != null && SelectedStandardPressurePoints.Count > 1;
        }

        private void OnRemovePressurePoint(object obj)
        {
            // Removes the selected row when the index is valid, otherwise the last row; with three
            // rows and index -1, row 2 is removed.
            if (SelectedPressureIndex != -1 && SelectedStandardPressurePoints.Count > SelectedPressureIndex)
            {
                SelectedStandardPressurePoints.RemoveAt(SelectedPressureIndex);
            }
            else
            {
                SelectedStandardPressurePoints.RemoveAt(SelectedStandardPressurePoints.Count - 1);
            }
        }

        private bool CanAddPressurePoint(object arg)
        {
            // Caps a standard at 15 pressure rows.
            return SelectedStandardPressurePoints != null && SelectedStandardPressurePoints.Count < 15;
        }

        private void OnAddPressurePoint(object obj)
        {
            // The new row starts 5 above the last user pressure, which is the highest one because
            // UserPressures is stored sorted; adding it raises CollectionChanged, which rewrites
            // UserPressures.
            var newPressure = new ValidatableProperty(0, 80, (double) (SelectedStandard.UserPressures.Last() + 5), 0);
            SelectedStandardPressurePoints.Add(newPressure);
            newPressure.ValidateProperties();
        }

        /// <summary>
        /// Restores every standard's temperature and pressures to its defaults, then drops all
        /// Curie-type standards, which are the ones OnAddStandard creates.
        /// </summary>
        private void OnResetAllStandards(object obj)
        {
            foreach (MercuryRuboTemperatureStandard s in Standards)
            {
                s.UserTemperature = s.DefaultTemperature;
                s.UserPressures = s.DefaultPressures;
                RefreshSelectedPressuresFromSelectedStandard();
            }

            //remove user curie points
            foreach (MercuryRuboTemperatureStandard s in Standards.Where(x => x.Standard == DefaultStandardsEnum.Curie).ToList())
            {
                Standards.Remove(s);
            }

            OnPropertyChanged("Standards");

            // If the selected standard was a removed Curie entry, the first standard is selected
            // instead.
            if (!Standards.Contains(SelectedStandard))
            {
                // If the selection was one of the removed Curie standards, the selection falls
                // back to the first standard.
                SelectedStandard = Standards.First();
            }
            // Rebuilt so the editor shows the reset temperature even when the selected standard
            // did not change.
            SelectedStandardCuriePoint = new ValidatableProperty(_instrument.Limits.MinTemperature, 1200, SelectedStandard.UserTemperature, 2);
        }

        private void OnResetStandard(object obj)
        {
            SelectedStandard.UserTemperature = SelectedStandard.DefaultTemperature;
            SelectedStandard.UserPressures = SelectedStandard.DefaultPressures;
            RefreshSelectedPressuresFromSelectedStandard();

            // A new editor is built because the reset changes UserTemperature directly, which the
            // old editor would not show.
            SelectedStandardCuriePoint = new ValidatableProperty(_instrument.Limits.MinTemperature, 1200, SelectedStandard.UserTemperature, 2);
        }

        private bool CanRemoveStandard(object arg)
        {
            // Only Curie-type standards can be removed; the other standards stay in the list.
            return SelectedStandard.Standard == DefaultStandardsEnum.Curie;
        }

        private void OnRemoveStandard(object obj)
        {
            Standards.Remove(SelectedStandard);
            OnPropertyChanged("Standards");
            // The selection is moved off the removed standard at once, so the editors never point
            // at a standard no longer in the list.
            SelectedStandard = Standards.First();
        }

        private void OnAddStandard(object obj)
        {
            string name = uniqueSampleName(Resources.CuriePoint);
            // A new Curie standard starts at 100 with nine pressures from 2 to 80.
            var standard = new MercuryRuboTemperatureStandard(DefaultStandardsEnum.Curie, name, 100, new List<float> { 2, 10, 20, 30, 40, 50, 60, 70, 80 });

            Standards.Add(standard);
            OnPropertyChanged("Standards");
            SelectedStandard = standard;
        }

        /// <summary>
        /// Compares names without regard to case and appends 1, 2, ... until the name is free; with
        /// "Std" and "std1" present, "Std" gives "Std2".
        /// </summary>
        private string uniqueSampleName([Localizable(false)] string baseName)
        {
            if (Standards.Any(x => x.UserName.ToLower().Equals(baseName.ToLower())) == true)
            {
                string uniqueName;
                int i = 1;
                do
                {
                    uniqueName = baseName + i++;
                } while (Standards.Any(x => x.UserName.ToLower().Equals(uniqueName.ToLower())) == true);
                return uniqueName;
            }
            return baseName;
        }

        #endregion
        #region ICommands

        public ICommand AddStandard { get; set; }

        public ICommand RemoveStandard { get; set; }

        public ICommand ResetStandard { get; set; }

        public ICommand ResetAllStandards { get; set; }

        public ICommand AddPressurePoint { get; set; }

        public ICommand RemovePressurePoint { get; set; }

        #endregion

        /// <summary>
        /// Setting this unsubscribes the old editor and subscribes the new one, so only the current
        /// editor writes into the selected standard.
        /// </summary>
        public IValidatableProperty SelectedStandardCuriePoint
        {
            get => validatablePropertyCurie;
            set
            {
                if (validatablePropertyCurie != null)
                {
                    validatablePropertyCurie.PropertyChanged -= _selectedStandardCuriePoint_PropertyChanged;
                }
                validatablePropertyCurie = value;
                if (validatablePropertyCurie != null)
                {
                    validatablePropertyCurie.PropertyChanged += _selectedStandardCuriePoint_PropertyChanged;
                }
                OnPropertyChanged("SelectedStandardCuriePoint");
            }
        }

        private void _selectedStandardCuriePoint_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes that pass validation are copied, so a value with errors never
            // reaches UserTemperature.
            if (e.PropertyName == "Value")
            {
                if (SelectedStandard != null && SelectedStandardCuriePoint.HasErrors == false)
                {
                    SelectedStandard.UserTemperature = (float)SelectedStandardCuriePoint.DoubleValue;
                }
            }
        }

        public ObservableCollection<MercuryRuboTemperatureStandard> Standards
        {
            get => _standards;
            set
            {
                _standards = value;
                OnPropertyChanged("Standards");
                // The commands are re-evaluated because their can-execute checks read the current
                // selection and rows.
                AssertCanExecute();

            }
        }

        public int SelectedPressureIndex
        {
            get => _selectedPressureIndex;
            set
            {
                _selectedPressureIndex = value;
                OnPropertyChanged("SelectedPressureIndex");
                // Re-evaluated because the remove-row path depends on the chosen index.
                AssertCanExecute();
            }
        }

        public MercuryRuboTemperatureStandard SelectedStandard
        {
            get => _selectedStandard;
            set
            {
                _selectedStandard = value;
                OnPropertyChanged("SelectedStandard");
                if (_selectedStandard != null)
                {
                    // Both editors are rebuilt from the new standard; a null selection leaves them
                    // as they are.
                    RefreshSelectedPressuresFromSelectedStandard();
                    SelectedStandardCuriePoint = new ValidatableProperty(_instrument.Limits.MinTemperature, 1200, SelectedStandard.UserTemperature, 2);
                }
                AssertCanExecute();
            }
        }

        public ObservableCollection<IValidatableProperty> SelectedStandardPressurePoints
        {
            get => _selectedStandardPressurePoints;
            set
            {
                // Old rows are unsubscribed and disposed before the swap, so rows from a previous
                // standard stop writing into any standard.
                if (_selectedStandardPressurePoints != null)
                {
                    _selectedStandardPressurePoints.CollectionChanged -= SelectedStandardPressurePoints_CollectionChanged;
                    foreach (var prop in _selectedStandardPressurePoints)
                    {
                        prop.PropertyChanged -= Pressure_PropertyChanged;
                        prop.Dispose();
                    }
                }
                _selectedStandardPressurePoints = value;
                if (_selectedStandardPressurePoints != null)
                {
                    foreach (var prop in _selectedStandardPressurePoints)
                    {
                        prop.PropertyChanged += Pressure_PropertyChanged;
                    }
                    _selectedStandardPressurePoints.CollectionChanged += SelectedStandardPressurePoints_CollectionChanged;
                }
                OnPropertyChanged("SelectedStandardPressurePoints");
            }
        }

        /// <summary>
        /// Keeps row subscriptions in step with adds and removes, then rebuilds UserPressures from
        /// every row; rows 10, 2, 40 store [2, 10, 40] while the grid keeps its own order.
        /// </summary>
        private void SelectedStandardPressurePoints_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    ((ValidatableProperty)item).PropertyChanged -= Pressure_PropertyChanged;
                    ((ValidatableProperty)item).Dispose();
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    ((IValidatableProperty)item).PropertyChanged += Pressure_PropertyChanged;
                }
            }
            var newPoints = new List<float>();
            foreach (var p in SelectedStandardPressurePoints)
            {
                // New items are subscribed to Pressure_PropertyChanged above.
                newPoints.Add((float)p.DoubleValue);
            }
            newPoints.Sort();

            SelectedStandard.UserPressures = newPoints;
            // The row count changed, which decides whether adding and removing rows are allowed.
            AssertCanExecute();
            OnPropertyChanged("SelectedStandardPressurePoints");
        }

        //this fires when the points within the grid are changed.  That did not cause the dispose
        private void Pressure_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Unlike the Curie editor, the pressures are copied without checking for validation
            // errors.
            if (e.PropertyName == "Value")
            {
                var newPoints = new List<float>();
                foreach (var p in SelectedStandardPressurePoints)
                {
                    newPoints.Add((float)p.DoubleValue);
                }
                newPoints.Sort();

                SelectedStandard.UserPressures = newPoints;
            }
        }

        /// <summary>
        /// Each row gets the range 0 to 80; assigning through the property disposes the rows being
        /// replaced.
        /// </summary>
        private void RefreshSelectedPressuresFromSelectedStandard()
        {
            if (_selectedStandard == null)
            {
                return;
            }
            var newPressures = new ObservableCollection<IValidatableProperty>();
            foreach (float p in _selectedStandard.UserPressures)
            {
                newPressures.Add(new ValidatableProperty(0, 80, p));
            }
            SelectedStandardPressurePoints = newPressures;
        }

        /// <summary>
        /// Re-queries the three commands that have a can-execute check and raises CanExecute for
        /// bindings.
        /// </summary>
        private void AssertCanExecute()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(RemoveStandard, null);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(AddPressurePoint, null);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(RemovePressurePoint, null);
            OnPropertyChanged("CanExecute");
        }

        #region INotifyPropertyChanged Implementation

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propStr = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propStr));
        }

        #endregion
        #region Dispose support

        public void Dispose()
        {
            // Assigning null runs the setters, which unsubscribe the pressure rows and the Curie
            // editor and dispose the rows; the Curie editor is not disposed here.
            SelectedStandardPressurePoints = null;
            SelectedStandardCuriePoint = null;
        }

        #endregion
    }
}
