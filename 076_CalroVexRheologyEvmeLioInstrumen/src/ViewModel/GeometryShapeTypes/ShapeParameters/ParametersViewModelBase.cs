using System;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;

/// <summary>
/// Common base for specimen parameter view models. It holds the allowed ranges for each dimension
/// and raises SpecimenDataChanged whenever a derived class reports valid data.
/// </summary>
public abstract class ParametersViewModelBase : ViewModelBase
{
    /// <summary>
    /// These limits are shared by every shape. Derived validators treat the minimum as exclusive
    /// and the maximum as inclusive.
    /// </summary>
    protected const double MIN_LENGTH = 0d;
    protected const double MAX_LENGTH = 999d;
    protected const double MIN_WIDTH = 0d;
    protected const double MAX_WIDTH = 999d;
    protected const double MIN_THICKNESS = 0d;
    protected const double MAX_THICKNESS = 999d;
    protected const double MIN_DIAMETER = 0d;
    protected const double MAX_DIAMETER = 999d;
    protected const double MIN_POISSONS_RATIO = 0d;
    protected const double MAX_POISSONS_RATIO = 999d;

    private bool _isTestComplete;

    public bool IsTestComplete
    {
        get => _isTestComplete;
        set => SetProperty(ref _isTestComplete, value, nameof(IsTestComplete));
    }

    protected DoubleRange LengthRange;
    protected DoubleRange WidthRange;
    protected DoubleRange ThicknessRange;
    protected DoubleRange DiameterRange;
    protected DoubleRange PoissonsRatioRange;

    /// <summary>
    /// This is a public field, not an event, so any holder can assign to it and replace every other
    /// subscriber.
    /// </summary>
    public EventHandler<SpecimenParameterEventArgs> SpecimenDataChanged;

    public ParametersViewModelBase()
    {
        LengthRange = new DoubleRange(MIN_LENGTH, MAX_LENGTH);
        WidthRange = new DoubleRange(MIN_WIDTH, MAX_WIDTH);
        ThicknessRange = new DoubleRange(MIN_THICKNESS, MAX_THICKNESS);
        DiameterRange = new DoubleRange(MIN_DIAMETER, MAX_DIAMETER);
        PoissonsRatioRange = new DoubleRange(MIN_POISSONS_RATIO, MAX_POISSONS_RATIO);
    }

    /// <summary>
    /// Each shape packs its own dimensions into the common argument type. Unused fields are set to
    /// zero.
    /// </summary>
    protected abstract SpecimenParameterEventArgs GetSpecimenData();

    protected void HandleSpecimenDataChanged()
    {
        RaiseSpecimenDataChangedEvent(GetSpecimenData());
    }

    private void RaiseSpecimenDataChangedEvent(SpecimenParameterEventArgs e)
    {
        SpecimenDataChanged?.Invoke(this, e);
    }
}
