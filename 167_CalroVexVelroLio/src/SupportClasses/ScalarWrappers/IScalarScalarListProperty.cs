/*
 * Scalar wrapper listing scalars both as Guid ids and as observable strings. It also exposes the
 * selected variable display and that variable's current unit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.VelroLio.SupportClasses.ScalarWrappers
{
    public interface IScalarScalarListProperty : IDisposable, INotifyPropertyChanged, IScalarProperty
    {
        List<Guid> ScalarIds { get; }
        ObservableCollection<string> ScalarStrings { get; }
        string SelectedVariableCurrentUnit { get; }
        IVariableDisplay SelectedScalar { get; }
    }
}
