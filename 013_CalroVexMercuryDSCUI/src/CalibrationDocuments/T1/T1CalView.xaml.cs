using System.ComponentModel;
using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.T1
{
  /// <summary>
  /// Interaction logic for T1CalView.xaml
  /// </summary>
  public partial class T1CalView : UserControl, INotifyPropertyChanged
  {
    private T1CalViewModel _viewModel;

    /// <summary>
    /// Gets or sets ViewModel
    /// </summary>
    public T1CalViewModel ViewModel
    {
      get { return _viewModel; }
      set
      {
        _viewModel = value;

        // notify all interested listeners that this property changed
        OnPropertyChanged("ViewModel");
      }
    }

    public T1CalView(IAppDoc doc)
    {
      // Set before InitializeComponent so the view model is in place when the XAML loads. No
      // listener can be attached yet, so this PropertyChanged reaches nobody.
      ViewModel = new T1CalViewModel(doc);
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
