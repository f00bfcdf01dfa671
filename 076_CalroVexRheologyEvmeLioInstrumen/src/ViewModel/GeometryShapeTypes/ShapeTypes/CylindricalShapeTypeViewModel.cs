using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeTypes;

/// <summary>
/// Shape-type view model for cylindrical specimens, holding a diameter and a length.
/// </summary>
public class CylindricalShapeTypeViewModel : ShapeTypeViewModel
{
    public override ShapeTypeEnum ShapeType => ShapeTypeEnum.Cylindrical;

    /// <summary>
    /// The order matters here: create the parameters, apply the initial specimen, then subscribe,
    /// so that instrument updates only arrive once the parameters exist.
    /// </summary>
    public CylindricalShapeTypeViewModel(ILs1EventHub ls1EventHub, CylindricalSpecimen e) : base(ls1EventHub)
    {
        ParametersViewModel = new CylindricalShapeTypeParametersViewModel();
        ShapeTypeText = Resources.Cylindrical;
        OnCylindricalSpecimenDataReceived(this, e);
        Subscribe();
    }

    public override void Subscribe()
    {
        base.Subscribe();
        _ls1EventHub.CylindricalSpecimenDataReceived += OnCylindricalSpecimenDataReceived;
    }

    public override void Unsubscribe()
    {
        base.Unsubscribe();
        _ls1EventHub.CylindricalSpecimenDataReceived -= OnCylindricalSpecimenDataReceived;
    }

    /// <summary>
    /// The pattern match skips the update quietly if ParametersViewModel has been replaced with a
    /// different type.
    /// </summary>
    private void OnCylindricalSpecimenDataReceived(object sender, CylindricalSpecimen e)
    {
        if (ParametersViewModel is CylindricalShapeTypeParametersViewModel viewModel)
        {
            viewModel.Diameter = e.Diameter;
            viewModel.Length = e.Length;
        }
    }
}
