using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;
/// <summary>
/// Shear sandwich parameters: length, width and thickness are range-checked, and direction is free
/// text.
/// </summary>
public class ShearSandwichShapeTypeParametersViewModel : ParametersViewModelBase, IDataErrorInfo
{
    private double _length;
    private double _width;
    private double _thickness;
    private string _direction;

    public double Length
    {
        get => _length;
        set => SetProperty(ref _length, value, nameof(Length));
    }

    public double Width
    {
        get => _width;
        set => SetProperty(ref _width, value, nameof(Width));
    }

    public double Thickness
    {
        get => _thickness;
        set => SetProperty(ref _thickness, value, nameof(Thickness));
    }

    public string Direction
    {
        get => _direction;
        set => SetProperty(ref _direction, value, nameof(Direction));
    }

    public string Error => null;

    public string this[string columnName]
    {
        get
        {
            string result = null;
            switch (columnName)
            {
                case nameof(Length):
                    if (DoubleRange.ValueLessThanOrEqual(_length, LengthRange.Min) || _length > LengthRange.Max)
                    {
                        result = Resources.SpecimentLengthParameterOutOfRangeMessage;
                    }
                    break;
                case nameof(Width):
                    if (DoubleRange.ValueLessThanOrEqual(_width, WidthRange.Min) || _width > WidthRange.Max)
                    {
                        result = Resources.SpecimentWidthParameterOutOfRangeMessage;
                    }
                    break;
                case nameof(Thickness):
                    if (DoubleRange.ValueLessThanOrEqual(_thickness, ThicknessRange.Min) || _thickness > ThicknessRange.Max)
                    {
                        result = Resources.SpecimenThicknessParameterOutOfRangesMessage;
                    }
                    break;
            }

            // Any valid validation query raises SpecimenDataChanged, so listeners can receive
            // repeated identical data while the bindings refresh.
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
        NotifyPropertyChanged(nameof(Length));
        NotifyPropertyChanged(nameof(Width));
        NotifyPropertyChanged(nameof(Thickness));
        NotifyPropertyChanged(nameof(Direction));
    }

    /// <summary>
    /// Direction is not part of the arguments sent, so only the three dimensions reach subscribers.
    /// </summary>
    protected override SpecimenParameterEventArgs GetSpecimenData()
    {
        return new SpecimenParameterEventArgs(ShapeTypeEnum.NoSpecimen,
            length: Length,
            width: Width,
            thickness: Thickness,
            outerDiameter: 0,
            outerLength: 0,
            poissonRatio: 0,
            stressConstant: 0,
            strainConstant: 0);
    }
}
