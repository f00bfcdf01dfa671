using System.ComponentModel;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;
/// <summary>
/// Holds the stress and strain constants. Validation never reports an error, and unlike the
/// specimen parameter classes it raises no data-changed notification.
/// </summary>
public class StressStrainConstantsViewModel : ViewModelBase, IDataErrorInfo
{
    private double _stressConstant;
    private double _strainConstant;
    public double StressConstant
    {
        get => _stressConstant;
        set => SetProperty(ref _stressConstant, value, nameof(StressConstant));
    }

    public double StrainConstant
    {
        get => _strainConstant;
        set => SetProperty(ref _strainConstant, value, nameof(StrainConstant));
    }

    public string Error => null;

    /// <summary>
    /// Both known properties pass without any check, so the result is always null.
    /// </summary>
    public string this[string columnName]
    {
        get
        {
            string result = null;
            switch (columnName)
            {
                case nameof(StressConstant):
                    break;
                case nameof(StrainConstant):
                    break;
            }

            return result;
        }
    }

    /// <summary>
    /// The constructor sets both constants to zero through the properties, which sends change
    /// notifications.
    /// </summary>
    public StressStrainConstantsViewModel()
    {
        StressConstant = 0;
        StrainConstant = 0;
    }

    public override void Refresh()
    {
        base.Refresh();
        NotifyPropertyChanged(nameof(StressConstant));
        NotifyPropertyChanged(nameof(StrainConstant));
    }
}
