/*
 * Holds one bindable header text; Refresh re-raises its change notification so bound views re-read
 * it even when the text is unchanged.
 */
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel
{
    /// <summary>
    /// Header for a viewmodel
    /// </summary>
    public class StringHeaderViewModel : ViewModelBase
    {
        private string _headerText;
        public string HeaderText
        {
            get { return _headerText; }
            set { SetProperty(ref _headerText, value); }
        }

        public override void Refresh()
        {
            base.Refresh();
            NotifyPropertyChanged(nameof(HeaderText));
        }
    }
}
