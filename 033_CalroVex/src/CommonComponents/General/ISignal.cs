/*
 * A named signal with value, units, visibility, enum id and string, and a selection flag; it
 * raises PropertyChanged.
 */
using System.ComponentModel;

namespace CalroVex.CommonComponents.General;

public interface ISignal : INotifyPropertyChanged
{
    string Name { get; set; }
    string Value { get; set; }
    string Units { get; set; }
    bool Visible { get; set; }
    int EnumId { get; set; }
    string EnumString { get; set; }
    bool SelectedCheckBox { get; set; }
}
