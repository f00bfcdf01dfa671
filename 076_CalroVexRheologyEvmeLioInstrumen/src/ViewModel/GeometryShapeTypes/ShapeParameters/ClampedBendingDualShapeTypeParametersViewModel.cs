using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;

/// <summary>
/// Bending parameters with length, width, thickness, Poisson's ratio and direction. Through
/// IDataErrorInfo, WPF bindings query each property and get an error message for any dimension out
/// of range.
/// </summary>
public class ClampedBendingDualShapeTypeParametersViewModel : ParametersViewModelBase, IDataErrorInfo
{
    private double _length;
    private double _width;
    private double _thickness;
    private double _poissonsRatio;
    private string _specimenDirection;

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

    public double PoissonsRatio
    {
        get => _poissonsRatio;
        set => SetProperty(ref _poissonsRatio, value, nameof(PoissonsRatio));
    }

    public string Direction
    {
        get => _specimenDirection;
        set => SetProperty(ref _specimenDirection, value, nameof(Direction));
    }

    public string Error => null;

    /// <summary>
    /// A dimension is valid only when it is strictly greater than the range minimum and no greater
    /// than the maximum. With the base ranges of 0 to 999, a value of 0 is rejected and 999 is
    /// accepted. A null result means the value is valid.
    /// </summary>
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

            // Every valid query, including queries for properties not checked here, raises
            // SpecimenDataChanged. The event can therefore fire several times per edit, once for
            // each bound property that gets validated.
            if (string.IsNullOrEmpty(result))
            {
                HandleSpecimenDataChanged();
            }

            return result;
        }
    }

    /// <summary>
    /// Raising change notifications makes WPF re-query the indexer, so both validation and the
    /// specimen-data event run again for the listed properties.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        NotifyPropertyChanged(nameof(Length));
        NotifyPropertyChanged(nameof(Width));
        NotifyPropertyChanged(nameof(Thickness));
        NotifyPropertyChanged(nameof(PoissonsRatio));
        NotifyPropertyChanged(nameof(Direction));
    }

    /// <summary>
    /// The shape type is always sent as NoSpecimen. Fields that do not belong to this shape are
    /// sent as zero.
    /// </summary>
    protected override SpecimenParameterEventArgs GetSpecimenData()
    {
        return new SpecimenParameterEventArgs(ShapeTypeEnum.NoSpecimen,
            length: Length,
            width: Width,
            thickness: Thickness,
            outerDiameter: 0,
            outerLength: 0,
            poissonRatio: PoissonsRatio,
            stressConstant: 0,
            strainConstant: 0);
    }
}
