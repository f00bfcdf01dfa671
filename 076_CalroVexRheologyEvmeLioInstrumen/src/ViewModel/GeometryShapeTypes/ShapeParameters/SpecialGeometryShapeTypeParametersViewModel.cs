using System.ComponentModel;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;
/// <summary>
/// Special geometry parameters: stress and strain constants, with no range checks.
/// </summary>
public class SpecialGeometryShapeTypeParametersViewModel : ParametersViewModelBase, IDataErrorInfo
{
    private double _stress;
    private double _strain;

    public double Stress
    {
        get => _stress;
        set => SetProperty(ref _stress, value, nameof(Stress));
    }

    public double Strain
    {
        get => _strain;
        set => SetProperty(ref _strain, value, nameof(Strain));
    }

    public string Error => null;

    public string this[string columnName]
    {
        get
        {
            string result = null;
            switch (columnName)
            {
                case nameof(Stress):
                    break;
                case nameof(Strain):
                    break;
            }

            // Since result is always null here, every validation query raises SpecimenDataChanged.
            if (string.IsNullOrEmpty(result))
            {
                HandleSpecimenDataChanged();
            }

            return result;
        }
    }

    public override void Refresh()
    {
        base.Refresh();
        NotifyPropertyChanged(nameof(Stress));
        NotifyPropertyChanged(nameof(Strain));
    }

    /// <summary>
    /// Only the stress and strain constants are sent. All dimension fields go out as zero.
    /// </summary>
    protected override SpecimenParameterEventArgs GetSpecimenData()
    {
        return new SpecimenParameterEventArgs(ShapeTypeEnum.NoSpecimen,
            length: 0,
            width: 0,
            thickness: 0,
            outerDiameter: 0,
            outerLength: 0,
            poissonRatio: 0,
            stressConstant: Stress,
            strainConstant: Strain);
    }
}
