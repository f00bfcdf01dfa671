/*
 * Defines the view-model contract behind an editor for a collection of Curie temperature
 * standards: one standard is selected, and commands add, remove or reset standards and their
 * pressure points. Property-change notification lets a bound view refresh, and owners dispose it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.RuboTGAUI.Options.CurieStandards
    {
    public interface ICurieStandardViewModel : INotifyPropertyChanged, IDisposable
        {
        MercuryRuboTemperatureStandard SelectedStandard { get; set; }
        ObservableCollection<MercuryRuboTemperatureStandard> Standards { get; set; }
        ICommand AddStandard { get; set; }
        ICommand RemoveStandard { get; set; }
        ICommand ResetStandard { get; set; }
        ICommand ResetAllStandards { get; set; }
        ICommand AddPressurePoint { get; set; }
        ICommand RemovePressurePoint { get; set; }
        /// <summary>
        /// Pressure points of the selected standard are exposed as validatable properties, so each
        /// value carries its own validation state rather than a raw number.
        /// </summary>
        ObservableCollection<IValidatableProperty> SelectedStandardPressurePoints { get; set; }
        int SelectedPressureIndex { get; set; }
        IValidatableProperty SelectedStandardCuriePoint { get; set; }
        }
    }
