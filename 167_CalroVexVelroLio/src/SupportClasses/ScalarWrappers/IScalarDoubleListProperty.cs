/*
 * Scalar wrapper holding a list of validatable values with their limit pools and units. It has
 * commands to add, remove the last entry, and reset the list or its values, plus setters for a
 * default value and a maximum count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.VelroLio.SupportClasses.ScalarWrappers
{
    public interface IScalarDoubleListProperty : IDisposable, INotifyPropertyChanged, IScalarProperty
    {
        List<IValidatableScalarProperty> DoubleValues { get; }
        List<ILimitsPool> Limits { get; }
        ICommand Add { get; }
        ICommand RemoveLastDouble { get; }
        ICommand ResetList { get; }
        ICommand ResetListValues { get; }
        string Units { get; }

        void SetDefaultValue(double value);
        void SetMaxValues(int maxValues);
    }
}
