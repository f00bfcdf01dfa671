/*
 * Wraps a standby-conditions view model for binding. Init builds a RuboConditions75ViewModel from
 * the conditions, gas table and force flag, then sets ShowTPFCheckbox; both setters raise
 * PropertyChanged so bindings refresh. UpdateGasConfiguration forwards to the view model, so it
 * needs Init to have run.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.Mercury.RuboTGAUI.Options.RuboConditions
{
  /// <summary>
  /// Interaction logic for RuboConditions75Control.xaml
  /// </summary>
  public partial class RuboConditions75Control : UserControl, INotifyPropertyChanged
  {
    private IRuboConditions75ViewModel _viewModel;
    /// <summary>
    /// Starts hidden until Init sets it.
    /// </summary>
    private bool _showTPFCheckBox = false;

    public IRuboConditions75ViewModel ViewModel
    {
      get { return _viewModel; }
      set
      {
        _viewModel = value;
        this.OnPropertyChanged("ViewModel");
      }
    }

    public bool ShowTPFCheckbox
    {
      get { return _showTPFCheckBox; }
      set
      {
        _showTPFCheckBox = value;
        this.OnPropertyChanged("ShowTPFCheckbox");
      }
    }

    public RuboConditions75Control()
    {
      this.InitializeComponent();
    }

    public void Init(StandbyConditions rubo75Condition, bool forceTPFControl, Dictionary<int, GartanorGasTypeRecord> dict)
    {
      this.ViewModel = new RuboConditions75ViewModel(rubo75Condition, dict, forceTPFControl);
      // The checkbox is shown only when control is not forced: a forceTPFControl of true gives
      // ShowTPFCheckbox false, and false gives true.
      ShowTPFCheckbox = !forceTPFControl;
    }

    public void UpdateGasConfiguration(Dictionary<int, GartanorGasTypeRecord> gasConfiguration)
    {
      // Throws NullReferenceException if Init has not yet assigned ViewModel.
      this.ViewModel.UpdateGasConfiguration(gasConfiguration);
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName = "")
    {
      this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion INotifyPropertyChanged Members
  }
}
