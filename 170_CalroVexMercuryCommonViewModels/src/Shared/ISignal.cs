/*
 * Contract for one bindable signal row holding name, value, units, visibility, an enum id and
 * string, and checkbox state, with change notification.
 */
using System.ComponentModel;

namespace CalroVex.MercuryCommonViewModels.Shared
{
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
}
