/*
 * Supplies the Analysis section of the UI: a header and an observable list of analysis entries,
 * each with a display name and an on/off flag that raise change notifications through SetProperty.
 */
using System.Collections.ObjectModel;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel
{
    public class AnalysisItemViewModel : ViewModelBase
    {
        private string _analysisName;
        private bool _useAnalysis;

        public string AnalysisName
        {
            get { return _analysisName; }
            set { SetProperty<string>(ref _analysisName, value); }
        }
        public bool UseAnalysis
        {
            get { return _useAnalysis; }
            set { SetProperty<bool>(ref _useAnalysis, value); }
        }


    }

    public class AnalysisViewModel : UISectionViewModel
    {
        public ObservableCollection<AnalysisItemViewModel> AnalysisItems { get; set; } = new ObservableCollection<AnalysisItemViewModel>();

        public AnalysisViewModel()
        {
            Header.HeaderText = "Analysis";

            // The count is fixed at eight and indices start at zero, so the entries are named
            // "Analysis 0" through "Analysis 7", all switched on.
            for( int i = 0; i < 8; i++)
            {
                AnalysisItemViewModel itemViewModel = new AnalysisItemViewModel();
                itemViewModel.AnalysisName = string.Format("Analysis {0}", i);
                itemViewModel.UseAnalysis = true;
                AnalysisItems.Add(itemViewModel);
            }
        }
    }
}
