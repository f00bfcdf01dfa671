/*
 * Defines what a pan-type view model exposes over an IMercuryInstrument model: an observable list
 * of pan items, the selected item, and commands a view can bind to.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.Thermal.Mercury.Dsc.MercuryDscViewModels.ViewModels.Calibrations.PanType
{
    public interface IPanTypeViewModel : IViewModel<IMercuryInstrument>
    {
        ICommand ApplyGripperOffsetCommand { get; set; }
        PanItemViewModel SelectedPanType { get; set; }
        /// <summary>
        /// Every member has a setter, so the collection itself can be replaced, not only its
        /// contents.
        /// </summary>
        ObservableCollection<PanItemViewModel> PanTypes { get; set; }
        ICommand ResetToDefaultCommand { get; set; }
        ICommand ResetAllToDefaultCommand { get; set; }
    }
}
