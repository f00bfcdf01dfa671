/*
 * Base for UI sections that carry a StringHeaderViewModel header; Refresh refreshes that header
 * and then re-raises the Header property change.
 */
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel
{
    /// <summary>
    /// View model to display a ui section
    /// </summary>
    public class UISectionViewModel : ViewModelBase
    {
        private StringHeaderViewModel _header;
        public StringHeaderViewModel Header
        {
            get { return _header; }
            set { SetProperty(ref _header, value); }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public UISectionViewModel()
        {
            // Created here so Header is already set before any derived constructor runs.
            Header = new StringHeaderViewModel();
        }

        public override void Refresh()
        {
            base.Refresh();
            Header.Refresh();
            NotifyPropertyChanged(nameof(Header));
        }
    }
}
