using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeTypes;
/// <summary>
/// Shape-type view model for special geometry specimens; its parameters are a stress constant and a
/// strain constant taken from the instrument rather than measured dimensions.
/// </summary>
public class SpecialGeometryShapeTypeViewModel : ShapeTypeViewModel
{
    public override ShapeTypeEnum ShapeType => ShapeTypeEnum.SpecialGeometry;

    /// <summary>
    /// The parameters view model has to exist before the initial specimen is applied, because the
    /// handler only writes into it when the type test matches. Subscribing comes last, so no hub
    /// event can reach a half-built object.
    /// </summary>
    public SpecialGeometryShapeTypeViewModel(ILs1EventHub ls1EventHub, SpecialGeometrySpecimen e) : base(ls1EventHub)
    {
        ParametersViewModel = new SpecialGeometryShapeTypeParametersViewModel();
        ShapeTypeText = Resources.SpecialGeometry;
        OnSpecialGeometrySpecimenDataReceived(this, e);
        Subscribe();
    }

    public override void Subscribe()
    {
        base.Subscribe();
        _ls1EventHub.SpecialGeometrySpecimenDataReceived += OnSpecialGeometrySpecimenDataReceived;
    }

    public override void Unsubscribe()
    {
        base.Unsubscribe();
        _ls1EventHub.SpecialGeometrySpecimenDataReceived -= OnSpecialGeometrySpecimenDataReceived;
    }

    /// <summary>
    /// This handles both the initial specimen passed to the constructor and every later hub event,
    /// so a new instance and a live update fill the fields the same way.
    /// </summary>
    private void OnSpecialGeometrySpecimenDataReceived(object sender, SpecialGeometrySpecimen e)
    {
        if (ParametersViewModel is SpecialGeometryShapeTypeParametersViewModel viewModel)
        {
            viewModel.Stress = e.StressConstant;
            viewModel.Strain = e.StrainConstant;
        }
    }
}
