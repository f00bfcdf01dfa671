/*
 * Disposable, change-notifying scalar wrapper holding a list of boolean properties. It has
 * commands to add, remove the last entry, reset the list and reset its values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace CalroVex.VelroLio.SupportClasses.ScalarWrappers
{
    public interface IScalarBooleanListProperty : IDisposable, INotifyPropertyChanged, IScalarProperty
    {
        List<IScalarBooleanProperty> BoolValues { get; }
        ICommand Add { get; }
        ICommand RemoveLastBool { get; }
        ICommand ResetList { get; }
        ICommand ResetListValues { get; }
    }
}
