using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;

/// <summary>
/// Rectangular specimen parameters: thickness, width, length and direction. Direction is not
/// validated.
/// </summary>
public class RectangularShapeTypeParametersViewModel : ParametersViewModelBase, IDataErrorInfo
{
    private double _thickness;
    private double _width;
    private double _length;
    private string _direction;

    public double Thickness
    {
        get => _thickness;
        set => SetProperty(ref _thickness, value, nameof(Thickness));
    }

    public double Width
    {
        get => _width;
        set => SetProperty(ref _width, value, nameof(Width));
    }

    public double Length
    {
        get => _length;
        set => SetProperty(ref _length, value, nameof(Length));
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

            // A valid result, including any query for Direction, reports the specimen data to
            // subscribers.
            if (string.IsNullOrEmpty(result))
            {
                HandleSpecimenDataChanged();
            }

            return result;
        }
    }

    /// <summary>
    /// Assigning a field its current value only triggers notifications if SetProperty raises them
    /// for an unchanged value. Length and Direction are notified explicitly instead.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        Thickness = _thickness;
        Width = _width;
        NotifyPropertyChanged(nameof(Length));
        NotifyPropertyChanged(nameof(Direction));
    }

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
