using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;
/// <summary>
/// Four-point bending parameters: length, width, thickness and a second length. The second length
/// is checked against the same length range as the first.
/// </summary>
public class FourPointBendingShapeTypeParametersViewModel : ParametersViewModelBase, IDataErrorInfo
{
    private double _length;
    private double _width;
    private double _thickness;
    private double _length2;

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

    public double Length2
    {
        get => _length2;
        set => SetProperty(ref _length2, value, nameof(Length2));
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
                // Length2 reuses LengthRange and the same message as Length, so the user sees the
                // same error text for either field.
                case nameof(Length2):
                    if (DoubleRange.ValueLessThanOrEqual(_length2, LengthRange.Min) || _length2 > LengthRange.Max)
                    {
                        result = Resources.SpecimentLengthParameterOutOfRangeMessage;
                    }
                    break;
            }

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
        NotifyPropertyChanged(nameof(Length2));
    }

    /// <summary>
    /// outerLength is filled from Length2.
    /// </summary>
    protected override SpecimenParameterEventArgs GetSpecimenData()
    {
        return new SpecimenParameterEventArgs(ShapeTypeEnum.NoSpecimen,
           length: Length,
           width: Width,
           thickness: Thickness,
           outerDiameter: 0,
           outerLength: Length2,
           poissonRatio: 0,
           stressConstant: 0,
           strainConstant: 0);
    }
}
