using System.ComponentModel;
using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity
{
  /// <summary>
  /// Interaction logic for HeatCpCalView.xaml
  /// </summary>
  public partial class HeatCpCalView : UserControl, INotifyPropertyChanged
  {

    private HeatCpCalViewModel _viewModel;

    /// <summary>
    /// Gets or sets ViewModel
    /// </summary>
    public HeatCpCalViewModel ViewModel
    {
      get { return _viewModel; }
      set
      {
        _viewModel = value;

        // notify all interested listeners that this property changed
        OnPropertyChanged("ViewModel");
      }
    }

    public HeatCpCalView(IAppDoc doc)
    {
      // Set before InitializeComponent so the view model is in place when the XAML loads. The
      // constructor has no listeners yet, so this notification reaches nobody.
      ViewModel = new HeatCpCalViewModel(doc);
      this.InitializeComponent();
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName)
    {
      var handler = PropertyChanged;
      if (handler != null)
        handler(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
