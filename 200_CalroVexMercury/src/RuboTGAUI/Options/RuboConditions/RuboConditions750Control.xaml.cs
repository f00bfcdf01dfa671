/*
 * Hosts a conditions view model for binding. Init builds a RuboConditions750ViewModel from the
 * conditions, gas table, optional instrument and checkbox flag, then assigns it through ViewModel,
 * whose setter raises PropertyChanged so bindings pick up the new instance. UpdateGasConfiguration
 * only forwards to that view model, so Init must run first.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.Mercury.RuboTGAUI.Options.RuboConditions;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.Mercury.RuboTGAUI.Options.RuboConditions
{
  /// <summary>
  /// Interaction logic for RuboConditions750Control.xaml
  /// </summary>
  public partial class RuboConditions750Control : UserControl, INotifyPropertyChanged
  {
    private IRuboConditions750ViewModel _viewModel;

    public IRuboConditions750ViewModel ViewModel
    {
      get { return _viewModel; }
      set
      {
        _viewModel = value;
        this.OnPropertyChanged("ViewModel");
      }
    }

    public RuboConditions750Control()
    {
      this.InitializeComponent();
    }

    public void Init(Conditions750 conditions, Dictionary<int, GartanorGasTypeRecord> gasConfiguration, IMercuryInstrument instrument = null, bool showTPCheckBoxes = false)
    {
      this.ViewModel = new RuboConditions750ViewModel(conditions, gasConfiguration, instrument, showTPCheckBoxes);
    }

    public void UpdateGasConfiguration(Dictionary<int, GartanorGasTypeRecord> gasConfiguration)
    {
      // ViewModel is null until Init has run, so calling this earlier throws a
      // NullReferenceException.
      this.ViewModel.UpdateGasConfiguration(gasConfiguration);
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName = "")
    {
      // The null-conditional call skips raising the event when no handler is attached.
      this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion INotifyPropertyChanged Members
  }
}
