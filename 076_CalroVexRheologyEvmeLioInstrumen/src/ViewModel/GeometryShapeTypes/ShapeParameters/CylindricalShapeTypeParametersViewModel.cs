using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;

/// <summary>
/// Cylinder parameters: diameter and length, each checked against its range with an exclusive
/// minimum.
/// </summary>
public class CylindricalShapeTypeParametersViewModel : ParametersViewModelBase, IDataErrorInfo
{
    private double _diameter;
    private double _length;

    public double Diameter
    {
        get => _diameter;
        set => SetProperty(ref _diameter, value, nameof(Diameter));
    }

    public double Length
    {
        get => _length;
        set => SetProperty(ref _length, value, nameof(Length));
    }

    public string Error => null;

    public string this[string columnName]
    {
        get
        {
            string result = null;
            switch (columnName)
            {
                case nameof(Diameter):
                    if (DoubleRange.ValueLessThanOrEqual(_diameter, DiameterRange.Min) || _diameter > DiameterRange.Max)
                    {
                        result = Resources.SpecimentDiameterParameterOutOfRangeMessage;
                    }
                    break;
                case nameof(Length):
                    if (DoubleRange.ValueLessThanOrEqual(_length, LengthRange.Min) || _length > LengthRange.Max)
                    {
                        result = Resources.SpecimentLengthParameterOutOfRangeMessage;
                    }
                    break;
            }

            // Any valid query raises SpecimenDataChanged, so each refresh of the two bindings can
            // send the data twice.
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
        NotifyPropertyChanged(nameof(Diameter));
        NotifyPropertyChanged(nameof(Length));
    }

    /// <summary>
    /// Diameter is sent as outerDiameter. Width, thickness and the other fields unused by a
    /// cylinder go out as zero.
    /// </summary>
    protected override SpecimenParameterEventArgs GetSpecimenData()
    {
        return new SpecimenParameterEventArgs(ShapeTypeEnum.NoSpecimen,
           length: Length,
           width: 0,
           thickness: 0,
           outerDiameter: Diameter,
           outerLength: 0,
           poissonRatio: 0,
           stressConstant: 0,
           strainConstant: 0);
    }
}
